/*
 * Defines the messages returned to the client. Each ClientMessage holds text, a type and a
 * priority, and ClientMessages is a list that can build and sort them. The fixed error classes
 * fill their text from the application's appSettings. FieldIdentity and ScreenIdentity hold the
 * screen, view and field numbers that locate a field.
 */
using System;
using System.Collections.Generic;

using Dorsavan.Enums;
using System.Configuration;
using System.Xml.Serialization;

namespace Dorsavan.Data
{
    /// <summary>
    /// List of messages to be sent to the client
    /// </summary>

    public class ClientMessages : List<ClientMessage>
    {

        public void Add(string p_Message, eMessageType p_MessageType, eMessagePriority p_MessagePriority)
        {
            base.Add(new ClientMessage(p_Message, p_MessageType, p_MessagePriority));
        }

        /// <summary>
        /// Orders the list by the numeric value of each message's priority, lowest first. List.Sort
        /// is not stable, so messages of equal priority may change order.
        /// </summary>
        public void Sort(eMessagePriority p_MessagePriority)
        {
            base.Sort(new Comparison<ClientMessage>(Compare));
        }

        private int Compare(ClientMessage p_Left, ClientMessage p_Right)
        {
            // Compares the priorities as integers and returns only -1, 0 or 1.
            int l = (int)p_Left.MessagePriority;
            int r = (int)p_Right.MessagePriority;

            if (l == r)
            {
                return 0;
            }
            else if (l > r)
            {
                return 1;
            }

            return -1;
        }
    }


    public class ClientMessage
    {
        private string m_Message;
        private eMessagePriority m_MessagePriority;
        private eMessageType m_MessageType;

        public ClientMessage() { }

        public ClientMessage(string p_Message, eMessageType p_MessageType, eMessagePriority p_MessagePriority)
        {
            m_Message = p_Message;
            m_MessagePriority = p_MessagePriority;
            m_MessageType = p_MessageType;
        }

        /// <summary>
        /// XmlSerializer writes this as an element named Message.
        /// </summary>
        [XmlElement(ElementName = "Message")]
        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }

        public eMessagePriority MessagePriority
        {
            get { return m_MessagePriority; }
            set { m_MessagePriority = value; }
        }

        public eMessageType MessageType
        {
            get { return m_MessageType; }
            set { m_MessageType = value; }
        }
    }

    public class DatabaseError : ClientMessage
    {
        const string c_DatabaseError = "Database Error";

        public DatabaseError()
        {
            // The appSettings entry named "Database Error" must exist. A missing key gives null,
            // and the ToString call then throws NullReferenceException.
            Message = System.Configuration.ConfigurationManager.AppSettings[c_DatabaseError].ToString() + string.Empty;
            MessagePriority = eMessagePriority.High;
            MessageType = eMessageType.Error;
        }
    }

    /// <summary>
    /// Adds a field number to the screen and view numbers inherited from ScreenIdentity.
    /// </summary>
    [Serializable]
    public class FieldIdentity : ScreenIdentity
    {
        private int m_Field;

        public FieldIdentity()
        { 
        
        }

        public FieldIdentity(int p_Field)
        { 
            m_Field = p_Field;
        }

        public int Field {
            get { return m_Field; }
            set { m_Field = value; }
        }
    }

    public class ScreenIdentity
    {
        private int m_Screen;
        private int m_View;

        public int Screen
        {
            get { return m_Screen; }
            set { m_Screen = value; }
        }

        public int View
        {
            get { return m_View; }
            set { m_View = value; }
        }
    }

    public class SetUpError : ClientMessage
    {
        const string c_DatabaseError = "Database Error";

        public SetUpError()
        {
            // Reads the same "Database Error" setting as DatabaseError, with the same requirement
            // that it exists.
            Message = ConfigurationManager.AppSettings[c_DatabaseError].ToString() + string.Empty;
            MessagePriority = eMessagePriority.High;
            MessageType = eMessageType.Error;
        }
    }

    public class UnKnownError : ClientMessage
    {
        const string c_Error = "Unknown Error";

        public UnKnownError()
        {
            // Needs an appSettings entry named "Unknown Error", otherwise the ToString call throws
            // NullReferenceException.
            Message = ConfigurationManager.AppSettings[c_Error].ToString() + string.Empty;
            MessagePriority = eMessagePriority.High;
            MessageType = eMessageType.Error;
        }
    }
}
