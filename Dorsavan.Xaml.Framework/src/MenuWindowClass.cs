/*
 * Supplies a concrete subclass of MenuWindowBaseClass that can be built with no arguments. It
 * overrides the base type's arrange-icons, cascade, tile-horizontal and tile-vertical click
 * handlers, so any of those calls made through the base type dispatch to these overrides.
 */
namespace Dorsavan.Xaml.Framework
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;
    using Dorsavan.Xaml.Global;
    using Dorsavan.Xaml.Storage;
    using Dorsavan.Xaml.ScreenObject;

    public class MenuWindowClass : MenuWindowBaseClass
    {
        #region Construction Logic
        [ToolboxItem(true)]
        public MenuWindowClass()
        {
            
        }

        public override void menuArrangeIcons_Click(object sender, EventArgs e)
        {
        }

        public override void menuCascade_Click(object sender, EventArgs e)
        {
        }

        public override void menuTileHorizontal_Click(object sender, EventArgs e)
        {
        }

        public override void menuTileVertical_Click(object sender, EventArgs e)
        {
        }
        #endregion Construction Logic
    }
}
