/*
 * Concrete TreeViewClass with no members; all behavior comes from TreeViewBaseClass.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Telerik.Windows.Controls.TreeView;

namespace Dorsavan.Xaml.ScreenObject
{
    public class TreeViewClass : TreeViewBaseClass
    {
    }
}
