/*
 * Gives windows the same change-tracking surface as the user-control base: a bindable
 * IsObjectValueChanged flag and notification events. Each event is raised by a virtual On method
 * with this window as sender, and only when a handler is attached. OnKeyUp sets the flag to true
 * and is the only code here that writes it. OnModeStatusTextChanged, OnObjectValueChanged and
 * OnStatusTextChanged are public, so other windows or controls can raise them on this window; the
 * remaining raisers are protected and serve derived windows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using global::Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlWindowControlBaseClass : Window
    {
        /// <summary>
        /// Registered with this window class as owner and false as default; because it is a
        /// dependency property, bindings on it update when OnKeyUp sets it.
        /// </summary>
        public static readonly DependencyProperty IsObjectValueChangedProperty = DependencyProperty.Register("IsObjectValueChanged", typeof(bool), typeof(ControlWindowControlBaseClass), new PropertyMetadata(false));

        public static readonly RoutedEvent KeyUp;

        public bool IsObjectValueChanged
        {
            get { return (bool)GetValue(IsObjectValueChangedProperty); }
            set { SetValue(IsObjectValueChangedProperty, value); }
        }

        /// <summary>
        /// Only calls the Window constructor, which requires the calling thread to be a
        /// single-threaded apartment thread, as it does for any WPF window.
        /// </summary>
        public ControlWindowControlBaseClass()
            : base()
        {

        }

        public delegate void ControlObjectCallbackDelegate(Control ctl);
        public delegate void ControlPageCallbackDelegate(Control ctl);
        /// <summary>
        /// Takes IgnoreChangeEventArgs alone, with no sender parameter, unlike the handler
        /// delegates that follow.
        /// </summary>
        public delegate void LoadCompleteEventHandler(IgnoreChangeEventArgs e);

        public event GetChangeFlagEventHandler GetChangeFlag;
        public delegate void GetChangeFlagEventHandler(object sender, EventArgs e);

        public event EventHandler CloneValue;
        public event EventHandler InitializeValue;

        public event EventHandler UndoChange;

        public event SetChangeFlagEventHandler SetChangeFlag;
        public delegate void SetChangeFlagEventHandler(object sender, SetChangeFlagEventArgs e);

        public event EnableDisableChangedEventHandler EnableDisableChanged;
        public delegate void EnableDisableChangedEventHandler(object sender, EnableDisableChangedEventArgs e);

        public event IgnoreChangeEventHandler IgnoreChange;
        public delegate void IgnoreChangeEventHandler(object sender, IgnoreChangeEventArgs e);

        public event ModeStatusTextChangedEventHandler ModeStatusTextChanged;
        public delegate void ModeStatusTextChangedEventHandler(object sender, ModeStatusTextChangedEventArgs e);

        public event StatusTextChangedEventHandler StatusTextChanged;
        public delegate void StatusTextChangedEventHandler(object sender, StatusTextChangedEventArgs e);

        public event SetValidationEventHandler SetValidation;
        public delegate void SetValidationEventHandler(object sender, SetValidationEventArgs e);

        public event ObjectValueChangedEventHandler ObjectValueChanged;
        public delegate void ObjectValueChangedEventHandler(object sender, ObjectValueChangedEventArgs e);

        /// <summary>
        /// Each raiser tests for subscribers and then invokes with this window as sender, so it is
        /// a no-op with none attached; overriding without calling base suppresses the event.
        /// </summary>
        protected virtual void OnCloneValue(EventArgs e)
        {
            if (CloneValue != null)
                CloneValue.Invoke(this, e);
        }

        protected virtual void OnEnableDisableChanged(EnableDisableChangedEventArgs e)
        {
            if (EnableDisableChanged != null)
                EnableDisableChanged.Invoke(this, e);
        }

        protected virtual void OnGetChangeFlag(EventArgs e)
        {
            if (GetChangeFlag != null)
                GetChangeFlag.Invoke(this, e);
        }

        /// <summary>
        /// Ignores both arguments; its signature fits RoutedEventHandler, so it can be attached to
        /// routed input events on the window. It only sets the flag to true, and repeated calls
        /// keep it true.
        /// </summary>
        protected virtual void OnKeyUp(object sender, RoutedEventArgs e)
        {
            this.IsObjectValueChanged = true;
        }

        protected virtual void OnIgnoreChange(IgnoreChangeEventArgs e)
        {
            if (IgnoreChange != null)
                IgnoreChange.Invoke(this, e);
        }

        protected virtual void OnInitializeValue(EventArgs e)
        {
            if (InitializeValue != null)
                InitializeValue.Invoke(this, e);
        }

        public virtual void OnModeStatusTextChanged(ModeStatusTextChangedEventArgs e)
        {
            if (ModeStatusTextChanged != null)
                ModeStatusTextChanged.Invoke(this, e);
        }

        public virtual void OnObjectValueChanged(ObjectValueChangedEventArgs e)
        {
            if (ObjectValueChanged != null)
                ObjectValueChanged.Invoke(this, e);
        }

        protected virtual void OnSetChangeFlag(SetChangeFlagEventArgs e)
        {
            if (SetChangeFlag != null)
                SetChangeFlag.Invoke(this, e);
        }

        protected virtual void OnSetValidation(SetValidationEventArgs e)
        {
            if (SetValidation != null)
                SetValidation.Invoke(this, e);
        }

        /// <summary>
        /// Public, so code holding this window can raise StatusTextChanged on it directly.
        /// </summary>
        public virtual void OnStatusTextChanged(StatusTextChangedEventArgs e)
        {
            if (StatusTextChanged != null)
                StatusTextChanged.Invoke(this, e);
        }

        protected virtual void OnUndoChange(EventArgs e)
        {
            if (UndoChange != null)
                UndoChange.Invoke(this, e);
        }
    }
}
