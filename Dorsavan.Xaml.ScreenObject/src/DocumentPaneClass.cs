/*
 * Concrete document pane over an abstract base that adds nothing to ControlDocumentPaneBaseClass.
 * Its static and instance constructors are empty, so all behavior is inherited.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace Dorsavan.Xaml.ScreenObject
{
    public class DocumentPaneClass : DocumentPaneBaseClass
    {
    }

    public abstract class DocumentPaneBaseClass : Dorsavan.Xaml.ControlBase.ControlDocumentPaneBaseClass
    {
      [System.ComponentModel.ToolboxItem(false)]
      static DocumentPaneBaseClass()
      {
      }

      #region Constructor
      [System.ComponentModel.ToolboxItem(false)]
      public DocumentPaneBaseClass()
      {
      }
      #endregion
    }
}
