/*
 * Immutable event data carrying one bool, set once by the constructor and readable only through
 * Value.
 */
using System;


namespace Dorsavan.Xaml.Global
{
    //-----------------------------------------------------------------------------
    // Ignore Change EventArgs Class
    //-----------------------------------------------------------------------------

    public class IgnoreChangeEventArgs : EventArgs
    {
        private bool bValue;

        /// <summary>
        /// Read-only, so a handler cannot alter the flag passed on to later handlers.
        /// </summary>
        public bool Value
        {
            get
            {
                return bValue;
            }
        }
        public IgnoreChangeEventArgs(bool pValue)
        {
            bValue = pValue;
        }
    }
}
