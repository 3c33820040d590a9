/*
 * Group box pair in which the concrete class's constructor is marked ToolboxItem(true) and the
 * abstract base's is not. Neither adds behavior to ControlGroupBoxBaseClass.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

using Dorsavan.Xaml.Storage;

using Telerik.Windows.Data;

namespace Dorsavan.Xaml.ScreenObject
{
  public class GroupBoxClass : GroupBoxBaseClass
  {
    [ToolboxItem(true)]
    public GroupBoxClass()
    {
    }
  }

  public abstract class GroupBoxBaseClass : Dorsavan.Xaml.ControlBase.ControlGroupBoxBaseClass
  {
    #region Public Constructor
    [ToolboxItem(false)]
    public GroupBoxBaseClass()
    {

    }
    #endregion
  }
}
