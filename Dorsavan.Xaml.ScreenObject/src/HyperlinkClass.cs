/*
 * Hyperlink that opens its NavigateUri with the operating system's default handler when navigation
 * is requested. The base constructor subscribes NavigateByDefaultProcess to RequestNavigate, so
 * every instance gets this behavior.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Navigation;

using Dorsavan.Xaml.Global;

using Dorsavan.Xaml.ControlBase;

namespace Dorsavan.Xaml.ScreenObject
{
  public class HyperlinkClass : HyperlinkBaseClass
  {
    #region Public Constructors
    [ToolboxItem(true)]
    public HyperlinkClass()
    {
    }
    #endregion
  }

  public abstract class HyperlinkBaseClass : Dorsavan.Xaml.ControlBase.ControlHyperlinkBaseClass
  {
    Dorsavan.Global.GlobalMethodClass GlobalMethod = new Dorsavan.Global.GlobalMethodClass();
    Dorsavan.Xaml.Global.GlobalMethodClass GlobalMethodWindows = new Dorsavan.Xaml.Global.GlobalMethodClass();

    EventHandlerClass eventHandler = new EventHandlerClass();

    #region Public Constructors
    [ToolboxItem(false)]
    public HyperlinkBaseClass()
    {
      RequestNavigate += new RequestNavigateEventHandler(NavigateByDefaultProcess);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Reads the control's NavigateUri, not e.Uri. A null URI does nothing. A relative URI throws
    /// InvalidOperationException from inside the event handler, before any process starts.
    /// </summary>
    void NavigateByDefaultProcess(object sender, RequestNavigateEventArgs e)
    {
      Uri uri = NavigateUri;
      if (uri != null)
      {
        // Validate uri has been pre-set to absolute
        if (!uri.IsAbsoluteUri)
        {
          throw new InvalidOperationException("An absolute URI is required.");
        }

        // Allow OS to handle navigation in external application, e.g. a web browser.
        Process.Start(uri.ToString());
      }
    }
    #endregion
  }
}
