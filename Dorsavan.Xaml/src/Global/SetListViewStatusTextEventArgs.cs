/*
 * Immutable event data carrying one string, set by the constructor and exposed read-only as
 * PropText.
 */
using System;


namespace Dorsavan.Xaml.Global
{
    //-----------------------------------------------------------------------------
    // Set ListView Status Text EventArgs Class
    //-----------------------------------------------------------------------------

    public class SetListViewStatusTextEventArgs : EventArgs
    {
        private string sText;

        public string PropText
        {
            get
            {
                return sText;
            }
        }
        /// <summary>
        /// Stores the reference as given, with no trimming or null check.
        /// </summary>
        public SetListViewStatusTextEventArgs(string psText)
        {
            sText = psText;
        }
    }
}
