/*
 * Supplies the WPF resource keys that XAML and code use to find shared styles and resources. Each
 * static property builds a new ComponentResourceKey that pairs the ResourceLibrary type with a
 * string id. WPF treats two such keys as equal when both the type and the id match, so a key read
 * here finds whatever resource is stored under the same pair in a resource dictionary. The class
 * holds no state, so the properties can be read in any order and by any consumer.
 */
using System.Windows;

namespace Dorsavan.Xaml.ResourceLibrary
{
    /// <summary>
    /// Every key names this type, and ComponentResourceKey uses that type's assembly to decide
    /// where the resource is looked up, so moving this class to another assembly changes where all
    /// of these lookups are resolved.
    /// </summary>
    public class ResourceLibrary
    {
        /// <summary>
        /// A new key object is made on each read. Reading ResourceLibrary.BlueHeader twice still
        /// gives two keys that compare equal, because equality checks the type and the string
        /// "BlueHeader" rather than the instance, so lookups do not depend on reusing one object.
        /// </summary>
        public static ComponentResourceKey BlueHeader { get { return new ComponentResourceKey(typeof(ResourceLibrary), "BlueHeader"); } }
        public static ComponentResourceKey HierarchicalHeader { get { return new ComponentResourceKey(typeof(ResourceLibrary), "HierarchicalHeader"); } }
        public static ComponentResourceKey CustomHeaderStyle { get { return new ComponentResourceKey(typeof(ResourceLibrary), "CustomHeaderStyle"); } }

        /// <summary>
        /// The id string, not the property name, must match the dictionary's key. Renaming the
        /// CustomListView property alone leaves lookups working, while changing the text
        /// "CustomListView" breaks every lookup until the dictionary entry uses the same text. The
        /// comparison is an ordinal string match, so case counts.
        /// </summary>
        public static ComponentResourceKey CustomListView { get { return new ComponentResourceKey(typeof(ResourceLibrary), "CustomListView"); } }
        public static ComponentResourceKey CustomListViewColour { get { return new ComponentResourceKey(typeof(ResourceLibrary), "CustomListViewColour"); } }
        public static ComponentResourceKey CustomListViewItem { get { return new ComponentResourceKey(typeof(ResourceLibrary), "CustomListViewItem"); } }
        public static ComponentResourceKey CustomListViewItemColour { get { return new ComponentResourceKey(typeof(ResourceLibrary), "CustomListViewItemColour"); } }

        /// <summary>
        /// Each id in the class equals the name of the property that returns it; for example,
        /// CustomTreeView returns the id "CustomTreeView". Keeping that pairing lets a maintainer
        /// find a key's dictionary entry by searching for the property name.
        /// </summary>
        public static ComponentResourceKey CustomTreeView { get { return new ComponentResourceKey(typeof(ResourceLibrary), "CustomTreeView"); } }
        public static ComponentResourceKey TreeViewRecursive { get { return new ComponentResourceKey(typeof(ResourceLibrary), "TreeViewRecursive"); } }
        public static ComponentResourceKey CustomTreeViewItem { get { return new ComponentResourceKey(typeof(ResourceLibrary), "CustomTreeViewItem"); } }

        /// <summary>
        /// All ids in the class are distinct. Two properties returning the same id would produce
        /// equal keys and so would resolve to one and the same resource.
        /// </summary>
        public static ComponentResourceKey GroupButton { get { return new ComponentResourceKey(typeof(ResourceLibrary), "GroupButton"); } }
        public static ComponentResourceKey ImageStyle { get { return new ComponentResourceKey(typeof(ResourceLibrary), "ImageStyle"); } }

        //Application Toolbar Buttons

        public static ComponentResourceKey ToolBarButton { get { return new ComponentResourceKey(typeof(ResourceLibrary), "ToolBarButton"); } }
        /// <summary>
        /// ToolBarButtonSmall is a separate id, not derived from ToolBarButton. A lookup finds only
        /// the exact id, so there is no fallback from one key to the other.
        /// </summary>
        public static ComponentResourceKey ToolBarButtonSmall { get { return new ComponentResourceKey(typeof(ResourceLibrary), "ToolBarButtonSmall"); } }

