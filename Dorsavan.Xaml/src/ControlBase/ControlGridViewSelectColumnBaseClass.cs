/*
 * Abstract subclass of Telerik's GridViewSelectColumn with no added members or behavior.
 */
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlGridViewSelectColumnBaseClass : GridViewSelectColumn
    {

    }
}
