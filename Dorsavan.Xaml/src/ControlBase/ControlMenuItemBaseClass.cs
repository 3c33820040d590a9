/*
 * Abstract subclass of Telerik's RadMenuItem with no added members or behavior.
 */
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlMenuItemBaseClass : RadMenuItem
    {

    }
}
