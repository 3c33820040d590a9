using System.Windows;
using System.Windows.Controls;

namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// A Fully functional and ready to use Dorsavan tool bar button.  This is not fully functional, you need to inherit from it.
    /// </summary>
    public abstract class ToolBarButtonBaseClass : ControlBase.ControlToolBarButtonBaseClass
    {
        /// <summary>
        /// Tool bar button base constructor.
        /// </summary>
        [System.ComponentModel.ToolboxItem(false)]
        public ToolBarButtonBaseClass()
        {
        }
    }
}
