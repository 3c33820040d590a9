/*
 * FieldKey extends the integer Key with a field number, pointing at one field of a row identified
 * by table and primary key; FieldKeys is a plain list of them.
 */
using System;
using System.Collections.Generic;

namespace Dorsavan.Data
{
    [Serializable]
    public class FieldKeys:List<FieldKey>
    {
        public FieldKeys()
        {
        }
    }
    
    [Serializable]
    public class FieldKey:Key<int>
    {
        private int m_Field;

        public FieldKey()
            : base(eTables.FieldKey, 0)
        {
        }

        public FieldKey(eTables p_Table, int p_Primary, int p_Field)
            : base(p_Table, p_Primary)
        {
            m_Field = p_Field;
        }

        public int Field
        {
            get { return m_Field; }
            set { m_Field = value; }
        }
    }
}
