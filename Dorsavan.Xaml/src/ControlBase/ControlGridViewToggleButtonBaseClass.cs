/*
 * Abstract subclass of Telerik's GridViewToggleButton with no added members or behavior.
 */
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlGridViewToggleButtonBaseClass : GridViewToggleButton
    {

    }
}
