/*
 * Abstract Telerik DockingPanel subclass with only a protected pass-through constructor.
 */
using Telerik.Windows.Controls;

using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlDockingPanelBaseClass : DockingPanel
    {
        protected ControlDockingPanelBaseClass() : base() { }
    }
}
