using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract subclass of Telerik's RadGridView; adds no members, so grid behavior is unchanged.
    /// </summary>
    public abstract class ControlRadGridViewBaseClass : RadGridView
    {

    }
}
