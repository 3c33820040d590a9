/*
 * Abstract GridViewColumn subclass adding no members; derived columns behave as GridViewColumn.
 */
using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlGridViewColumnBaseClass : GridViewColumn
    {

    }
}
