/*
 * Immutable event data carrying one string, set by the constructor and exposed read-only as
 * PropText.
 */
using System;


namespace Dorsavan.Xaml.Global
{
    //-----------------------------------------------------------------------------
    // Set Control Status ToolTip Text EventArgs Class
    //-----------------------------------------------------------------------------

    public class SetToolTipTextEventArgs : EventArgs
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
        /// The text is kept as passed, so handlers receive null or empty values unchanged.
        /// </summary>
        public SetToolTipTextEventArgs(string psText)
        {
            sText = psText;
        }
    }
}
