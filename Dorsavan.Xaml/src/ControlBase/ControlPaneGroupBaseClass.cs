using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract subclass of Telerik's RadPaneGroup with no added members or behavior.
    /// </summary>
    public abstract class ControlPaneGroupBaseClass : RadPaneGroup
    {

    }
}
