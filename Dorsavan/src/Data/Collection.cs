/*
 * A list-backed collection of Base<TPrimaryType> items that tracks changes for saving. Removing an
 * item that is not in the Added state marks it Deleted and moves it to DeletedItems, while
 * AddedItems and DirtyItems filter the live items by state. Changed reports whether anything
 * differs from the clean state. Ts is the concrete collection type, built through new() whenever a
 * filtered result or the deleted list is needed, so each derived collection returns its own type.
 * Clean ends a cycle by emptying DeletedItems and cleaning every remaining item.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Dorsavan.Data;
using Dorsavan.Enums;

namespace Dorsavan.Data
{
    [Serializable]
    public class Collection<T,Ts,TPrimaryType> : ICollection
            where T : Base<TPrimaryType>
            where Ts : Collection<T, Ts,TPrimaryType>, new()
    {
        private List<T> m_Collection;
        private Ts m_DeletedItems;

        public Collection(List<T> p_Collection)
        {
            // Uses the given list itself, not a copy.
            m_Collection = p_Collection;
        }

        public Collection()
        {
            m_Collection = new List<T>();
        }

        public virtual bool Changed
        {
            get 
            {
                // Returns true at the first changed item; if no item has changed, pending
                // deletions still count as a change.
                foreach (Base<TPrimaryType> i in this)
                {
                    if (i.Changed)
                    {
                        return true;
                    }
                }

                return (DeletedItems.Count != 0);
            }
        }

        public virtual T this[int p_Index] {
            get { return m_Collection[p_Index]; }
            set { m_Collection[p_Index] = value; }
        }

        protected List<T> InternalCollection
        {
            get { return m_Collection; }
            set { m_Collection = value; }
        }

        public void Sort(Comparison<T> p_Comparison)
        {
            m_Collection.Sort(p_Comparison);
        }

        public void Sort(IComparer<T> p_Comparer)
        {
            m_Collection.Sort(p_Comparer);
        }

        public void Sort(int p_Index, int p_Count, IComparer<T> p_Comparer)
        {
            m_Collection.Sort(p_Index, p_Count, p_Comparer);
        }

        public void Sort()
        {
            m_Collection.Sort();
        }

        public virtual void Add(T p_Item)
        {
            m_Collection.Add(p_Item);
        }

        public virtual void AddRange(IEnumerable<T> p_Items)
        {
            m_Collection.AddRange(p_Items);
        }

        public virtual bool Contains(T p_Item)
        {
            return m_Collection.Contains(p_Item);
        }

        public virtual void Insert(int p_Index, T p_Item)
        {
            m_Collection.Insert(p_Index, p_Item);
        }

        public void ConvertAll<TOutput>(Converter<T, TOutput> p_Converter, TOutput p_Output)
        {
            m_Collection.ConvertAll(p_Converter);
        }

        public int Count {
            get { return m_Collection.Count; }
        }

        public virtual T[] Items
        {
            get {
                return m_Collection.ToArray();
            }
            // Setting appends the given items to those already held rather than replacing them.
            set
            {
                m_Collection.AddRange(value);
            }
        }

        public T Find(Predicate<T> p_Match)
        {
            return m_Collection.Find(p_Match);
        }

        public Ts FindAll(Predicate<T> p_Match)
        {
            // The result is a new Ts whose list holds the same item objects; its DeletedItems
            // starts empty.
            Ts t = new Ts();
            t.InternalCollection = m_Collection.FindAll(p_Match);

            return t;
        }

        public T RemoveByPrimary(TPrimaryType p_Primary)
        {
            T t = FindByPrimary(p_Primary);

            if (t != null)
            {
                Remove(t);
            }

            return t;
        }

        public T FindByPrimary(TPrimaryType p_Primary)
        {
            foreach (T t in this)
            {
                // Both keys are compared as their text converted to int, so both must print as
                // integers. For example, keys whose text is "42" and "042" both convert to 42 and
                // match, while non-numeric text throws FormatException.
                if (Convert.ToInt32(t.PrimaryKey.ToString()) == Convert.ToInt32(p_Primary.ToString()))
                {
                    return t;
                }
            }

            return null;
        }

        public void Remove(T p_Item)
        {
            if (m_Collection.Contains(p_Item))
            {
                m_Collection.Remove(p_Item);

                // List.Remove drops only the first occurrence, so the item is tracked as deleted
                // only once no copy of it is left in the list. Items in the Added state are
                // removed without tracking. Clean, Dirty and Deleted items are set to Deleted and
                // added to DeletedItems.
                if (!m_Collection.Contains(p_Item))
                {
                    if (p_Item.State == eState.Clean ||
                        p_Item.State == eState.Dirty ||
                        p_Item.State == eState.Deleted)
                    {
                        p_Item.State = eState.Deleted;
                        DeletedItems.Add(p_Item);
                    }
                }
            }
        }

        public void RemoveAll(Predicate<T> p_Match)
        {
            // Iterates the list returned by FindAll, so removing items from the live list does not
            // disturb the loop.
            foreach (T l_Item in m_Collection.FindAll(p_Match)) { Remove(l_Item); }
        }

        public void Clear()
        {
            // Empties the list without marking items Deleted or adding them to DeletedItems.
            m_Collection.Clear();
        }

        public virtual void Clean()
        {

            // Clears pending deletions first and then calls Clean on each item still in the list.
            DeletedItems.Clear();

            foreach(T p_Base in this)
            {
                p_Base.Clean();
            }
        }

        public Ts AddedItems
        {
            get
            {
                // Builds a new Ts on every read, so changes to the result do not affect this
                // collection.
                Ts p_Collection = new Ts();

                foreach (T p_Base in this)
                {
                    if (p_Base.State == eState.Added)
                    {
                        p_Collection.Add(p_Base);
                    }
                }

                return p_Collection;
            }
        }

        public Ts DirtyItems
        {
            get { 
                Ts p_Collection = new Ts();

                foreach (T p_Base in this)
                {
                    if (p_Base.State == eState.Dirty)
                    {
                        p_Collection.Add(p_Base);
                    }
                }

                return p_Collection;
            }
        }

        public Ts DeletedItems
        {
            get
            {
                if (m_DeletedItems == null)
                {
                    m_DeletedItems = new Ts();
                }

                return m_DeletedItems;
            }
        }


        public IEnumerator GetEnumerator()
        {
            // The enumerator reads the live list by index, so removing items during a foreach over
            // this collection can skip items. RemoveAll avoids this by looping over a FindAll
            // copy.
            return new CollectionEnumerator<T>(m_Collection);
        }

        public void CopyTo(Array p_Array, int p_Index)
        {
            CreateArray().CopyTo(p_Array, p_Index);
        }

        public void CopyTo(Array p_Array, long p_Index)
        {

            CreateArray().CopyTo(p_Array, p_Index);
        }

        public T[] CreateArray()
        {
            T[] t = new T[m_Collection.Count];

            for (int iterator = 0; iterator < m_Collection.Count; iterator++)
            {
                t.SetValue(m_Collection[iterator], iterator);
            }

            return t;
        }

        public object SyncRoot
        {
            // Returns the SyncRoot of a newly built array, so each read yields a different object.
            // IsSynchronized is likewise that of a fresh array, which is false.
            get { return CreateArray().SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return CreateArray().IsSynchronized; }
        }

        public class CollectionEnumerator<TBase> : IEnumerator
            where TBase : Base<TPrimaryType>
        {
            private List<T> m_Collection;
            int position = -1;

            public CollectionEnumerator(List<T> p_Collection)
            {
                m_Collection = p_Collection;
            }


            public bool MoveNext()
            {
                position++;
                return (position < m_Collection.Count);
            }

            public void Reset()
            {
                position = -1;
            }

            public object Current
            {
                get
                {
                    try
                    {
                        // Before the first MoveNext or past the end, the list index throws, and
                        // this is reported as InvalidOperationException.
                        return m_Collection[position];
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
        }
    }
}
