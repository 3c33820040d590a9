/*
 * Immutable event data carrying one bool, fixed in the constructor and exposed through Value.
 */
using System;


namespace Dorsavan.Xaml.Global
{
    //-----------------------------------------------------------------------------
    // EnableDisable Changed EventArgs Class
    //-----------------------------------------------------------------------------

    public class EnableDisableChangedEventArgs : EventArgs
    {
        private bool bValue;

        /// <summary>
        /// Value has no setter, so every handler of one event sees the same flag.
        /// </summary>
        public bool Value
        {
            get
            {
                return bValue;
            }
        }
        public EnableDisableChangedEventArgs(bool pValue)
        {
            bValue = pValue;
        }
    }
}
