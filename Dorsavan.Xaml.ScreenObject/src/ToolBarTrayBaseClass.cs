using System.Linq;

namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// A Fully Functional and ready to use tool bar tray.   This is not fully functional, you need to inherit from it.
    /// </summary>
    public abstract class ToolBarTrayBaseClass : ControlBase.ControlToolBarTrayBaseClass
    {
        /// <summary>
        /// Tool bar tray base constructor.
        /// </summary>
        [System.ComponentModel.ToolboxItem(false)]
        public ToolBarTrayBaseClass()
        {
        }
    }
}
