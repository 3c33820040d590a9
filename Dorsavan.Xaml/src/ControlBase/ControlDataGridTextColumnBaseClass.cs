/*
 * Abstract DataGridTextColumn subclass that adds nothing beyond a protected pass-through
 * constructor.
 */
using System.Windows.Controls;

using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlDataGridTextColumnBaseClass : DataGridTextColumn
    {
        protected ControlDataGridTextColumnBaseClass() : base() { }
    }
}
