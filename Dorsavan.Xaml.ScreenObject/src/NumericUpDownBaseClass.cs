/*
 * Extends a numeric up-down with edit tracking, undo, a required-value check and a generated
 * tooltip. After a reset, the first value change or key-up sets isChanged and sends one change
 * notification; OnSetChangeFlag with e.IsChange set can clear the flag so the next edit notifies
 * again. OnCloneValue takes a snapshot of Value and OnUndoChange restores it, with
 * PropIsIgnoreChange raised during the restore. OnLoaded builds the tooltip and records the
 * default border, which validation and undo put back. The public On* handlers carry the names that
 * ControlFormCallback binds to window events by reflection.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

using System.ComponentModel;
using System.Globalization;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Converters;
using Telerik.Windows.Controls.DragDrop;

using Dorsavan.Global;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
    #region AddedClass - NumField

    public abstract class NumericUpDownBaseClass : Dorsavan.Xaml.ControlBase.ControlNumericUpDownBaseClass
    {
        #region Variable Section

        /// <summary>
        /// Backs PropIsUnique. It is registered in the static constructor with a default of false.
        /// </summary>
        public static DependencyProperty IsUniqueProperty;
        /// <summary>
        /// Used only by OnSetValidation, to put an indefinite article in front of the title.
        /// </summary>
        private Dorsavan.Xaml.Global.GlobalMethodClass globalMethod = new Dorsavan.Xaml.Global.GlobalMethodClass();

        /// <summary>
        /// True from the first counted edit until OnSetChangeFlag resets it. While it is true,
        /// further edits raise no notification.
        /// </summary>
        private bool isChanged;
        /// <summary>
        /// Border brush and thickness captured in OnLoaded. OnUndoChange and OnSetValidation write
        /// them back to remove the red error border.
        /// </summary>
        private Brush colorDefault;
        private Thickness thicknessDefault;

        /// <summary>
        /// While true, value changes and key-ups are not counted as edits, and OnUndoChange does
        /// nothing.
        /// </summary>
        private bool isIgnoreChange;

        private NumberFormatInfo info = new NumberFormatInfo();
        private int? digits;
        /// <summary>
        /// Snapshot taken by OnCloneValue. Null means there was no value or no snapshot yet, and
        /// restoring null clears Value.
        /// </summary>
        public double? cloneValue;

        /// <summary>
        /// All four are assigned once in the static constructor. The two booleans default to false
        /// and the two strings to null.
        /// </summary>
        public static readonly DependencyProperty PropIsChangedSuppressedProperty;
        public static readonly DependencyProperty PropIsRequiredProperty;
        public static readonly DependencyProperty PropTitleProperty;
        public static readonly DependencyProperty PropToolTipTextProperty;

        #endregion

        #region Property Section

        /// <summary>
        /// Read only in OnLoaded, where it appends a sentence to the tooltip. No code in this class
        /// checks that the value is unique.
        /// </summary>
        [Browsable(true), Category("Behavior"), Description("Indicate whether the text box value must be unique."), DefaultValue("")]
        public bool PropIsUnique
        {
            get { return (bool)GetValue(NumericUpDownBaseClass.IsUniqueProperty); }
            set { SetValue(NumericUpDownBaseClass.IsUniqueProperty, value); }
        }//Method - PropIsUnique
        /// <summary>
        /// Indicate whether the numeric up-down should ignore changes.
        /// </summary>
        [Browsable(false), Description("Indicates whether the text box should ignore changes.")]
        public bool PropIsIgnoreChange
        {
            get { return isIgnoreChange; }
            set { isIgnoreChange = value; }
        }
        /// <summary>
        /// Indicates the display format for the decimal numbers 
        /// </summary>
        [Browsable(true)]
        public int? Digits
        {
            get { return digits; }
            set { digits = value; }
        }
        /// <summary>
        /// Returns the clone value set at the time of fetch.
        /// </summary>
        [Browsable(false)]
        public double? CloneValue
        {
            get { return (cloneValue); }
            set { cloneValue = value; }
        }//Method - CloneValue
        [Browsable(false)]
        public string PropToolTipBackup
        {
            // Tooltip text as built at load time. SetValue and OnSetValidation copy it back onto
            // the tooltip to remove an earlier validation prompt.
            get { return (sToolTipBackup); }
            set { sToolTipBackup = value; }
        }//Method - PropToolTipBackup
        private string sToolTipBackup = "";
        /// <summary>
        /// When true, OnSetValidation skips everything, leaving the border, the tooltip and the
        /// shared message text untouched.
        /// </summary>
        public bool PropIsChangedSuppressed // Attribute to remeber state
        {
            get
            {
                return (bool)GetValue(PropIsChangedSuppressedProperty);
            }
            set
            {
                SetValue(PropIsChangedSuppressedProperty, value);
            }
        }//Method - PropIsChangedSuppressed

        /// <summary>
        /// When true, OnSetValidation treats a null Value as an error.
        /// </summary>
        public bool PropIsRequired // Attribute to remeber state
        {
            get
            {
                return (bool)GetValue(PropIsRequiredProperty);
            }
            set
            {
                SetValue(PropIsRequiredProperty, value);
            }
        }//Method - PropIsRequired

        /// <summary>
        /// Used lower-cased in the fallback tooltip and in the validation prompt.
        /// </summary>
        public string PropTitle // Attribute to remeber state
        {
            get
            {
                return (string)GetValue(PropTitleProperty);
            }
            set
            {
                SetValue(PropTitleProperty, value);
            }
        }//Method - PropTitle

        /// <summary>
        /// When non-empty, used as is and takes precedence over the prompt built from the title.
        /// </summary>
        public string PropToolTipText // Attribute to remeber state
        {
            get
            {
                return (string)GetValue(PropToolTipTextProperty);
            }
            set
            {
                SetValue(PropToolTipTextProperty, value);
            }
        }//Method - PropToolTipText

        #endregion

        #region Constructor Section

        /// <summary>
        /// Runs when the class for the type is instanciated whether by code or by the VS compiler if the 
        /// class is used in designer.
        /// </summary>
        [ToolboxItem(false)]
        static NumericUpDownBaseClass()
        {
            // Registering the same name twice for one owner type throws, so these calls run once,
            // in the static constructor. nameof keeps each registered name equal to its wrapper
            // property.
            PropIsChangedSuppressedProperty = DependencyProperty.Register(nameof(PropIsChangedSuppressed), typeof(bool), typeof(NumericUpDownBaseClass), new PropertyMetadata(false));
            PropIsRequiredProperty = DependencyProperty.Register(nameof(PropIsRequired), typeof(bool), typeof(NumericUpDownBaseClass), new PropertyMetadata(false));
            PropTitleProperty = DependencyProperty.Register(nameof(PropTitle), typeof(System.String), typeof(NumericUpDownBaseClass));
            PropToolTipTextProperty = DependencyProperty.Register(nameof(PropToolTipText), typeof(System.String), typeof(NumericUpDownBaseClass));
            IsUniqueProperty = DependencyProperty.Register(nameof(PropIsUnique), typeof(bool), typeof(NumericUpDownBaseClass), new PropertyMetadata(false));
        }//Constructor - NumericUpDownBaseClass

        /// <summary>
        /// One tooltip per control, reused throughout; OnLoaded, SetValue and OnSetValidation
        /// rewrite its content.
        /// </summary>
        System.Windows.Controls.ToolTip toolTip = new System.Windows.Controls.ToolTip();
        /// <summary>
        /// Standard constructor for the class
        /// </summary>
        [ToolboxItem(false)]
        public NumericUpDownBaseClass()
        {
            try
            {
                isChanged = false; // Changed Define default
                // The typed value is committed only when focus is lost, which is why OnKeyUp
                // pushes the binding itself.
                this.UpdateValueEvent = UpdateValueEvent.LostFocus; // Update when Lost Focus
                // A NaN width lets the tooltip size itself to its text.
                toolTip.Width = double.NaN;
                toolTip.Width = double.NaN;
                ToolTipService.SetPlacement(this, System.Windows.Controls.Primitives.PlacementMode.Bottom);
                // Routes every value change through OnValueChanged, which counts only the first
                // one after a reset.
                this.ValueChanged += new System.EventHandler<Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs>(OnValueChanged); // Event that handles value Change
                // The tooltip and border defaults are taken at load, after XAML has assigned the
                // properties they read.
                this.Loaded += OnLoaded;
            }
            catch (System.Exception ex)
            {
                ex.Message.ToString();
            }
            // Repeated outside the try, so the placement is still set if a step above throws.
            ToolTipService.SetPlacement(this, System.Windows.Controls.Primitives.PlacementMode.Bottom);
        }//Constructor - NumericUpDownBaseClass
        #endregion

        #region Method - Override Section

        /// <summary>
        /// Chooses PropToolTipText if it is set; otherwise builds a prompt from PropTitle; and
        /// appends a uniqueness note when PropIsUnique is true. Title "Unit Price" with unique set
        /// gives "Please enter a value for unit price. This value must be unique.". With neither
        /// text set, the null content concatenates to " This value must be unique.", leading space
        /// included.
        /// </summary>
        public virtual void OnLoaded(object sender, System.EventArgs e)
        {
            try
            {
                if ((!string.IsNullOrEmpty(this.PropToolTipText)))
                {
                    toolTip.Content = this.PropToolTipText;
                }
                else
                {
                    if ((!string.IsNullOrEmpty(this.PropTitle)))
                    {
                        toolTip.Content = "Please enter a value for " + this.PropTitle.ToLower() + ".";
                    }
                }
                if (this.PropIsUnique == true)
                {
                    toolTip.Content = toolTip.Content + " This value must be unique.";
                }
            }
            catch
            {
            }
            finally
            {
                // The finally block runs even if building the text throws, so the tooltip, its
                // backup and the border defaults are always recorded. Convert.ToString stores a
                // null content as an empty backup.
                ToolTipService.SetToolTip(this, toolTip);
                PropToolTipBackup = System.Convert.ToString(toolTip.Content);

                colorDefault = this.BorderBrush;
                thicknessDefault = this.BorderThickness;
            }
        }//Method - OnLoaded

        public virtual void OnObjectValueChanged(object sender, ObjectValueChangedEventArgs e)
        {
        }//Method - Event

        /// <summary>
        /// Assigning null raises ValueChanged when the old value was non-null. PropIsIgnoreChange
        /// is not raised here, so this can count as an edit.
        /// </summary>
        public virtual void OnInitializeValue(object sender, System.EventArgs e)
        {
            this.Value = null;
        }//Method - OnInitializeValue

        public virtual void OnIgnoreChange(object sender, IgnoreChangeEventArgs e)
        {
            PropIsIgnoreChange = e.Value;
        }//Method - OnIgnoreChange
        public virtual void OnEnableDisableChanged(object sender, EnableDisableChangedEventArgs e)
        {
            IsEnabled = e.Value;
        }//Method - OnEnableDisableChanged
        public virtual void OnGetChangeFlag(object sender, System.EventArgs e)
        {
        }//Method - OnGetChangeFlag
        /// <summary>
        /// Acts only when e.IsChange is set, and then copies e.Value into the flag. Setting it back
        /// to false re-arms the single change notification.
        /// </summary>
        public virtual void OnSetChangeFlag(object sender, SetChangeFlagEventArgs e)
        {
            if (e.IsChange)
            {
                isChanged = e.Value;
            }
        }//Method - OnSetChangeFlag
        /// <summary>
        /// Takes the snapshot that a later OnUndoChange restores.
        /// </summary>
        public virtual void OnCloneValue(object sender, System.EventArgs e)
        {
            CloneValue = this.Value;
        }//OnCloneValue
        /// <summary>
        /// Skipped entirely while changes are ignored. Otherwise PropIsIgnoreChange is raised
        /// around the assignment so OnValueChanged does not count the restore, and the loaded
        /// border returns. The change flag keeps its value; only OnSetChangeFlag resets it.
        /// </summary>
        public virtual void OnUndoChange(object sender, System.EventArgs e)
        {
            if (this.PropIsIgnoreChange == false)
            {
                PropIsIgnoreChange = true;
                this.Value = CloneValue;
                PropIsIgnoreChange = false;
                BorderBrush = colorDefault;
                BorderThickness = thicknessDefault;
            }
        }//Method - OnUndoChange

        /// <summary>
        /// Sends the notification only on the first change after a reset. Later changes are
        /// absorbed while isChanged stays true.
        /// </summary>
        protected void OnValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (this.PropIsIgnoreChange == false)
            {
                if (isChanged == false)
                {
                    this.isChanged = true;
                    SetValue(isChanged);
                }//If - Event isChanged    
            }//If PropIsIgnoreChange
        }//Method - OnValueChanged

        /// <summary>
        /// Pushes the Value binding to its source on each key release, because the control itself
        /// commits only on lost focus. A control without a binding gets null here and skips the
        /// push.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (this.PropIsIgnoreChange == false)
            {
                BindingExpression bindingExpression = this.GetBindingExpression(Telerik.Windows.Controls.RadRangeBase.ValueProperty);
                if (bindingExpression != null)
                {
                    bindingExpression.UpdateSource();
                }
                // Any released key counts as the first edit, even one that leaves the value as it
                // was.
                if (isChanged == false)
                {
                    this.isChanged = true;
                    SetValue(isChanged);
                }//If - Event isChanged    
            }
        }//Method - OnKeyUp

        /// <summary>
        /// The one-argument call resolves here, not to
        /// DependencyObject.SetValue(DependencyProperty, object). It invokes the single-argument
        /// OnObjectValueChanged, not the two-argument handler declared in this class, and then
        /// replaces any validation prompt with the backup tooltip.
        /// </summary>
        private void SetValue(bool pIsChanged)
        {
            this.OnObjectValueChanged(new ObjectValueChangedEventArgs(pIsChanged));
            toolTip.Content = this.PropToolTipBackup;
            ToolTipService.SetToolTip(this, toolTip);
        }//Method - SetValue

        /// <summary>
        /// Resets the border and tooltip first, so an error that has been fixed clears on
        /// revalidation. Nullable.ToString returns "" for null, so only a missing value fails: 0
        /// gives "0" and passes. A failure appends the prompt to StorageHelper.PropMessage, shows
        /// it as the tooltip and draws a 1-pixel red border.
        /// </summary>
        public virtual void OnSetValidation(object sender, SetValidationEventArgs e)
        {
            bool isError = false;
            if ((this.PropIsChangedSuppressed == false))
            {
                BorderBrush = colorDefault;
                BorderThickness = thicknessDefault;
                toolTip.Content = this.PropToolTipBackup;

                if (this.PropIsRequired == true)
                {
                    if (string.IsNullOrEmpty(this.Value.ToString()))
                    {
                        // The message goes to the shared StorageHelper text and to this control's
                        // tooltip. An empty PropTitle gives a generic prompt.
                        string sPrompt = string.IsNullOrEmpty(this.PropTitle) ? "Please enter a value." : @"Please enter " + globalMethod.StringPrefixIndefiniteArticle(this.PropTitle.ToLower()) + ".";
                        StorageHelper.PropMessage.AppendLine(sPrompt);
                        toolTip.Content = sPrompt;
                        isError = true;
                    }
                }//If                                                               
                ToolTipService.SetToolTip(this, toolTip);
                // The red border is applied after the tooltip is set, so a failing control shows
                // both the prompt and the border.
                if (isError == true)
                {
                    BorderBrush = new SolidColorBrush(Colors.Red);
                    BorderThickness = new Thickness(1, 1, 1, 1);
                }
            }//If - PropIsChangedSuppressed
        }//Method - OnSetValidation
        #endregion

    }//Class - NumericUpDownBaseClass
    #endregion
}//NameSpace
