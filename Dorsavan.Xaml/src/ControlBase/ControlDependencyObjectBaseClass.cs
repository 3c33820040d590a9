using System;
using System.Windows;
using System.Windows.Controls;
using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ControlDependencyObjectBaseClass.
    /// </summary>
    /// <remarks>This class will extend the DependencyObject.</remarks>
    public abstract class ControlDependencyObjectBaseClass : DependencyObject
    {
        #region Delegates
        /// <summary>
        /// ControlObjectCallbackDelegate.
        /// </summary>
        /// <param name="ctl">The Control</param>
        public delegate void ControlObjectCallbackDelegate(Control ctl);

        /// <summary>
        /// ControlPageCallbackDelegate.
        /// </summary>
        /// <param name="ctl">The Control</param>
        public delegate void ControlPageCallbackDelegate(Control ctl);

        /// <summary>
        /// DependencyObjectCallbackDelegate.
        /// </summary>
        /// <param name="ctl">The Control</param>
        public delegate void DependencyObjectCallbackDelegate(Control ctl);

        /// <summary>
        /// EnableDisableChangedEventHandler.
        /// </summary>
        /// <param name="sender">The Page Name</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void EnableDisableChangedEventHandler(object sender, EnableDisableChangedEventArgs e);

        /// <summary>
        /// FileEventHandler.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void FileEventHandler(object sender, FileEventArgs e);

        /// <summary>
        /// GetChangeFlagEventHandler.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void GetChangeFlagEventHandler(object sender, EventArgs e);

        /// <summary>
        /// IgnoreChangeEventHandler.
        /// </summary>
        /// <param name="sender">The Page Name</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void IgnoreChangeEventHandler(object sender, IgnoreChangeEventArgs e);

        /// <summary>
        /// LoadCompleteEventHandler.
        /// </summary>
        public delegate void LoadCompleteEventHandler(EventArgs e);

        /// <summary>
        /// ModeStatusTextChangedEventHandler.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void ModeStatusTextChangedEventHandler(object sender, ModeStatusTextChangedEventArgs e);

        /// <summary>
        /// ObjectValueChangedEventHandler.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void ObjectValueChangedEventHandler(object sender, ObjectValueChangedEventArgs e);

        /// <summary>
        /// SetChangeFlagEventHandler.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void SetChangeFlagEventHandler(object sender, SetChangeFlagEventArgs e);

        /// <summary>
        /// SetListViewStatusTextEventHandler.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void SetListViewStatusTextEventHandler(object sender, SetListViewStatusTextEventArgs e);

        /// <summary>
        /// SetValidationEventHandler.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void SetValidationEventHandler(object sender, SetValidationEventArgs e);

        /// <summary>
        /// StatusTextChangedEventHandler.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void StatusTextChangedEventHandler(object sender, StatusTextChangedEventArgs e);
        #endregion

        #region Events

        /// <summary>
        /// CloneValue event.
        /// </summary>
        public event EventHandler CloneValue;

        /// <summary>
        /// EnableDisableChanged event.
        /// </summary>
        public event EnableDisableChangedEventHandler EnableDisableChanged;

        /// <summary>
        /// File event.
        /// </summary>
        public event FileEventHandler File;

        /// <summary>
        /// GetChangeFlag event.
        /// </summary>
        public event GetChangeFlagEventHandler GetChangeFlag;

        /// <summary>
        /// IgnoreChange event.
        /// </summary>
        public event IgnoreChangeEventHandler IgnoreChange;

        /// <summary>
        /// InitializeValue event.
        /// </summary>
        public event EventHandler InitializeValue;

        /// <summary>
        /// KeyUp event.
        /// </summary>
        public static readonly RoutedEvent KeyUp;

        /// <summary>
        /// ModeStatusTextChanged event.
        /// </summary>
        public event ModeStatusTextChangedEventHandler ModeStatusTextChanged;

        /// <summary>
        /// ObjectValueChanged event.
        /// </summary>
        public event ObjectValueChangedEventHandler ObjectValueChanged;

        /// <summary>
        /// SetChangeFlag event.
        /// </summary>
        public event SetChangeFlagEventHandler SetChangeFlag;

        /// <summary>
        /// SetListViewStatusText event.
        /// </summary>
        public event SetListViewStatusTextEventHandler SetListViewStatusText;

        /// <summary>
        /// SetValidation event.
        /// </summary>
        public event SetValidationEventHandler SetValidation;

        /// <summary>
        /// StatusTextChanged event.
        /// </summary>
        public event StatusTextChangedEventHandler StatusTextChanged;

        /// <summary>
        /// UndoChange event.
        /// </summary>
        public event EventHandler UndoChange;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ControlDependencyObjectBaseClass class.
        /// </summary>
        /// <remarks>This is an abstract class that must be implemented.</remarks> 
        protected ControlDependencyObjectBaseClass()
        {
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Control Value dependency property.
        /// </summary>
        public static readonly DependencyProperty IsObjectValueChangedProperty
            = DependencyProperty.Register(
                nameof(IsObjectValueChanged),
                typeof(bool),
                typeof(ControlDependencyObjectBaseClass),
                new PropertyMetadata(false));

        /// <summary>
        /// ModeStatusString dependency property.
        /// </summary>
        public static readonly DependencyProperty ModeStatusTextProperty
            = DependencyProperty.Register(
                nameof(ModeStatusText),
                typeof(string),
                typeof(ControlDependencyObjectBaseClass),
                new PropertyMetadata(null));

        /// <summary>
        /// StatusString dependency property.
        /// </summary>
        public static readonly DependencyProperty StatusTextProperty
            = DependencyProperty.Register(
                nameof(StatusText),
                typeof(string),
                typeof(ControlDependencyObjectBaseClass),
                new PropertyMetadata(null));
        #endregion

        #region Properties
        /// <summary>
        /// IsObjectValueChanged property.
        /// </summary>
        public bool IsObjectValueChanged
        {
            // The cast is safe only because the property is registered as bool with a default of
            // false, so GetValue never returns null here.
            get => (bool)GetValue(IsObjectValueChangedProperty);
            // Setting the value through SetValue lets bindings and styles observe it; the value
            // defaults to false and stays true until something assigns false.
            set => SetValue(IsObjectValueChangedProperty, value);
        }

        /// <summary>
        /// ModeStatusText property.
        /// </summary>
        public string ModeStatusText
        {
            // Registered with a null default, so this returns null until a value is assigned or
            // bound; callers formatting it must allow for null.
            get => (string)GetValue(ModeStatusTextProperty);
            // Assigning here only stores the value; ModeStatusTextChanged is not raised by this
            // setter and must be raised separately through OnModeStatusTextChanged.
            set => SetValue(ModeStatusTextProperty, value);
        }

        /// <summary>
        /// StatusText property.
        /// </summary>
        public string StatusText
        {
            // Registered with a null default, so this returns null until a value is assigned or
            // bound.
            get => (string)GetValue(StatusTextProperty);
            // Assigning here does not raise StatusTextChanged; that event fires only when
            // OnStatusTextChanged is called.
            set => SetValue(StatusTextProperty, value);
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// CloneValue Event method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnCloneValue(EventArgs e)
        {
            // The null-conditional call makes raising the event a no-op when no handler is
            // attached, so callers need not check for subscribers.
            CloneValue?.Invoke(this, e);
        }

        /// <summary>
        /// EnableDisableChanged Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnEnableDisableChanged(EnableDisableChangedEventArgs e)
        {
            // Handlers receive this object as sender, so they can tell which control changed its
            // enabled state.
            EnableDisableChanged?.Invoke(this, e);
        }

        /// <summary>
        /// File Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnFile(FileEventArgs e)
        {
            // Raised with this object as sender; nothing happens when no handler is attached.
            File?.Invoke(this, e);
        }

        /// <summary>
        /// GetChangeFlag Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnGetChangeFlag(EventArgs e)
        {
            // GetChangeFlag carries plain EventArgs, so a handler has no argument to write a
            // result into and must report the flag by other means.
            GetChangeFlag?.Invoke(this, e);
        }

        /// <summary>
        /// IgnoreChange Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnIgnoreChange(IgnoreChangeEventArgs e)
        {
            // Raised with this object as sender; with no subscribers the call does nothing.
            IgnoreChange?.Invoke(this, e);
        }

        /// <summary>
        /// InitializeValue Event method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnInitializeValue(EventArgs e)
        {
            // Raised with this object as sender; with no subscribers the call does nothing.
            InitializeValue?.Invoke(this, e);
        }

        /// <summary>
        /// KeyUp Event Method.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnKeyUp(object sender, RoutedEventArgs e)
        {
            // Any key release marks the value as changed, including keys that alter nothing such
            // as arrows or Tab, so the flag can be true with no real edit. The static KeyUp field
            // is never assigned here, so this method runs only where a derived class wires it to a
            // key event.
            IsObjectValueChanged = true;
        }

        /// <summary>
        /// ModeStatusTextChanged Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        public virtual void OnModeStatusTextChanged(ModeStatusTextChangedEventArgs e)
        {
            // Public, unlike most raisers here, so outside code can raise this event for the
            // control.
            ModeStatusTextChanged?.Invoke(this, e);
        }

        /// <summary>
        /// ObjectValueChanged Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        public virtual void OnObjectValueChanged(ObjectValueChangedEventArgs e)
        {
            // Public so outside code can raise it; this method does not set IsObjectValueChanged,
            // so the event and the flag are kept separately.
            ObjectValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// SetChangeFlag Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnSetChangeFlag(SetChangeFlagEventArgs e)
        {
            // Raised with this object as sender; with no subscribers the call does nothing.
            SetChangeFlag?.Invoke(this, e);
        }

        /// <summary>
        /// SetListViewStatusText Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnSetListViewStatusText(SetListViewStatusTextEventArgs e)
        {
            // Raised with this object as sender; with no subscribers the call does nothing.
            SetListViewStatusText?.Invoke(this, e);
        }

        /// <summary>
        /// SetValidation Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnSetValidation(SetValidationEventArgs e)
        {
            // Raised with this object as sender; with no subscribers the call does nothing.
            SetValidation?.Invoke(this, e);
        }

        /// <summary>
        /// StatusTextChanged Event Method.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnStatusTextChanged(object sender, StatusTextChangedEventArgs e)
        {
            // The sender parameter is ignored and this object is always passed as sender, so
            // forwarding another control's event here reports this control as its source.
            StatusTextChanged?.Invoke(this, e);
        }

        /// <summary>
        /// UndoChange Event method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnUndoChange(EventArgs e)
        {
            // Raised with this object as sender; with no subscribers the call does nothing.
            UndoChange?.Invoke(this, e);
        }
        #endregion
    }
}
