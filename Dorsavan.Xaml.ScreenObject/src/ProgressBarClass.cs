/*
 * Concrete progress bar whose constructor is marked ToolboxItem(true). It declares nothing else,
 * and ProgressBarBaseClass adds only an empty constructor, so it behaves as
 * ControlProgressBarBaseClass.
 */
using System.Windows;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

using System.ComponentModel;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Converters;
using Telerik.Windows.Controls.DragDrop;

using Dorsavan.Global;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
    public class ProgressBarClass : Dorsavan.Xaml.ScreenObject.ProgressBarBaseClass
    {
        #region Constructor Section

        [System.ComponentModel.ToolboxItem(true)]
        public ProgressBarClass()
        {
        }//Constructor - ProgressBarClass

        #endregion
    }//Class
}//NameSpace
