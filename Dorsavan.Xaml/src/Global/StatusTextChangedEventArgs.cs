using System;


namespace Dorsavan.Xaml.Global
{
    //-----------------------------------------------------------------------------
    // StatusText Changed EventArgs Class
    //-----------------------------------------------------------------------------

    public class StatusTextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The text is stored as given, so null or empty text reaches handlers unchanged.
        /// </summary>
        private string sText;

        public string PropText
        {
            get
            {
                return sText;
            }
        }
        /// <summary>
        /// The constructor is the only place the text can be set.
        /// </summary>
        public StatusTextChangedEventArgs(string psText)
        {
            sText = psText;
        }
    }
}
