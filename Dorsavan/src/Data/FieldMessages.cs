/*
 * Builds field-level validation messages in two families. The generic FieldMessage<FM> tags a
 * message with any field value, and its subclasses build low-priority warnings from that value's
 * ToString. The non-generic FieldMessage carries a FieldIdentity, and its subclasses take a
 * BaseScreenField, copy its identity and use its Caption in high-priority errors.
 */
using System.Collections.Generic;

using Dorsavan.Data;
using Dorsavan.Enums;

namespace Dorsavan.Data
{
    public class FieldMessagesAll : ClientMessages
    { }

    public class FieldMessage<FM> : ClientMessage
    {
        private FM m_Field;

        public FieldMessage() { }

        /// <summary>
        /// Chains through the two- and one-argument constructors, so the field is set first, then
        /// the message, then priority and type.
        /// </summary>
        public FieldMessage(FM p_Field, string p_Message, eMessagePriority p_Priority, eMessageType p_Type)
            : this(p_Field, p_Message)
        {
            MessagePriority = p_Priority;
            MessageType = p_Type;
        }

        public FieldMessage(FM p_Field, string p_Message)
            : this(p_Field)
        {
            Message = p_Message;
        }

        public FieldMessage(FM p_Field)
        {
            m_Field = p_Field;
        }

        public FM Field
        {
            get { return m_Field; }
            set { m_Field = value; }
        }
    }

    public class NullReference<T> : FieldMessage<T>
    {
        public NullReference()
        {
        }

        public NullReference(T p_Field) : base(p_Field)
        {
            // p_Field must not be null, since its ToString is called to build the text.
            Message = p_Field.ToString() + " must not contain a null";
            MessagePriority = eMessagePriority.Low;
            MessageType = eMessageType.Warning;
        }
    }

    public class RegularExpression<T> : FieldMessage<T>
    {
        public RegularExpression(T p_Field, string p_ValidationText) : base(p_Field)
        {
            // The validation text follows on a new line, e.g. field "Email" and text "x" give
            // "Email is a validated field" followed by "x" on the next line.
            Message = p_Field.ToString() + " is a validated field\n" + p_ValidationText;
            MessagePriority = eMessagePriority.Low;
            MessageType = eMessageType.Warning;
        }
    }

    public class RequiredField<T> : FieldMessage<T>
    {
        public RequiredField(T p_Field) : base(p_Field)
        {
            Message = p_Field.ToString() + " is a required field";
            MessagePriority = eMessagePriority.Low;
            MessageType = eMessageType.Warning;
        }
    }

    public class FieldMessages : List<FieldMessage>
    {
        
    }

    public class FieldMessage:ClientMessage
    {
        private FieldIdentity m_Identity;

        public FieldMessage() { }

        public FieldMessage(FieldIdentity p_Identity, string p_Message, eMessagePriority p_Priority, eMessageType p_Type)
            : base(p_Message, p_Type, p_Priority)
        {
            m_Identity = p_Identity;
        }

        public FieldIdentity Identity
        {
            get { return m_Identity; }
            set { m_Identity = value; }
        }
    }

    public class NullReference:FieldMessage
    {
        public NullReference()
        { }

        public NullReference(BaseScreenField p_ScreenField)
        {
            Identity = p_ScreenField.Identity;
            // Caption falls back to the field's Name when no caption is set, e.g. name "Due Date"
            // with no caption gives "Due_Date is a mandatory field".
            Message = p_ScreenField.Caption + " is a mandatory field";
            MessagePriority = eMessagePriority.High;
            MessageType = eMessageType.Error;
        }
    }

    public class RequiredField:FieldMessage
    {
        public RequiredField()
        { }

        public RequiredField(BaseScreenField p_ScreenField)
        {
            Identity = p_ScreenField.Identity;
            // Produces the same text, priority and type as the non-generic NullReference.
            Message = p_ScreenField.Caption + " is a mandatory field";
            MessagePriority = eMessagePriority.High;
            MessageType = eMessageType.Error;
        }
    }
}
