/*
 * Holds the state shared by every screen field: a validity flag, an untyped raw value, whether
 * null is allowed, its FieldIdentity, a name and a caption. Subclasses supply the typed value
 * through GetValue.
 */
using System;


using Dorsavan.Enums;

namespace Dorsavan.Data
{
    public abstract class BaseScreenField
    {
        private bool m_Valid;
        private object m_Raw;
        private bool m_Nullable;
        private FieldIdentity m_Identity;
        private string m_Name;
        private string m_Caption;

        public BaseScreenField()
        {
        }

        /// <summary>
        /// Assigns the name directly, so the double-space collapsing done by the Name setter is not
        /// applied here.
        /// </summary>
        public BaseScreenField(string p_Name, string p_Caption, bool p_Nullable, FieldIdentity p_Identity)
        {
            m_Name = p_Name;
            m_Caption = p_Caption;
            m_Nullable = p_Nullable;
            m_Identity = p_Identity;
        }

        public bool Valid
        {
            get { return m_Valid; }
            set { m_Valid = value; }
        }

        public object Raw
        {
            get { return m_Raw; }
            set { m_Raw = value; }
        }

        public bool Nullable
        {
            get { return m_Nullable; }
            set { m_Nullable = value; }
        }

        public FieldIdentity Identity
        {
            get { return m_Identity; }
            set { m_Identity = value; }
        }

        public string Name
        {
            // Calls Replace on the stored name, so the name must be set before it is read; e.g. "a
            // b" is stored as "a  b" (one pass joins only the first pair) and read back as "a__b".
            get { return m_Name.Replace(" ", "_"); }
            set { m_Name = value.Replace("  ", " "); }
        }

        public string Caption
        {
            get
            {
                // A null or empty caption falls back to Name, e.g. an empty caption with name
                // "Start Date" gives "Start_Date".
                if ((m_Caption == null || string.Empty == m_Caption))
                {
                    return Name;
                }

                return m_Caption;

            }
            set
            {
                m_Caption = value;
            }
        }

        public abstract object GetValue { get;  }
    }
}
