/*
 * Abstract GridViewColumnHeader subclass adding no members to the inherited header behavior.
 */
using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlGridViewColumnHeaderBaseClass : GridViewColumnHeader
    {

    }
}
