/*
 * Abstract date picker base that tracks user changes, supports snapshot and undo, and shows a
 * required-field error. The constructor hooks OnLoaded, which builds the tool tip and records the
 * border brush, background and thickness as defaults for later restores. The first selection
 * change or key-up while changes are not ignored sets isChanged and raises ObjectValueChanged
 * once; OnSetChangeFlag can re-arm that. OnCloneValue stores SelectedDate and OnUndoChange writes
 * it back with PropIsIgnoreChange raised, so this class's change handlers skip the write.
 * PropIsChangedSuppressed turns off clone, undo and validation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;

using Telerik.Windows.Data;

using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
  public abstract class DatePickerBaseClass : Dorsavan.Xaml.ControlBase.ControlDatePickerBaseClass
  {

    #region DependencyObject
    /// <summary>
    /// These three settings are dependency properties and so can be targets of data binding; the
    /// other Prop settings below are plain fields.
    /// </summary>
    public static readonly DependencyProperty PropIsChangedSuppressedProperty =
      DependencyProperty.Register("PropIsChangedSuppressed", typeof(Boolean),
        typeof(DatePickerBaseClass), new PropertyMetadata(false));

    public bool PropIsChangedSuppressed
    {
      get { return (bool)GetValue(PropIsChangedSuppressedProperty); }
      set { SetValue(PropIsChangedSuppressedProperty, value); }
    }

    public static readonly DependencyProperty PropTitleProperty =
      DependencyProperty.Register("PropTitle", typeof(string),
        typeof(DatePickerBaseClass), null);

    public string PropTitle
    {
      get { return (string)GetValue(PropTitleProperty); }
      set { SetValue(PropTitleProperty, value); }
    }

    public static readonly DependencyProperty PropToolTipTextProperty =
      DependencyProperty.Register("PropToolTipText", typeof(string),
        typeof(DatePickerBaseClass), null);

    public string PropToolTipText
    {
      get { return (string)GetValue(PropToolTipTextProperty); }
      set { SetValue(PropToolTipTextProperty, value); }
    }

    /// <summary>
    /// Registered under the name PropIsUnique, which the wrapper below reads and writes. When it is
    /// true, OnLoaded appends a uniqueness note to the tool tip.
    /// </summary>
    public static DependencyProperty IsUniqueProperty =
      DependencyProperty.Register("PropIsUnique", typeof(Boolean),
        typeof(DatePickerBaseClass), new PropertyMetadata(false));
    #endregion

    #region Private Fields
    /// <summary>
    /// Supplies StringPrefixIndefiniteArticle for the tool tip and validation prompts.
    /// </summary>
    private Dorsavan.Xaml.Global.GlobalMethodClass globalMethod = new Dorsavan.Xaml.Global.GlobalMethodClass();

    /// <summary>
    /// A single tool tip instance whose Content is swapped between the saved normal text and the
    /// error prompt.
    /// </summary>
    private System.Windows.Controls.ToolTip toolTip = new ToolTip();

    /// <summary>
    /// Set on the first counted user change and cleared only through OnSetChangeFlag. While it is
    /// true, further changes report nothing.
    /// </summary>
    private bool isChanged;
    /// <summary>
    /// While true, selection and key changes are not counted. It is set by OnIgnoreChange and
    /// raised briefly during undo.
    /// </summary>
    private bool isIgnoreChange;
    private bool isRequired;
    private bool isEditable;

    private string sNullSubstitute = "";
    private string sStatusBarText = "";
    private string sStatusBarTextDefault = "";
    /// <summary>
    /// Normal tool tip text captured at the end of OnLoaded. SetValue and OnSetValidation restore
    /// it.
    /// </summary>
    private string sToolTipBackup = "";

    /// <summary>
    /// colorDefault and backgroundDefault are final only after OnLoaded. thicknessDefault keeps its
    /// zero value until then.
    /// </summary>
    private System.Windows.Media.Brush colorDefault;
    private System.Windows.Media.Brush backgroundDefault;
    private Thickness thicknessDefault;
    #endregion

    #region Public Properties
    [Browsable(false)]
    [Description("Indicates whether the text box should ignore changes.")]
    public bool PropIsIgnoreChange
    {
      get { return isIgnoreChange; }
      set { isIgnoreChange = value; }
    }

    [Browsable(true)]
    [Category("Behavior"), Description("Indicate whether the text box is editable. This used by buttons to check whether"), DefaultValue("")]
    public bool PropIsEditable
    {
      get { return isEditable; }
      set { isEditable = value; }
    }

    [Browsable(true)]
    [Category("Behavior"), Description("Indicate whether the date is required."), DefaultValue("")]
    public bool PropIsRequired
    {
      get { return isRequired; }
      set { isRequired = value; }
    }

    [Browsable(true)]
    [Category("Behavior"), Description("Indicate whether the text box value must be unique."), DefaultValue("")]
    public bool PropIsUnique
    {
      get { return (bool)GetValue(IsUniqueProperty); }
      set { SetValue(IsUniqueProperty, value); }
    }

    [Browsable(true)]
    [Category("Behavior"), Description("The text displayed in the list box for an item whose value is zero."), DefaultValue("")]
    public string PropNullSubstitute
    {
      get { return sNullSubstitute; }
      set { sNullSubstitute = value; }
    }

    [Browsable(true)]
    [Category("Behavior"), Description("StatusBar text."), DefaultValue("")]
    public string PropStatusBarText
    {
      get { return sStatusBarText; }
      set { sStatusBarText = value; }
    }

    [Browsable(true)]
    [Category("Behavior"), Description("StatusBar default text."), DefaultValue("")]
    public string PropStatusBarTextDefault
    {
      get { return sStatusBarTextDefault; }
      set { sStatusBarTextDefault = value; }
    }

    [Browsable(false)]
    public string PropToolTipBackup
    {
      get { return sToolTipBackup; }
      set { sToolTipBackup = value; }
    }

    /// <summary>
    /// Snapshot written by OnCloneValue and read by OnUndoChange. Null means no date, so undoing to
    /// a never-cloned or empty snapshot clears the selection.
    /// </summary>
    public DateTime? cloneValue = null;
    [Browsable(false)]
    public DateTime? CloneValue
    {
      get { return cloneValue; }
      set { cloneValue = value; }
    }
    #endregion

    #region Constructor
    [System.ComponentModel.ToolboxItem(false)]
    public DatePickerBaseClass()
    {
      try
      {
        isChanged = false;

        // This is only a first value. OnLoaded replaces it with the border brush, and undo then
        // applies that brush to BorderBrush and backgroundDefault to Background.
        colorDefault = this.Background;
        backgroundDefault = this.Background;

        this.toolTip.Width = Double.NaN; // in order to dynamically resize
        ToolTipService.SetPlacement(this, PlacementMode.Bottom);

        // OnLoaded finishes setup: it sets the tool tip text and the final default brushes and
        // thickness.
        this.Loaded += new RoutedEventHandler(OnLoaded);
      }
      catch { }
    }
    #endregion

    /// <summary>
    /// Reports the change through the one-argument OnObjectValueChanged, then removes any
    /// validation look. It restores the saved tool tip and the default border brush and thickness,
    /// but leaves Background as it is.
    /// </summary>
    private void SetValue(bool pIsChanged)
    {
      OnObjectValueChanged(new ObjectValueChangedEventArgs((pIsChanged)));

      this.toolTip.Content = PropToolTipBackup;
      ToolTipService.SetToolTip(this, toolTip);

      this.BorderBrush = colorDefault;
      this.BorderThickness = thicknessDefault;
    }



    /// <summary>
    /// The tool tip text is chosen in this order: PropToolTipText, else a prompt built from the
    /// lower-cased PropTitle, else nothing. The finally block runs even if building the text
    /// throws, so the tool tip is always attached and the defaults are always captured.
    /// </summary>
    public virtual void OnLoaded(object sender, System.EventArgs e)
    {
      try
      {
        if (!String.IsNullOrEmpty(PropToolTipText))
        {
          toolTip.Content = PropToolTipText;
        }
        else if (!String.IsNullOrEmpty(PropTitle))
        {
          toolTip.Content = "Please enter a value and press Enter OR select " + globalMethod.StringPrefixIndefiniteArticle(PropTitle.ToLower()) + " using the Calendar.";
        }

        // With neither text nor title set, Content is null and the concatenation leaves just "
        // This value must be unique.".
        if (this.PropIsUnique)
        {
          toolTip.Content += " This value must be unique.";
        }
      }
      catch
      {
      }
      finally
      {
        ToolTipService.SetToolTip(this, toolTip);

        // Convert.ToString turns null content into an empty string, so the backup is never null.
        this.PropToolTipBackup = Convert.ToString(toolTip.Content);

        colorDefault = this.BorderBrush;
        backgroundDefault = this.Background;
        thicknessDefault = this.BorderThickness;
      }
    }

    /// <summary>
    /// Two-argument handler, separate from the one-argument call in SetValue; it is empty here.
    /// </summary>
    public virtual void OnObjectValueChanged(object sender, ObjectValueChangedEventArgs e) { }

    public virtual void OnInitializeValue(object sender, System.EventArgs e)
    {
      // Touches neither isChanged nor CloneValue.
      SelectedDate = null;
    }

    public virtual void OnCloneValue(object sender, System.EventArgs e)
    {
      // When suppressed, CloneValue keeps whatever it held before.
      if (!PropIsChangedSuppressed)
      {
        CloneValue = SelectedDate;
      }
    }

    public virtual void OnUndoChange(object sender, EventArgs e)
    {
      if (!PropIsChangedSuppressed)
      {
        // The ignore flag was false on entry, so setting it false afterwards restores its earlier
        // state. isChanged is not reset by undo.
        if (!this.PropIsIgnoreChange)
        {
          PropIsIgnoreChange = true;

          SelectedDate = CloneValue;

          PropIsIgnoreChange = false;

          // Restoring all three brush and thickness values also clears a red validation border.
          this.Background = backgroundDefault;
          this.BorderBrush = colorDefault;
          this.BorderThickness = thicknessDefault;
        }
      }
    }

    public virtual void OnIgnoreChange(object sender, IgnoreChangeEventArgs e)
    {
      this.PropIsIgnoreChange = e.Value;
    }

    public virtual void OnEnableDisableChanged(object sender, EnableDisableChangedEventArgs e)
    {
      this.IsEnabled = e.Value;
    }
    public virtual void OnSetChangeFlag(object sender, SetChangeFlagEventArgs e)
    {
      // Only acts when e.IsChange is true. Passing e.Value false then re-arms the one-time change
      // report.
      if (e.IsChange)
      {
        isChanged = e.Value;
      }
    }

    /// <summary>
    /// Resets the border and tool tip first, so an earlier error disappears when the check passes.
    /// The only check is required-with-no-date: its prompt is appended to the shared
    /// StorageHelper.PropMessage builder, shown in the tool tip, and marked with a 1-pixel red
    /// border.
    /// </summary>
    public virtual void OnSetValidation(object sender, SetValidationEventArgs e)
    {
      bool isText = false; // true if there are error messages to display.

      if (!PropIsChangedSuppressed)
      {
        this.BorderBrush = colorDefault;
        this.BorderThickness = thicknessDefault;

        toolTip.Content = PropToolTipBackup;

        // change the border appearance accordingly
        if (this.PropIsRequired)
        {
          if (this.SelectedDate == null)
          {
            // An empty PropTitle gives a generic prompt.
            string sPrompt = string.IsNullOrEmpty(this.PropTitle) ? "Please enter a value." : "Please enter " + globalMethod.StringPrefixIndefiniteArticle(this.PropTitle.ToLower()) + ".";
            StorageHelper.PropMessage.AppendLine(sPrompt);

            toolTip.Content = sPrompt;

            isText = true; // display error
          }
        }

        ToolTipService.SetToolTip(this, toolTip);

        if (isText) // display error
        {
          this.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
          this.BorderThickness = new System.Windows.Thickness(1, 1, 1, 1);
        }
      }
    }
    /// <summary>
    /// Reports only the first change after the flag was cleared; later calls see isChanged true and
    /// do nothing.
    /// </summary>
    protected void OnSelectionChanged(Telerik.Windows.Controls.SelectionChangeEventArgs e)
    {
      if (!PropIsIgnoreChange)
      {
        if (!isChanged)
        {
          isChanged = true;
          SetValue(isChanged);
        }
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      if (!PropIsIgnoreChange)
      {
        try
        {
          // Forces the binding on SelectedDate, if any, to write its current value to the source
          // on each key-up.
          if (this.GetBindingExpression(Telerik.Windows.Controls.RadDateTimePicker.SelectedDateProperty) != null)
          {
            this.GetBindingExpression(Telerik.Windows.Controls.RadDateTimePicker.SelectedDateProperty).UpdateSource();
          }

          // Any key counts as a change, even one that leaves the date as it was. If UpdateSource
          // throws, the catch skips this change report.
          if (!isChanged)
          {
            isChanged = true;
            SetValue(isChanged);
          }
        }
        catch { }
      }
    }
  }
}
