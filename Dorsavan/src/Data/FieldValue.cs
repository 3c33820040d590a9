using System;
using System.Collections.Generic;

namespace Dorsavan.Data
{
    /// <summary>
    /// List of field values that can be searched by FieldKey.
    /// </summary>
    [Serializable]
    public class FieldValues : List<FieldValue>
    {
        public FieldValue FindFieldKey(FieldKey p_FieldKey) {

            foreach (FieldValue l_FieldValue in this)
            {
                // Equals compares the table and primary key, and Field is compared beside it, so
                // any FieldKey with the same table, primary key and field matches. Returns null
                // when nothing matches.
                if (l_FieldValue.Equals(p_FieldKey) && l_FieldValue.Field == p_FieldKey.Field)
                {
                    return l_FieldValue;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// A FieldKey that also carries the field's value.
    /// </summary>
    [Serializable]
    public class FieldValue : FieldKey
    {
        private object m_Value;

        public FieldValue() : base()
        {

        }

        /// <summary>
        /// The table and primary key go to Key&lt;int&gt;; the field number is kept in FieldKey.
        /// </summary>
        public FieldValue(eTables p_Table, int p_Primary, int p_Field, object p_Value):base(p_Table, p_Primary, p_Field)
        {
            m_Value = p_Value;
        }

        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }
}
