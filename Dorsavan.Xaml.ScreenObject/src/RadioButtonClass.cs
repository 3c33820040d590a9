/*
 * Concrete radio button with an empty constructor marked ToolboxItem(true). Click tracking, undo
 * and the tooltip all come unchanged from RadioButtonBaseClass.
 */
using System.Windows;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;


using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Converters;
using Telerik.Windows.Controls.DragDrop;

using Dorsavan.Global;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
    public class RadioButtonClass : RadioButtonBaseClass
    {
        #region Constructor Section

        [System.ComponentModel.ToolboxItem(true)]
        public RadioButtonClass()
        {

        }//Constructor - RadioButtonClass

        #endregion
    }
}
