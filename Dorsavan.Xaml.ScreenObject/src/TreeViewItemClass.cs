namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// A fully functional ready to use Dorsavan tree view item.
    /// </summary>
    public class TreeViewItemClass : TreeViewItemBaseClass
    {
        /// <summary>
        /// Tree view item constructor.
        /// </summary>
        [System.ComponentModel.ToolboxItem(true)]
        public TreeViewItemClass()
        {
        }
    }
}
