/*
 * Concrete ribbon bar whose constructor is marked ToolboxItem(true). It declares nothing else, so
 * it behaves exactly as RibbonBarBaseClass.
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
    public class RibbonBarClass : RibbonBarBaseClass
    {
        #region Constructor Section

        [ToolboxItem(true)]
        public RibbonBarClass()
        {
        }//Constructor - RibbonBarClass
        #endregion
    }//Class
}//NameSpace
