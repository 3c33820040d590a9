/*
 * Base for views that carry an array of BaseKey values, a lifecycle state and a Validated flag.
 * The State setter decides which transitions are taken and clears Validated on each one it stores.
 * Clean, Changed and the view collections all rely on that state.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Dorsavan.Enums;
using Dorsavan.Data;

namespace Dorsavan.Data
{
    [Serializable]
    public abstract class BaseView
    {
        private BaseKey[] m_Keys;
        private List<iBase> m_Deleted;
        private eState m_State;
        private bool m_Validated;

        /// <summary>
        /// Views made without a state start as Added.
        /// </summary>
        public BaseView()
            : base()
        {
            m_State = eState.Added;
        }

        public BaseView(BaseKey[] p_Keys)
            : base()
        {
            m_Keys = p_Keys;
            m_State = eState.Added;
        }

        public BaseView(eState p_State)
            : base()
        {
            m_State = p_State;
        }

        public BaseView(BaseKey[] p_Keys, eState p_State)
            : base()
        {
            m_Keys = p_Keys;
            m_State = p_State;
        }

        public virtual void Initialize()
        {
        }

        public BaseKey[] Keys
        {
            get { return m_Keys; }
            set { m_Keys = value; }
        }

        [XmlIgnoreAttribute]
        public List<iBase> Deleted
        {
            get
            {
                // Created on first read, so the getter returns null only if null was assigned
                // through the setter.
                if (m_Deleted == null)
                {
                    m_Deleted = new List<iBase>();
                }

                return m_Deleted;
            }
            set { m_Deleted = value; }
        }

        public eState State
        {
            get { return m_State; }
            set
            {
                // A view that is still Added or already Deleted keeps that state when marked
                // Dirty, e.g. Added followed by Dirty stays Added. Every other change is stored
                // and resets Validated, so the view must be validated again.
                if (m_State == value) { return; }
                if (m_State == eState.Added && value == eState.Dirty) { return; }
                if (m_State == eState.Deleted && value == eState.Dirty) { return; }
                m_State = value;
                Validated = false;
            }
        }

        public virtual eDataType DataType
        {
            // Throws unless a subclass overrides it.
            get { throw new Exception("Data Type Not set by inherited class"); }
        }

        public eOwner Owner
        {
            get { throw new Exception("Data Type Not set by inherited class"); }
        }

        public virtual bool Changed
        {
            // True for any state except Clean, so Added, Dirty and Deleted views all count as
            // changed.
            get { return !(State == eState.Clean); }
        }

        public virtual string ListItem
        {
            get { return ToString(); }
        }

        public bool Validated
        {
            get { return m_Validated; }
            set { m_Validated = value; }
        }

        public virtual void Clean()
        {
            State = eState.Clean;
        }

        public virtual string Format
        {
            get { return ToString(); }
        }
    }
}
