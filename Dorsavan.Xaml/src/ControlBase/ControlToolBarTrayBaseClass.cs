using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Abstract ToolBarTray subclass adding no members; tray behavior is unchanged.
    /// </summary>
    public abstract class ControlToolBarTrayBaseClass : ToolBarTray
    {

    }
}
