using System.Windows;
using System.Windows.Controls;

namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// A Fully functional and ready to use Dorsavan tool bar button.
    /// </summary>
    public class CustomToolBarButtonClass : ControlBase.ControlToolBarButtonBaseClass
    {
        /// <summary>
        /// Custom tool bar button constructor.
        /// </summary>
        [System.ComponentModel.ToolboxItem(true)]
        public CustomToolBarButtonClass()
        {
        }
    }
}
