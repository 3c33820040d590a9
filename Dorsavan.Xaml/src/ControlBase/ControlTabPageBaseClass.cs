using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Derives from RadTabControl and adds no members, so it behaves as a tab control.
    /// </summary>
    public abstract class ControlTabPageBaseClass : RadTabControl
    {

    }
}
