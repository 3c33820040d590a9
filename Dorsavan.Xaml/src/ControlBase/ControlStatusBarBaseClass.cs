using System.Windows.Controls.Primitives;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract StatusBar subclass with no added members; derived bars behave as StatusBar.
    /// </summary>
    public abstract class ControlStatusBarBaseClass : StatusBar
    {

    }
}
