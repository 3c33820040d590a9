using System.Windows.Controls.Primitives;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Derives from StatusBar itself and adds no members of its own.
    /// </summary>
    public abstract class ControlStatusBarPanelBaseClass : StatusBar
    {

    }
}
