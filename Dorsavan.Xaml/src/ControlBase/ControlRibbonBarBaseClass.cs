using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ControlRibbonBarBaseClass.
    /// </summary>
    /// <remarks>This class will extend the RadRibbonView.</remarks>
    public abstract class ControlRibbonBarBaseClass : RadRibbonView
    {
        #region Public Variables
        /// <summary>
        /// App object.
        /// </summary>
        public ApplicationMenu app;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ControlRibbonBarBaseClass class.
        /// </summary>
        /// <remarks>This is an abstract class that must be implemented.</remarks>
        protected ControlRibbonBarBaseClass()
        {
        }
        #endregion
    }
}
