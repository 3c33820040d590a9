using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract subclass of the abstract Panel; it adds no layout logic of its own.
    /// </summary>
    public abstract class ControlPanelBaseClass : Panel
    {

    }
}
