/*
 * Connects a child control's handler methods to this control's events and marks this control as
 * changed when the child's value changes. ControlObjectCallback first binds eight handler methods
 * of the child, looked up by name, to the matching events on this control, and skips any binding
 * that fails. It then reads the child's IsObjectValueChanged property by reflection. Next it
 * matches the child's runtime type name against eight known control classes and subscribes
 * OnObjectValueChanged to that child's ObjectValueChanged event. Calling it twice with the same
 * child adds every handler twice.
 */
using Dorsavan.Xaml.Global;
using System;
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// Global WPF Control Class
    /// </summary>
    public abstract class CallbackControlClass : ControlBase.ControlUserControlBaseClass
    {
        #region "Construtors and Events"

        static CallbackControlClass()
        {
        }

        /// <summary>
        /// Global WPF Control Class constructor
        /// </summary>
        public CallbackControlClass()
        {
        }

        /// <summary>
        /// Fires when an EnabledDisable Event is called.
        /// </summary>
        protected override void OnEnableDisableChanged(EnableDisableChangedEventArgs e)
        {
            // The EnableDisableChanged, IgnoreChange, InitializeValue, SetChangeFlag and
            // SetValidation overrides only forward to the base class, so the base behaviour runs
            // unchanged unless a subclass overrides them again.
            base.OnEnableDisableChanged(e);
        }

        /// <summary>
        /// Fires when an ignore change event is called.
        /// </summary>
        protected override void OnIgnoreChange(IgnoreChangeEventArgs e)
        {
            base.OnIgnoreChange(e);
        }

        /// <summary>
        /// Fires when an value initialization event is called.
        /// </summary>
        protected override void OnInitializeValue(EventArgs e)
        {
            base.OnInitializeValue(e);
        }

        /// <summary>
        /// Fires when a set change flag event is called.
        /// </summary>
        protected override void OnSetChangeFlag(SetChangeFlagEventArgs e)
        {
            base.OnSetChangeFlag(e);
        }

        /// <summary>
        /// Fires when an validation event is called.
        /// </summary>
        protected override void OnSetValidation(SetValidationEventArgs e)
        {
            base.OnSetValidation(e);
        }

        /// <summary>
        /// Fires when a status text changed event is called.
        /// </summary>
        protected virtual void OnStatusTextChanged(object sender, StatusTextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Fires when an Object Value Changed event is called.
        /// </summary>
        public virtual void OnObjectValueChanged(object sender, ObjectValueChangedEventArgs e)
        {
            // Any change reported by a subscribed child control sets the flag, and nothing in this
            // class sets it back to false.
            IsObjectValueChanged = true;
        }

        /// <summary>
        /// Handles Callbacks
        /// </summary>
        public void ControlObjectCallback(System.Windows.Controls.Control ctl)
        {
            // Each binding sits in its own try block, so a failure while binding one event does
            // not stop the rest from being wired.
            try
            {
                try
                {
                    // With throwOnBindFailure set to false, CreateDelegate returns null instead of
                    // throwing when the child has no bindable instance method of this name with
                    // the EventHandler signature.
                    Delegate controlDelegate = Delegate.CreateDelegate(typeof(EventHandler), ctl, nameof(OnInitializeValue), false);
                    InitializeValue += (EventHandler)controlDelegate;
                }
                catch { }

                try
                {
                    Delegate controlDelegate = Delegate.CreateDelegate(typeof(EventHandler), ctl, nameof(OnCloneValue), false);
                    CloneValue += (EventHandler)controlDelegate;
                }
                catch { }

                try
                {
                    Delegate controlDelegate = Delegate.CreateDelegate(typeof(EventHandler), ctl, nameof(OnUndoChange), false);
                    UndoChange += (EventHandler)controlDelegate;
                }
                catch { }

                try
                {
                    // Binding needs both the method name and a signature that matches the
                    // handler's delegate type. A method with the right name but other parameters
                    // binds nothing.
                    Delegate controlDelegate = Delegate.CreateDelegate(typeof(EnableDisableChangedEventHandler), ctl, nameof(OnEnableDisableChanged), false);
                    EnableDisableChanged += (EnableDisableChangedEventHandler)controlDelegate;
                }
                catch { }

                try
                {
                    Delegate controlDelegate = Delegate.CreateDelegate(typeof(IgnoreChangeEventHandler), ctl, nameof(OnIgnoreChange), false);
                    IgnoreChange += (IgnoreChangeEventHandler)controlDelegate;
                }
                catch { }

                try
                {
                    Delegate controlDelegate = Delegate.CreateDelegate(typeof(GetChangeFlagEventHandler), ctl, nameof(OnGetChangeFlag), false);
                    GetChangeFlag += (GetChangeFlagEventHandler)controlDelegate;
                }
                catch { }

                try
                {
                    Delegate controlDelegate = Delegate.CreateDelegate(typeof(SetChangeFlagEventHandler), ctl, nameof(OnSetChangeFlag), false);
                    SetChangeFlag += (SetChangeFlagEventHandler)controlDelegate;
                }
                catch { }

                try
                {
                    Delegate controlDelegate = Delegate.CreateDelegate(typeof(SetValidationEventHandler), ctl, nameof(OnSetValidation), false);
                    SetValidation += (SetValidationEventHandler)controlDelegate;
                }
                catch { }
            }
            catch (Exception ex)
            {
                // The exception is caught and only its message is stored in a local, so the method
                // goes on to the value-changed subscription step.
                string msg = ex.Message;
            }

            try
            {
                Type ctype = ctl.GetType();
                // If the child has no readable IsObjectValueChanged property, or the property
                // returns null, this line throws. The catch then skips the switch, so no
                // ObjectValueChanged subscription is made.
                bool isObjectValueChanged = (bool)ctype.InvokeMember(nameof(IsObjectValueChanged), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty, null, ctl, null);

                // The match uses the simple runtime type name, so a class derived from one of
                // these controls under another name matches no case and gets no subscription. For
                // example, a subclass of TextBoxClass named MyTextBox is not wired.
                switch (ctype.Name)
                {
                    case "CheckBoxClass":
                        CheckBoxClass c1 = new CheckBoxClass();
                        ((CheckBoxClass)ctl).ObjectValueChanged += new ControlBase.ControlCheckBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
                        break;
                    case "ComboBoxClass":
                        ComboBoxClass c2 = new ComboBoxClass();
                        ((ComboBoxClass)ctl).ObjectValueChanged += new ControlBase.ControlComboBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
                        break;
                    case "DatePickerClass":
                        DatePickerClass c3 = new DatePickerClass();
                        ((DatePickerClass)ctl).ObjectValueChanged += new ControlBase.ControlDatePickerBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
                        break;
                    case "ListViewClass":
                        ListViewClass c4 = new ListViewClass();
                        ((ListViewClass)ctl).ObjectValueChanged += new ControlBase.ControlListViewBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
                        break;
                    case "NumericUpDownClass":
                        NumericUpDownClass c5 = new NumericUpDownClass();
                        ((NumericUpDownClass)ctl).ObjectValueChanged += new ControlBase.ControlNumericUpDownBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
                        break;
                    case "RadioButtonClass":
                        RadioButtonClass c6 = new RadioButtonClass();
                        ((RadioButtonClass)ctl).ObjectValueChanged += new ControlBase.ControlRadioButtonBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
                        break;
                    case "TextBoxClass":
                        TextBoxClass c7 = new TextBoxClass();
                        ((TextBoxClass)ctl).ObjectValueChanged += new ControlBase.ControlTextBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
                        break;
                    // TypedTextBoxClass derives from TextBoxClass through TypedTextBoxBaseClass,
                    // so its event takes the same text box handler type as the TextBoxClass case.
                    case "TypedTextBoxClass":
                        TypedTextBoxClass c8 = new TypedTextBoxClass();
                        ((TypedTextBoxClass)ctl).ObjectValueChanged += new ControlBase.ControlTextBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
                        break;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }

        }

        #endregion
        #region "Declarations"

        /// <summary>
        /// Every instance of a derived control creates its own GlobalMethodClass when it is
        /// constructed.
        /// </summary>
        private GlobalMethodClass GlobalMethodWPF = new GlobalMethodClass();

        #endregion
    }
}
