using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract ToolBar subclass with no added members; derived toolbars behave as ToolBar.
    /// </summary>
    public abstract class ControlToolBarBaseClass : ToolBar
    {

    }
}
