using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// Concrete form type. It adds nothing to FormBaseClass.
    /// </summary>
    public class FormClass : FormBaseClass
    {
    }

    /// <summary>
    /// Adds toolbar File event wiring to the callback form, plus element removal that undoes that
    /// wiring.
    /// </summary>
    public class FormBaseClass : CallbackFormControlClass
    {
      #region Public Constructor
      public FormBaseClass()
      {
      }
      #endregion

      #region Delegate Declarations
      public delegate void ToolBarButtonEventHandler(object sender, RoutedEventArgs e);
      public delegate void SimpleEventHandler(System.Object sender, Dorsavan.Xaml.Global.SimpleEventArgs e);
      #endregion

      GlobalMethodClass GlobalMethod = new GlobalMethodClass();

      Dorsavan.Xaml.ValueConverter.ValueConverterDateClass conv = new Dorsavan.Xaml.ValueConverter.ValueConverterDateClass();

      #region Public Events
      public event SimpleEventHandler Simple;
      public event RoutedEventHandler ToolBarButton;
      #endregion

      #region Protected Methods
      /// <summary>
      /// Raises Simple only when a handler is attached.
      /// </summary>
      protected virtual void OnSimple(Dorsavan.Xaml.Global.SimpleEventArgs e)
      {
        if (Simple != null) Simple(this, e);
      }
      protected virtual void OnToolBarButton(RoutedEventArgs e)
      {
        if (this.ToolBarButton != null) ToolBarButton(this, e);
      }
      #endregion
      #region Public Methods

      /// <summary>
      /// Hooks or unhooks the control's OnFile on the form's File event, but only when the
      /// control's PropIsToolbarDriven is true. If either member is missing, the exception is
      /// swallowed and nothing changes.
      /// </summary>
      public void CallbackToolbar(Control pControl, bool isHookUp)
      {
        try
        {
          if ((bool)(pControl.GetType().InvokeMember("PropIsToolbarDriven", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty, null, pControl, null)))
          {
            // control is toolbar driven then continue
            if (isHookUp)
            {
              // hook up event handler to the "File" event
              Delegate registerDelegate = Delegate.CreateDelegate(typeof(FileEventHandler), pControl, "OnFile", false /*ignore case*/);
              File += (FileEventHandler)registerDelegate;
            }
            else
            {
              // unhook the event handler to the "File" event
              Delegate unregisterDelegate = Delegate.CreateDelegate(typeof(FileEventHandler), pControl, "OnFile", false /*ignore case*/);
              // A fresh delegate still unsubscribes, because delegate equality compares the target
              // and the method.
              File -= (FileEventHandler)unregisterDelegate;
            }
          }
        }
        catch (Exception ex)
        {
          String sException = ex.Message;
        }
      }

      /// <summary>
      /// Does nothing if the element is not a child of the grid. Only a Control can carry toolbar
      /// handlers; any other element is just removed.
      /// </summary>
      public void RemoveElement(Grid pGrid, UIElement pElement)
      {
        if (pGrid.Children.Contains(pElement))
        {
          pGrid.Children.Remove(pElement);
          if (pElement is Control control)
          {
            CallbackToolbar(control, false);
          }
        }
      }
      #endregion
    }
}
