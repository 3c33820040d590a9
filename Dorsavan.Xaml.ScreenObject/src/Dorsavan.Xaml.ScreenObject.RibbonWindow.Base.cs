/*
 * Provides an abstract ribbon-window base that raises file, data-navigation, simple and
 * toolbar-button events, finds known input controls in its logical tree, and connects or
 * disconnects those controls to its events. ControlFind walks the tree recursively and hands each
 * matching control to a caller-supplied callback. CallbackToolbar checks a control's
 * PropIsToolbarDriven flag through reflection. When the flag is true, it subscribes or
 * unsubscribes the control's OnFile and OnToolBarButton methods on the File and ToolBarButton
 * events. RemoveElement takes a child out of a Grid and then unsubscribes it the same way.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
namespace Dorsavan.Xaml.ScreenObject
{
    public abstract class RibbonWindowBaseClass : CallbackRibbonWindowControlClass
    {
        private Global.GlobalMethodClass GlobalMethod = new();
        private ValueConverter.ValueConverterDateClass conv = new();
        [ToolboxItem(false)]
        public RibbonWindowBaseClass()
        {
        }
        #region Custom Events
        public delegate void ConsultantEventHandler(object sender, Global.ConsultantEventArgs e);
        public delegate void DataNavigationEventHandler(object sender, Global.DataNavigationEventArgs e);
        public delegate void FileEventHandler(object sender, Global.FileEventArgs e);
        public delegate void SimpleEventHandler(object sender, Global.SimpleEventArgs e);
        public delegate void ToolBarButtonEventHandler(object sender, RoutedEventArgs e);
        public event DataNavigationEventHandler DataNavigation;
        public event FileEventHandler File;
        public event SimpleEventHandler Simple;
        public event RoutedEventHandler ToolBarButton;
        /// <summary>
        /// Each On* method raises its event with this window as sender. The null-conditional call
        /// makes raising with no subscribers a no-op, and being virtual lets a subclass act before
        /// or instead of raising.
        /// </summary>
        protected virtual void OnDataNavigation(Global.DataNavigationEventArgs e)
        {
            DataNavigation?.Invoke(this, e);
        }
        protected virtual void OnFile(Global.FileEventArgs e)
        {
            File?.Invoke(this, e);
        }
        protected virtual void OnSimple(Global.SimpleEventArgs e)
        {
            Simple?.Invoke(this, e);
        }
        protected virtual void OnToolBarButton(RoutedEventArgs e)
        {
            ToolBarButton?.Invoke(this, e);
        }
        #endregion
        public void ControlFind(DependencyObject obj, ControlBase.ControlRibbonWindowBaseClass.ControlFormCallbackDelegate pCallback)
        {
            ControlFind(obj, pCallback, 0);
        }
        /// <summary>
        /// Visits logical children depth first and calls pCallback on each child whose runtime type
        /// name exactly matches one of the listed names. A subclass with a different class name is
        /// therefore not matched, even if it derives from a listed type.
        /// </summary>
        public void ControlFind(object obj, ControlBase.ControlRibbonWindowBaseClass.ControlFormCallbackDelegate pCallback, int pLevel)
        {
            // Guards the public entry point; recursive calls only ever pass children that already
            // passed the DependencyObject test below.
            if (obj is not DependencyObject)
            {
                return;
            }
            IEnumerable Children = LogicalTreeHelper.GetChildren(obj as DependencyObject);
            if (Children != null)
            {
                string name;
                foreach (object child in Children)
                {
                    if (child is DependencyObject)
                    {
                        name = child.GetType().Name;
                        switch (name)
                        {
                            case "ButtonClass":
                            case "CheckBoxClass":
                            case "ComboBoxClass":
                            case "DatePickerClass":
                            case "ListViewClass":
                            case "NumericUpDownClass":
                            case "RadGridViewClass":
                            case "RadioButtonClass":
                            case "TextBoxClass":
                            case "TypedTextBoxClass":
                                {
                                    pCallback((Control)child);
                                    break;
                                }
                        }
                        // Recursion happens whether or not the child matched, so controls nested
                        // inside a matched control, or inside panels, are also found.
                        if (LogicalTreeHelper.GetChildren(child as DependencyObject) != null)
                        {
                            ControlFind(child, pCallback, pLevel + 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Wires a control to this window's File and ToolBarButton events when isHookUp is true,
        /// and unwires it when false. Nothing happens unless the control reports
        /// PropIsToolbarDriven as true.
        /// </summary>
        public void CallbackToolbar(Control pControl, bool isHookUp)
        {
            try
            {
                // The property is read by its CLR name, including non-public ones. A control
                // without it makes InvokeMember throw, and the outer catch ends the call with
                // nothing wired.
                var IsDriven = pControl.GetType().InvokeMember("PropIsToolbarDriven", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty, null, pControl, null);
                if ((bool)(IsDriven))
                {
                    Delegate callback;
                    if (isHookUp)
                    {
                        try
                        {
                            // With throwOnBindFailure false, CreateDelegate returns null when the
                            // control has no matching OnFile method, and adding null to an event
                            // changes nothing. Each event is tried separately, so one missing
                            // method does not block the other.
                            callback = Delegate.CreateDelegate(typeof(FileEventHandler), pControl, "OnFile", false);
                            File += (FileEventHandler)callback;
                        }
                        catch
                        {
                        }
                        try
                        {
                            callback = Delegate.CreateDelegate(typeof(RoutedEventHandler), pControl, "OnToolBarButton", false);
                            ToolBarButton += (RoutedEventHandler)callback;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            // A newly created delegate on the same target and method compares
                            // equal to the one added earlier, so this removes it. Hooking up twice
                            // adds two entries and needs two removals.
                            callback = Delegate.CreateDelegate(typeof(FileEventHandler), pControl, "OnFile", false);
                            File -= (FileEventHandler)callback;
                        }
                        catch
                        {
                        }
                        try
                        {
                            callback = Delegate.CreateDelegate(typeof(RoutedEventHandler), pControl, "OnToolBarButton", false);
                            ToolBarButton -= (RoutedEventHandler)callback;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
            }
        }
        public void RemoveElement(Grid pGrid, UIElement pElement)
        {
            // When pElement is not a direct child of pGrid, nothing is removed or unwired, so a
            // second call for the same element does nothing.
            if (pGrid.Children.Contains(pElement))
            {
                pGrid.Children.Remove(pElement);
                // Only a Control can carry toolbar handlers; any other element is just removed.
                if (pElement is Control control)
                {
                    CallbackToolbar(control, false);
                }
            }
        }
    }
}
