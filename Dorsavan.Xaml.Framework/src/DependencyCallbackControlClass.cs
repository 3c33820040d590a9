/*
 * Connects a screen container to the input controls it holds, so events raised on the container
 * reach each control and a value change in any control marks the container as changed.
 * ControlObjectCallback binds eight container events by reflection to same-named handler methods
 * on a control. Then, for a fixed list of control type names, it subscribes OnObjectValueChanged
 * to that control's ObjectValueChanged. ControlObjectCallbackAll makes only the InitializeValue
 * binding and that change hook, ControlObjectCallbackInput makes only the other seven bindings,
 * and ControlObjectCallbackInputDisconnect removes those seven again. Each binding failure is
 * swallowed on its own, so a control that lacks one handler still gets the rest.
 */
#region

#endregion

namespace Dorsavan.Xaml.Framework
{
    #region

    using System;
    using System.Reflection;
    using Dorsavan.Xaml.ControlBase;
    using Dorsavan.Xaml.Global;
    using Dorsavan.Xaml.ScreenObject;

    #endregion

    /// <summary>
    /// Base for screen containers that wire their input controls to the container's events, so one
    /// raise reaches every connected control and value changes flag the container as changed.
    /// </summary>
    public abstract class DependencyCallbackControlClass : ControlDependencyObjectBaseClass
    {
        static DependencyCallbackControlClass()
        {
        }

        public DependencyCallbackControlClass()
        {
        }

        /// <summary>
        /// Does nothing unless a subclass overrides it; it is an overload separate from the
        /// one-argument override below, which receives only the event data and no sender.
        /// </summary>
        protected virtual void
            OnEnableDisableChanged(object sender, EnableDisableChangedEventArgs e)
        {
        }

        /// <summary>
        /// Adds nothing to the base behaviour; a subclass that overrides this should call base to
        /// keep it.
        /// </summary>
        protected override void
            OnEnableDisableChanged(EnableDisableChangedEventArgs e)
        {
            base.OnEnableDisableChanged(e);
        }

        /// <summary>
        /// Empty hook with the shape of a WPF RoutedPropertyChangedEventHandler&lt;string&gt;, so
        /// it can be subscribed to such an event; the behaviour comes from a subclass override.
        /// </summary>
        protected virtual void OnListViewStatusTextChanged(object sender,
            System.Windows.RoutedPropertyChangedEventArgs<string> e)
        {
        }

        /// <summary>
        /// Being public, it can be subscribed to another object's event; each raise overwrites
        /// ModeStatusText with the event's PropText, so the last raise wins.
        /// </summary>
        public virtual void OnModeStatusTextChanged(object sender,
            ModeStatusTextChangedEventArgs e)
        {
            ModeStatusText = e.PropText;
        }

        /// <summary>
        /// Subscribed to each recognised control's ObjectValueChanged below; any value change marks
        /// the whole container as changed.
        /// </summary>
        public virtual void OnObjectValueChanged(object sender,
            ObjectValueChangedEventArgs e)
        {
            // Only ever set to true in this class; nothing here resets it, so after the first
            // change it stays true however many further changes come.
            IsObjectValueChanged = true;
        }

        /// <summary>
        /// Like the overrides of OnIgnoreChange and OnSetValidation below, this only passes the
        /// event data on to the base class.
        /// </summary>
        protected override void
            OnSetChangeFlag(SetChangeFlagEventArgs e)
        {
            base.OnSetChangeFlag(e);
        }

        protected override void
            OnIgnoreChange(IgnoreChangeEventArgs e)
        {
            base.OnIgnoreChange(e);
        }

        protected override void
            OnSetValidation(SetValidationEventArgs e)
        {
            base.OnSetValidation(e);
        }

        public virtual void OnStatusTextChanged(object sender,
            StatusTextChangedEventArgs e)
        {
            // Passes sender and event data unchanged to the base class method.
            base.OnStatusTextChanged(sender, e);
        }

        /// <summary>
        /// Has the TextChangedEventHandler signature, so it can be hooked to a plain WPF TextBox
        /// and mark the container as changed on each edit.
        /// </summary>
        protected virtual
            void OnTextChanged(object sender,
                System.Windows.Controls.
                    TextChangedEventArgs e)
        {
            // Same effect as OnObjectValueChanged: every edit sets the flag, and nothing in this
            // class clears it.
            IsObjectValueChanged = true;
        }

