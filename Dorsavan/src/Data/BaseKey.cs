using System;

namespace Dorsavan.Data
{
    /// <summary>
    /// Untyped table key: the table as an int and the primary key as an object.
    /// </summary>
    [Serializable]
    public abstract class BaseKey
    {
        private int m_Table;
        private object m_PrimaryKey;

        protected BaseKey(int p_Table, object p_PrimaryKey)
        {
            m_Table = p_Table;
            m_PrimaryKey = p_PrimaryKey;
        }

        public int Table
        {
            get { return m_Table; }
            set { m_Table = value; }
        }

        public object PrimaryKey
        {
            get { return m_PrimaryKey; }
            set { m_PrimaryKey = value; }
        }
    }
}
