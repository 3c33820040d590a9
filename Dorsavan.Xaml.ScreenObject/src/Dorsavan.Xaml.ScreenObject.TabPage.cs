/*
 * Defines a toolbox-visible tab page over an abstract base; neither adds anything to
 * ControlTabPageBaseClass beyond designer toolbox visibility.
 */
using System.ComponentModel;
using Dorsavan.Xaml.ControlBase;
namespace Dorsavan.Xaml.ScreenObject
{
    public class TabPageClass : TabPageBaseClass
    {
        [ToolboxItem(true)]
        public TabPageClass() : base()
        {
        }
    }
    public abstract class TabPageBaseClass : ControlTabPageBaseClass
    {
        [ToolboxItem(false)]
        public TabPageBaseClass() : base()
        {
        }
    }
}
