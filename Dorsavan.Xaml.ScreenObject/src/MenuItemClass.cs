/*
 * Concrete menu item whose constructor is marked ToolboxItem(true). It declares nothing else, so
 * its flag, texts and cursor handling all come from MenuItemBaseClass.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Converters;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
    public class MenuItemClass : Dorsavan.Xaml.ScreenObject.MenuItemBaseClass
    {
        #region Constructor Section

        [ToolboxItem(true)]
        public MenuItemClass()
        {
        }//Constructor - MenuItem

        #endregion
    }//Class
}//NameSpace
