using System;

namespace Dorsavan.Xaml.ControlBase
{   /// <summary>
    /// IMenuWindow.
    /// </summary>
    /// <remarks>This will be implemented in either a ControlWindowBaseClass or 
    /// ControlRibbonWindowBaseClass Object.</remarks>
    public interface IMenuWindow
    {
        /// <summary>
        /// ArrangeIcons_Click of Menu_Click method.
        /// </summary>
        /// <remarks>This method will Arrange the Icons.</remarks>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The e object.</param>
        void menuArrangeIcons_Click(object sender, EventArgs e);

        /// <summary>
        /// Cascade_Click method.
        /// </summary>
        /// <remarks>This method will cascade the windows.</remarks>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The e object.</param>
        void menuCascade_Click(object sender, EventArgs e);

        /// <summary>
        /// TileHorizontal_Click method.
        /// </summary>
        /// <remarks>This method will display the Windows in a Horizontal format.</remarks>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The e object.</param>
        void menuTileHorizontal_Click(object sender, EventArgs e);

        /// <summary>
        /// TitleVertical_Click method.
        /// </summary>
        /// <remarks>This method will display the Windows in a Vertical format.</remarks>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The e Object.</param>
        void menuTileVertical_Click(object sender, EventArgs e);
    }
}
