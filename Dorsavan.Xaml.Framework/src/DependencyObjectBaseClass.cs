/*
 * Keeps a screen's shared state and searches its WPF logical tree for the framework's own
 * controls. Screen state lives in string and bool dependency properties such as the title,
 * function name and the IsChanged and IsNew flags, alongside plain record-state flags and a
 * PropertyChanged event raised through OnPropertyChanged. ControlFind and ControlFindInput walk
 * LogicalTreeHelper children depth-first and call a supplied callback for each control whose
 * runtime type name is in a fixed list. SetFocus walks the same way but stops at the first
 * candidate that is not change-suppressed, using a static flag that the one-argument overload
 * resets. CallbackToolbar attaches or detaches a control's OnFile method on the File event, and
 * RemoveElement uses it when taking a control out of a grid.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Dorsavan.Xaml.ScreenObject;
using Dorsavan.Xaml.ControlBase;
using System.Windows.Threading;
using Dorsavan.Xaml.Storage;
using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.Framework
{
    public abstract class DependencyObjectBaseClass : DependencyCallbackControlClass, INotifyPropertyChanged, IDisposable
    {
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword
        /// <summary>
        /// Raised only through OnPropertyChanged below; the declaration hides a base member of the
        /// same name, so handlers attached through a base-class reference do not receive these
        /// notifications.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0108 // Member hides inherited member; missing new keyword

        protected TextBlock sInformation;
        protected Dispatcher _currentDispatcher;

        /// <summary>
        /// IsAdded, IsModified and IsRemoved are plain fields behind simple properties, not
        /// dependency properties, so setting them raises no PropertyChanged and does not update
        /// bindings.
        /// </summary>
        private bool isAdded;
        public bool IsAdded
        {
            get
            {
                return isAdded;
            }
            set
            {
                isAdded = value;
            }
        }
        private bool isModified;
        public bool IsModified
        {
            get
            {
                return isModified;
            }
            set
            {
                isModified = value;
            }
        }
        private bool isRemoved;
        public bool IsRemoved
        {
            get
            {
                return isRemoved;
            }
            set
            {
                isRemoved = value;
            }
        }

        /// <summary>
        /// Backing fields for PropApplication and PropApplicationShort; these are plain properties,
        /// separate from the ApplicationName dependency property below.
        /// </summary>
        private string sApplication;
        private string sApplicationShort;

        public string PropApplication
        {
            get
            {
                return sApplication;
            }
            set
            {
                sApplication = value;
            }
        }

        public string PropApplicationShort
        {
            get
            {
                return sApplicationShort;
            }
            set
            {
                sApplicationShort = value;
            }
        }

        /// <summary>
        /// All the dependency properties here are registered with DependencyObjectBaseClass as
        /// owner, so every derived screen shares the same property identifiers.
        /// </summary>
        public static readonly DependencyProperty ApplicationNameProperty =
                            DependencyProperty.Register("ApplicationName", typeof(string), typeof(DependencyObjectBaseClass),
                                                        new PropertyMetadata(null));
        public string ApplicationName
        {
            get { return (string)GetValue(ApplicationNameProperty); }
            set { SetValue(ApplicationNameProperty, value); }
        }

        /// <summary>
        /// TitleText defaults to an empty string, so its getter returns "" rather than null when
        /// unset, unlike the other string properties here.
        /// </summary>
        public static readonly DependencyProperty TitleTextProperty =
                            DependencyProperty.Register("TitleText", typeof(string), typeof(DependencyObjectBaseClass),
                                                        new UIPropertyMetadata(""));
        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public static readonly DependencyProperty FunctionNameProperty =
                            DependencyProperty.Register("FunctionName", typeof(string), typeof(DependencyObjectBaseClass),
                                                        new PropertyMetadata(null));
        public string FunctionName
        {
            get { return (string)GetValue(FunctionNameProperty); }
            set { SetValue(FunctionNameProperty, value); }
        }

        public static readonly DependencyProperty FormTitleProperty =
                            DependencyProperty.Register("FormTitle", typeof(string), typeof(DependencyObjectBaseClass),
                                                        new PropertyMetadata(null));
        public string FormTitle
        {
            get { return (string)GetValue(FormTitleProperty); }
            set { SetValue(FormTitleProperty, value); }
        }

        /// <summary>
        /// The detail classes set this to false after save, load or delete and copy the same value
        /// into StorageHelper.IsChanged.
        /// </summary>
        public static readonly DependencyProperty IsChangedProperty =
                    DependencyProperty.Register("IsChanged", typeof(bool), typeof(DependencyObjectBaseClass),
                                                new PropertyMetadata(false));
        public bool IsChanged
        {
            get { return (bool)GetValue(IsChangedProperty); }
            set { SetValue(IsChangedProperty, value); }
        }

        public static readonly DependencyProperty IsFunctionExistsProperty =
                            DependencyProperty.Register("IsFunctionExists", typeof(bool), typeof(DependencyObjectBaseClass),
                                                        new PropertyMetadata(false));
        public bool IsFunctionExists
        {
            get { return (bool)GetValue(IsFunctionExistsProperty); }
            set { SetValue(IsFunctionExistsProperty, value); }
        }

        /// <summary>
        /// Set by TransferListToDetail from StorageHelper.IsNew, which keeps the two in step after
        /// a record is moved into the detail view.
        /// </summary>
        public static readonly DependencyProperty IsNewProperty =
                            DependencyProperty.Register("IsNew", typeof(bool), typeof(DependencyObjectBaseClass),
                                                        new PropertyMetadata(false));
        public bool IsNew
        {
            get { return (bool)GetValue(IsNewProperty); }
            set { SetValue(IsNewProperty, value); }
        }

        public DependencyObjectBaseClass()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// With no subscribers the call does nothing; each handler receives this instance as
        /// sender.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Adds or removes the control's OnFile method as a handler of the File event, but only for
        /// controls that report PropIsToolbarDriven as true.
        /// </summary>
        public void CallbackToolbar(Control pControl, bool isHookUp)
        {
            FileEventHandler deleg;

            try
            {
                // The property is read by reflection, public or not, so any control type that
                // declares it qualifies; a control without it throws inside the outer try and is
                // skipped.
                if ((bool)pControl.GetType().InvokeMember("PropIsToolbarDriven", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty, null, pControl, null))
                {
                    if (isHookUp)
                    {
                        try
                        {
                            // With throwOnBindFailure false, CreateDelegate returns null when the
                            // control has no OnFile method matching FileEventHandler, and adding
                            // null to an event has no effect.
                            deleg = (FileEventHandler)Delegate.CreateDelegate(typeof(FileEventHandler), pControl, "OnFile", false);
                            File += deleg;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            deleg = (FileEventHandler)Delegate.CreateDelegate(typeof(FileEventHandler), pControl, "OnFile", false);
                            // The newly created delegate removes the one added earlier, because
                            // delegates compare equal when they have the same target and method.
                            File -= deleg;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }

        /// <summary>
        /// Starts a full search at depth 0; the callback receives each matching control in
        /// pre-order, each parent before its children.
        /// </summary>
        public void ControlFind(DependencyObject obj, ControlObjectCallbackDelegate pCallback)
        {
            ControlFind(obj, pCallback, 0);
        }

        public void ControlFind(object obj, ControlObjectCallbackDelegate pCallback, int pLevel)
        {
            // Logical children can include plain content such as strings, which are not
            // DependencyObjects; returning here ends recursion at such leaves.
            if (!(obj is DependencyObject)) return;
            IEnumerable nestedChildren = LogicalTreeHelper.GetChildren(obj as DependencyObject);
            if (nestedChildren != null)
            {
                foreach (object child in nestedChildren)
                {
                    if (child is DependencyObject)
                    {
                        // Matching uses the exact runtime type name, so a subclass with another
                        // name is not reported even when it derives from one of these types.
                        switch (child.GetType().Name)
                        {
                            case "ButtonClass":
                            case "CheckBoxClass":
                            case "ComboBoxClass":
                            case "DatePickerClass":
                            case "LabelClass":
                            case "ListViewClass":
                            case "NumericUpDownClass":
                            case "RadioButtonClass":
                            case "TextBoxClass":
                            case "TypedTextBoxClass":
                                pCallback((Control)child);
                                break;
                        }
                        // Matched controls are also searched, so a matching control nested inside
                        // another one is reported as well.
                        if (LogicalTreeHelper.GetChildren(child as DependencyObject) == null) continue;
                        ControlFind(child, pCallback, pLevel + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as ControlFind except that LabelClass is not in the list, so the callback only
        /// sees controls that take input.
        /// </summary>
        public void ControlFindInput(DependencyObject obj, ControlObjectCallbackDelegate pCallback)
        {
            ControlFindInput(obj, pCallback, 0);
        }

        public void ControlFindInput(object obj, ControlObjectCallbackDelegate pCallback, int pLevel)
        {
            if (!(obj is DependencyObject)) return;
            IEnumerable nestedChildren = LogicalTreeHelper.GetChildren(obj as DependencyObject);
            if (nestedChildren != null)
            {
                foreach (object child in nestedChildren)
                {
                    if (child is DependencyObject)
                    {
                        switch (child.GetType().Name)
                        {
                            case "ButtonClass":
                            case "CheckBoxClass":
                            case "ComboBoxClass":
                            case "DatePickerClass":
                            case "ListViewClass":
                            case "NumericUpDownClass":
                            case "RadioButtonClass":
                            case "TextBoxClass":
                            case "TypedTextBoxClass":
                                pCallback((Control)child);
                                break;
                        }
                        // The walk descends into every DependencyObject child, whether or not it
                        // matched, so controls nested in panels are found too.
                        if (LogicalTreeHelper.GetChildren(child as DependencyObject) == null) continue;
                        ControlFindInput(child, pCallback, pLevel + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Unhooks the toolbar handler only when the element was really in the grid. Only a Control
        /// can carry toolbar handlers; any other element is just removed.
        /// </summary>
        public virtual void RemoveElement(Grid pGrid, UIElement pElement)
        {
            if (pGrid.Children.Contains(pElement))
            {
                pGrid.Children.Remove(pElement);

                if (pElement is Control control)
                {
                    CallbackToolbar(control, false);
                }
            }
        }

        /// <summary>
        /// Static, so a single flag is shared by every instance of every derived screen; it is set
        /// once a control has received focus and checked throughout the recursion to stop the
        /// search.
        /// </summary>
        private static bool isFound = false;
        /// <summary>
        /// Resets the shared flag before searching; calling the two-argument overload directly
        /// after a successful search returns at once without doing anything.
        /// </summary>
        public void SetFocus(DependencyObject obj)
        {
            isFound = false;
            SetFocus(obj, 0);
        }

        public void SetFocus(object obj, int pLevel)
        {
            // Holds the PropIsChangedSuppressed value read for a candidate; the focus switch below
            // runs only while it is false.
            bool bResult = false;

            if (isFound) return;

            if (!(obj is DependencyObject)) return;

            IEnumerable nestedChildren = LogicalTreeHelper.GetChildren(obj as DependencyObject);
            if (nestedChildren != null)
            {
                foreach (object child in nestedChildren)
                {
                    // Checked again after each recursive call returns, so a focus set deeper in
                    // the tree stops the remaining siblings at every level.
                    if (isFound) return;

                    if (child is DependencyObject)
                    {
                        string sTypeName = child.GetType().Name;

                        // ButtonClass and LabelClass are absent from the candidate list, so
                        // buttons and labels never receive focus from this search.
                        switch (child.GetType().Name)
                        {
                            case "CheckBoxClass":
                            case "ComboBoxClass":
                            case "DatePickerClass":
                            case "ListViewClass":
                            case "GridViewClass":
                            case "NumericUpDownClass":
                            case "RadioButtonClass":
                            case "TextBoxClass":
                            case "TypedTextBoxClass":
                                try
                                {
                                    // A control without PropIsChangedSuppressed throws here; the
                                    // empty catch leaves bResult unchanged and the control can
                                    // still be focused.
                                    bResult = (bool)child.GetType().InvokeMember("PropIsChangedSuppressed", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty, null, child, null);
                                }
                                catch
                                {
                                }
                                break;
                        }
                        if (!bResult)
                        {
                            sTypeName = child.GetType().Name;
                            switch (sTypeName)
                            {
                                case "CheckBoxClass":
                                    CheckBoxClass CheckBoxClass = new CheckBoxClass();
                                    ((CheckBoxClass)child).Focus();
                                    // The flag is set before returning so every caller further up
                                    // the recursion stops at its next check, which means the first
                                    // eligible control in logical-tree order wins.
                                    isFound = true;
                                    return;
                                case "ComboBoxClass":
                                    ComboBoxClass ComboBoxClass = new ComboBoxClass();
                                    ((ComboBoxClass)child).Focus();
                                    isFound = true;
                                    return;
                                case "DatePickerClass":
                                    DatePickerClass DatePickerClass = new DatePickerClass();
                                    ((DatePickerClass)child).Focus();
                                    isFound = true;
                                    return;
                                case "ListViewClass":
                                    ListViewClass ListViewClass = new ListViewClass();
                                    ((ListViewClass)child).Focus();
                                    isFound = true;
                                    return;
                                case "NumericUpDownClass":
                                    NumericUpDownClass NumericUpDownClass = new NumericUpDownClass();
                                    ((NumericUpDownClass)child).Focus();
                                    isFound = true;
                                    return;
                                case "GridViewClass":
                                    RadGridViewClass RadGridViewClass = new RadGridViewClass();
                                    ((RadGridViewClass)child).Focus();
                                    isFound = true;
                                    return;
                                case "RadioButtonClass":
                                    RadioButtonClass RadioButtonClass = new RadioButtonClass();
                                    ((RadioButtonClass)child).Focus();
                                    isFound = true;
                                    return;
                                case "TextBoxClass":
                                    TextBoxClass TextBoxClass = new TextBoxClass();
                                    ((TextBoxClass)child).Focus();
                                    isFound = true;
                                    return;
                                case "TypedTextBoxClass":
                                    TypedTextBoxClass TypedTextBoxClass = new TypedTextBoxClass();
                                    ((TypedTextBoxClass)child).Focus();
                                    isFound = true;
                                    return;
                                default:
                                    break;
                            }
                        }

                        if (isFound) SetFocus(child, 0);
                        else
                        {
                            // Elements with no logical children are skipped; otherwise the search
                            // goes one level deeper before moving on to the next sibling.
                            if (LogicalTreeHelper.GetChildren(child as DependencyObject) == null) continue;

                            if (!isFound) SetFocus(child, pLevel + 1);
                            else SetFocus(child, 0);
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Concrete form of the abstract DependencySimpleDetailBaseClass; it adds only a private
    /// GlobalMethodClass and a parameterless constructor, so it can be instantiated directly.
    /// </summary>
    public class DependencySimpleDetailClass : DependencySimpleDetailBaseClass
    {
        private GlobalMethodClass globalMethod = new GlobalMethodClass();

        #region usercontrol create

        [ToolboxItem(true)]
        public DependencySimpleDetailClass() : base()
        {
        }

        #endregion
    }


}
