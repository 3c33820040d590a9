using System.Linq;

namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// A fully functional ready to use Dorsavan tree view item.    This is not a fully functional class, You need to inherit from this to use.
    /// </summary>
    public abstract class TreeViewItemBaseClass : ControlBase.ControlTreeViewItemBaseClass
    {
        /// <summary>
        /// An explicit static constructor, even an empty one, stops the type being marked
        /// beforefieldinit, which fixes when its static fields are initialized.
        /// </summary>
        [System.ComponentModel.ToolboxItem(false)]
        static TreeViewItemBaseClass()
        {
        }

        /// <summary>
        /// Tree view item base constructor.
        /// </summary>
        [System.ComponentModel.ToolboxItem(false)]
        public TreeViewItemBaseClass()
        {
        }
    }
}
