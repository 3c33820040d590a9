using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract subclass of Telerik's RadTabItem with no added members or behavior.
    /// </summary>
    public abstract class ControlTabItemBaseClass : RadTabItem
    {

    }
}
