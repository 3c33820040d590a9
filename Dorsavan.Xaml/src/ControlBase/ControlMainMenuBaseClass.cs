/*
 * Abstract subclass of Telerik's RadMenu with no added members or behavior.
 */
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlMainMenuBaseClass : RadMenu
    {

    }
}
