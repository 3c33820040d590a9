/*
 * Abstract combo box base that tracks whether the user changed the selection, keeps a snapshot of
 * the value for undo, and checks required selections before a save. OnLoaded builds the tooltip
 * and records the border and background the control has once loaded. SetValue, OnUndoChange and
 * OnSetValidation later put those recorded values back. OnSelectionChanged pushes the bound
 * SelectedValue to its source and marks the control changed once. OnSetValidation adds a prompt to
 * StorageHelper.PropMessage and paints a red border when a required box is empty. The On handlers
 * are public virtual so derived classes can override them.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Dorsavan.Xaml;
using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;
using Dorsavan.Xaml.TypeConverter;
using Dorsavan.Xaml.ValueConverter;
namespace Dorsavan.Xaml.ScreenObject
{
	//This class represent the classic ComboBox control with the framework's standard DropDown
	public abstract class ComboBoxBaseClass : ControlComboBoxBaseClass
	{
		#region State variables and Dependency properties



		//flag to value control for Selection changes
		private bool isAllowSelectionChanged;

		/// <summary>
		/// Set to true by the first selection change after it was false. It is reset only through
		/// this setter or OnSetChangeFlag, and while it is true, further selection changes raise no
		/// value-changed notification.
		/// </summary>
		[Browsable(false)]
		[Description("Indicates whether the text box contents have been changed.")]
		public bool IsChanged
		{
			get
			{
				return this.isChanged;
			}
			set
			{
				this.isChanged = value;
			}
		}

		private bool isChanged;

		/// <summary>
		/// While this is true, selection changes neither update the binding source nor set
		/// IsChanged, and OnUndoChange does nothing. OnIgnoreChange sets it from its event args.
		/// </summary>
		[Browsable(false)]
		[Description("Indicates whether the text box should ignore changes.")]
		public bool PropIsIgnoreChange
		{
			get
			{
				return this.isIgnoreChange;
			}
			set
			{
				this.isIgnoreChange = value;
			}
		}

		private bool isIgnoreChange;

		/// <summary>
		/// Backed by isAllowSelectionChanged, which starts false. While it is false,
		/// OnSelectionChanged marks every SelectionChanged it receives as handled, so the routed
		/// event stops there for listeners that skip handled events.
		/// </summary>
		[Browsable(true)]
		[Category("Behavior")]
		[Description("Indicate whether the text box is editable. This used by buttons to check whether")]
		[DefaultValue("")]
		public bool PropIsAllowSelectionChanged
		{
			get
			{
				return this.isAllowSelectionChanged;
			}
			set
			{
				this.isAllowSelectionChanged = value;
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
				return this.isEditable;
			}
			set
			{
				this.isEditable = value;
			}
		}

		private bool isEditable;

		[Browsable(true)]
		[Category("Behavior")]
		[Description("Indicate whether the text box is required.")]
		[DefaultValue("")]
		public bool PropIsRequired
		{
			get
			{
				return this.isRequired;
			}
			set
			{
				this.isRequired = value;
			}
		}

		private bool isRequired;

		[Browsable(true)]
		[Category("Behavior")]
		[Description("Indicate whether this list box allows multiple selection.")]
		[DefaultValue("None")]
		[TypeConverter(typeof(TypeConverterBooleanClass))]
		public string PropMultiple
		{
			get
			{
				return this.sMultiple;
			}
			set
			{
				this.sMultiple = value;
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
				return this.sStatusBarText;
			}
			set
			{
				this.sStatusBarText = value;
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
				return this.sStatusBarTextDefault;
			}
			set
			{
				this.sStatusBarTextDefault = value;
			}
		}


		/// <summary>
		/// Holds the SelectedValue captured by OnCloneValue and written back by OnUndoChange. It is
		/// null until the first snapshot.
		/// </summary>
		[Browsable(false)]
		public object CloneValue
		{
			get
			{
				return this.cloneValue;
			}
			set
			{
				this.cloneValue = value;
			}
		}

		/// <summary>
		/// Holds the tooltip text as built in OnLoaded. SetValue restores it after a validation
		/// prompt has replaced the tooltip content.
		/// </summary>
		[Browsable(false)]
		public string PropToolTipBackup
		{
			get
			{
				return this.sToolTipBackup;
			}
			set
			{
				this.sToolTipBackup = value;
			}
		}


		/// <summary>
		/// When true, OnInitializeValue leaves the selection alone and OnSetValidation skips both
		/// the visual reset and the required check. It defaults to false.
		/// </summary>
		public bool PropIsChangedSuppressed 
		{ 
			get { return (bool)GetValue(PropIsChangedSuppressedProperty); }
			set { SetValue(PropIsChangedSuppressedProperty, value); }
		}
		public static readonly DependencyProperty PropIsChangedSuppressedProperty =
			DependencyProperty.Register("PropIsChangedSuppressed", typeof(bool), typeof(ComboBoxBaseClass),
			new PropertyMetadata(false));

		public string PropTitle
		{
			get { return (string)GetValue(PropTitleProperty); }
			set { SetValue(PropTitleProperty, value); }
		}
		public static readonly DependencyProperty PropTitleProperty =
			DependencyProperty.Register("PropTitle", typeof(string), typeof(ComboBoxBaseClass), null);

		public string PropToolTipText
		{
			get { return (string)GetValue(PropToolTipTextProperty); }
			set { SetValue(PropToolTipTextProperty, value); }
		}
		public static readonly DependencyProperty PropToolTipTextProperty =
			DependencyProperty.Register("PropToolTipText", typeof(string), typeof(ComboBoxBaseClass), null);

		[Browsable(false)]
		[Description("This property stores the NullSubstitute value associated with this ComboBox.")]
		[DefaultValue(null)]
		public string PropNullSubstitute
		{
			get { return (string)GetValue(PropNullSubstituteProperty); }
			set { SetValue(PropNullSubstituteProperty, value); }
		}
		public static readonly DependencyProperty PropNullSubstituteProperty =
			DependencyProperty.Register("PropNullSubstitute", typeof(string), typeof(ComboBoxBaseClass), new PropertyMetadata(null));

		/// <summary>
		/// Not read anywhere in this class.
		/// </summary>
		[Browsable(false)]
		[Description("This property stores the ID attribute of the result set associated with this ComboBox.")]
		[DefaultValue(null)]
		public Nullable<Int16> PropSelectedID
		{
			get { return (Nullable<Int16>)GetValue(PropSelectedIDProperty); }
			set { SetValue(PropSelectedIDProperty, value); }
		}
		public static readonly DependencyProperty PropSelectedIDProperty =
			DependencyProperty.Register("PropSelectedID", typeof(Nullable<Int16>), typeof(ComboBoxBaseClass), new PropertyMetadata(null));

		GlobalMethodClass globalMethod = new GlobalMethodClass();

		ToolTip toolTip = new ToolTip();
		private string sMultiple = "";
		private string sStatusBarText = "";
		private string sStatusBarTextDefault = "";
		/// <summary>
		/// These three hold the look recorded in OnLoaded and are assigned back by SetValue,
		/// OnUndoChange and OnSetValidation.
		/// </summary>
		private Brush colorDefault;
		private Brush backgroundDefault;
		private Thickness thicknessDefault;

		public object cloneValue;

		private string sToolTipBackup = "";

		#endregion

		#region Constructor and destructer
		//  Event handling is setup in the Constructor.  You cant do this xaml.
		[ToolboxItem(false)]
		public ComboBoxBaseClass()
		{
			try
			{
				this.IsChanged = false;
				this.colorDefault = this.Background;
				this.backgroundDefault = this.Background;
				// A NaN width lets the tooltip size itself to its content.
				this.toolTip.Width = double.NaN;
				ToolTipService.SetPlacement(this, PlacementMode.Bottom);
			}
			catch
			{
			}
			finally
			{
				// The finally block attaches the SelectionChanged and Loaded handlers even when a
				// setup step above throws, because those exceptions are swallowed.
				this.SelectionChanged += new SelectionChangedEventHandler (OnSelectionChanged);
				this.Loaded += new RoutedEventHandler(OnLoaded);
			}
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// This overloads the inherited SetValue by parameter type and is not a dependency property
		/// write. On the first selection change it raises the value-changed notification through
		/// the one-argument OnObjectValueChanged. It then drops any validation prompt by restoring
		/// the backed-up tooltip and the recorded border.
		/// </summary>
		private void SetValue(bool pIsChanged)
		{
			OnObjectValueChanged(new ObjectValueChangedEventArgs(pIsChanged));
			this.toolTip.Content = this.PropToolTipBackup;
			ToolTipService.SetToolTip(this, this.toolTip);
			this.BorderBrush = this.colorDefault;
			this.BorderThickness = this.thicknessDefault;
		}

		#endregion

		#region State Event Handlers

		/// <summary>
		/// PropToolTipText wins when it is non-empty. Otherwise a PropTitle such as "Account" is
		/// lowercased to "account", passed through StringPrefixIndefiniteArticle, and wrapped as
		/// "Please select " + result + ".". With neither set, the tooltip keeps no content.
		/// </summary>
		public virtual void OnLoaded(object sender, EventArgs e)
		{
			try
			{
				if (!string.IsNullOrEmpty(this.PropToolTipText))
				{
					this.toolTip.Content = this.PropToolTipText;
				}
				else
				{
					if (!string.IsNullOrEmpty(this.PropTitle))
					{
						this.toolTip.Content = "Please select " + this.globalMethod.StringPrefixIndefiniteArticle(this.PropTitle.ToLower()) + ".";
					}
				}
			}
			catch
			{
			}
			finally
			{
				// Runs even when building the text throws, so the tooltip is always attached and
				// the defaults are captured once the control has loaded. Convert.ToString turns
				// null content into an empty backup.
				ToolTipService.SetToolTip(this, this.toolTip);
				this.PropToolTipBackup = Convert.ToString(this.toolTip.Content);
				this.colorDefault = this.BorderBrush;
				this.backgroundDefault = this.Background;
				this.thicknessDefault = this.BorderThickness;
			}
		}

		/// <summary>
		/// An empty hook for derived classes; the private SetValue calls the one-argument overload,
		/// not this one.
		/// </summary>
		public virtual void OnObjectValueChanged (object sender, ObjectValueChangedEventArgs e)
		{}

		/// <summary>
		/// When an item was selected, clearing the selection raises SelectionChanged. Unless
		/// PropIsIgnoreChange is set, this also marks the control changed.
		/// </summary>
		public virtual void OnInitializeValue(object sender, EventArgs e)
		{
			if (!this.PropIsChangedSuppressed)
			{
				this.SelectedIndex = -1;
			}
		}

		public virtual void OnCloneValue(object sender, EventArgs e)
		{
			this.CloneValue = this.SelectedValue;
		}

		/// <summary>
		/// If the snapshot differs from the current value, assigning it raises SelectionChanged,
		/// which updates the binding source. IsChanged is not cleared here.
		/// </summary>
		public virtual void OnUndoChange(object sender, EventArgs e)
		{
			if (!this.PropIsIgnoreChange)
			{
				this.SelectedValue = this.CloneValue;
				this.Background = this.backgroundDefault;
				this.BorderBrush = this.colorDefault;
				this.BorderThickness = this.thicknessDefault;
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

		/// <summary>
		/// e.Value is applied only when e.IsChange is true; otherwise the flag is left untouched.
		/// </summary>
		public virtual void OnSetChangeFlag(object sender, SetChangeFlagEventArgs e)
		{
			if (e.IsChange == true)
			{
				this.IsChanged = e.Value;
			}
		}


		//  Verification routine if you want to perform any data checks
		//  before the SaveChange() method is called.  This method is
		//  called automatically before the Save event is generated.
		//  It will fail the Save if a required ComboBox does not contain
		//  a value.
		public virtual void OnSetValidation(object sender, SetValidationEventArgs e)
		{
			// Set when the required check fails. It decides whether the red border is applied
			// after the tooltip is reinstalled.
			bool flag = false;

			if (!this.PropIsChangedSuppressed)
			{
				//  Reset visual properties
				this.Background = this.backgroundDefault;
				this.BorderBrush = this.colorDefault;
				this.BorderThickness = this.thicknessDefault;

				//  Check to see if it's required that a value be entered
				//  into this ComboBox.
				if (this.PropIsRequired)
				{
					// An item whose text equals PropNullSubstitute counts as no selection. An empty
					// PropTitle gives a generic prompt.
					if (this.SelectedItem == null || this.SelectedItem.ToString() == this.PropNullSubstitute)
					{
						// For example, a PropTitle of "Customer Type" becomes "customer type"
						// before StringPrefixIndefiniteArticle is applied.
						string sPrompt = string.IsNullOrEmpty(this.PropTitle) ? "Please select a value." : "Please select " + this.globalMethod.StringPrefixIndefiniteArticle(this.PropTitle.ToLower()) + ".";
						// Each failing control appends one line, so the message collects the
						// prompts of every control validated before it is read.
						StorageHelper.PropMessage.AppendLine(sPrompt);
						this.toolTip.Content = sPrompt;
						flag = true;
					}
				}


				ToolTipService.SetToolTip(this, this.toolTip);

				if (flag)
				{
					// A red 1-pixel border marks the failing control. The next validation pass, a
					// first selection change or an undo brings back the recorded look.
					this.BorderBrush = new SolidColorBrush(Colors.Red);
					this.BorderThickness = new Thickness(1, 1, 1, 1);
				}
			}
		}

		/// <summary>
		/// UpdateSource pushes SelectedValue to its bound source at once instead of waiting for the
		/// binding's own trigger. Only the first change after IsChanged was false calls SetValue,
		/// so the notification fires once until the flag is reset.
		/// </summary>
		protected void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!this.PropIsIgnoreChange)
			{
				BindingExpression	expression  = this.GetBindingExpression(Selector.SelectedValueProperty);
				if (expression != null) 
				{
					expression.UpdateSource();
				}

				if (this.isChanged == false)
				{
					this.isChanged = true;
					this.SetValue(this.isChanged);
				}
			}
			// This runs whether or not PropIsIgnoreChange is set.
			if (!isAllowSelectionChanged)
				e.Handled = true;
		}

		#endregion

	}
}
