/*
 * Provides an empty concrete RadComboBoxClass over an abstract base that tracks selection changes,
 * keeps an undo snapshot, builds a tooltip and checks required selections before a save. OnLoaded
 * records the tooltip text and the loaded border and background, which SetValue, OnUndoChange and
 * OnSetValidation later restore. OnSelectionChanged pushes the SelectedValue binding to its source
 * and marks the control changed once. Unlike the standard combo box base, it never marks
 * SelectionChanged as handled.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Dorsavan.Xaml.ControlBase;
using System;
using System.ComponentModel;
using System.Windows.Data;
using Dorsavan.Xaml.Global;


using Dorsavan.Xaml.Storage;
using Dorsavan.Xaml.ValueConverter;

using Dorsavan.Xaml.TypeConverter;


namespace Dorsavan.Xaml.ScreenObject
{
	//  This class represent the classic ComboBox control with the framework's standard DropDown
	public class RadComboBoxClass : RadComboBoxBaseClass
	{
	}

	/// <summary>
	/// Telerik-based counterpart of ComboBoxBaseClass. The required check uses PropSelectedID.
	/// </summary>
	public abstract class RadComboBoxBaseClass : ControlRadComboBoxBaseClass
	{
		#region State variables and Dependency properties

		/// <summary>
		/// Becomes true on the first selection change after it was false. Only this setter and
		/// OnSetChangeFlag set it back.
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
		/// While this is true, selection changes skip the binding update and change tracking, and
		/// OnUndoChange does nothing.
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
		/// Written by OnCloneValue and assigned back to SelectedValue by OnUndoChange.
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
		/// Holds the tooltip text from OnLoaded, which SetValue restores after a validation prompt.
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
		/// When true, OnInitializeValue and OnSetValidation do nothing. It defaults to false.
		/// </summary>
		public bool PropIsChangedSuppressed 
		{ 
			get { return (bool)GetValue(PropIsChangedSuppressedProperty); }
			set { SetValue(PropIsChangedSuppressedProperty, value); }
		}
		public static readonly DependencyProperty PropIsChangedSuppressedProperty =
			DependencyProperty.Register("PropIsChangedSuppressed", typeof(bool), typeof(RadComboBoxBaseClass),
			new PropertyMetadata(false));

		public string PropTitle
		{
			get { return (string)GetValue(PropTitleProperty); }
			set { SetValue(PropTitleProperty, value); }
		}
		public static readonly DependencyProperty PropTitleProperty =
			DependencyProperty.Register("PropTitle", typeof(string), typeof(RadComboBoxBaseClass), null);

		public string PropToolTipText
		{
			get { return (string)GetValue(PropToolTipTextProperty); }
			set { SetValue(PropToolTipTextProperty, value); }
		}
		public static readonly DependencyProperty PropToolTipTextProperty =
			DependencyProperty.Register("PropToolTipText", typeof(string), typeof(RadComboBoxBaseClass), null);

		[Browsable(false)]
		[Description("This property stores the NullSubstitute value associated with this ComboBox.")]
		[DefaultValue(null)]
		public string PropNullSubstitute
		{
			get { return (string)GetValue(PropNullSubstituteProperty); }
			set { SetValue(PropNullSubstituteProperty, value); }
		}
		public static readonly DependencyProperty PropNullSubstituteProperty =
			DependencyProperty.Register("PropNullSubstitute", typeof(string), typeof(RadComboBoxBaseClass), new PropertyMetadata(null));

		/// <summary>
		/// Nothing in this class writes this property. OnSetValidation only reads whatever value it
		/// holds.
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
			DependencyProperty.Register("PropSelectedID", typeof(Nullable<Int16>), typeof(RadComboBoxBaseClass), new PropertyMetadata(null));

		GlobalMethodClass globalMethod = new GlobalMethodClass();

		ToolTip toolTip = new ToolTip();
		private string sMultiple = "";
		private string sStatusBarText = "";
		private string sStatusBarTextDefault = "";
		/// <summary>
		/// Recorded in OnLoaded and written back whenever a prompt or an undo is cleared.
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
		public RadComboBoxBaseClass()
		{
			try
			{
				this.IsChanged = false;
				this.colorDefault = this.Background;
				this.backgroundDefault = this.Background;
				// A NaN width lets the tooltip size itself to its content.
				this.toolTip.Width = double.NaN;
				ToolTipService.SetPlacement(this, PlacementMode.Bottom);
				// The handlers are attached last inside the try, so they are added only if the
				// steps above complete.
				this.SelectionChanged += new SelectionChangedEventHandler(OnSelectionChanged);
				this.Loaded += new RoutedEventHandler(OnLoaded);
			}
			catch
			{}
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// Raises the one-argument OnObjectValueChanged, then restores the backed-up tooltip and
		/// the recorded border.
		/// </summary>
		private void SetValue(bool pIsChanged)
		{
			this.OnObjectValueChanged(new ObjectValueChangedEventArgs(pIsChanged));
			this.toolTip.Content = this.PropToolTipBackup;
			ToolTipService.SetToolTip(this, this.toolTip);
			this.BorderBrush = this.colorDefault;
			this.BorderThickness = this.thicknessDefault;
		}

		#endregion

		#region State Event Handlers

		/// <summary>
		/// Tooltip text comes from PropToolTipText, or else from a lowercased PropTitle wrapped as
		/// "Please select " + StringPrefixIndefiniteArticle(title) + ".".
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
				// Attaches the tooltip and captures the loaded look even when building the text
				// throws. A null content backs up as an empty string.
				ToolTipService.SetToolTip(this, this.toolTip);
				this.PropToolTipBackup = Convert.ToString(this.toolTip.Content);
				this.backgroundDefault = this.Background;
				this.colorDefault = this.BorderBrush;
				this.thicknessDefault = this.BorderThickness;
			}
		}

		/// <summary>
		/// An empty hook for derived classes.
		/// </summary>
		public virtual void OnObjectValueChanged (object sender, ObjectValueChangedEventArgs e)
		{}

		/// <summary>
		/// Clearing an existing selection raises SelectionChanged, which may mark the control
		/// changed.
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
		/// Restoring the snapshot can raise SelectionChanged; IsChanged is not cleared.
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
		/// e.Value is applied only when e.IsChange is true.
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
			// Records a failed required check so the red border is applied after the tooltip is
			// set.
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
					// Three values count as empty: null, 0 and Int16.MinValue (-32768). With 0 the
					// first test is true. With null, the lifted comparison to 0 is false and the
					// null test catches it.
					if (this.PropSelectedID == 0 || this.PropSelectedID == null || this.PropSelectedID == Int16.MinValue)
					{
						// Appended to the shared StorageHelper message buffer. An empty
						// PropTitle gives a generic prompt.
						string sPrompt = string.IsNullOrEmpty(this.PropTitle) ? "Please select a value." : "Please select " + this.globalMethod.StringPrefixIndefiniteArticle(this.PropTitle.ToLower()) + ".";
						// Each failing control adds one line to the message.
						StorageHelper.PropMessage.AppendLine(sPrompt);
						this.toolTip.Content = sPrompt;
						flag = true;
					}
				}


				ToolTipService.SetToolTip(this, this.toolTip);

				if (flag)
				{
					// The red 1-pixel border stays until the next validation, a first selection
					// change or an undo.
					this.BorderBrush = new SolidColorBrush(Colors.Red);
					this.BorderThickness = new Thickness(1, 1, 1, 1);
				}
			}
		}

		/// <summary>
		/// e.Handled is never set here, whatever PropIsIgnoreChange holds.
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

				// Only the transition from unchanged to changed calls SetValue, so the
				// notification fires once until IsChanged is reset.
				if (this.isChanged == false)
				{
					this.isChanged = true;
					this.SetValue(this.isChanged);
				}
			}
		}

		#endregion

	}
}
