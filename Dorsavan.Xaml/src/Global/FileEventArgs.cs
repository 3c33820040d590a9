/*
 * Event data for file-style requests such as New, Save, Delete or Undo. The constructor stores one
 * RequestType, which Request then exposes with no setter.
 */
using System;

namespace Dorsavan.Xaml.Global
{
    public class FileEventArgs : EventArgs
    {
        public enum RequestType
        {
            New,
            Close,
            Save,
            Delete,
            Undo,
            Set,
            CloseControl,
            Reset
        };

        private RequestType request;
        public RequestType Request
        {
            get { return request; }
        }

        public FileEventArgs(RequestType pRequest)
        {
            request = pRequest;
        }
    }
}
