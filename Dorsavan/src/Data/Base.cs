using System;

using Dorsavan.Enums;

namespace Dorsavan.Data
{
    /// <summary>
    /// Base for records with a typed primary key; a new record starts in the Added state. The
    /// state rules are those of BaseView.
    /// </summary>
    [Serializable]
    public abstract class Base<TPrimaryType>
    {
        private TPrimaryType m_PrimaryKey;
        private eState m_State = eState.Added;

        public TPrimaryType PrimaryKey
        {
            get { return m_PrimaryKey; }
            set { m_PrimaryKey = value; }
        }

        public eState State
        {
            get { return m_State; }
            set
            {
                // Added and Deleted are not turned into Dirty by an edit.
                if (m_State == eState.Added && value == eState.Dirty) { return; }
                if (m_State == eState.Deleted && value == eState.Dirty) { return; }
                m_State = value;
            }
        }

        public virtual bool Changed
        {
            get { return !(State == eState.Clean); }
        }

        public virtual void Clean()
        {
            State = eState.Clean;
        }
    }
}
