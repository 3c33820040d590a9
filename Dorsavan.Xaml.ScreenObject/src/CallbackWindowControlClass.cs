/*
 * Wires each control into a window-level event scheme by reflection. ControlObjectCallback takes
 * one control and looks for methods on it named OnInitializeValue, OnCloneValue, OnUndoChange,
 * OnEnableDisableChanged, OnIgnoreChange, OnGetChangeFlag, OnSetChangeFlag and OnSetValidation.
 * Each one it finds is subscribed to the matching event here (OnInitializeValue to
 * InitializeValue, and so on), so raising that event calls into every wired control. For control
 * types it recognizes by class name, it also subscribes OnObjectValueChanged, which sets
 * IsObjectValueChanged; that single flag is shared by all wired controls. ControlObjectCallback
 * takes a Control, which fits the callback that ControlFind in WindowControlBaseClass passes each
 * control it finds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.ControlBase;
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ScreenObject
{
  /// <summary>
  /// CallbackWindowControlClass is an interface between Usercontrol and Window
  /// </summary>
  public abstract class CallbackWindowControlClass : ControlWindowControlBaseClass
  {
    #region class fields

    private GlobalMethodClass GlobalMethodWPF = new GlobalMethodClass();


    #endregion class fields



    #region constructor and destructor
    #endregion constructor and destructor



    #region private Methods

    /// <summary>
    /// Passes straight to the base, as do the four overrides below. ControlObjectCallback binds
    /// methods on the control, not these.
    /// </summary>
    protected override void OnEnableDisableChanged(EnableDisableChangedEventArgs e)
    {
      base.OnEnableDisableChanged(e);
    }

    protected override void OnIgnoreChange(IgnoreChangeEventArgs e)
    {
      base.OnIgnoreChange(e);
    }

    protected override void OnInitializeValue(EventArgs e)
    {
      base.OnInitializeValue(e);
    }

    protected override void OnSetChangeFlag(SetChangeFlagEventArgs e)
    {
      base.OnSetChangeFlag(e);
    }

    protected override void OnSetValidation(SetValidationEventArgs e)
    {
      base.OnSetValidation(e);
    }

    /// <summary>
    /// Empty virtual hook for status text changes; a subclass overrides it to act, and nothing in
    /// this class subscribes it.
    /// </summary>
    protected virtual void OnStatusTextChanged(Object sender, StatusTextChangedEventArgs e)
    {
      
    }

    /// <summary>
    /// ObjectValueChanged is used by the UserControl to manage the state of WPF objects.
    /// <para>CallbackWindowControlClass sets ObjectValueChanged flag.</para>
    /// </summary>
    /// <remarks>
    /// ObjectValueChanged:
    /// <para> Telerik.Windows.Controls does not send events if the value of a control is changed by code.</para>
    /// <para> It sends events only if its value changed by operator. Therefore Xaml.Singleton does not</para>
    /// <para>need to check if change is done by code or operator any more.</para>
    /// </remarks>
    public virtual void OnObjectValueChanged(object sender, ObjectValueChangedEventArgs e)
    {
      // Only ever sets the flag. Nothing here clears it, so once any wired control reports a
      // change, the flag stays true until other code resets it.
      base.IsObjectValueChanged = true;
    }

    #endregion private Methods

    #region public methods

    /// <summary>
    /// to define a callback method for a control
    /// </summary>
    /// <param name="ctl">a control</param>
    public void ControlObjectCallback(Control ctl)
    {

      // define callback methods. If not found do nothing

      /*******************************************************************************************************/
      /* define which MY events are handled
      /*******************************************************************************************************/
      try
      {
        // Each binding sits in its own try, so a failure on one method does not stop the later
        // ones from being wired.
        Delegate controlDelegate;

        try
        {
          // The false argument is ignoreCase, so the name must match exactly. If the control has
          // no matching instance method, CreateDelegate throws, the empty catch swallows it and
          // the event gets nothing from this control. Calling this twice for one control
          // subscribes the method twice, and the event then calls it twice.
          controlDelegate = Delegate.CreateDelegate(typeof(EventHandler),
                                    ctl, "OnInitializeValue", false);
          InitializeValue += (EventHandler)controlDelegate;
        }
        catch { }

        try
        {
          controlDelegate = Delegate.CreateDelegate(typeof(EventHandler),
                                    ctl, "OnCloneValue", false);
          CloneValue += (EventHandler)controlDelegate;
        }
        catch { }
        try
        {
          controlDelegate = Delegate.CreateDelegate(typeof(EventHandler),
                                    ctl, "OnUndoChange", false);
          UndoChange += (EventHandler)controlDelegate;
        }
        catch { }
        try
        {
          // A method on the control whose signature does not fit EnableDisableChangedEventHandler
          // fails to bind and is skipped like a missing one.
          controlDelegate = Delegate.CreateDelegate(typeof(EnableDisableChangedEventHandler),
                                    ctl, "OnEnableDisableChanged", false);
          EnableDisableChanged += (EnableDisableChangedEventHandler)controlDelegate;
        }
        catch { }
        try
        {
          controlDelegate = Delegate.CreateDelegate(typeof(IgnoreChangeEventHandler),
                                      ctl, "OnIgnoreChange", false);
          IgnoreChange += (IgnoreChangeEventHandler)controlDelegate;
        }
        catch { }

        try
        {
          controlDelegate = Delegate.CreateDelegate(typeof(GetChangeFlagEventHandler),
                                    ctl, "OnGetChangeFlag", false);
          GetChangeFlag += (GetChangeFlagEventHandler)controlDelegate;
        }
        catch { }
        try
        {
          controlDelegate = Delegate.CreateDelegate(typeof(SetChangeFlagEventHandler),
                                    ctl, "OnSetChangeFlag", false);
          SetChangeFlag += (SetChangeFlagEventHandler)controlDelegate;
        }
        catch { }

        try
        {
          controlDelegate = Delegate.CreateDelegate(typeof(SetValidationEventHandler),
                                    ctl, "OnSetValidation", false);
          SetValidation += (SetValidationEventHandler)controlDelegate;
        }
        catch { }

      }
      catch (Exception e)
      {
        string s = e.Message;
      }
      /*******************************************************************************************************/
      /* define which WPF events are handled
      /*******************************************************************************************************/

      try
      {
        Type ctltype = ctl.GetType();
        // Reads IsObjectValueChanged by reflection, public or not. If the control lacks that
        // property, InvokeMember throws; the catch below takes it and the switch never runs, so
        // that control gets no ObjectValueChanged subscription.
        bool flag = (bool)ctltype.InvokeMember("IsObjectValueChanged",
                                              BindingFlags.Public | BindingFlags.NonPublic |
                                              BindingFlags.Instance | BindingFlags.GetProperty,
                                              null,
                                              ctl,
                                              null);
        
        // Matches on the short runtime class name, so a subclass with another name falls through
        // with no subscription. Each case attaches OnObjectValueChanged to that control's
        // ObjectValueChanged event.
        switch (ctltype.Name)
        {
          case "CheckBoxClass":
            CheckBoxClass XXXctrlCheckBoxClass = new CheckBoxClass();
            (ctl as CheckBoxClass).ObjectValueChanged += new ControlCheckBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;
          case "ComboBoxClass":
            ComboBoxClass XXXctrlComboBoxClass = new ComboBoxClass();
            (ctl as ComboBoxClass).ObjectValueChanged += new ControlComboBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;
          case "DatePickerClass":
            DatePickerClass XXXctrlDatePickerClass = new DatePickerClass();
            (ctl as DatePickerClass).ObjectValueChanged += new ControlDatePickerBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;
          case "ListViewClass":
            ListViewClass XXXctrlListViewClass = new ListViewClass();
            (ctl as ListViewClass).ObjectValueChanged += new ControlListViewBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;
          case "NumericUpDownClass":
            NumericUpDownClass XXXNumericUpDownClass = new NumericUpDownClass();
            (ctl as NumericUpDownClass).ObjectValueChanged += new ControlNumericUpDownBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;
          case "RadioButtonClass":
            RadioButtonClass XXXctrlRadioButtonClass = new RadioButtonClass();
            (ctl as RadioButtonClass).ObjectValueChanged += new ControlRadioButtonBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;
          case "TextBoxClass":
            TextBoxClass XXXctrlTextBoxClass = new TextBoxClass();
            (ctl as TextBoxClass).ObjectValueChanged += new ControlTextBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;

          // TypedTextBoxClass takes its handler type from ControlTextBoxBaseClass, the same as
          // TextBoxClass.
          case "TypedTextBoxClass":
            TypedTextBoxClass XXXctrlTypedTextBoxClass = new TypedTextBoxClass();
            (ctl as TypedTextBoxClass).ObjectValueChanged += new ControlTextBoxBaseClass.ObjectValueChangedEventHandler(OnObjectValueChanged);
            break;
        }


      }

      catch (Exception e)
      {
        string s = e.Message;

      }

    }

    #endregion public methods

  }
}
