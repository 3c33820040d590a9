/*
 * Declares a grid view screen object as a concrete class over an abstract base that adds eight
 * settings to ControlGridViewBaseClass: two flags and six strings. Each setting is a get/set pair
 * over its own private field, with no checks, events or side effects, and nothing in this file
 * reads the values back. Designer attributes list the settings under Behavior in a property grid.
 * The concrete class adds only a public parameterless constructor, which lets XAML markup create
 * the control, so any behaviour beyond storing these values comes from the control base class.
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
    /// Holds no members of its own, so every setting and behaviour is inherited; the public
    /// parameterless constructor is what lets XAML markup create it.
    /// </summary>
    public class GridViewClass : GridViewBaseClass
    {
        [ToolboxItem(true)]
        public GridViewClass()
        {
        }
    }
    /// <summary>
    /// Abstract, so instances exist only through a derived type such as GridViewClass.
    /// </summary>
    public abstract class GridViewBaseClass : ControlGridViewBaseClass
    {
        EventHandlerClass eventHandler = new EventHandlerClass();
        /// <summary>
        /// Both Dorsavan.Global and Dorsavan.Xaml.Global are imported, so the two GlobalMethodClass
        /// types need full names to stay apart.
        /// </summary>
        Dorsavan.Global.GlobalMethodClass GlobalMethod = new Dorsavan.Global.GlobalMethodClass();
        Dorsavan.Xaml.Global.GlobalMethodClass GlobalMethodWindows = new Dorsavan.Xaml.Global.GlobalMethodClass();
        /// <summary>
        /// Backing flags for PropIsEditable and PropIsRequired; both start false like any bool
        /// field.
        /// </summary>
        private bool isEditable;

        private bool isRequired;

        /// <summary>
        /// String settings start empty rather than null, so a getter returns an empty string until
        /// it is set; the setters accept null without complaint.
        /// </summary>
        private string sMultiple = "";

        private string sNullSubstitute = "";

        private string sStatusBarText = "";

        private string sStatusBarTextDefault = "";

        private string sTitle = "";

        private string sToolTipText = "";

        [ToolboxItem(false)]
        public GridViewBaseClass()
        {
        }
        /// <summary>
        /// Browsable(true) with Category Behavior shows this under Behavior in a property grid.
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
            // Plain field store with no change notification, so bindings to this property do not
            // see later updates.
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
        private void PopulateListBox()
        {
        }
    }
}
