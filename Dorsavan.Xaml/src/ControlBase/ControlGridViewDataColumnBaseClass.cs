using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ControlGridViewDataColumnBaseClass.
    /// </summary>
    /// <remarks>This class will extend the GridViewDataColumn.</remarks>
    public abstract class ControlGridViewDataColumnBaseClass : GridViewDataColumn
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ControlGridViewDataColumnBaseClass.
        /// </summary>
        /// <remarks>This is an absract class.  It must be implemented.</remarks>
        protected ControlGridViewDataColumnBaseClass()
        {
        }
        #endregion
    }
}
