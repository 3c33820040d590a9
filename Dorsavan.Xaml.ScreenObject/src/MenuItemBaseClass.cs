/*
 * Extends a menu item base with a menu-item flag, two status bar texts and a title, each kept in a
 * plain field rather than a dependency property. It also drives the mouse cursor: a hand while the
 * pointer is over the item, an arrow when it leaves, and a wait cursor once the item is clicked.
 * The constructor marks every instance as a menu item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Converters;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
    public abstract class MenuItemBaseClass : Dorsavan.Xaml.ControlBase.ControlMenuItemBaseClass
    {
        #region Variable Section
        private GlobalMethodClass GlobalMethodWindows = new GlobalMethodClass();

        /// <summary>
        /// Set to true by the constructor; after that only the PropIsMenuItem setter changes it.
        /// </summary>
        private bool isMenuItem;
        /// <summary>
        /// These texts start as empty strings and become null only if a caller assigns null.
        /// </summary>
        private string sStatusBarText = "";
        private string sStatusBarTextDefault = "";
        private string sTitle = "";
        #endregion
        #region Property Section


        [Browsable(true), Category("Object"), Description("Determine whether this is a Menu Item."), DefaultValue("")]
        public bool PropIsMenuItem
        {
            get { return isMenuItem; }
            set { isMenuItem = value; }
        }
        [Browsable(true), Category("Behavior"), Description("StatusBar text."), DefaultValue("")]
        public string PropStatusBarText // StatusBar text
        {
            get
            {
                return (sStatusBarText);
            }
            set
            {
                sStatusBarText = value;
            }
        }//Method - PropStatusBarText
        [Browsable(true), Category("Behavior"), Description("StatusBar default text."), DefaultValue("")]
        public string PropStatusBarTextDefault // StatusBar initial value
        {
            get
            {
                return (sStatusBarTextDefault);
            }
            set
            {
                sStatusBarTextDefault = value;
            }
        }//Method - PropStatusBarTextDefault
        [Browsable(true), Category("Behavior"), Description("Description of the text box."), DefaultValue("")]
        public string PropTitle
        {
            get
            {
                return sTitle;
            }
            set
            {
                sTitle = value;
            }
        }//PropTitle
        #endregion

        #region Constructor Section

        [ToolboxItem(false)]
        public MenuItemBaseClass()
        {
            PropIsMenuItem = true;
        }//Constructor - MenuItem

        #endregion

        #region Method Section

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The base handling runs first, and then the cursor is forced to a hand for as long as
            // the pointer is over the item.
            Cursor = Cursors.Hand;
        }//Method - OnMouseEnter
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the item is the only point where this class puts the arrow back, and that
            // includes clearing the wait cursor set by OnClick.
            Cursor = Cursors.Arrow;
        }//Method - OnMouseLeave
        protected override void OnClick()
        {
            base.OnClick();
            // The wait cursor stays until the pointer leaves the item. Nothing here restores it
            // when the work behind the click finishes.
            Cursor = Cursors.Wait;
        }//Method - OnClick 
        #endregion

    }//Class  MenuItemBaseClass
}//NameSpace