        /// <summary>
        /// The keys from NewDta through HelpDta follow the same pattern, each with its own id.
        /// </summary>
        public static ComponentResourceKey NewDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "NewDta"); } }
        public static ComponentResourceKey CloseDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "CloseDta"); } }
        public static ComponentResourceKey SaveDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "SaveDta"); } }
        public static ComponentResourceKey DeleteDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "DeleteDta"); } }
        public static ComponentResourceKey UndoDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "UndoDta"); } }
        public static ComponentResourceKey PrintDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "PrintDta"); } }
        public static ComponentResourceKey ReportDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "ReportDta"); } }
        public static ComponentResourceKey FirstDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "FirstDta"); } }
        public static ComponentResourceKey PreviousDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "PreviousDta"); } }
        public static ComponentResourceKey NextDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "NextDta"); } }
        public static ComponentResourceKey LastDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "LastDta"); } }
        public static ComponentResourceKey RefreshDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "RefreshDta"); } }
        public static ComponentResourceKey SearchDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "SearchDta"); } }
        public static ComponentResourceKey ExitDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "ExitDta"); } }
        public static ComponentResourceKey HelpDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "HelpDta"); } }

        /// <summary>
        /// If a dictionary lacks an entry for a key, a StaticResource reference to that key fails
        /// when the XAML loads. A DynamicResource reference instead leaves the target property
        /// without the resource. Either way, the other keys are unaffected.
        /// </summary>
        public static ComponentResourceKey LabelRequired { get { return new ComponentResourceKey(typeof(ResourceLibrary), "LabelRequired"); } }

        /// <summary>
        /// TextBox, StackPanel and the similar names below are members of this class, so
        /// ResourceLibrary.TextBox is a key, not a control type. Inside this class, a bare TextBox
        /// refers to this property.
        /// </summary>
        public static ComponentResourceKey TextBox { get { return new ComponentResourceKey(typeof(ResourceLibrary), "TextBox"); } }
        public static ComponentResourceKey StackPanel { get { return new ComponentResourceKey(typeof(ResourceLibrary), "StackPanel"); } }

        public static ComponentResourceKey Menu { get { return new ComponentResourceKey(typeof(ResourceLibrary), "Menu"); } }
        public static ComponentResourceKey MenuItem { get { return new ComponentResourceKey(typeof(ResourceLibrary), "MenuItem"); } }
        public static ComponentResourceKey Separator { get { return new ComponentResourceKey(typeof(ResourceLibrary), "Separator"); } }
        public static ComponentResourceKey SeparatorStroke { get { return new ComponentResourceKey(typeof(ResourceLibrary), "SeparatorStroke"); } }

        /// <summary>
        /// Grid, GridWhite and the splitter keys share only the type. Each resolves solely through
        /// its own full id string.
        /// </summary>
        public static ComponentResourceKey Grid { get { return new ComponentResourceKey(typeof(ResourceLibrary), "Grid"); } }
        public static ComponentResourceKey GridWhite { get { return new ComponentResourceKey(typeof(ResourceLibrary), "GridWhite"); } }
        public static ComponentResourceKey GridSplitter { get { return new ComponentResourceKey(typeof(ResourceLibrary), "GridSplitter"); } }
        public static ComponentResourceKey GridSplitterBlue { get { return new ComponentResourceKey(typeof(ResourceLibrary), "GridSplitterBlue"); } }

        public static ComponentResourceKey ToolBarTray { get { return new ComponentResourceKey(typeof(ResourceLibrary), "ToolBarTray"); } }
        public static ComponentResourceKey ToolBar { get { return new ComponentResourceKey(typeof(ResourceLibrary), "ToolBar"); } }

        public static ComponentResourceKey BorderWhite { get { return new ComponentResourceKey(typeof(ResourceLibrary), "BorderWhite"); } }

        public static ComponentResourceKey TextBlock { get { return new ComponentResourceKey(typeof(ResourceLibrary), "TextBlock"); } }
        public static ComponentResourceKey TextBlockHeader { get { return new ComponentResourceKey(typeof(ResourceLibrary), "TextBlockHeader"); } }

        public static ComponentResourceKey AddAllDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "AddAllDta"); } }
        public static ComponentResourceKey AddDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "AddDta"); } }
        public static ComponentResourceKey RemoveAllDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "RemoveAllDta"); } }
        public static ComponentResourceKey RemoveDta { get { return new ComponentResourceKey(typeof(ResourceLibrary), "RemoveDta"); } }

        /// <summary>
        /// The Border keys differ only in their id strings. The lookup compares each whole string,
        /// so the letters in an id carry no meaning of their own to WPF.
        /// </summary>
        public static ComponentResourceKey BorderNone { get { return new ComponentResourceKey(typeof(ResourceLibrary), "BorderNone"); } }
        public static ComponentResourceKey BorderT { get { return new ComponentResourceKey(typeof(ResourceLibrary), "BorderT"); } }
        public static ComponentResourceKey BorderTRB { get { return new ComponentResourceKey(typeof(ResourceLibrary), "BorderTRB"); } }
        public static ComponentResourceKey BorderLTRB { get { return new ComponentResourceKey(typeof(ResourceLibrary), "BorderLTRB"); } }
        public static ComponentResourceKey BorderLTR { get { return new ComponentResourceKey(typeof(ResourceLibrary), "BorderLTR"); } }
        public static ComponentResourceKey BorderLTB { get { return new ComponentResourceKey(typeof(ResourceLibrary), "BorderLTB"); } }
        public static ComponentResourceKey BorderLRB { get { return new ComponentResourceKey(typeof(ResourceLibrary), "BorderLRB"); } }
        public static ComponentResourceKey BorderLTBWhite { get { return new ComponentResourceKey(typeof(ResourceLibrary), "BorderLTBWhite"); } }

        /// <summary>
        /// GroupBox behaves like every other key here: it builds a fresh key on each read, and that
        /// key is equal to any other GroupBox key.
        /// </summary>
        public static ComponentResourceKey GroupBox { get { return new ComponentResourceKey(typeof(ResourceLibrary), "GroupBox"); } }
    }
}
