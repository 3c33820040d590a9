/*
 * Concrete toggle button for grid views; all behaviour comes from
 * ControlGridViewToggleButtonBaseClass.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
namespace Dorsavan.Xaml.ScreenObject
{
    public class GridViewToggleButtonClass : ControlBase.ControlGridViewToggleButtonBaseClass
    {
        [ToolboxItem(true)]
        public GridViewToggleButtonClass()
        {
        }
    }
}
