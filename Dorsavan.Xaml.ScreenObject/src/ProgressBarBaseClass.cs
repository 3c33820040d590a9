/*
 * Defines an abstract progress bar on ControlProgressBarBaseClass. Its single constructor is empty
 * and marked ToolboxItem(false), so it adds no behaviour to that base.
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
    #region AddedClass - ProgressBarClass

    /// <summary>
    /// Because the class is abstract, only a subclass such as ProgressBarClass can be created and
    /// placed on a screen.
    /// </summary>
    public abstract class ProgressBarBaseClass : Dorsavan.Xaml.ControlBase.ControlProgressBarBaseClass
    {
        #region Constructor Section

        /// <summary>
        /// Standard constructor for the class
        /// </summary>
        [ToolboxItem(false)]
        public ProgressBarBaseClass()
        {
        }//Constructor - ProgressBarBaseClass
        #endregion

    }//Class - ProgressBarBaseClass
    #endregion
}//NameSpace
