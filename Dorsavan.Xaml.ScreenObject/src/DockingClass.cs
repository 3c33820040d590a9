/*
 * Concrete docking control over an abstract base that adds nothing to ControlDockingBaseClass.
 * Both its static and instance constructors are empty, so all behavior is inherited.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace Dorsavan.Xaml.ScreenObject
{
    public class DockingClass : DockingBaseClass
    {
    }

    public abstract class DockingBaseClass : Dorsavan.Xaml.ControlBase.ControlDockingBaseClass
    {
      [System.ComponentModel.ToolboxItem(false)]
      static DockingBaseClass()
      {
      }

      #region Constructor
      [System.ComponentModel.ToolboxItem(false)]
      public DockingBaseClass()
      {
      }
      #endregion
    }
}
