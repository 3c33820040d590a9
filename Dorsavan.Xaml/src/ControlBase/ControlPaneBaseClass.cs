using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract subclass of Telerik's RadPane; adds no members, so pane behavior is unchanged.
    /// </summary>
    public abstract class ControlPaneBaseClass : RadPane
    {


    }
}
