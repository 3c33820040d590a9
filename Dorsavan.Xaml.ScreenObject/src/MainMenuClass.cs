using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// Concrete toolbox entry; behaviour comes from the inherited base class.
    /// </summary>
    public class MainMenuClass : MainMenuBaseClass
    {
        [ToolboxItem(true)]
        public MainMenuClass()
        {
        }
    }
}
