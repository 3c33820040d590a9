using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract subclass of Telerik's RadTabControl with no added members or behavior.
    /// </summary>
    public abstract class ControlTabControlBaseClass : RadTabControl
    {

    }
}
