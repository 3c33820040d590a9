/*
 * Abstract GridView subclass adding no members, so GridView behavior is unchanged.
 */
using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlGridViewBaseClass : GridView
    {

    }
}
