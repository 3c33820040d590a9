/*
 * Defines a toolbox-visible tab control over an abstract base; neither adds anything to
 * ControlTabControlBaseClass beyond designer toolbox visibility.
 */
using System.ComponentModel;
using Dorsavan.Xaml.ControlBase;
namespace Dorsavan.Xaml.ScreenObject
{
    public class TabControlClass : TabControlBaseClass
    {
        [ToolboxItem(true)]
        public TabControlClass() : base()
        {
        }
    }
    public abstract class TabControlBaseClass : ControlTabControlBaseClass
    {
        [ToolboxItem(false)]
        public TabControlBaseClass() : base()
        {
        }
    }
}
