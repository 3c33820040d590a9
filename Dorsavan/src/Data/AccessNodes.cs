/*
 * Keeps AccessNode objects in a dictionary keyed by an integer, normally each node's PrimaryKey,
 * and exposes them by key, as an array and through a non-generic enumerator. The Items property
 * builds a fresh array of the dictionary's values. XML serialization (through the XmlAnyElement
 * attribute) and the nested enumerator both read that array, so an enumerator sees the nodes
 * present when it was created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;


using Dorsavan.Enums;

namespace Dorsavan.Data
{
    [Serializable]
    public class AccessNodes:IEnumerable
    {
        private Dictionary<int, AccessNode> m_Collection;

        public AccessNodes()
        {
            m_Collection = new Dictionary<int, AccessNode>();
        }

        public AccessNodes(Dictionary<int, AccessNode> p_Collection)
        {
            // Stores the caller's dictionary itself, so later changes made through either
            // reference show in both.
            m_Collection = p_Collection;
        }

        public AccessNode this[int p_Key] {
            // Reading an absent key throws KeyNotFoundException; setting a key adds it or replaces
            // the node already stored.
            get { return m_Collection[p_Key]; }
            set { m_Collection[p_Key] = value; }
        }

        /// <summary>
        /// Any value that is not an AccessNode, including null, is ignored without error.
        /// </summary>
        public void Add(object p_Value)
        {
            if (p_Value is AccessNode)
            {
                Add((AccessNode)p_Value);

            }
        }

        public void Add(AccessNode p_Value)
        {
            // Dictionary.Add throws ArgumentException when a node with the same PrimaryKey is
            // already stored.
            m_Collection.Add(p_Value.PrimaryKey, p_Value);
        }
        public void Add(int p_Key, AccessNode p_Value)
        {
            m_Collection.Add(p_Key, p_Value);
        }

        public bool ContainsKey(int p_Key)
        {
            return m_Collection.ContainsKey(p_Key);
        }

        public bool ContainsValue(AccessNode p_Value)
        {
            return m_Collection.ContainsValue(p_Value);
        }

        [XmlAnyElement("Items")]
        public AccessNode[] Items {
            get
            {
                // Values are copied in the dictionary's enumeration order, so three stored nodes
                // give a three-element array.
                AccessNode[] p_Array = new AccessNode[m_Collection.Count];

                int iterator = 0;

                foreach (AccessNode p_AccessNode in m_Collection.Values)
                {
                    p_Array[iterator++] = p_AccessNode;
                }

                return p_Array;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new AccessNodeEnumerator(this);
        }

        public class AccessNodeEnumerator:IEnumerator
        {
            private AccessNode[] m_Dictionary;
            int m_Position = -1;

            public AccessNodeEnumerator(AccessNodes p_Dictionary)
            {
                m_Dictionary = p_Dictionary.Items;
            }


            public bool MoveNext()
            {
                m_Position++;
                return (m_Position < m_Dictionary.Length);
            }

            public void Reset()
            {
                m_Position = -1;
            }

            public object Current
            {
                get
                {
                    try
                    {
                        // Before the first MoveNext (position -1) or past the end, the index is
                        // out of range, and this is reported as InvalidOperationException.
                        return m_Dictionary[m_Position];
                    }
                    catch (IndexOutOfRangeException)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }

            public void Dispose()
            {
                m_Dictionary = null;
            }
        }
    }
}
