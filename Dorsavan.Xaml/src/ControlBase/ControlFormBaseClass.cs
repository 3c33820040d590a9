/*
 * Gives form-style user controls a bindable IsObjectValueChanged flag and a set of notification
 * events. Each event has a virtual On method that raises it, with this control as sender, only
 * when a handler is attached. OnKeyUp is the one method that changes state: it sets the flag to
 * true. Derived forms call the On methods to raise the events, and hosting code subscribes to
 * them. The class itself decides nothing about when navigation, file, validation or status events
 * occur; it only forwards the arguments it is given.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using global::Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract, so it exists only as the base of concrete forms; apart from OnKeyUp its members
    /// carry no behavior beyond forwarding to subscribers.
    /// </summary>
    public abstract class ControlFormBaseClass : UserControl
    {
        /// <summary>
        /// Registered with this class as owner and false as default, so a new form starts
        /// unchanged; as a dependency property it can be bound in XAML, and bindings see the new
        /// value when it is set.
        /// </summary>
        public static readonly DependencyProperty IsObjectValueChangedProperty = DependencyProperty.Register("IsObjectValueChanged", typeof(bool), typeof(ControlFormBaseClass), new PropertyMetadata(false));

        public static readonly RoutedEvent KeyUp;

        /// <summary>
        /// CLR wrapper over the dependency property: reads and writes go through GetValue and
        /// SetValue, so a value supplied by a binding or style is what the getter returns.
        /// </summary>
        public bool IsObjectValueChanged
        {
            get { return (bool)GetValue(IsObjectValueChangedProperty); }
            set { SetValue(IsObjectValueChangedProperty, value); }
        }

        /// <summary>
        /// Callback types that each take a single Control; they share one signature but are
        /// distinct delegate types, so one cannot be passed where another is expected without
        /// conversion.
        /// </summary>
        public delegate void ControlObjectCallbackDelegate(Control ctl);
        public delegate void ControlPageCallbackDelegate(Control ctl);
        public delegate void DependencyObjectCallbackDelegate(Control ctl);
        /// <summary>
        /// Takes only the event arguments and no sender, unlike the handler delegates below.
        /// </summary>
        public delegate void LoadCompleteEventHandler(EventArgs e);

        public event DataNavigationEventHandler DataNavigation;
        public delegate void DataNavigationEventHandler(object sender, DataNavigationEventArgs e);

        /// <summary>
        /// Plain EventHandler events, raised by OnCloneValue, OnInitializeValue and OnUndoChange
        /// with whatever EventArgs the caller passes.
        /// </summary>
        public event EventHandler CloneValue;
        public event EventHandler InitializeValue;

        public event EventHandler UndoChange;

        public event FileEventHandler File;
        public delegate void FileEventHandler(object sender, FileEventArgs e);

        public event GetChangeFlagEventHandler GetChangeFlag;
        public delegate void GetChangeFlagEventHandler(object sender, EventArgs e);

        public event SetChangeFlagEventHandler SetChangeFlag;
        public delegate void SetChangeFlagEventHandler(object sender, SetChangeFlagEventArgs e);

        public event EnableDisableChangedEventHandler EnableDisableChanged;
        public delegate void EnableDisableChangedEventHandler(object sender, EnableDisableChangedEventArgs e);

        public event IgnoreChangeEventHandler IgnoreChange;
        public delegate void IgnoreChangeEventHandler(object sender, IgnoreChangeEventArgs e);

        public event SetListViewStatusTextEventHandler SetListViewStatusText;
        public delegate void SetListViewStatusTextEventHandler(object sender, SetListViewStatusTextEventArgs e);

        public event ModeStatusTextChangedEventHandler ModeStatusTextChanged;
        public delegate void ModeStatusTextChangedEventHandler(object sender, ModeStatusTextChangedEventArgs e);

        public event StatusTextChangedEventHandler StatusTextChanged;
        public delegate void StatusTextChangedEventHandler(object sender, StatusTextChangedEventArgs e);

        public event SetValidationEventHandler SetValidation;
        public delegate void SetValidationEventHandler(object sender, SetValidationEventArgs e);

        public event ObjectValueChangedEventHandler ObjectValueChanged;
        public delegate void ObjectValueChangedEventHandler(object sender, ObjectValueChangedEventArgs e);

        /// <summary>
        /// Every On method below follows one pattern: if the event has any subscriber, invoke it
        /// with this control as sender and the given arguments; with none, the call does nothing.
        /// Being virtual, an override that skips the base call stops the event from reaching
        /// subscribers.
        /// </summary>
        protected virtual void OnCloneValue(EventArgs e)
        {
            if (CloneValue != null)
                CloneValue.Invoke(this, e);
        }

        protected virtual void OnDataNavigation(DataNavigationEventArgs e)
        {
            if (DataNavigation != null)
                DataNavigation.Invoke(this, e);
        }

        protected virtual void OnFile(FileEventArgs e)
        {
            if (File != null)
                File.Invoke(this, e);
        }

        protected virtual void OnGetChangeFlag(EventArgs e)
        {
            if (GetChangeFlag != null)
                GetChangeFlag.Invoke(this, e);
        }

        /// <summary>
        /// Ignores both arguments and only sets the flag; its signature fits RoutedEventHandler, so
        /// it can be attached to routed input events. Repeated calls leave the flag true, and it is
        /// the only method here that writes it, always to true.
        /// </summary>
        protected virtual void OnKeyUp(object sender, RoutedEventArgs e)
        {
            this.IsObjectValueChanged = true;
        }

        protected virtual void OnInitializeValue(EventArgs e)
        {
            if (InitializeValue != null)
                InitializeValue.Invoke(this, e);
        }

        protected virtual void OnSetChangeFlag(SetChangeFlagEventArgs e)
        {
            if (SetChangeFlag != null)
                SetChangeFlag.Invoke(this, e);
        }

        protected virtual void OnEnableDisableChanged(EnableDisableChangedEventArgs e)
        {
            if (EnableDisableChanged != null)
                EnableDisableChanged.Invoke(this, e);
        }

        protected virtual void OnIgnoreChange(IgnoreChangeEventArgs e)
        {
            if (IgnoreChange != null)
                IgnoreChange.Invoke(this, e);
        }

        protected virtual void OnSetListViewStatusText(SetListViewStatusTextEventArgs e)
        {
            if (SetListViewStatusText != null)
                SetListViewStatusText.Invoke(this, e);
        }

        /// <summary>
        /// Public, unlike most raisers here, so code outside the class hierarchy can raise
        /// ModeStatusTextChanged on this control.
        /// </summary>
        public virtual void OnModeStatusTextChanged(ModeStatusTextChangedEventArgs e)
        {
            if (ModeStatusTextChanged != null)
                ModeStatusTextChanged.Invoke(this, e);
        }

        protected virtual void OnStatusTextChanged(StatusTextChangedEventArgs e)
        {
            if (StatusTextChanged != null)
                StatusTextChanged.Invoke(this, e);
        }

        protected virtual void OnSetValidation(SetValidationEventArgs e)
        {
            if (SetValidation != null)
                SetValidation.Invoke(this, e);
        }

        protected virtual void OnUndoChange(EventArgs e)
        {
            if (UndoChange != null)
                UndoChange.Invoke(this, e);
        }

        /// <summary>
        /// Also public, so a host or child can report a value change through this form's event;
        /// raising it does not touch IsObjectValueChanged.
        /// </summary>
        public virtual void OnObjectValueChanged(ObjectValueChangedEventArgs e)
        {
            if (ObjectValueChanged != null)
                ObjectValueChanged.Invoke(this, e);
        }

    }

}
