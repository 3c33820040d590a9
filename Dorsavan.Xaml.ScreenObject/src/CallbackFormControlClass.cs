/*
 * Abstract form base that links a form to its child controls in both directions.
 * ControlFormCallback takes a control and subscribes that control's OnIgnoreChange method to the
 * form's IgnoreChange event. It then subscribes the form's OnObjectValueChanged to the control's
 * ObjectValueChanged event, but only when the control's runtime type name is one of seven listed.
 * After that, a change in any wired control sets IsObjectValueChanged on the form. The two
 * registrations sit in separate try blocks, so a failure in the first does not stop the second.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ScreenObject
{   
  public abstract class CallbackFormControlClass : Dorsavan.Xaml.ControlBase.ControlFormBaseClass 
  {
    #region Static Constructor
    static CallbackFormControlClass()
    {
    }
    #endregion

    #region Public Constructor
    public CallbackFormControlClass()
    {
    }
    #endregion

    #region Protected Methods
    protected override void OnIgnoreChange(IgnoreChangeEventArgs e)
    {
      base.OnIgnoreChange(e);
    }

    /// <summary>
    /// Empty here; subclasses override it to react to status text changes.
    /// </summary>
    protected virtual void OnStatusTextChanged(object sender, StatusTextChangedEventArgs e) { }
    #endregion
    #region Public Methods
    /// <summary>
    /// A change in any one wired control marks the whole form as changed. Nothing in this class
    /// sets the flag back to false.
    /// </summary>
    public virtual void OnObjectValueChanged(Object sender, ObjectValueChangedEventArgs e)
    {
      this.IsObjectValueChanged = true;
    }

    public void ControlFormCallback(Control ctl)
    {

      // Register IgnoreChange delegate.
      try
      {
        // Binds the control's own OnIgnoreChange instance method by name. The false argument makes
        // the lookup case-sensitive. If no method with a matching signature exists, CreateDelegate
        // throws, the catch absorbs it, and the control stays unsubscribed.
        Delegate registerDelegate = Delegate.CreateDelegate(typeof(IgnoreChangeEventHandler), ctl, "OnIgnoreChange", false /*ignore case*/);
        IgnoreChange += (IgnoreChangeEventHandler)registerDelegate;
      }
      catch (Exception ex)
      {
        // The message is only captured, so the caller is not told that registration failed.
        String sException = ex.Message;
      }

      // Register ObjectValueChanged delegate.
      try
      {
        System.Type controlType = ctl.GetType();
        // If the control has no IsObjectValueChanged property, public or not, or it is not a bool,
        // this throws. The catch then skips the event wiring below, so only controls exposing that
        // property get subscribed.
        bool isObjectValueChanged = (bool)controlType.InvokeMember("IsObjectValueChanged", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, ctl, null);

        // Matching is by exact runtime type name, so subclasses of these controls are not wired.
        switch (controlType.Name)
        {
          // Each case casts the control to its class and adds the form's OnObjectValueChanged,
          // wrapped in that control base's own ObjectValueChangedEventHandler delegate type. A
          // type name that matches no case gets only the IgnoreChange link.
          case "CheckBoxClass":
            CheckBoxClass checkBox = new CheckBoxClass();
            ((CheckBoxClass)(ctl)).ObjectValueChanged += new Dorsavan.Xaml.ControlBase.ControlCheckBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;

          case "ComboBoxClass":
            ComboBoxClass comboBox = new ComboBoxClass();
            ((ComboBoxClass)(ctl)).ObjectValueChanged += new Dorsavan.Xaml.ControlBase.ControlComboBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;

          case "DatePickerClass":
            DatePickerClass datePicker = new DatePickerClass();
            ((DatePickerClass)(ctl)).ObjectValueChanged += new Dorsavan.Xaml.ControlBase.ControlDatePickerBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;

          case "ListViewClass":
            ListViewClass ListView = new ListViewClass();
            ((ListViewClass)(ctl)).ObjectValueChanged += new Dorsavan.Xaml.ControlBase.ControlListViewBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;

          case "RadioButtonClass":
            RadioButtonClass RadioButton = new RadioButtonClass();
            ((RadioButtonClass)(ctl)).ObjectValueChanged += new Dorsavan.Xaml.ControlBase.ControlRadioButtonBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            
            break;

          case "TextBoxClass":
            TextBoxClass textBox = new TextBoxClass();
            ((TextBoxClass)(ctl)).ObjectValueChanged += new Dorsavan.Xaml.ControlBase.ControlTextBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;

          // Uses the text box base's delegate type, the same one as the TextBoxClass case.
          case "TypedTextBoxClass":
            TypedTextBoxClass typedTextBox = new TypedTextBoxClass();
            ((TypedTextBoxClass)(ctl)).ObjectValueChanged += new Dorsavan.Xaml.ControlBase.ControlTextBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;
        }

      }
      catch (Exception ex)
      {
        String sException = ex.Message;
      }
    }
    #endregion
  }
}
