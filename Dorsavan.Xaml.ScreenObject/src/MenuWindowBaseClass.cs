/*
 * Declares an abstract menu window on a user-control base. Its constructor calls a private
 * InitializeComponent with an empty body, and each derived class must implement four handlers:
 * arrange icons, cascade, tile horizontally and tile vertically.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Converters;

namespace Dorsavan.Xaml.ScreenObject
{
    public abstract class MenuWindowBaseClass : Dorsavan.Xaml.ControlBase.ControlUserControlBaseClass
    {
        #region Constructor Section

        [ToolboxItem(true)]
        public MenuWindowBaseClass()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Method Section


        private void InitializeComponent()
        {
        }//Method

        private void menuWindow_Click(object sender, System.EventArgs e)
        {


        }
        /// <summary>
        /// All four handlers take (object, EventArgs), so they can be attached directly to click
        /// events.
        /// </summary>
        public abstract void menuArrangeIcons_Click(object sender, System.EventArgs e);
        public abstract void menuCascade_Click(object sender, System.EventArgs e);
        public abstract void menuTileHorizontal_Click(object sender, System.EventArgs e);
        public abstract void menuTileVertical_Click(object sender, System.EventArgs e);
        #endregion
    }//Class
}//NameSpace
