/*
 * Abstract WPF Button subclass that adds nothing to the base Button.
 */
using System.Windows.Controls;

using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlButtonBaseClass : Button
    {
        protected ControlButtonBaseClass() : base()
        {
        }
    }
}
