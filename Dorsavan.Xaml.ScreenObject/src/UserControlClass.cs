using System;

namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// An empty user control. Needed for the Object Table screen.
    /// </summary>
    public class UserControlClass : UserControlBaseClass
    {
    }
}
