/*
 * Declares IStatusBar, a contract for a settable status text with a default plus mouse enter and
 * leave handlers. Also declares MaskType, which lists Any, Integer and Decimal.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.ControlBase;

using Dorsavan.Xaml.ValueConverter;
namespace Dorsavan.Xaml.ScreenObject
{
#pragma warning disable 1591
  public interface IStatusBar
  {
    string PropStatusBarText { set; get; }
    string PropStatusBarTextDefault { set; get; }

    void OnMouseEnter(object sender, EventArgs e);
    void OnMouseLeave(object sender, EventArgs e);

  }
#pragma warning restore 1591
  /// <summary/>
  public enum MaskType
  {
    /// <summary/>
    Any,
    /// <summary/>
    Integer,
    /// <summary/>
    Decimal
  }

}
