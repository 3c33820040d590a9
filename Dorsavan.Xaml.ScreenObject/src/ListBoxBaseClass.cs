/*
 * List box pair whose abstract base holds screen settings on top of ControlListBoxBaseClass. There
 * are three dependency properties, PropIsChangedSuppressed, PropTitle and PropToolTipText, plus
 * plain field-backed flags, strings and a nullable date. The class defines only property accessors
 * and an empty constructor, so it stores these values without acting on them itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using System.Windows.Controls.Primitives;

using Dorsavan.Xaml.Global;


namespace Dorsavan.Xaml.ScreenObject
{
    public class ListBoxClass : ListBoxBaseClass
    {
      [ToolboxItem(true)]
      public ListBoxClass()
      {
      }
    }

    public abstract class ListBoxBaseClass : Dorsavan.Xaml.ControlBase.ControlListBoxBaseClass
    {
      #region DependencyObject
      /// <summary>
      /// Defaults to false, the same as the date picker's property of the same name.
      /// </summary>
      public static readonly DependencyProperty PropIsChangedSuppressedProperty =
        DependencyProperty.Register("PropIsChangedSuppressed", typeof(Boolean),
          typeof(ListBoxBaseClass), new PropertyMetadata(false));

      public bool PropIsChangedSuppressed
      {
        get { return (bool)GetValue(PropIsChangedSuppressedProperty); }
        set { SetValue(PropIsChangedSuppressedProperty, value); }
      }

      /// <summary>
      /// No metadata is given, so the default value is null.
      /// </summary>
      public static readonly DependencyProperty PropTitleProperty =
        DependencyProperty.Register("PropTitle", typeof(string),
          typeof(ListBoxBaseClass), null);

      public string PropTitle
      {
        get { return (string)GetValue(PropTitleProperty); }
        set { SetValue(PropTitleProperty, value); }
      }

      /// <summary>
      /// No metadata is given, so the default value is null.
      /// </summary>
      public static readonly DependencyProperty PropToolTipTextProperty =
        DependencyProperty.Register("PropToolTipText", typeof(string),
          typeof(ListBoxBaseClass), null);

      public string PropToolTipText
      {
        get { return (string)GetValue(PropToolTipTextProperty); }
        set { SetValue(PropToolTipTextProperty, value); }
      }
      #endregion

      #region Private Fields
      private GlobalMethodClass globalMethod = new GlobalMethodClass();

      private ToolTip toolTip = new ToolTip();

      /// <summary>
      /// Plain fields, not dependency properties, so these flags cannot be targets of data binding.
      /// </summary>
      private bool isEditable;
      private bool isDetailList;
      private bool isRequired;

      /// <summary>
      /// The string settings start as empty strings, not null.
      /// </summary>
      private string sMultiple = "";
      private string sNullSubstitute = "";
      private string sStatusBarText = "";
      private string sStatusBarTextDefault = "";
      private string sToolTipBackup = "";
      #endregion

      #region Public Properties
      [Browsable(true)]
      [Category("Behavior"), Description("Indicate whether the text box is editable. This used by buttons to check whether"), DefaultValue("")]
      public bool PropIsEditable
      {
        get { return isEditable; }
        set { isEditable = value; }
      }

      [Browsable(true)]
      [Category("Behavior"), Description("Indicate whether the list view is the main list view for the maintenance application."), DefaultValue("")]
      public bool PropIsDetailList
      {
        get { return isDetailList; }
        set { isDetailList = value; }
      }

      [Browsable(true)]
      [Category("Behavior"), Description("Indicate whether the text box is required."), DefaultValue("")]
      public bool PropIsRequired
      {
        get { return isRequired; }
        set { isRequired = value; }
      }

      /// <summary>
      /// Held as a string but declared with TypeConverterBooleanClass, so text assigned from XAML
      /// or a property grid goes through that converter. DefaultValue "None" differs from the
      /// initial empty string, so a designer treats the empty value as non-default.
      /// </summary>
      [Browsable(true)]
      [Category("Behavior"), Description("Indicate whether this list box allows multiple selection."), DefaultValue("None")]
      [TypeConverterAttribute(typeof(Dorsavan.Xaml.TypeConverter.TypeConverterBooleanClass))]
      public string PropMultiple
      {
        get { return sMultiple; }
        set { sMultiple = value; }
      }

      [Browsable(true)]
      [Category("Behavior"), Description("The text displayed in the list box for an item whose value is zero."), DefaultValue("")]
      public string PropNullSubstitute
      {
        get { return sNullSubstitute; }
        set { sNullSubstitute = value; }
      }

      [Browsable(true)]
      [Category("Behavior"), Description("StatusBar text."), DefaultValue("")]
      public string PropStatusBarText
      {
        get { return sStatusBarText; }
        set { sStatusBarText = value; }
      }

      [Browsable(true)]
      [Category("Behavior"), Description("StatusBar default text."), DefaultValue("")]
      public string PropStatusBarTextDefault
      {
        get { return sStatusBarTextDefault; }
        set { sStatusBarTextDefault = value; }
      }

      /// <summary>
      /// Hidden from the property browser; it only holds text through its field.
      /// </summary>
      [Browsable(false)]
      public string PropToolTipBackup
      {
        get { return sToolTipBackup; }
        set { sToolTipBackup = value; }
      }

      /// <summary>
      /// The public field and the wrapper property share one value, so setting either one changes
      /// what the other returns.
      /// </summary>
      public DateTime? cloneValue = null;
      [Browsable(false)]
      public DateTime? CloneValue
      {
        get { return cloneValue; }
        set { cloneValue = value; }
      }
      #endregion

      #region Constructor
      [ToolboxItem(false)]
      public ListBoxBaseClass()
      {
      }
      #endregion
    }
}
