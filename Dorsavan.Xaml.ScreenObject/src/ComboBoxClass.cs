/*
 * Concrete combo box that adds no members beyond an empty constructor to ComboBoxBaseClass.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ScreenObject
{
    public class ComboBoxClass : ComboBoxBaseClass
    {
        [ToolboxItem(true)]
        public ComboBoxClass()
        {
        }
    }
}
