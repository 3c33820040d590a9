/*
 * Event data carrying one RequestType value, chosen at construction and exposed read-only as
 * Request.
 */
using System;


namespace Dorsavan.Xaml.Global
{
    //-----------------------------------------------------------------------------
    // Simple Event Args
    //-----------------------------------------------------------------------------
    public class SimpleEventArgs : EventArgs
    {
        public enum RequestType
        {
            /// <summary>
            /// No explicit values are given, so the members number from Close = 0 to Undo = 7 in
            /// declaration order. Inserting a member shifts the numbers of the members after it.
            /// </summary>
            Close, CloseControl, Set, Reset, Delete, New, Save, Undo
        }

        private RequestType request;

        public RequestType Request
        {
            get
            {
                return request;
            }
        }

        public SimpleEventArgs(RequestType pRequest)
        {
            request = pRequest;
        }

    }
}
