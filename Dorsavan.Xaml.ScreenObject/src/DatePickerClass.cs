/*
 * An empty concrete DatePickerBaseClass whose constructor is marked ToolboxItem(true); all
 * behavior comes from the base class.
 */
using System.ComponentModel;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.ControlBase;

namespace Dorsavan.Xaml.ScreenObject
{
    public class DatePickerClass : DatePickerBaseClass
    {
        [ToolboxItem(true)]
        public DatePickerClass()
        {
        }
    }
}
