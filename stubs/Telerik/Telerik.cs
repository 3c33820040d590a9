// Compile-only stand-in for Telerik UI for WPF (Progress Telerik, Telerik.Windows.Controls and its
// sibling assemblies), which no package registry serves. It declares only the types and members
// that the Dorsavan.Xaml.* libraries and the configuration program name, each on the WPF base
// class their use needs, so that the code and its XAML compile. It has no behaviour of the real
// controls and is not meant to run: on Windows, reference the real Telerik assemblies instead.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows
{
    /// <summary>Routed event arguments (the code only imports this namespace).</summary>
    public class RadRoutedEventArgs : RoutedEventArgs { }
}

namespace Telerik.Windows.Data
{
    /// <summary>Sort direction (the code only imports this namespace).</summary>
    public enum SortDirection { Ascending, Descending }
}

namespace Telerik.Windows.Controls.Converters
{
    /// <summary>Converter namespace (the code only imports it).</summary>
    public class InvertedBooleanConverter { }
}

namespace Telerik.Windows.Controls.DragDrop
{
    /// <summary>Drag and drop namespace (the code only imports it).</summary>
    public static class RadDragAndDropManager { }
}

namespace Telerik.Windows.Controls.TreeView
{
    /// <summary>Tree view namespace (the code only imports it).</summary>
    public class TreeViewPanel : Panel { }
}

namespace Telerik.Windows.Controls
{
    public class RadDataPager : Control { }
    public class RadDocking : ContentControl { }
    public class DockingPanel : Panel { }
    public class RadPane : HeaderedContentControl { }
    public class RadDocumentPane : RadPane { }
    public class RadPaneGroup : TabControl { }
    public class RadSplitContainer : ItemsControl { }
    public class RadTabControl : TabControl { }
    public class RadTabItem : HeaderedContentControl { }
    public class RadMenu : ItemsControl { }
    public class RadTreeView : ItemsControl { }
    public class RadTreeViewItem : HeaderedItemsControl { }
    public class RadPanelBar : ItemsControl { }
    public class RadPanelBarItem : HeaderedItemsControl { }
    public class RadProgressBar : RangeBase { }
    public class RadComboBox : Selector { }
    public class GridViewDataColumn : FrameworkContentElement { }
    public class GridViewSelectColumn : FrameworkContentElement { }
    public class GridViewToggleButton : ToggleButton { }
    public class RadRibbonView : ItemsControl { }
    public class ApplicationMenu : ItemsControl { }
    public class RadRibbonWindow : Window { }

    /// <summary>Arguments of RadGridView.SelectionChanged.</summary>
    public class SelectionChangeEventArgs : RoutedEventArgs { }

    public class RadGridView : ItemsControl
    {
        public event EventHandler<SelectionChangeEventArgs> SelectionChanged;
        public object SelectedItem { get; set; }
    }

    /// <summary>When a RadNumericUpDown writes its value to its binding.</summary>
    public enum UpdateValueEvent { LostFocus, PropertyChanged }

    /// <summary>Arguments of RadRangeBase.ValueChanged.</summary>
    public class RadRangeBaseValueChangedEventArgs : RoutedEventArgs { }

    public class RadRangeBase : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(RadRangeBase));
        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public event EventHandler<RadRangeBaseValueChangedEventArgs> ValueChanged;
    }

    public class RadNumericUpDown : RadRangeBase
    {
        public UpdateValueEvent UpdateValueEvent { get; set; }
    }

    public class RadDateTimePicker : Control
    {
        public static readonly DependencyProperty SelectedDateProperty =
            DependencyProperty.Register("SelectedDate", typeof(DateTime?), typeof(RadDateTimePicker));
        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }
    }

    public class RadDatePicker : RadDateTimePicker { }

    public class RadMenuItem : HeaderedItemsControl
    {
        protected virtual void OnClick() { }
    }
}
