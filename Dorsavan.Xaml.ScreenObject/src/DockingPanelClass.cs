/*
 * Concrete docking panel over an abstract base that adds nothing to ControlDockingPanelBaseClass.
 * Its static and instance constructors are empty, so all behavior is inherited.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace Dorsavan.Xaml.ScreenObject
{
    public class DockingPanelClass : DockingPanelBaseClass
    {
    }

    public abstract class DockingPanelBaseClass : Dorsavan.Xaml.ControlBase.ControlDockingPanelBaseClass
    {
      [System.ComponentModel.ToolboxItem(false)]
      static DockingPanelBaseClass()
      {
      }

      #region Constructor
      [System.ComponentModel.ToolboxItem(false)]
      public DockingPanelBaseClass()
      {
      }
      #endregion
    }
}
