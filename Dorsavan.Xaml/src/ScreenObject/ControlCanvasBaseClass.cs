using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Concurrent;

using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ScreenObject
{
    //-----------------------------------------------------------------------------
    //
    // CONTROL: ControlCanvasBaseClass
    //
    // This is a wrapper class for the Canvas control class.
    //
    //-----------------------------------------------------------------------------
    public abstract class ControlCanvasBaseClass : Canvas
    {
        /// <summary>
        /// Abstract, so screens must derive from it and cannot place it directly.
        /// </summary>
        protected ControlCanvasBaseClass() : base() { }
    }
}
