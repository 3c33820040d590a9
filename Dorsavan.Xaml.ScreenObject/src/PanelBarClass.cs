/*
 * Concrete panel bar whose constructor is marked ToolboxItem(true). It declares no other members
 * and adds nothing to PanelBarBaseClass, whose own constructors are empty.
 */
using System.Windows;

using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;


using System.ComponentModel;

using Telerik.Windows.Controls;

using Dorsavan.Global;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
    public class PanelBarClass : Dorsavan.Xaml.ScreenObject.PanelBarBaseClass
    {
        #region Constructor Section

        [ToolboxItem(true)]
        public PanelBarClass()
        {
        }//Constructor - PanelBarClass
        #endregion
    }//Class
}//NameSpace
