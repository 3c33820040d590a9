/*
 * Gives the data-column base type a concrete name with a public parameterless constructor, so XAML
 * markup can create it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Dorsavan.Global;
using Dorsavan.Xaml.Global;
namespace Dorsavan.Xaml.ScreenObject
{
    public class GridViewDataColumnClass : ControlBase.ControlGridViewDataColumnBaseClass
    {
        [ToolboxItem(true)]
        public GridViewDataColumnClass()
        {
        }
    }
}
