/*
 * Concrete split container over an abstract base with empty static and instance constructors. The
 * base adds only a public static RoutedEvent field named ValueEvent to
 * ControlSplitContainerBaseClass.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace Dorsavan.Xaml.ScreenObject
{
    public class SplitContainerClass : SplitContainerBaseClass
    {
    }

    public abstract class SplitContainerBaseClass : Dorsavan.Xaml.ControlBase.ControlSplitContainerBaseClass
    {
      public static readonly RoutedEvent ValueEvent;

      [System.ComponentModel.ToolboxItem(false)]
      static SplitContainerBaseClass()
      {
      }

      #region Constructor
      [System.ComponentModel.ToolboxItem(false)]
      public SplitContainerBaseClass()
      {
      }
      #endregion
    }
}
