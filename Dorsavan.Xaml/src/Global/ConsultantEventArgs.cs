/*
 * Event data that carries one RequestType value together with a ToolBar and two Button references,
 * so a handler can act on those controls directly. The constructor sets all four values, and they
 * are exposed only through getters, so they cannot change after the event is raised.
 */
using System;
using System.Windows.Controls;

namespace Dorsavan.Xaml.Global
{
    public class ConsultantEventArgs : EventArgs
    {
        public ConsultantEventArgs(RequestType pRequest, ToolBar pToolBarConsultant, Button pButtonEditThis, Button pButtonCreateSite)
        {
            request = pRequest;
            toolBarConsultant = pToolBarConsultant;
            buttonEditThis = pButtonEditThis;
            buttonCreateSite = pButtonCreateSite;
        }

        /// <summary>
        /// The enum is nested, so its full name is ConsultantEventArgs.RequestType. It is a
        /// separate type from the like-named enums in the other event-argument classes.
        /// </summary>
        public enum RequestType
        {
            Close,
            CloseControl,
            CreateSite,
            EditThis,
            Reset,
            Set,
            Unset
        }

        private RequestType request;
        public RequestType Request
        {
            get { return request; }
        }

        private ToolBar toolBarConsultant;
        public ToolBar PropToolBarConsultant
		{
			get { return toolBarConsultant; }
		}

        private Button buttonEditThis;
        public Button PropButtonEditThis
        {
            get { return buttonEditThis; }
        }

        private Button buttonCreateSite;
        public Button PropButtonCreateSite
		{
			get { return buttonCreateSite; }
		}
    }
}
