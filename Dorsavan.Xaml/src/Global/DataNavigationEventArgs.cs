/*
 * Event data holding one navigation RequestType, set in the constructor and read-only afterwards.
 * Its nested enum is a separate type from the like-named enums elsewhere, so values do not convert
 * between them.
 */
using System;

namespace Dorsavan.Xaml.Global
{
    public class DataNavigationEventArgs : EventArgs
    {
        public enum RequestType
        {
            Set,
            CloseControl,
            Reset,
            End,
            Home,
            Next
        };

        private RequestType request;
        public RequestType Request
        {
            get { return request; }
        }

        public DataNavigationEventArgs(RequestType pRequest)
        {
            request = pRequest;
        }
    }
}
