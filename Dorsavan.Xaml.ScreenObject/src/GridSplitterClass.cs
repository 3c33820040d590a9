/*
 * Concrete grid splitter over an empty abstract base; all behavior is inherited from
 * ControlGridSplitterBaseClass.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dorsavan.Xaml.ScreenObject
{
    public class GridSplitterClass : GridSplitterBaseClass
    {
    }

    public abstract class GridSplitterBaseClass : Dorsavan.Xaml.ControlBase.ControlGridSplitterBaseClass
    {
      #region Public Constructor
      public GridSplitterBaseClass()
      {
      }
      #endregion
    }
}
