/*
 * Abstract UserControl subclass whose only member is a callback delegate type taking a Control.
 */
using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlUserBaseClass : UserControl
    {
        public delegate void ControlObjectCallbackDelegate(Control ctl);
    }
}
