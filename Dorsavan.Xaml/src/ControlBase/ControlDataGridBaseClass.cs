/*
 * Abstract WPF DataGrid subclass with only a protected pass-through constructor.
 */
using System.Windows.Controls;

using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlDataGridBaseClass : DataGrid
    {
        protected ControlDataGridBaseClass() : base() { }
    }
}