        /// <summary>
        /// Callback, für Event InitializeValue, CloneValue, UndoChange,
        /// EnableDisableChanged, ObjectValueChanged, IgnoreChange,
        /// GetChangeFlag, SetChangeFlag, SetValidation
        /// </summary>
        public void ControlObjectCallback(System.Windows.Controls.Control
            ctl)
        {
            // Errors not absorbed by the inner catches end in the outer catch and are discarded,
            // so wiring problems do not reach the caller.
            try
            {
                Delegate d;
                // Each binding has its own try, so one failed binding does not stop the following
                // ones.
                try
                {
                    // CreateDelegate looks for an instance method on ctl named OnInitializeValue
                    // whose signature fits EventHandler; the false argument keeps the name match
                    // case-sensitive. If no such method exists it throws ArgumentException, which
                    // the empty catch drops; a null ctl throws here too and is dropped the same
                    // way.
                    d = Delegate.CreateDelegate(typeof(EventHandler), ctl,
                        "OnInitializeValue", false);
                    // Adds the control's method to the container's event, so raising
                    // InitializeValue calls it with ctl as the target.
                    InitializeValue += (EventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(typeof(EventHandler), ctl,
                        "OnCloneValue", false);

                    CloneValue += (EventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(typeof(EventHandler), ctl,
                        "OnUndoChange", false);

                    UndoChange += (EventHandler)d;
                }
                catch
                {
                }

                try
                {
                    // The delegate type is the base class's EnableDisableChangedEventHandler, so
                    // the control's OnEnableDisableChanged must have exactly that handler's
                    // parameter list; a control whose method takes other argument types is
                    // skipped.
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                EnableDisableChangedEventHandler), ctl,
                        "OnEnableDisableChanged", false);
                    // The cast only changes the static type: CreateDelegate has already returned
                    // an instance of this handler type, so the cast cannot fail once creation
                    // succeeded.
                    EnableDisableChanged +=
                        (
                            ControlDependencyObjectBaseClass.
                                EnableDisableChangedEventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                IgnoreChangeEventHandler), ctl,
                        "OnIgnoreChange", false);
                    IgnoreChange +=
                        (
                            ControlDependencyObjectBaseClass.
                                IgnoreChangeEventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                GetChangeFlagEventHandler), ctl,
                        "OnGetChangeFlag", false);
                    GetChangeFlag +=
                        (
                            ControlDependencyObjectBaseClass.
                                GetChangeFlagEventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                SetChangeFlagEventHandler), ctl,
                        "OnSetChangeFlag", false);
                    // SetChangeFlag and GetChangeFlag are bound independently, so a control can
                    // receive one of them without the other.
                    SetChangeFlag +=
                        (
                            ControlDependencyObjectBaseClass.
                                SetChangeFlagEventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                SetValidationEventHandler), ctl,
                        "OnSetValidation", false);
                    SetValidation +=
                        (
                            ControlDependencyObjectBaseClass.
                                SetValidationEventHandler)d;
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }

            // A null ctl makes GetType throw here; the catch below takes it, so a null control
            // ends up with no change hook.
            try
            {
                // Reading IsObjectValueChanged by reflection throws for a control without that
                // property, which skips the whole switch, so such a control never gets the change
                // hook.
                Type t = ctl.GetType();
                // The cast to bool also throws when the property has another type, which skips the
                // switch as well.
                var isObjectValueChanged = (bool)
                    t.InvokeMember("IsObjectValueChanged",
                        BindingFlags.Public | BindingFlags.NonPublic |
                        BindingFlags.Instance | BindingFlags.GetProperty,
                        null, ctl, null);
                // Matching is on the exact runtime type name, so a subclass of one of these
                // controls has a different name and is not hooked.
                switch (t.Name)
                {
                    // A second call for the same control adds OnObjectValueChanged again, so each
                    // value change then runs it once per subscription.
                    case "CheckBoxClass":
                        var checkBox = new CheckBoxClass();
                        ((ControlCheckBoxBaseClass)(CheckBoxClass)ctl).ObjectValueChanged +=
                            OnObjectValueChanged;
                        break;
                    // For every case, the inner cast from Control to the named class is checked at
                    // run time; a type from another namespace with the same Name would fail it
                    // with InvalidCastException, caught below, and stay unhooked.
                    case "ComboBoxClass":
                        var combobox = new ComboBoxClass();
                        ((ControlComboBoxBaseClass)(ComboBoxClass)ctl).ObjectValueChanged +=
                            OnObjectValueChanged;
                        break;
                    case "DatePickerClass":
                        var datePicker = new DatePickerClass();
                        ((ControlDatePickerBaseClass)(DatePickerClass)ctl).
                            ObjectValueChanged += OnObjectValueChanged;
                        break;
                    // OnObjectValueChanged is virtual, so the delegate made from it calls the most
                    // derived override on this container, not necessarily the version above.
                    case "ListViewClass":
                        var listview = new ListViewClass();
                        ((ControlListViewBaseClass)(ListViewClass)ctl).ObjectValueChanged +=
                            OnObjectValueChanged;
                        break;
                    case "NumericUpDownClass":
                        var numericUpDown = new NumericUpDownClass();
                        ((ControlNumericUpDownBaseClass)(NumericUpDownClass)ctl).
                            ObjectValueChanged += OnObjectValueChanged;
                        break;
                    // A control whose type name matches no case passes the property check and
                    // leaves the switch with nothing subscribed.
                    case "RadioButtonClass":
                        var radioButton = new RadioButtonClass();
                        ((ControlRadioButtonBaseClass)(RadioButtonClass)ctl).ObjectValueChanged +=
                            OnObjectValueChanged;
                        break;
                    case "TextBoxClass":
                        var textbox = new TextBoxClass();
                        ((ControlTextBoxBaseClass)(TextBoxClass)ctl).ObjectValueChanged +=
                            OnObjectValueChanged;
                        break;
                    // TypedTextBoxClass goes through ControlTextBoxBaseClass, so its cast chain
                    // only compiles while it derives from that class.
                    case "TypedTextBoxClass":
                        var typedTextBox = new TypedTextBoxClass();
                        ((ControlTextBoxBaseClass)(TypedTextBoxClass)ctl).ObjectValueChanged +=
                            OnObjectValueChanged;
                        break;
                }
            }
            catch (Exception ex)
            {
                string tt = ex.Message;
            }
        }

        /// <summary>
        /// Callback, für Event InitializeValue, ObjectValueChanged
        /// </summary>
        public void ControlObjectCallbackAll(System.Windows.Controls.Control
            ctl)
        {
            // Binds only InitializeValue, then adds the same change hook as ControlObjectCallback;
            // with ControlObjectCallbackInput it covers everything ControlObjectCallback binds, so
            // calling ControlObjectCallback as well as either of these subscribes the shared
            // handlers twice.
            try
            {
                try
                {
                    // Same case-sensitive lookup as in ControlObjectCallback: a control without an
                    // EventHandler-shaped OnInitializeValue is skipped silently.
                    var d = Delegate.CreateDelegate(typeof(EventHandler), ctl,
                        "OnInitializeValue", false);
                    InitializeValue += (EventHandler)d;
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }

            try
            {
                Type t = ctl.GetType();
                // Same check as in ControlObjectCallback: without a readable bool
                // IsObjectValueChanged property the reflection call throws and the switch is
                // skipped.
                var isObjectValueChanged = (bool)
                    t.InvokeMember("IsObjectValueChanged",
                        BindingFlags.Public | BindingFlags.NonPublic |
                        BindingFlags.Instance | BindingFlags.GetProperty,
                        null, ctl, null);
                // Calling this after ControlObjectCallback for the same control subscribes
                // OnObjectValueChanged once more, so each value change then runs it twice.
                switch (t.Name)
                {
                    case "CheckBoxClass":
                        var checkBox = new CheckBoxClass();
                        ((ControlCheckBoxBaseClass)(CheckBoxClass)ctl).
                            ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "ComboBoxClass":
                        var combobox = new ComboBoxClass();
                        ((ControlComboBoxBaseClass)(ComboBoxClass)ctl).
                            ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "DatePickerClass":
                        var datePicker = new DatePickerClass();
                        ((ControlDatePickerBaseClass)(DatePickerClass)ctl).
                            ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "ListViewClass":
                        var listview = new ListViewClass();
                        ((ControlListViewBaseClass)(ListViewClass)ctl).
                            ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "NumericUpDownClass":
                        var numericUpDown = new NumericUpDownClass();
                        ((ControlNumericUpDownBaseClass)
                            (NumericUpDownClass)ctl).ObjectValueChanged +=
                            OnObjectValueChanged;
                        break;
                    case "RadioButtonClass":
                        var radioButton = new RadioButtonClass();
                        ((ControlRadioButtonBaseClass)(RadioButtonClass)ctl).
                            ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "TextBoxClass":
                        var textbox = new TextBoxClass();
                        ((ControlTextBoxBaseClass)(TextBoxClass)ctl).
                            ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "TypedTextBoxClass":
                        var typedTextBox = new TypedTextBoxClass();
                        ((ControlTextBoxBaseClass)(TypedTextBoxClass)ctl).
                            ObjectValueChanged += OnObjectValueChanged;
                        break;
                }
            }
            catch (Exception ex)
            {
                string tt = ex.Message;
            }
        }

        /// <summary>
        /// Callback, für Event CloneValue, UndoChange,
        /// EnableDisableChanged, IgnoreChange,
        /// GetChangeFlag, SetChangeFlag, SetValidation
        /// </summary>
        public void ControlObjectCallbackInput(System.Windows.Controls.Control
            ctl)
        {
            // Binds the seven events other than InitializeValue and adds no change hook;
            // ControlObjectCallbackInputDisconnect undoes exactly these seven.
            try
            {
                Delegate d;
                try
                {
                    // Each call adds another subscription: after connecting the same control
                    // twice, one CloneValue raise calls its OnCloneValue twice.
                    d = Delegate.CreateDelegate(typeof(EventHandler), ctl,
                        "OnCloneValue", false);
                    CloneValue += (EventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(typeof(EventHandler), ctl,
                        "OnUndoChange", false);
                    UndoChange += (EventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                EnableDisableChangedEventHandler), ctl,
                        "OnEnableDisableChanged", false);
                    // A control whose OnEnableDisableChanged has a different parameter list fails
                    // binding here and does not follow enable/disable changes, while the remaining
                    // bindings still go ahead.
                    EnableDisableChanged +=
                        (
                            ControlDependencyObjectBaseClass.
                                EnableDisableChangedEventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                IgnoreChangeEventHandler), ctl,
                        "OnIgnoreChange", false);
                    IgnoreChange +=
                        (
                            ControlDependencyObjectBaseClass.
                                IgnoreChangeEventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                GetChangeFlagEventHandler), ctl,
                        "OnGetChangeFlag", false);
                    GetChangeFlag +=
                        (
                            ControlDependencyObjectBaseClass.
                                GetChangeFlagEventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                SetChangeFlagEventHandler), ctl,
                        "OnSetChangeFlag", false);
                    SetChangeFlag +=
                        (
                            ControlDependencyObjectBaseClass.
                                SetChangeFlagEventHandler)d;
                }
                catch
                {
                }

                // Last binding; because each step has its own try, a failure here leaves the
                // subscriptions already added above in place.
                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                SetValidationEventHandler), ctl,
                        "OnSetValidation", false);
                    SetValidation +=
                        (
                            ControlDependencyObjectBaseClass.
                                SetValidationEventHandler)d;
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Reverses ControlObjectCallbackInput. A new delegate to the same method on the same
        /// control equals the one added, so -= removes one earlier subscription, and does nothing
        /// if none is present.
        /// </summary>
        public void ControlObjectCallbackInputDisconnect(
            System.Windows.Controls.Control ctl)
        {
            // Does not touch InitializeValue or the ObjectValueChanged hook, so a control
            // connected through ControlObjectCallback or ControlObjectCallbackAll keeps both after
            // this call.
            try
            {
                Delegate d;
                try
                {
                    // The delegate is rebuilt from ctl and the method name, so it matches the
                    // earlier one by target and method; if ctl lacks the method, creation throws
                    // and the removal is skipped, which does no harm because the same lookup
                    // failed when connecting.
                    d = Delegate.CreateDelegate(typeof(EventHandler), ctl,
                        "OnCloneValue", false);
                    CloneValue -= (EventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(typeof(EventHandler), ctl,
                        "OnUndoChange", false);
                    // Example: after two ControlObjectCallbackInput calls for the same control,
                    // one disconnect leaves a single OnUndoChange subscription, and a second
                    // disconnect leaves none.
                    UndoChange -= (EventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                EnableDisableChangedEventHandler), ctl,
                        "OnEnableDisableChanged", false);
                    EnableDisableChanged -=
                        (
                            ControlDependencyObjectBaseClass.
                                EnableDisableChangedEventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                IgnoreChangeEventHandler), ctl,
                        "OnIgnoreChange", false);
                    IgnoreChange -=
                        (
                            ControlDependencyObjectBaseClass.
                                IgnoreChangeEventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                GetChangeFlagEventHandler), ctl,
                        "OnGetChangeFlag", false);
                    GetChangeFlag -=
                        (
                            ControlDependencyObjectBaseClass.
                                GetChangeFlagEventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                SetChangeFlagEventHandler), ctl,
                        "OnSetChangeFlag", false);
                    SetChangeFlag -=
                        (
                            ControlDependencyObjectBaseClass.
                                SetChangeFlagEventHandler)d;
                }
                catch
                {
                }

                try
                {
                    d = Delegate.CreateDelegate(
                        typeof(ControlDependencyObjectBaseClass.
                                SetValidationEventHandler), ctl,
                        "OnSetValidation", false);
                    // Like the other removals, this one runs even if those above failed, since
                    // each sits in its own try.
                    SetValidation -=
                        (
                            ControlDependencyObjectBaseClass.
                                SetValidationEventHandler)d;
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }
    }
}
