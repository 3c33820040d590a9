/*
 * Event data with no fields, so the event itself is the only information handlers receive.
 */
using System;

namespace Dorsavan.Xaml.Global
{
    //-----------------------------------------------------------------------------
    // Set Validation EventArgs Class
    //-----------------------------------------------------------------------------


    public class SetValidationEventArgs : EventArgs
    {

        public SetValidationEventArgs()
        {

        }

    }
}
