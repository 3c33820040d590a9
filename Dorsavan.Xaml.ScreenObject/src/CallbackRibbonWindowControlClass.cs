using System;
using System.Windows;
using System.Windows.Controls;

using System.Reflection;

using Dorsavan.Global;
using Dorsavan.Xaml.Global;

using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.ScreenObject;

namespace Dorsavan.Xaml.ScreenObject
{
    #region Class - CallbackRibbonWindowControl

    /// <summary>
    /// Window base that subscribes each control to the form-wide enable, ignore, change-flag and
    /// validation events, and listens for its value changes.
    /// </summary>
    public abstract class CallbackRibbonWindowControlClass : Dorsavan.Xaml.ControlBase.ControlRibbonWindowBaseClass
    {
        #region Constructor Section

        private Dorsavan.Global.ConstantClass Constant = new Dorsavan.Global.ConstantClass();
        private Dorsavan.Global.GlobalMethodClass GlobalMethod = new Dorsavan.Global.GlobalMethodClass();
        private Dorsavan.Xaml.Global.GlobalMethodClass GlobalMethodWPF = new Dorsavan.Xaml.Global.GlobalMethodClass();

        /// <summary>
        /// Runs when the class for the type is instanciated whether by code or by the VS compiler if the 
        /// class is used in designer.
        /// </summary>
        static CallbackRibbonWindowControlClass()
        {
        }//Constructor - static CallbackRibbonWindowControlClass

        /// <summary>
        /// Standard constructor for the class.
        /// </summary>
        public CallbackRibbonWindowControlClass()
        {
        }//Constructor - public CallbackRibbonWindowControlClass
        #endregion

        /// <summary>
        /// Called when a controls needs to change the state of all controls (disable). 
        /// </summary>
        protected override void OnEnableDisableChanged(EnableDisableChangedEventArgs e)
        {
            // Pass-through override; subclasses can extend it but should keep the base call so the
            // event still reaches controls.
            base.OnEnableDisableChanged(e);
        }//Callback method OnEnableDisableChanged

        /// <summary>
        /// Called to pass back a response of what to do with a single control on a form.
        /// </summary>
        protected override void OnIgnoreChange(IgnoreChangeEventArgs e)
        {
            base.OnIgnoreChange(e);
        }//Callback method OnIgnoreChange        

        /// <summary>
        /// The method sets/resets the contents of a controls (text box, radio box) to indicate
        /// its altered, it then updates the status bar to remind the user what changes have been
        /// made but not saved.
        /// </summary>
        protected override void OnSetChangeFlag(SetChangeFlagEventArgs e)
        {
            base.OnSetChangeFlag(e);
        }//Callback method OnSetChangeFlag

        protected override void OnSetValidation(Dorsavan.Xaml.Global.SetValidationEventArgs e)
        {
            base.OnSetValidation(e);
        }//Callback method OnSetValidation

        protected virtual void OnStatusTextChanged(object sender, StatusTextChangedEventArgs e)
        {
        }//OnStatusTextChanged

        /// <summary>
        /// Any control change sets the form flag; nothing in this class clears it again.
        /// </summary>
        public virtual void OnObjectValueChanged(object sender, ObjectValueChangedEventArgs e)
        {
            this.IsObjectValueChanged = true;
        }//Callback method OnObjectValueChanged

        /// <summary>
        /// Each handler is bound by name, so a control must expose a public instance method with
        /// exactly that name and a matching signature.
        /// </summary>
        public void ControlFormCallback(Control ctl)
        {
            Delegate del;
            // Each binding has its own try, so one failure does not stop the others.
            try
            {
                // With throwOnBindFailure set to false, a control without the method gives null;
                // adding a null delegate leaves the event unchanged.
                del = Delegate.CreateDelegate(typeof(Dorsavan.Xaml.ControlBase.ControlRibbonWindowBaseClass.EnableDisableChangedEventHandler), ctl, "OnEnableDisableChanged", false);
                EnableDisableChanged += (ControlRibbonWindowBaseClass.EnableDisableChangedEventHandler)del;
            }
            catch
            {
            }
            try
            {
                del = Delegate.CreateDelegate(typeof(ControlRibbonWindowBaseClass.IgnoreChangeEventHandler), ctl, "OnIgnoreChange", false);
                IgnoreChange += (ControlRibbonWindowBaseClass.IgnoreChangeEventHandler)del;
            }
            catch
            {
            }
            try
            {
                del = Delegate.CreateDelegate(typeof(ControlRibbonWindowBaseClass.GetChangeFlagEventHandler), ctl, "OnGetChangeFlag", false);
                GetChangeFlag += (ControlRibbonWindowBaseClass.GetChangeFlagEventHandler)del;
            }
            catch
            {
            }
            try
            {
                del = Delegate.CreateDelegate(typeof(ControlRibbonWindowBaseClass.SetChangeFlagEventHandler), ctl, "OnSetChangeFlag", false);
                SetChangeFlag += (ControlRibbonWindowBaseClass.SetChangeFlagEventHandler)del;
            }
            catch
            {
            }
            try
            {
                del = Delegate.CreateDelegate(typeof(ControlRibbonWindowBaseClass.SetValidationEventHandler), ctl, "OnSetValidation", false);
                SetValidation += (ControlRibbonWindowBaseClass.SetValidationEventHandler)del;
            }
            catch
            {
            }
            try
            {
                // Just check these
                Type ctlType = ctl.GetType();
                // A missing property or a non-bool value throws here, skipping the value-change
                // hookup below; the result is not used.
                bool IsChange = (bool)ctlType.InvokeMember("IsObjectValueChanged",
                            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty, null, ctl, null);

                // Matching is by exact runtime type name, so a subclass of these types is not
                // subscribed.
                switch (ctlType.Name)
                {
                    case "CheckBoxClass":
                        CheckBoxClass checkBoxClass = new CheckBoxClass();
                        ((Dorsavan.Xaml.ScreenObject.CheckBoxClass)ctl).ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "ComboBoxClass":
                        ComboBoxClass comboBoxClass = new ComboBoxClass();
                        ((Dorsavan.Xaml.ScreenObject.ComboBoxClass)ctl).ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "DatePickerClass":
                        DatePickerClass datePickerClass = new DatePickerClass();
                        ((Dorsavan.Xaml.ScreenObject.DatePickerClass)ctl).ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "ListViewClass":
                        ListViewClass listViewClass = new ListViewClass();
                        ((Dorsavan.Xaml.ScreenObject.ListViewClass)ctl).ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "RadioButtonClass":
                        RadioButtonClass radioButtonClass = new RadioButtonClass();
                        ((Dorsavan.Xaml.ScreenObject.RadioButtonClass)ctl).ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "TextBoxClass":
                        TextBoxClass textBoxClass = new TextBoxClass();
                        ((Dorsavan.Xaml.ScreenObject.TextBoxClass)ctl).ObjectValueChanged += OnObjectValueChanged;
                        break;
                    case "TypedTextBoxClass":
                        TypedTextBoxClass typedTextBoxClass = new TypedTextBoxClass();
                        ((Dorsavan.Xaml.ScreenObject.TypedTextBoxClass)ctl).ObjectValueChanged += OnObjectValueChanged;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are swallowed, so an unsubscribed control gives no sign.
                ex.Message.ToString();
            }
        }//Method - ControlFormCallback 
    }//Class - CallbackRibbonWindowControl
    #endregion
}//NameSpace (client)
