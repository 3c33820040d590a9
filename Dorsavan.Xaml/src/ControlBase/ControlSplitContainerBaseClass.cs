using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract subclass of Telerik's RadSplitContainer with no added members or behavior.
    /// </summary>
    public abstract class ControlSplitContainerBaseClass : RadSplitContainer
    {

    }
}
