/*
 * Implements a validating text box that tracks edits, can snapshot and restore its text, and
 * reports errors through its tooltip, a red border and a shared message buffer. On load it builds
 * the default tooltip from PropToolTipText or PropTitle and records it together with the starting
 * border. Undo and validation later restore these saved values, so OnLoaded must run before either
 * is used. Typing pushes the text to its binding source, and the first edit after the change flag
 * was cleared raises an object-value-changed notification when the box is toolbar driven.
 * OnSetValidation applies required, data-type and regular-expression checks in that order and
 * stops at the first failure.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;
using Dorsavan.Xaml.TypeConverter;
using Dorsavan.Xaml.ValueConverter;
namespace Dorsavan.Xaml.ScreenObject
{
    public class TextBoxClass : TextBoxBaseClass
    {
        [ToolboxItem(true)]
        public TextBoxClass()
        {
        }
    }
    public abstract class TextBoxBaseClass : ControlTextBoxBaseClass
    {
        private GlobalMethodClass globalMethod = new();
        /// <summary>
        /// One converter instance per check, reused across validations; the date, integer and regex
        /// converters are reconfigured before each use.
        /// </summary>
        private ValueConverterBooleanClass booleanValidator = new();
        private ValueConverterDateClass dateValidator = new();
        private ValueConverterInt16Class int16Validator = new();
        private ValueConverterIntClass intValidator = new();
        private ValueConverterMinutesToTimeClass minutesToTimeValidator = new();
        private ValueConverterRateClass rateValidator = new();
        private ValueConverterRegexClass regexValidator = new();
        /// <summary>
        /// A single tooltip object is kept for the life of the box; handlers change its Content and
        /// reattach it rather than creating a new one.
        /// </summary>
        private ToolTip toolTip = new();
        private string sToolTipBackup = "";
        /// <summary>
        /// Set on the first text change and cleared only by OnSetChangeFlag; while it is true,
        /// further edits raise no change notification.
        /// </summary>
        private bool isChanged;
        /// <summary>
        /// While true, OnTextChanged does nothing, so text written during that time neither updates
        /// the binding source nor counts as an edit.
        /// </summary>
        private bool isIgnoreChange;
        [Browsable(false)]
        [Description("Indicates whether the text box should ignore changes (when data is changed by the framework).")]
        public bool PropIsIgnoreChange
        {
            get => isIgnoreChange;
            set => isIgnoreChange = value;
        }
        /// <summary>
        /// DefaultValue only informs designers and serialization; the backing fields start null, so
        /// an unset validation property reads as null, not "None".
        /// </summary>
        [Browsable(true)]
        [Category("Validation")]
        [Description("Enable comparison validation.")]
        [DefaultValue("None")]
        public string PropCompare
        {
            get => sCompare;
            set => sCompare = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("The control to be compared.")]
        public string PropCompareControl
        {
            get => sCompareControl;
            set => sCompareControl = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("Select the data type of the comparison object.")]
        [DefaultValue("None")]
        [TypeConverterAttribute(typeof(TypeConverterDataTypeClass))]
        public string PropCompareDataType
        {
            get => sCompareDataType;
            set => sCompareDataType = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("Select the operator that applies to this comparison.")]
        [DefaultValue("None")]
        [TypeConverterAttribute(typeof(TypeConverterOperatorClass))]
        public string PropCompareOperator
        {
            get => sCompareOperator;
            set => sCompareOperator = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("The value that will be compared with the object.")]
        [DefaultValue("")]
        public string PropCompareValue
        {
            get => sCompareValue;
            set => sCompareValue = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("Select the data type of the text box.")]
        [DefaultValue("None")]
        [TypeConverterAttribute(typeof(TypeConverterDataTypeClass))]
        public string PropDataType
        {
            get => sDataType;
            set => sDataType = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("Select the format for the selected data type.")]
        [DefaultValue("None")]
        [TypeConverterAttribute(typeof(TypeConverterDataTypeClass))]
        public string PropDataTypeFormat
        {
            get => sDataTypeFormat;
            set
            {
                // Throws unless PropDataType already holds a non-empty value, so PropDataType must
                // be assigned before this property, including in markup.
                if (string.IsNullOrEmpty(sDataType))
                {
                    throw (new Exception("Please enter a PropDataType value"));
                }
                else
                {
                    sDataTypeFormat = value;
                }
            }
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("Select the range validation object.")]
        [DefaultValue("")]
        public string PropRange
        {
            get => sRange;
            set => sRange = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("The decimal value of this object.")]
        [DefaultValue("")]
        public string PropRangeDecimalChar
        {
            get => sRangeDecimalChar;
            set => sRangeDecimalChar = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("The maximum value of this object.")]
        [DefaultValue("")]
        public string PropRangeMaximum
        {
            get => sRangeMaximum;
            set => sRangeMaximum = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("The minimum value of this object.")]
        [DefaultValue("")]
        public string PropRangeMinimum
        {
            get => sRangeMinimum;
            set => sRangeMinimum = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("Select the data type of the range values.")]
        [DefaultValue("None")]
        [TypeConverterAttribute(typeof(TypeConverterDataTypeClass))]
        public string PropRangeDataType
        {
            get => sRangeDataType;
            set => sRangeDataType = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("Enter the Regular Expression.")]
        [DefaultValue("")]
        public string PropRegularExpression
        {
            get => sRegularExpression;
            set => sRegularExpression = value;
        }
        [Browsable(true)]
        [Category("Validation")]
        [Description("Select the expression validation option.")]
        [DefaultValue("")]
        public string PropValidationExpression
        {
            get => sValidationExpression;
            set => sValidationExpression = value;
        }
        [Browsable(false)]
        public string PropToolTipBackup
        {
            get => sToolTipBackup;
            set => sToolTipBackup = value;
        }
        /// <summary>
        /// Holds the text captured by OnCloneValue; OnUndoChange writes it back into Text.
        /// </summary>
        [Browsable(false)]
        public string CloneValue
        {
            get => cloneValue;
            set => cloneValue = value;
        }
        private string sCompare;
        private string sCompareControl;
        private string sCompareDataType;
        private string sCompareOperator;
        private string sCompareValue;
        private string sDataType;
        private string sDataTypeFormat;
        private string sRange;
        private string sRangeDataType;
        private string sRangeDecimalChar;
        private string sRangeMaximum;
        private string sRangeMinimum;
        private string sRegularExpression;
        private string sValidationExpression;
        /// <summary>
        /// Border brush and thickness captured in OnLoaded. Validation and undo restore them;
        /// before Loaded has run they hold null and a zero thickness.
        /// </summary>
        private Brush colorDefault;
        private Thickness thicknessDefault;
        /// <summary>
        /// Each dependency property is registered under the same name as its CLR wrapper, so
        /// bindings and styles reach it; the wrapper only calls GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty PropIsChangedSuppressedProperty = DependencyProperty.Register("PropIsChangedSuppressed", typeof(bool), typeof(TextBoxBaseClass), new PropertyMetadata(false));
        [Browsable(true)]
        [Category("General")]
        [Description("Indicates whether the IsObjectValueChanged framework property is ignored for this textbox.")]
        [DefaultValue(false)]
        [TypeConverterAttribute(typeof(TypeConverterBooleanClass))]
        public bool PropIsChangedSuppressed
        {
            get => (bool)GetValue(PropIsChangedSuppressedProperty);
            set => SetValue(PropIsChangedSuppressedProperty, value);
        }
        public static readonly DependencyProperty PropIsRequiredProperty = DependencyProperty.Register("PropIsRequired", typeof(bool), typeof(TextBoxBaseClass), new PropertyMetadata(false));
        [Browsable(true)]
        [Category("General")]
        [Description("Indicates whether this textbox must have a value.")]
        [DefaultValue(false)]
        [TypeConverterAttribute(typeof(TypeConverterBooleanClass))]
        public bool PropIsRequired
        {
            get => (bool)GetValue(PropIsRequiredProperty);
            set => SetValue(PropIsRequiredProperty, value);
        }
        public static readonly DependencyProperty PropIsUniqueProperty = DependencyProperty.Register("PropIsUnique", typeof(bool), typeof(TextBoxBaseClass), new PropertyMetadata(false));
        [Browsable(true)]
        [Category("General")]
        [Description("Indicates whether this textbox's value m ust be unique.")]
        [DefaultValue(false)]
        [TypeConverterAttribute(typeof(TypeConverterBooleanClass))]
        public bool PropIsUnique
        {
            get => (bool)GetValue(PropIsUniqueProperty);
            set => SetValue(PropIsUniqueProperty, value);
        }
        /// <summary>
        /// Defaults to true, unlike the other flags. RibbonWindowBaseClass.CallbackToolbar reads
        /// this property by name through reflection, so renaming it stops toolbar wiring;
        /// SetValue(bool) also checks it before raising change notifications.
        /// </summary>
        public static readonly DependencyProperty PropIsToolbarDrivenProperty = DependencyProperty.Register("PropIsToolbarDriven", typeof(bool), typeof(TextBoxBaseClass), new PropertyMetadata(true));
        [Browsable(false)]
        public bool PropIsToolbarDriven
        {
            get => (bool)GetValue(PropIsToolbarDrivenProperty);
            set => SetValue(PropIsToolbarDrivenProperty, value);
        }
        public static readonly DependencyProperty PropTitleProperty = DependencyProperty.Register("PropTitle", typeof(string), typeof(TextBoxBaseClass));
        [Browsable(true)]
        [Category("General")]
        [Description("Enter a description for this textbox - used in system messages and tooltips.")]
        [DefaultValue("")]
        public string PropTitle
        {
            get => (string)GetValue(PropTitleProperty);
            set => SetValue(PropTitleProperty, value);
        }
        public static readonly DependencyProperty PropToolTipTextProperty = DependencyProperty.Register("PropToolTipText", typeof(string), typeof(TextBoxBaseClass));
        [Browsable(true)]
        [Category("General")]
        [Description("Enter a tooltip description for this textbox - only used when you want to override the default tooltip.")]
        [DefaultValue("")]
        public string PropToolTipText
        {
            get => (string)GetValue(PropToolTipTextProperty);
            set => SetValue(PropToolTipTextProperty, value);
        }
        [ToolboxItem(false)]
        public TextBoxBaseClass()
        {
            try
            {
                isChanged = false;
                // A NaN width lets the tooltip size itself to its content; the placement shows it
                // below the box.
                toolTip.Width = double.NaN;
                ToolTipService.SetPlacement(this, PlacementMode.Bottom);
            }
            catch
            {
            }
            finally
            {
                // Loaded is hooked in the finally block, so OnLoaded still runs if tooltip setup
                // throws.
                Loaded += OnLoaded;
            }
        }
        /// <summary>
        /// While the flag set here is on, text changes skip binding updates and change tracking.
        /// </summary>
        public virtual void OnIgnoreChange(object sender, IgnoreChangeEventArgs e)
        {
            PropIsIgnoreChange = e.Value;
        }
        public virtual void OnEnableDisableChanged(object sender, EnableDisableChangedEventArgs e)
        {
            IsEnabled = e.Value;
        }
        /// <summary>
        /// Builds the default tooltip, and PropToolTipText wins over the title. For example,
        /// PropTitle "Start Date" gives "Please enter a value for start date.". With neither set,
        /// Content stays null.
        /// </summary>
        public virtual void OnLoaded(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(PropToolTipText))
                {
                    // Specific tooltip - use that
                    toolTip.Content = PropToolTipText;
                }
                else if (!string.IsNullOrEmpty(PropTitle))
                {
                    toolTip.Content = "Please enter a value for " + PropTitle.ToLower() + ".";
                }
                // Appended after either branch. With no other text, null plus the string leaves "
                // This value must be unique." with its leading space.
                if (PropIsUnique == true)
                {
                    toolTip.Content = toolTip.Content + " This value must be unique.";
                }
            }
            catch
            {
            }
            finally
            {
                // Runs even if building the text threw, so the tooltip, its backup and the default
                // border are recorded. Convert.ToString turns a null Content into an empty backup
                // string.
                ToolTipService.SetToolTip(this, toolTip);
                PropToolTipBackup = Convert.ToString(toolTip.Content);
                colorDefault = BorderBrush;
                thicknessDefault = BorderThickness;
            }
        }
        /// <summary>
        /// Clearing Text goes through OnTextChanged, so unless PropIsIgnoreChange is set the clear
        /// counts as an edit and updates the binding source.
        /// </summary>
        public virtual void OnInitializeValue(object sender, EventArgs e)
        {
            if (PropIsChangedSuppressed)
            {
                return;
            }
            Text = string.Empty;
        }
        public virtual void OnCloneValue(object sender, EventArgs e)
        {
            if (PropIsChangedSuppressed)
            {
                return;
            }
            // Snapshot for a later OnUndoChange; calling this again overwrites the earlier
            // snapshot.
            CloneValue = Text;
        }
        public virtual void OnUndoChange(object sender, EventArgs e)
        {
            if (PropIsChangedSuppressed)
            {
                return;
            }
            if (PropIsIgnoreChange)
            {
                return;
            }
            // The flag is raised around the assignment so OnTextChanged neither pushes the
            // restored text to the source nor sets isChanged. Because of the early return above,
            // an undo that arrives while changes are ignored is dropped.
            PropIsIgnoreChange = true;
            Text = CloneValue;
            PropIsIgnoreChange = false;
            // Clears any red validation border by restoring the load-time defaults.
            BorderBrush = colorDefault;
            BorderThickness = thicknessDefault;
        }
        public virtual void OnGetChangeFlag(object sender, EventArgs e)
        {
            if (isChanged == false)
            {
                return;
            }
            _ = isChanged;
        }
        /// <summary>
        /// Clearing the flag re-arms OnTextChanged, so the next edit raises a fresh change
        /// notification. Setting it to true suppresses notifications until it is cleared.
        /// </summary>
        public virtual void OnSetChangeFlag(object sender, SetChangeFlagEventArgs e)
        {
            isChanged = e.Value;
        }
        /// <summary>
        /// Validates the current text and sets the tooltip and border to match. When
        /// PropIsChangedSuppressed is set, the border and tooltip are left exactly as they were.
        /// </summary>
        public virtual void OnSetValidation(object sender, SetValidationEventArgs e)
        {
            bool isError = false;
            if (PropIsChangedSuppressed)
            {
                return;
            }
            // Reset border and tooltip
            BorderBrush = colorDefault;
            BorderThickness = thicknessDefault;
            toolTip.Content = PropToolTipBackup;
            object data;
            if (PropIsRequired == true)
            {
                // PropTitle must be set when a later check fails; a null title throws on ToLower there.
                if (string.IsNullOrEmpty(Text))
                {
                    // This method only appends to StorageHelper.PropMessage, so several boxes
                    // validated in one pass each add their own line to the same buffer.
                    _ = StorageHelper.PropMessage.AppendLine("Please enter a value for " + PropTitle?.ToLower() + ".");
                    toolTip.Content = "Please enter a value for " + PropTitle?.ToLower() + ".";
                    isError = true;
                }
            }
            // Each later stage runs only if the earlier ones passed, so only the first failure is
            // reported. For example, an empty required box with a regex set reports only the
            // required message.
            if (isError == false)
            {
                // Only "Boolean", "Date" and "Integer" are checked; any other value, including
                // "None", skips type checking. A null result from a converter counts as a failed
                // conversion.
                if ((!string.IsNullOrEmpty(PropDataType)))
                {
                    if (PropDataType == "Boolean")
                    {
                        data = booleanValidator.Convert(Text, typeof(bool), null, null);
                        if (data == null)
                        {
                            _ = StorageHelper.PropMessage.AppendLine("Please enter a value for " + PropTitle.ToLower() + " in boolean format.");
                            toolTip.Content = "Please enter a value for " + PropTitle.ToLower() + " in boolean format.";
                            isError = true;
                        }
                    }
                    else if (PropDataType == "Date")
                    {
                        // The format is copied in on every call, so a change to PropDataTypeFormat
                        // takes effect at the next validation.
                        dateValidator.Format = PropDataTypeFormat;
                        data = dateValidator.Convert(Text, typeof(DateTime), null, null);
                        if (data == null)
                        {
                            _ = StorageHelper.PropMessage.AppendLine("Please enter a value for " + PropTitle.ToLower() + " in date format.");
                            toolTip.Content = "Please enter a value for " + PropTitle.ToLower() + " in date format.";
                            isError = true;
                        }
                    }
                    else if (PropDataType == "Integer")
                    {
                        intValidator.Format = PropDataTypeFormat;
                        data = intValidator.Convert(Text, typeof(int), null, null);
                        if (data == null)
                        {
                            _ = StorageHelper.PropMessage.AppendLine("Please enter a value for " + PropTitle.ToLower() + " in integer format.");
                            toolTip.Content = "Please enter a value for " + PropTitle.ToLower() + " in integer format.";
                            isError = true;
                        }
                    }
                }
            }
            if (isError == false)
            {
                if (!string.IsNullOrEmpty(PropRegularExpression))
                {
                    // The pattern is copied into the shared converter before each conversion.
                    regexValidator.PropRegularExpression = PropRegularExpression;
                    data = regexValidator.Convert(Text, typeof(string), null, null);
                    if (data == null)
                    {
                        _ = StorageHelper.PropMessage.AppendLine("Please enter a value for " + PropTitle.ToLower() + " as a valid expression.");
                        toolTip.Content = "Please enter a value for " + PropTitle.ToLower() + " as a valid expression.";
                        isError = true;
                    }
                }
            }
            // Reattached even on success, so the restored backup text replaces an earlier error
            // tooltip.
            ToolTipService.SetToolTip(this, toolTip);
            // Do we need to highlight the border?
            if (isError == true)
            {
                // A 1-pixel red border marks the failure; the next validation or undo resets it to
                // the load-time default.
                BorderBrush = new SolidColorBrush(Colors.Red);
                BorderThickness = new Thickness(1, 1, 1, 1);
            }
        }
        /// <summary>
        /// Private overload picked by its single bool argument, separate from
        /// DependencyObject.SetValue. When toolbar driven, it raises the inherited one-argument
        /// OnObjectValueChanged, not the two-argument handler below. It then restores the backup
        /// tooltip, which removes a validation message but leaves any red border in place.
        /// </summary>
        private void SetValue(bool pIsChanged)
        {
            if (PropIsToolbarDriven == true)
            {
                OnObjectValueChanged(new ObjectValueChangedEventArgs(pIsChanged));
            }
            toolTip.Content = PropToolTipBackup;
            ToolTipService.SetToolTip(this, toolTip);
        }
        private System.Windows.Data.BindingExpression expr;
        /// <summary>
        /// Pushes the text to its binding source on every change instead of waiting for the
        /// binding's own trigger, then raises a change notification on the first edit only. For
        /// example, typing "abc" after the flag was cleared calls SetValue once, on "a"; "b" and
        /// "c" find isChanged already true.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            if (PropIsIgnoreChange == false)
            {
                expr = GetBindingExpression(TextProperty);
                if (expr != null)
                {
                    expr.UpdateSource();
                }
                if (isChanged == false)
                {
                    isChanged = true;
                    SetValue(isChanged);
                }
            }
        }
        public virtual void OnObjectValueChanged(object sender, ObjectValueChangedEventArgs e)
        {
        }
        /// <summary>
        /// Backing field for CloneValue, written by OnCloneValue and read by OnUndoChange.
        /// </summary>
        public string cloneValue;
    }
}
