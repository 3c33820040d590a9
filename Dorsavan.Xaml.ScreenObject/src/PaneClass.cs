/*
 * Concrete pane over an abstract base that adds nothing to ControlPaneBaseClass. Its static and
 * instance constructors are empty, so all behavior is inherited.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace Dorsavan.Xaml.ScreenObject
{
    public class PaneClass : PaneBaseClass
    {
    }

    public abstract class PaneBaseClass : Dorsavan.Xaml.ControlBase.ControlPaneBaseClass
    {
      [System.ComponentModel.ToolboxItem(false)]
      static PaneBaseClass()
      {
      }

      #region Constructor
      [System.ComponentModel.ToolboxItem(false)]
      public PaneBaseClass()
      {
      }
      #endregion
    }
}
