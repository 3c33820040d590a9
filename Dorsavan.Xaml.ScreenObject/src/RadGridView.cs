/*
 * Declares a screen object over ControlRadGridViewBaseClass, which uses Telerik.Windows.Controls
 * types, that counts selection changes and can mark the selection event as handled. The base
 * constructor subscribes its own virtual OnSelectionChanged to SelectionChanged. On each event
 * that PropIsIgnoreChange does not suppress, the handler sets IsChanged and flips a private toggle
 * that is passed to SetValue. Whenever PropIsAllowSelectionChanged is false, as it is by default,
 * the event is also marked handled. Other public handlers let outside code switch suppression, set
 * or clear the dirty flag and enable or disable the control through event arguments.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Dorsavan.Global;
using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.TypeConverter;
using Telerik.Windows.Controls;
namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// Adds no members; the public parameterless constructor lets markup create the grid, and
    /// everything else is inherited.
    /// </summary>
    public class RadGridViewClass : RadGridViewBaseClass
    {
        [ToolboxItem(true)]
        public RadGridViewClass()
        {
        }
    }
    /// <summary>
    /// Abstract, so only a derived type such as RadGridViewClass is created.
    /// </summary>
    public abstract class RadGridViewBaseClass : ControlRadGridViewBaseClass
    {
        EventHandlerClass eventHandler = new EventHandlerClass();
        /// <summary>
        /// The full names keep apart the two GlobalMethodClass types from the imported namespaces.
        /// </summary>
        Dorsavan.Global.GlobalMethodClass GlobalMethod = new Dorsavan.Global.GlobalMethodClass();
        Dorsavan.Xaml.Global.GlobalMethodClass GlobalMethodWindows = new Dorsavan.Xaml.Global.GlobalMethodClass();
        /// <summary>
        /// Starts false, so until PropIsAllowSelectionChanged is set true every selection change
        /// event is marked handled.
        /// </summary>
        private bool isAllowSelectionChanged;

        /// <summary>
        /// Dirty flag behind IsChanged: the first counted selection change sets it true, and only
        /// the IsChanged setter clears it, for example through OnSetChangeFlag.
        /// </summary>
        private bool isChanged;

        private bool isEditable;

        /// <summary>
        /// While true, OnSelectionChanged skips the dirty flag and the toggle; set through
        /// PropIsIgnoreChange or OnIgnoreChange.
        /// </summary>
        private bool isIgnoreChange;

        private bool isRequired;
        /// <summary>
        /// Toggle flipped on each counted selection change and written nowhere else: false before
        /// any change, true after one, false after two.
        /// </summary>
        private bool isValue;

        /// <summary>
        /// Text settings start empty rather than null, so their getters return an empty string
        /// until assigned.
        /// </summary>
        private string sMultiple = "";

        private string sNullSubstitute = "";

        private string sStatusBarText = "";

        private string sStatusBarTextDefault = "";

        private string sTitle = "";

        private string sToolTipText = "";

        /// <summary>
        /// Browsable(false) keeps this out of the property grid; code reads and sets it directly.
        /// </summary>
        [Browsable(false)]
        [Description("Indicates whether the text box contents have been changed.")]
        public bool IsChanged
        {
            get
            {
                return isChanged;
            }
            set
            {
                isChanged = value;
            }
        }

        [ToolboxItem(false)]
        static RadGridViewBaseClass()
        {
        }

        [ToolboxItem(false)]
        public RadGridViewBaseClass()
        { 
            // Subscribed once per instance; because the handler is virtual, an override in a
            // derived class runs in its place for every selection event.
            this.SelectionChanged += OnSelectionChanged;
        }
        [Browsable(false)]
        [Description("Indicates whether the text box should ignore changes.")]
        public bool PropIsIgnoreChange
        {
            get
            {
                return isIgnoreChange;
            }
            set
            {
                isIgnoreChange = value;
            }
        }

        /// <summary>
        /// Browsable(true) shows this under Behavior in a property grid; the value is read on every
        /// selection change.
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [Description("Indicate whether the text box is editable. This used by buttons to check whether")]
        [DefaultValue("")]
        public bool PropIsAllowSelectionChanged
        {
            get
            {
                return isAllowSelectionChanged;
            }
            set
            {
                isAllowSelectionChanged = value;
            }
        }
        [Browsable(true)]
        [Category("Behavior")]
        [Description("Indicate whether the text box is editable. This used by buttons to check whether")]
        [DefaultValue("")]
        public bool PropIsEditable
        {
            get
            {
                return isEditable;
            }
            set
            {
                isEditable = value;
            }
        }

        [Browsable(true)]
        [Category("Behavior")]
        [Description("Indicate whether the text box is required.")]
        [DefaultValue("")]
        public bool PropIsRequired
        {
            get
            {
                return isRequired;
            }
            set
            {
                isRequired = value;
            }
        }

        /// <summary>
        /// Designers and the XAML loader convert values for this string property through
        /// TypeConverterBooleanClass.
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [Description("Indicate whether this list box allows multiple selection.")]
        [DefaultValue("None")]
        [TypeConverterAttribute(typeof(TypeConverterBooleanClass))]
        public string PropMultiple
        {
            get
            {
                return sMultiple;
            }
            set
            {
                sMultiple = value;
            }
        }

        [Browsable(true)]
        [Category("Behavior")]
        [Description("The text displayed in the list box for an item whose value is zero.")]
        [DefaultValue("")]
        public string PropNullSubstitute
        {
            get
            {
                return sNullSubstitute;
            }
            set
            {
                sNullSubstitute = value;
            }
        }

        [Browsable(true)]
        [Category("Behavior")]
        [Description("StatusBar text.")]
        [DefaultValue("")]
        public string PropStatusBarText
        {
            get
            {
                return sStatusBarText;
            }
            set
            {
                sStatusBarText = value;
            }
        }

        [Browsable(true)]
        [Category("Behavior")]
        [Description("StatusBar default text.")]
        [DefaultValue("")]
        public string PropStatusBarTextDefault
        {
            get
            {
                return sStatusBarTextDefault;
            }
            set
            {
                sStatusBarTextDefault = value;
            }
        }

        [Browsable(true)]
        [Category("Behavior")]
        [Description("Description of the text box.")]
        [DefaultValue("")]
        public string PropTitle
        {
            get
            {
                return sTitle;
            }
            set
            {
                sTitle = value;
            }
        }

        [Browsable(true)]
        [Category("Behavior")]
        [Description("ToolTip text.")]
        [DefaultValue("")]
        public string PropToolTipText
        {
            get
            {
                return sToolTipText;
            }
            set
            {
                sToolTipText = value;
            }
        }
        public virtual void OnSelectionChanged(object sender, SelectionChangeEventArgs e)
    {
      // With ignoring on, the dirty flag and toggle stay as they are, but the Handled check below
      // still runs.
      if (!PropIsIgnoreChange)
      {
        // Only a false-to-true step happens here; repeated changes keep the flag true until it is
        // reset through the IsChanged setter.
        if (!IsChanged)
        {
          IsChanged = true;
        }
                // Flips the toggle: after an odd number of counted changes it is true, after an
                // even number false, for example true, false, true for three changes.
                if (!isValue)
                {
                    isValue = true;
                }
                else
                {
                    isValue = false;
                }
                // SetValue receives the new toggle value as pIsChanged.
                SetValue(isValue);
      }
            // Sits outside the ignore branch, so ignored changes are marked handled too when this
            // flag is false; handlers that respect Handled then skip the event.
            if (!isAllowSelectionChanged)
            {
                e.Handled = true;
            }
    }
        private void SetValue(bool pIsChanged)
        {
        }
        /// <summary>
        /// Lets an event source switch suppression: e.Value true stops counting selection changes,
        /// false resumes it.
        /// </summary>
        public virtual void OnIgnoreChange(object sender, IgnoreChangeEventArgs e)
    {
      this.PropIsIgnoreChange = e.Value;
    }

    /// <summary>
    /// Copies the event value straight into the inherited IsEnabled.
    /// </summary>
    public virtual void OnEnableDisableChanged(object sender, EnableDisableChangedEventArgs e)
    {
      this.IsEnabled = e.Value;
    }

    /// <summary>
    /// Acts only when e.IsChange is true; then IsChanged takes e.Value, so IsChange true with Value
    /// false clears the dirty flag, while IsChange false leaves it unchanged.
    /// </summary>
    public virtual void OnSetChangeFlag(object sender, SetChangeFlagEventArgs e)
    {
      if (e.IsChange)
        this.IsChanged = e.Value;
    }

    public virtual void OnSetValidation(object sender, SetValidationEventArgs e)
    {
    }
  }
}
