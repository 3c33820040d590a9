/*
 * Label that marks a required field. When PropIsRequired is true, OnInitializeValue appends " *"
 * to the content and turns the text red.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
    public class LabelClass : LabelBaseClass
    {
        [ToolboxItem(true)]
        public LabelClass()
        {
        }
    }

    public abstract class LabelBaseClass : Dorsavan.Xaml.ControlBase.ControlLabelBaseClass
    {
      #region Private Fields
      private bool isRequired;
      #endregion
      #region Public Properties
      [Browsable(true)]
      [Category("Behavior"), Description("Indicate whether the label is attached to a required field."), DefaultValue("")]
      public bool PropIsRequired
      {
        get { return isRequired; }
        set { isRequired = value; }
      }
      #endregion
      #region Constructor
      [ToolboxItem(false)]
      public LabelBaseClass()
      {
      }
      #endregion

      #region Protected Methods
      /// <summary>
      /// Nothing removes the marker, so each call while required appends another one; two calls
      /// turn "Name" into "Name * *". Clearing PropIsRequired later does not undo the red
      /// foreground either.
      /// </summary>
      protected void OnInitialized()
      {
        if (PropIsRequired)
        {
          this.Content += " *";
          this.Foreground = new SolidColorBrush(Colors.Red);
        }
      }
      #endregion
      #region Event Handlers
      public virtual void OnInitializeValue(object sender, System.EventArgs e)
      {
        OnInitialized();
      }
      #endregion
    }
}
