/*
 * Extends a radio button base with click tracking, undo and a generated tooltip. OnLoaded builds
 * the tooltip from PropToolTipText or PropTitle and keeps a backup. A click that is not ignored
 * pushes IsChecked to its binding; the first such click since a reset sets the flag, sends one
 * change notification and restores the tooltip. OnCloneValue and OnUndoChange take and restore a
 * snapshot of IsChecked, and OnSetChangeFlag can reset the flag so the next click notifies again.
 * The On* handlers carry the names ControlFormCallback binds by reflection.
 */
using System;
using System.Windows;
using System.Windows.Data;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

using System.ComponentModel;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Converters;
using Telerik.Windows.Controls.DragDrop;

using Dorsavan.Global;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
    public abstract class RadioButtonBaseClass : Dorsavan.Xaml.ControlBase.ControlRadioButtonBaseClass
    {
        #region Variable Section

        private Dorsavan.Xaml.Global.GlobalMethodClass globalMethod = new Dorsavan.Xaml.Global.GlobalMethodClass();

        /// <summary>
        /// Set by the first counted click. While it is true, later clicks send no notification.
        /// </summary>
        private bool isChanged;

        /// <summary>
        /// While true, clicks are not counted and OnUndoChange leaves IsChecked alone.
        /// </summary>
        private bool isIgnoreChange;

        /// <summary>
        /// One tooltip per button. OnLoaded sets its content and SetValue restores it from the
        /// backup.
        /// </summary>
        private System.Windows.Controls.ToolTip toolTip = new System.Windows.Controls.ToolTip();


        private bool isEditable;

        private string sStatusBarText = "";
        private string sStatusBarTextDefault = "";
        private string sToolTipBackup = "";
        /// <summary>
        /// Nullable because IsChecked is a bool?. A null snapshot is valid, and restoring it sets
        /// IsChecked to null.
        /// </summary>
        public System.Nullable<bool> cloneValue;
        #endregion

        #region Property Section

        /// <summary>
        /// Indicate when the box ahs been changed
        /// </summary>
        [Browsable(false), Description("Indicates whether the text box contents have been changed.")]
        public bool IsChanged
        {
            // The public setter writes the same field OnClick tests, so setting it to true from
            // outside suppresses the next click notification.
            get { return isChanged; }
            set { isChanged = value; }
        }
        /// <summary>
        /// Indicate whether the radio button should ignore changes.
        /// </summary>
        [Browsable(false), Description("Indicates whether the text box should ignore changes.")]
        public bool PropIsIgnoreChange
        {
            get { return isIgnoreChange; }
            set { isIgnoreChange = value; }
        }
        /// <summary>
        /// Indicate the box is editable.
        /// </summary>
        [Browsable(true), Category("Behavior"), Description("Indicate whether the text box is editable. This used by buttons to check whether"), DefaultValue("")]
        public bool PropIsEditable
        {
            get { return isEditable; }
            set { isEditable = value; }
        }
        [Browsable(true), Category("Behavior"), Description("StatusBar text."), DefaultValue("")]
        public string PropStatusBarText // StatusBar text
        {
            get
            {
                return (sStatusBarText);
            }
            set
            {
                sStatusBarText = value;
            }
        }//Method - PropStatusBarText
        [Browsable(true), Category("Behavior"), Description("StatusBar default text."), DefaultValue("")]
        public string PropStatusBarTextDefault // StatusBar initial value
        {
            get
            {
                return (sStatusBarTextDefault);
            }
            set
            {
                sStatusBarTextDefault = value;
            }
        }//Method - PropStatusBarTextDefault
        /// <summary>
        /// Copy of the tooltip text built at load, which SetValue writes back onto the tooltip.
        /// </summary>
        [Browsable(false)]
        public string PropToolTipBackup
        {
            get { return (sToolTipBackup); }
            set { sToolTipBackup = value; }
        }//Method - PropToolTipBackup
        /// <summary>
        /// Returns the clone value set at the time of fetch.
        /// </summary>
        [Browsable(false)]
        public bool? CloneValue
        {
            get { return (cloneValue); }
            set { cloneValue = value; }
        }//Method - CloneValue
        /// <summary>
        /// When true, OnInitializeValue leaves IsChecked unchanged.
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
        /// Lower-cased into the fallback tooltip text.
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
        /// When non-empty, takes precedence over the text built from the title.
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
        /// These fields are declared after the properties that read them. That is harmless, because
        /// the static constructor assigns all three before any instance exists.
        /// </summary>
        public static readonly DependencyProperty PropIsChangedSuppressedProperty;
        public static readonly DependencyProperty PropTitleProperty;
        public static readonly DependencyProperty PropToolTipTextProperty;

        /// <summary>
        /// Runs when the class for the type is instanciated whether by code or by the VS compiler if the 
        /// class is used in designer.
        /// </summary>
        [ToolboxItem(false)]
        static RadioButtonBaseClass()
        {
            // The boolean defaults to false and the two strings to null; the class registers each
            // name once.
            PropIsChangedSuppressedProperty = DependencyProperty.Register(nameof(PropIsChangedSuppressed), typeof(bool), typeof(RadioButtonBaseClass), new PropertyMetadata(false));
            PropTitleProperty = DependencyProperty.Register(nameof(PropTitle), typeof(System.String), typeof(RadioButtonBaseClass));
            PropToolTipTextProperty = DependencyProperty.Register(nameof(PropToolTipText), typeof(System.String), typeof(RadioButtonBaseClass));


        }//Constructor - RadioButtonBaseClass

        /// <summary>
        /// Standard constructor for the class
        /// </summary>
        [ToolboxItem(false)]
        public RadioButtonBaseClass()
        {
            // Starts unchanged, so the first counted click sends the notification.
            IsChanged = false; // Changed Define default
            // A NaN width lets the tooltip size itself to its text.
            toolTip.Width = double.NaN;
            ToolTipService.SetPlacement(this, System.Windows.Controls.Primitives.PlacementMode.Bottom);
            // The tooltip text is built at load, after XAML has assigned PropTitle and
            // PropToolTipText.
            this.Loaded += this.OnLoaded;
        }//Constructor - Radiobutton

        /// <summary>
        /// Title "Active" gives "Please select this button to set active ON.". With neither text
        /// set, the content stays null, and Convert.ToString stores an empty backup.
        /// </summary>
        public virtual void OnLoaded(object sender, System.EventArgs e)
        {
            try
            {
                if ((!string.IsNullOrEmpty(this.PropToolTipText)))
                {
                    toolTip.Content = (this.PropToolTipText);
                }
                else
                {
                    if ((!string.IsNullOrEmpty(this.PropTitle)))
                    {
                        toolTip.Content = "Please select this button to set " + this.PropTitle.ToLower() + " ON.";
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The finally block runs even if building the text throws, so the tooltip and its
                // backup are always recorded.
                ToolTipService.SetToolTip(this, toolTip);
                PropToolTipBackup = System.Convert.ToString(toolTip.Content);
            }
        }//Method - OnLoaded
        #endregion

        #region Method Section
        /// <summary>
        /// The one-argument call resolves here, not to DependencyObject.SetValue. It calls the
        /// single-argument OnObjectValueChanged and then puts the backup text back on the tooltip.
        /// </summary>
        private void SetValue(bool pIsChanged)
        {
            OnObjectValueChanged(new ObjectValueChangedEventArgs(pIsChanged));
            toolTip.Content = this.PropToolTipBackup;
            ToolTipService.SetToolTip(this, toolTip);
        }//Method - SetValue

        public virtual void OnSetValidation(object sender, SetValidationEventArgs e)
        {
        }//Method - OnSetValidation

        /// <summary>
        /// Setting IsChecked in code does not go through OnClick, so clearing the value here leaves
        /// the change flag as it was.
        /// </summary>
        public virtual void OnInitializeValue(object sender, System.EventArgs e)
        {
            if (this.PropIsChangedSuppressed == false)
            {
                IsChecked = false;
            }
        }//Method - OnInitializeValue

        /// <summary>
        /// The snapshot may be null, which OnUndoChange restores as is.
        /// </summary>
        public virtual void OnCloneValue(object sender, System.EventArgs e)
        {
            CloneValue = this.IsChecked;
        }//OnCloneValue
        /// <summary>
        /// A code assignment to IsChecked does not pass through OnClick, so the restore is not
        /// counted as an edit. The change flag keeps its value.
        /// </summary>
        public virtual void OnUndoChange(object sender, System.EventArgs e)
        {
            if (this.PropIsIgnoreChange == false)
            {
                IsChecked = CloneValue;
            }
        }//Method - OnUndoChange
        public virtual void OnIgnoreChange(object sender, Dorsavan.Xaml.Global.IgnoreChangeEventArgs e)
        {
            PropIsIgnoreChange = e.Value;
        }//Method - OnIgnoreChange
        public virtual void OnEnableDisableChanged(object sender, Dorsavan.Xaml.Global.EnableDisableChangedEventArgs e)
        {
            IsEnabled = e.Value;
        }//Method - OnEnableDisableChanged
        /// <summary>
        /// Acts only when e.IsChange is set. Resetting the flag to false lets the next click notify
        /// again.
        /// </summary>
        public virtual void OnSetChangeFlag(object sender, Dorsavan.Xaml.Global.SetChangeFlagEventArgs e)
        {
            if (e.IsChange)
            {
                IsChanged = e.Value;
            }
        }//Method - OnSetChangeFlag
        /// <summary>
        /// After the base click handling, the current IsChecked is pushed to its binding and the
        /// click counts as an edit if none is pending. Any click counts, including one on a button
        /// that is already checked.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();

            if (this.PropIsIgnoreChange == false)
            {
                // GetBindingExpression returns null when IsChecked is not bound, hence the null
                // check.
                BindingExpression bindingExpression = GetBindingExpression(ToggleButton.IsCheckedProperty);
                if (bindingExpression != null) bindingExpression.UpdateSource();
                if (isChanged == false)
                {
                    this.isChanged = true;
                    this.SetValue(isChanged);
                }//If - Event isChanged    
            }//If - PropIsIgnoreChange        
        }//Method - OnClick
        #endregion

    }//Class - RadioButtonBaseClass
}//NameSpace
