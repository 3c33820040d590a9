using System.Linq;

namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// A fully functional and ready to use Dorsavan tool bar.  This class is not fully functional, Inherit from it.
    /// </summary>
    public abstract class ToolBarBaseClass : ControlBase.ControlToolBarBaseClass
    {
        /// <summary>
        /// Tool bar base constructor.
        /// </summary>
        [System.ComponentModel.ToolboxItem(false)]
        public ToolBarBaseClass()
        {
        }
    }
}
