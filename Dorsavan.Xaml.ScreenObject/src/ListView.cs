/*
 * Declares a list view screen object that records whether its selection has been changed. The
 * abstract base adds designer settings to ControlListViewBaseClass and overrides the selection
 * hook, so that each change not suppressed by PropIsIgnoreChange sets IsChanged and flips a
 * private toggle that is passed to SetValue. Public handler methods let outside code drive the
 * control through event arguments: OnIgnoreChange turns suppression on or off, OnSetChangeFlag
 * sets or clears IsChanged, and OnEnableDisableChanged switches IsEnabled. Code that changes the
 * selection itself should turn ignoring on first and off afterwards, or that change is counted
 * like a user's.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Dorsavan.Global;
using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.TypeConverter;
namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// Adds no members; the public parameterless constructor lets markup create the list view, and
    /// everything else is inherited.
    /// </summary>
    public class ListViewClass : ListViewBaseClass
    {
        [ToolboxItem(true)]
        public ListViewClass()
        {
        }
    }
    /// <summary>
    /// Abstract, so instances come only from a derived type such as ListViewClass.
    /// </summary>
    public abstract class ListViewBaseClass : ControlListViewBaseClass
    {
        EventHandlerClass eventHandler = new EventHandlerClass();
        /// <summary>
        /// Both imported namespaces define GlobalMethodClass, so these fields use full names.
        /// </summary>
        Dorsavan.Global.GlobalMethodClass GlobalMethod = new Dorsavan.Global.GlobalMethodClass();
        Dorsavan.Xaml.Global.GlobalMethodClass GlobalMethodWindows = new Dorsavan.Xaml.Global.GlobalMethodClass();
        /// <summary>
        /// Dirty flag behind IsChanged: the first counted selection change sets it true, and only
        /// the IsChanged setter clears it, for example through OnSetChangeFlag.
        /// </summary>
        private bool isChanged;

        private bool isDetailList;

        private bool isEditable;

        /// <summary>
        /// While true, OnSelectionChanged leaves isChanged and isValue alone; set through
        /// PropIsIgnoreChange or OnIgnoreChange.
        /// </summary>
        private bool isIgnoreChange;

        private bool isRequired;
        /// <summary>
        /// Toggle flipped on each counted selection change and written nowhere else: false before
        /// any change, true after one, false after two, and so on.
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
        /// Browsable(false) keeps this out of the property grid while code can still read and set
        /// it.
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
        static ListViewBaseClass()
        {
        }

        [ToolboxItem(false)]
        public ListViewBaseClass()
        { 
        }
        /// <summary>
        /// Hidden from the property grid; meant to be switched from code or through OnIgnoreChange.
        /// </summary>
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
        /// Browsable(true) and Category Behavior list this and the following settings under
        /// Behavior in a property grid; each only stores its value.
        /// </summary>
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
        [Description("Indicate whether the list view is the main list view for the maintenance application.")]
        [DefaultValue("")]
        public bool PropIsDetailList
        {
            get
            {
                return isDetailList;
            }
            set
            {
                isDetailList = value;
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
        /// <summary>
        /// The base implementation is called first, so the selection changed event is still raised.
        /// Ignored changes leave both the flag and the toggle untouched.
        /// </summary>
        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
    {
      base.OnSelectionChanged(e);
      if (!PropIsIgnoreChange)
      {
        // The flag only moves from false to true here; later changes keep it true until something
        // resets it through the IsChanged setter.
        if (!IsChanged)
        {
          IsChanged = true;
        }
                // Flips the toggle, so it is true after an odd number of counted changes and false
                // after an even number, for example true, false, true for three changes.
                if (!isValue)
                {
                    isValue = true;
                }
                else
                {
                    isValue = false;
                }
                // The toggled value is what SetValue receives as pIsChanged.
                SetValue(isValue);
      }
    }
        private void SetValue(bool pIsChanged)
        {
        }
        /// <summary>
        /// Lets an event source switch suppression: e.Value true stops selection changes from being
        /// counted, false resumes counting.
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
    /// false clears the dirty flag, while IsChange false leaves it as it was.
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
