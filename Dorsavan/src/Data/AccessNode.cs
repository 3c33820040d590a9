/*
 * Holds the data for one access entry as plain fields behind get/set properties, with no
 * validation or logic of its own.
 */
using System;
using Dorsavan.Enums;

namespace Dorsavan.Data
{
    /// <summary>
    /// One menu or access entry. ParentKey points at the PrimaryKey of another node, which lets the
    /// entries form a tree.
    /// </summary>
    public class AccessNode
    {
        private int m_PrimaryKey;
        private string m_Text;
        private string m_Image;
        private object m_Value;
        private string m_ToolTip;
        private eAccess m_Access;
        private int m_ParentKey;
        private bool m_MenuItem;
        private int m_Page;
        private int m_Action;

        /// <summary>
        /// Every field keeps its default: keys 0, strings and Value null, MenuItem false, and
        /// Access the eAccess value 0.
        /// </summary>
        public AccessNode()
        {
        }

        /// <summary>
        /// Access, MenuItem, Page and Action are left at their default values; set them through the
        /// properties.
        /// </summary>
        public AccessNode(int p_PrimaryKey, string p_Text, string p_Image, object p_Value, string p_ToolTip, int p_ParentKey)
        {
            // Only the six given values are copied, and none are checked, so null text or a key of
            // 0 is stored as passed.
            m_PrimaryKey = p_PrimaryKey;
            m_Text = p_Text;
            m_Image = p_Image;
            m_Value = p_Value;
            m_ToolTip = p_ToolTip;
            m_ParentKey = p_ParentKey;
        }

        public int PrimaryKey
        {
            get { return m_PrimaryKey; }
            set { m_PrimaryKey = value; }
        }

        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public string Image
        {
            get { return m_Image; }
            set { m_Image = value; }
        }

        public object Value
        {
            // Value is an object, so a value type stored here is boxed and must be cast back by
            // the reader.
            get { return m_Value; }
            set { m_Value = value; }
        }

        public string ToolTip
        {
            get { return m_ToolTip; }
            set { m_ToolTip = value; }
        }

        public eAccess Access
        {
            get { return m_Access; }
            set { m_Access = value; }
        }

        public int ParentKey
        {
            // Any int is accepted, and whether it names an existing node is not checked here.
            get { return m_ParentKey; }
            set { m_ParentKey = value; }
        }

        public bool MenuItem
        {
            get { return m_MenuItem; }
            set { m_MenuItem = value; }
        }

        public int Page
        {
            get { return m_Page; }
            set { m_Page = value; }
        }

        /// <summary>
        /// Page and Action are plain ints stored as given, with no range limits.
        /// </summary>
        public int Action {
            get { return m_Action; }
            set { m_Action = value; }
        }
    }
}
