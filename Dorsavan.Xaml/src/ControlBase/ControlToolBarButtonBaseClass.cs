using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract Button subclass with no added members; derived buttons keep Button behavior.
    /// </summary>
    public abstract class ControlToolBarButtonBaseClass : Button
    {

    }
}
