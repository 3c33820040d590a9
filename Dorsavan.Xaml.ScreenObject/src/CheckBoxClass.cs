/*
 * Builds a WPF check box base that records the first user toggle, keeps a snapshot of IsChecked
 * for undo, and shows a tooltip built from explicit text or from a title. The constructor wires
 * Checked, Unchecked and Loaded, and OnLoaded sets the tooltip and its backup text. Each toggle
 * pushes IsChecked to any binding source. The first toggle, while changes are not ignored, also
 * sets IsChanged and calls SetValue, which raises the value-changed notification and puts the
 * backup tooltip back. The public virtual handlers take event arguments to initialise, clone,
 * undo, ignore changes, enable or disable, and set the change flag. PropIsChangedSuppressed blocks
 * initialise, clone and undo, and PropIsIgnoreChange blocks change tracking and undo.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Dorsavan.Xaml.ScreenObject
{
    public class CheckBoxClass : CheckBoxBaseClass
    {
        [ToolboxItem(true)]
        public CheckBoxClass()
        {
        }
    }

    /// <summary>
    /// Abstract base for check boxes; CheckBoxClass is the concrete type.
    /// </summary>
    public abstract class CheckBoxBaseClass : Dorsavan.Xaml.ControlBase.ControlCheckBoxBaseClass
    {
        #region WORKING SPECIFIC VARIABLES
        /// <summary>
        /// Used only to format the title in the generated tooltip.
        /// </summary>
        Dorsavan.Xaml.Global.GlobalMethodClass globalMethod = new Dorsavan.Xaml.Global.GlobalMethodClass();

        /// <summary>
        /// Instance attached as the tooltip in OnLoaded and SetValue, so its Content is what the
        /// user sees.
        /// </summary>
        ToolTip toolTip = new ToolTip();
        string sStatusBarText = "", sStatusBarTextDefault = "", sToolTipBackup = "";
        bool isEditable, isChanged, isIgnoreChange;
        #endregion

        #region Property methods

        #region Property - IsChanged
        /// <summary>
        /// Set true by the first Checked or Unchecked while changes are not ignored; only
        /// OnSetChangeFlag or this setter make it false again.
        /// </summary>
        [Browsable(false), Description("Indicates whether the text box contents have been changed.")]
        public bool IsChanged
        {
            get { return isChanged; }
            set { isChanged = value; }
        }
        #endregion

        #region Property - PropIsIgnoreChange
        /// <summary>
        /// Set from OnIgnoreChange; while true, toggles are not tracked and OnUndoChange does
        /// nothing.
        /// </summary>
        [Browsable(false), Description("Indicates whether the text box should ignore changes.")]
        public bool PropIsIgnoreChange
        {
            get { return isIgnoreChange; }
            set { isIgnoreChange = value; }
        }
        #endregion

        #region PropIsEditable
        /// <summary>
        /// The fall value property reflecting whether the text box is editable.
        /// </summary>
        [Browsable(true), Category("Behavior"), Description("Indicate whether the text box is editable. This used by buttons to check whether"), DefaultValue("")]
        public bool PropIsEditable
        {
            get { return isEditable; }
            set { isEditable = value; }
        }
        #endregion

        #region Property - StatusBarText

        /// <summary>
        /// The string property reflecting whether the status bar text.
        /// </summary>
        [Browsable(true), Category("Behavior"), Description("StatusBar text."), DefaultValue("")]
        public string PropStatusBarText
        {
            get { return sStatusBarText; }
            set { sStatusBarText = value; }
        }

        #endregion

        #region Property - StatusBarTextDefault

        /// <summary>
        /// The string property setting of the status bar text (often for blank fields indicating the purpose of the field).
        /// </summary>
        [Browsable(true), Category("Behavior"), Description("StatusBar default text."), DefaultValue("")]
        public string PropStatusBarTextDefault
        {
            get { return sStatusBarTextDefault; }
            set { sStatusBarTextDefault = value; }
        }

        #endregion

        #region Property - ToolTipBackup

        /// <summary>
        /// The string property of the tool tip.
        /// - Backup is used for text that can contain validation text.
        /// </summary>
        [Browsable(false)]
        public string PropToolTipBackup
        {
            get { return sToolTipBackup; }
            set { sToolTipBackup = value; }
        }

        #endregion

        #region CloneValue

        /// <summary>
        /// Nullable so it can hold the three-state IsChecked; it stays null until OnCloneValue
        /// runs, so an undo before any clone sets IsChecked to null.
        /// </summary>
        public bool? cloneValue;

        [Browsable(false)]
        public bool? CloneValue
        {
            get { return cloneValue; }
            set { cloneValue = value; }
        }

        #endregion

        #region PropIsChangedSuppressed

        /// <summary>
        /// Defaults to false; when true, initialise, clone and undo leave IsChecked and CloneValue
        /// untouched.
        /// </summary>
        public static readonly DependencyProperty PropIsChangedSuppressedProperty = DependencyProperty.Register("PropIsChangedSuppressed", typeof(bool), typeof(Dorsavan.Xaml.ScreenObject.CheckBoxBaseClass), new PropertyMetadata(false));
        public bool PropIsChangedSuppressed
        {
            get { return (bool)GetValue(PropIsChangedSuppressedProperty); }
            set { SetValue(PropIsChangedSuppressedProperty, value); }
        }

        #endregion

        #region PropTitle

        /// <summary>
        /// Title used to build the fallback tooltip when PropToolTipText is empty.
        /// </summary>
        public static readonly DependencyProperty PropTitleProperty = DependencyProperty.Register("PropTitle", typeof(string), typeof(Dorsavan.Xaml.ScreenObject.CheckBoxBaseClass), null);
        public string PropTitle
        {
            get { return (string)GetValue(PropTitleProperty); }
            set { SetValue(PropTitleProperty, value); }
        }

        #endregion

        #region PropToolTipText
        /// <summary>
        /// Explicit tooltip text that, when not empty, is used instead of the title-based text.
        /// </summary>
        public static readonly DependencyProperty PropToolTipTextProperty = DependencyProperty.Register("PropToolTipText", typeof(string), typeof(Dorsavan.Xaml.ScreenObject.CheckBoxBaseClass), null);
        public string PropToolTipText
        {
            get { return (string)GetValue(PropToolTipTextProperty); }
            set { SetValue(PropToolTipTextProperty, value); }
        }
        #endregion

        #endregion

        [ToolboxItem(false)]
        public CheckBoxBaseClass()
        {
            try
            {
                // Starts unchanged, so the first toggle counts as the change.
                IsChanged = false;

                toolTip.Width = double.NaN;

                ToolTipService.SetPlacement(this, PlacementMode.Bottom);
            }
            catch
            {
            }
            finally
            {
                #region Standard actions
                // Wired in finally so the handlers are attached even if the tooltip setup above
                // throws.
                this.Checked += new RoutedEventHandler(this.OnChecked);
                this.Unchecked += new RoutedEventHandler(this.OnUnchecked);
                this.Loaded += new RoutedEventHandler(this.OnLoaded);
                #endregion
            }
        }

        #region METHODS

        #region Method - OnLoaded

        /// <summary>
        /// Tooltip precedence: PropToolTipText if not empty, otherwise the title formatted by
        /// StringQueryProper followed by " will be toggled ON or OFF."
        /// </summary>
        public virtual void OnLoaded(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.PropToolTipText))
                {
                    toolTip.Content = this.PropToolTipText;
                }
                else if (!string.IsNullOrEmpty(this.PropTitle))
                {
                    toolTip.Content = globalMethod.StringQueryProper(this.PropTitle) + " will be toggled ON or OFF.";
                }
            }
            catch
            {
            }
            finally
            {
                // Runs even if building the text failed, so the tooltip is always attached and the
                // backup reflects its content, or an empty string when it has none.
                ToolTipService.SetToolTip(this, toolTip);

                PropToolTipBackup = Convert.ToString(toolTip.Content);

            }
        }

        #endregion

        #region Method - OnObjectValueChanged

        /// <summary>
        /// Empty here; SetValue calls a one-argument OnObjectValueChanged, not this two-argument
        /// handler.
        /// </summary>
        public virtual void OnObjectValueChanged(object sender, Dorsavan.Xaml.Global.ObjectValueChangedEventArgs e)
        {
            #region Needs to be defined on the Control
            #endregion
        }

        #endregion

        #region Method - OnInitializeValue

        /// <summary>
        /// Setting IsChecked from true to false raises Unchecked, so unless PropIsIgnoreChange is
        /// true, initialising can itself mark the box as changed and notify.
        /// </summary>
        public virtual void OnInitializeValue(object sender, EventArgs e)
        {
            #region Do not re-set the value back to the backup value
            if (PropIsChangedSuppressed == false)
            {
                this.IsChecked = false;
            }
            #endregion
        }

        #endregion

        #region Method - OnCloneValue

        public virtual void OnCloneValue(object sender, EventArgs e)
        {
            #region Do not re-set the value back to the backup value
            if (PropIsChangedSuppressed == false)
            {
                // Snapshot that a later OnUndoChange restores.
                this.CloneValue = this.IsChecked;
            }
            #endregion
        }

        #endregion

        #region Method - OnUndoChange

        public virtual void OnUndoChange(object sender, EventArgs e)
        {
            #region Do not re-set the value back to the backup value
            if (PropIsChangedSuppressed == false && PropIsIgnoreChange == false)
            {
                // Restoring raises Checked or Unchecked, but this counts as a change only if
                // IsChanged is still false, since the ignore flag is false here.
                this.IsChecked = CloneValue;
            }
            #endregion
        }

        #endregion

        #region Method - OnIgnoreChange

        public virtual void OnIgnoreChange(object sender, Dorsavan.Xaml.Global.IgnoreChangeEventArgs e)
        {
            // Takes effect on the next toggle or undo.
            PropIsIgnoreChange = e.Value;
        }

        #endregion

        #region Method - OnEnableDisableChanged

        public virtual void OnEnableDisableChanged(object sender, Dorsavan.Xaml.Global.EnableDisableChangedEventArgs e)
        {
            this.IsEnabled = e.Value;
        }

        #endregion

        #region Method - OnGetChangeFlag

        public virtual void OnGetChangeFlag(object sender, EventArgs e)
        {
            if (this.IsChanged == false)
            {
                bool isChanged = this.IsChanged; // You cannot reset the name as it closes the screen, so leave this variable for consistency in coding.
            }
        }

        #endregion

        #region Method - OnSetChangeFlag

        public virtual void OnSetChangeFlag(object sender, Dorsavan.Xaml.Global.SetChangeFlagEventArgs e)
        {
            // The flag is written only when the arguments say to change it, and then takes
            // e.Value; setting it false lets the next toggle notify again.
            if (e.IsChange == true)
            {
                this.IsChanged = e.Value;
            }
        }

        #endregion

        #region Method - OnChecked

        private void OnChecked(object sender, System.EventArgs e)
        {
            if (PropIsIgnoreChange == false)
            {
                // Pushes the new IsChecked to the bound source at once, whatever the binding's
                // update trigger.
                BindingExpression binding = this.GetBindingExpression(ToggleButton.IsCheckedProperty);
                if (binding != null)
                {
                    binding.UpdateSource();
                }

                // Only the first toggle notifies; later toggles update the binding but do not
                // notify or refresh the tooltip until IsChanged is reset to false.
                if (isChanged == false)
                {
                    isChanged = true;

                    // isChanged is already true here, so the notification reports true.
                    SetValue(Convert.ToBoolean(IsChecked));
                }
            }
        }

        #endregion

        #region Method - OnUnchecked
        private void OnUnchecked(object sender, System.EventArgs e)
        {
            if (PropIsIgnoreChange == false)
            {
                // Mirrors OnChecked so unchecking is tracked in the same way.
                BindingExpression binding = this.GetBindingExpression(ToggleButton.IsCheckedProperty);
                if (binding != null)
                {
                    binding.UpdateSource();
                }

                if (isChanged == false)
                {
                    isChanged = true;

                    SetValue(Convert.ToBoolean(IsChecked));
                }
            }
        }
        #endregion

        #region Method - SetValue

        /// <summary>
        /// Private one-argument overload, separate from the DependencyObject.SetValue(property,
        /// value) used by the property setters above.
        /// </summary>
        private void SetValue(bool pIsChanged)
        {
            // Raises the notification with the isChanged field, not with the argument passed in.
            OnObjectValueChanged(new Dorsavan.Xaml.Global.ObjectValueChangedEventArgs(isChanged));
            // Puts the text saved in OnLoaded back into the tooltip, replacing any content set
            // since then.
            toolTip.Content = this.PropToolTipBackup;

            ToolTipService.SetToolTip(this, toolTip);
        }

        #endregion

        #region Method - OnSetValidation

        public virtual void OnSetValidation(object sender, Dorsavan.Xaml.Global.SetValidationEventArgs e)
        {
            // To be set up in the inhertied (derived) classes
            // This method only exists, so that we can avoid listing lots of derived classes in the main control
        }

        #endregion

        #endregion
    }
}
