using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ControlPanelBarBaseClass.
    /// </summary>
    /// <remarks>This class will extend the PanelBar.</remarks>
    public abstract class ControlPanelBarBaseClass : RadPanelBar
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ControlPanelBarBaseClass class.
        /// </summary>
        /// <remarks>This is an abstract class that must be implemented.</remarks>
        protected ControlPanelBarBaseClass()
        {
        }
        #endregion
    }
}
