/*
 * Abstract DataGridColumn subclass with no added members, so derived types are DataGrid columns.
 */
using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlListViewItemBaseClass : DataGridColumn
    {

    }
}
