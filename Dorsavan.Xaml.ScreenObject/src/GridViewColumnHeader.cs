/*
 * Declares a grid view column header screen object as a concrete class over an abstract base built
 * on ControlGridViewColumnHeaderBaseClass. The base stores two flags and six text settings, each
 * in its own private field behind a property that simply returns or replaces the value, with no
 * validation and no notification. Attributes group the settings under Behavior for a property
 * grid. The concrete class only supplies the public parameterless constructor that XAML markup
 * needs, so all header behaviour beyond holding these values lives in the control base class.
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
    /// Adds nothing of its own; every setting comes from GridViewColumnHeaderBaseClass, and the
    /// public parameterless constructor lets markup instantiate the header.
    /// </summary>
    public class GridViewColumnHeaderClass : GridViewColumnHeaderBaseClass
    {
        [ToolboxItem(true)]
        public GridViewColumnHeaderClass()
        {
        }
    }
    /// <summary>
    /// Abstract, so only a derived type such as GridViewColumnHeaderClass can be created.
    /// </summary>
    public abstract class GridViewColumnHeaderBaseClass : ControlGridViewColumnHeaderBaseClass
    {
        EventHandlerClass eventHandler = new EventHandlerClass();
        /// <summary>
        /// Full names are needed because both imported namespaces contain a GlobalMethodClass.
        /// </summary>
        Dorsavan.Global.GlobalMethodClass GlobalMethod = new Dorsavan.Global.GlobalMethodClass();
        Dorsavan.Xaml.Global.GlobalMethodClass GlobalMethodWindows = new Dorsavan.Xaml.Global.GlobalMethodClass();
        /// <summary>
        /// Backing flags for PropIsEditable and PropIsRequired; each starts false.
        /// </summary>
        private bool isEditable;

        private bool isRequired;

        /// <summary>
        /// Text settings start as empty strings, not null, so reading one before it is assigned
        /// returns an empty string; null can still be assigned.
        /// </summary>
        private string sMultiple = "";

        private string sNullSubstitute = "";

        private string sStatusBarText = "";

        private string sStatusBarTextDefault = "";

        private string sTitle = "";

        private string sToolTipText = "";

        [ToolboxItem(false)]
        public GridViewColumnHeaderBaseClass()
        {
        }
        /// <summary>
        /// Browsable(true) and Category Behavior put this setting under Behavior in a property
        /// grid.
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
            // Stores the value directly without raising any change notification, so bindings will
            // not pick up later changes.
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
        /// When designers or the XAML loader convert values for this string property, they use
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
