/*
 * Defines an abstract ribbon bar on ControlRibbonBarBaseClass. Its one constructor is empty and
 * marked ToolboxItem(false), so it adds no behaviour; RibbonBarClass extends it.
 */
using System.Windows;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;


using System.ComponentModel;

using Telerik.Windows.Controls;

using Dorsavan.Global;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
    public abstract class RibbonBarBaseClass : Dorsavan.Xaml.ControlBase.ControlRibbonBarBaseClass
    {

        #region Constructor Section

        [ToolboxItem(false)]
        public RibbonBarBaseClass()
        {
        }//Constructor - RibbonBarBaseClass
        #endregion
    }//Class - RibbonBarBaseClass
}//NameSpace
