/*
 * Defines an abstract main-menu base on ControlMainMenuBaseClass, with its constructor marked
 * ToolboxItem(false). It adds two private handlers, for click and select, whose bodies are empty,
 * and has no other members.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Converters;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
    public abstract class MainMenuBaseClass : Dorsavan.Xaml.ControlBase.ControlMainMenuBaseClass
    {
        #region Constructor Section

        [ToolboxItem(false)]
        public MainMenuBaseClass()
        {
        }//Constructor - MainMenuBaseClass

        #endregion

        #region Method Section

        /// <summary>
        /// Both handlers are private and take no action, so a derived menu can neither override nor
        /// reach them.
        /// </summary>
        private void OnClick(object sender, System.EventArgs e)
        {
        }//Method - OnClick 

        private void OnSelect(object sender, System.EventArgs e)
        {
        }//Method - OnSelect 

        #endregion
    }//Class -  MainMenu
}//NameSpace
