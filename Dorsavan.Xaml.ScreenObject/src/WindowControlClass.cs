/*
 * Makes the abstract WindowControlBaseClass usable as a concrete window class, adding nothing of
 * its own over the inherited fields and event wiring.
 */
using System.Windows;


using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.ValueConverter;
using Telerik.Windows.Controls;
using System.Windows.Controls;

namespace Dorsavan.Xaml.ScreenObject
{
  public class WindowControlClass : WindowControlBaseClass
  {
    #region class fields


    #endregion class fields



    #region constructor and destructor

    /// <summary>
    /// Empty; all setup comes from the base classes' field initializers.
    /// </summary>
    public WindowControlClass()
    {

    }


    #endregion constructor and destructor



    #region private Methods
    #endregion private Methods

    #region public methods


    #endregion public methods

    #region delegates and event handling

    #endregion delegates and event handling
  }
}
