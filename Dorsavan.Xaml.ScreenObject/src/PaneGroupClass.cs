/*
 * Concrete pane group over an abstract base that adds nothing to ControlPaneGroupBaseClass. Its
 * static and instance constructors are empty, so all behavior is inherited.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace Dorsavan.Xaml.ScreenObject
{
    public class PaneGroupClass : PaneGroupBaseClass
    {
    }

    public abstract class PaneGroupBaseClass : Dorsavan.Xaml.ControlBase.ControlPaneGroupBaseClass
    {
      [System.ComponentModel.ToolboxItem(false)]
      static PaneGroupBaseClass()
      {
      }

      #region Constructor
      [System.ComponentModel.ToolboxItem(false)]
      public PaneGroupBaseClass()
      {
      }
      #endregion
    }
}
