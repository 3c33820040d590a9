/*
 * Defines a toolbox-visible tab item over an abstract base; neither adds anything to
 * ControlTabItemBaseClass beyond designer toolbox visibility.
 */
using System.ComponentModel;
using Dorsavan.Xaml.ControlBase;
namespace Dorsavan.Xaml.ScreenObject
{
    public class TabItemClass : TabItemBaseClass
    {
        [ToolboxItem(true)]
        public TabItemClass() : base()
        {
        }
    }
    public abstract class TabItemBaseClass : ControlTabItemBaseClass
    {
        [ToolboxItem(false)]
        public TabItemBaseClass() : base()
        {
        }
    }
}
