using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ControlProgressBarBaseClass.
    /// </summary>
    /// <remarks>This class will extend the RadProgressBar.</remarks>
    public abstract class ControlProgressBarBaseClass : RadProgressBar
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ControlProgressBarBaseClass class.
        /// </summary>
        /// <remarks>This is an absract class.  It must be implemented.</remarks>
        protected ControlProgressBarBaseClass()
        {
        }
        #endregion
    }
}
