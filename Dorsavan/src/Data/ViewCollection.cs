/*
 * Keeps BaseView objects in a dictionary keyed by each view's Keys array and tracks changes for
 * saving as the list-based Collection does. Removing a view that is not in the Added state marks
 * it Deleted and moves it to DeletedItems, AddedItems and DirtyItems filter views by state, and
 * Clean ends a cycle. The key is the array object, and arrays compare by reference, so a lookup
 * finds a view only through the same array instance that was stored, not through a different array
 * holding equal keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using Dorsavan.Enums;

namespace Dorsavan.Data
{
    [Serializable]
    public class ViewCollection<T>:ICollection
            where T : BaseView, new()
    {
        private Dictionary<BaseKey[],T> m_Collection;
        private ViewCollection<T> m_DeletedItems;

        /// <summary>
        /// Uses the given dictionary itself, not a copy.
        /// </summary>
        public ViewCollection(Dictionary<BaseKey[], T> p_Collection)
        {
            m_Collection = p_Collection;
        }

        public ViewCollection()
        {
            m_Collection = new Dictionary<BaseKey[], T>();
        }

        public virtual bool Changed
        {
            get 
            {
                foreach (BaseView i in this)
                {
                    if (i.Changed)
                    {
                        return true;
                    }
                }

                return (DeletedItems.Count != 0);
            }
        }

        public virtual T this[BaseKey[] p_Keys] {
            get { return m_Collection[p_Keys]; }
            set { m_Collection[p_Keys] = value; }
        }

        protected Dictionary<BaseKey[],T> InternalCollection
        {
            get { return m_Collection; }
            set { m_Collection = value; }
        }

        public virtual void Add(T p_Item)
        {
            // Throws ArgumentNullException when the view's Keys is null, and ArgumentException
            // when a view with the same Keys array is already held.
            m_Collection.Add(p_Item.Keys, p_Item);
        }

        public virtual void AddRange(IEnumerable<T> p_Items)
        {
            foreach (T t_Item in p_Items)
            {
                Add(t_Item);
            }
        }

        public virtual bool Contains(T p_Item)
        {

            // Checks by the view's Keys array, so a different view sharing that array also counts
            // as contained.
            return m_Collection.ContainsKey(p_Item.Keys);
        }

        public virtual bool ContainsKey(BaseKey[] p_Keys)
        {
            return m_Collection.ContainsKey(p_Keys);
        }

        public virtual bool ContainsValue(T p_Item)
        {
            return m_Collection.ContainsValue(p_Item);
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public int Count {
            get { return m_Collection.Count; }
        }

        public virtual T[] Items
        {
            get {
                T[] t = new T[m_Collection.Count];
                
                m_Collection.Values.CopyTo(t, 0);
                return t;
            }
            set
            {
                // Setting adds the given views to those already held through Add, so a Keys array
                // already present throws.
                AddRange(value);
            }
        }

        public T Find(Predicate<T> p_Match)
        {
            // Returns the first match in dictionary order, or null when none matches.
            foreach (T t in m_Collection.Values)
            {
                if (p_Match(t))
                {
                    return t;
                }
            }

            return default(T);
        }

        public ViewCollection<T> FindAll(Predicate<T> p_Match)
        {
            // The result holds the same view objects under the same key arrays; its DeletedItems
            // starts empty.
            ViewCollection<T> t_Collection = new ViewCollection<T>();

            foreach (T t in m_Collection.Values)
            {
                if (p_Match(t)) { t_Collection.Add(t); }
            }

            return t_Collection;
        }

        /// <summary>
        /// Returns null when no view is stored under the keys.
        /// </summary>
        public T RemoveByPrimary(BaseKey[] p_Keys)
        {
            // Checking ContainsKey first avoids the KeyNotFoundException the indexer throws for
            // absent keys.
            T t = ContainsKey(p_Keys) ? this[p_Keys] : null;

            if (t != null)
            {
                Remove(t);
            }

            return t;
        }

        public void Remove(T p_Item)
        {
            if (m_Collection.ContainsKey(p_Item.Keys))
            {
                m_Collection.Remove(p_Item.Keys);

                if (!m_Collection.ContainsKey(p_Item.Keys))
                {
                    // Views in the Added state are dropped without tracking. Clean, Dirty and
                    // Deleted views are set to Deleted and added to DeletedItems; for Clean and
                    // Dirty views, the BaseView.State setter also clears Validated. DeletedItems
                    // is itself keyed by Keys arrays, so removing a view whose Keys array is
                    // already held there throws ArgumentException.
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

        /// <summary>
        /// Removes each matching view as Remove does.
        /// </summary>
        public void RemoveAll(Predicate<T> p_Match)
        {
            // FindAll builds a separate collection, so removing from the dictionary while looping
            // is allowed.
            foreach (T l_Item in FindAll(p_Match))
            {
                Remove(l_Item);
            }
        }

        public void Clear()
        {
            // Empties the dictionary without marking views Deleted or adding them to DeletedItems.
            m_Collection.Clear();
        }

        public virtual void Clean()
        {

            // Clears pending deletions first and then calls Clean on each remaining view, which
            // sets its state to Clean.
            DeletedItems.Clear();

            foreach (BaseView p_Base in this)
            {
                p_Base.Clean();
            }
        }

        public ViewCollection<T> AddedItems
        {
            get
            {
                // A new collection is built on every read, so changes to it do not affect this
                // one.
                ViewCollection<T> p_Collection = new ViewCollection<T>();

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

        public ViewCollection<T> DirtyItems
        {
            get {
                ViewCollection<T> p_Collection = new ViewCollection<T>();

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

        public ViewCollection<T> DeletedItems
        {
            get
            {
                if (m_DeletedItems == null)
                {
                    m_DeletedItems = new ViewCollection<T>();
                }

                return m_DeletedItems;
            }
        }


        public IEnumerator GetEnumerator()
        {
            // Enumerates a snapshot of the values, so views can be removed from this collection
            // inside a foreach over it. The enumerator does not see changes made after it was
            // created.
            List<T> l_List = new List<T>();

            l_List.AddRange(m_Collection.Values);

            return new CollectionEnumerator<T>(l_List);
        }

        public void CopyTo(T[] p_Array, int p_Index)
        {
            CreateArray().CopyTo(p_Array, p_Index);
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
            int iterator = 0;

            foreach (T t_Item in m_Collection.Values)
            {
                t.SetValue(t_Item, iterator);
                iterator++;
            }

            return t;
        }

        public object SyncRoot
        {
            // Each read returns the SyncRoot of a newly built array, so the object differs every
            // time. IsSynchronized is likewise that of a fresh array, which is false.
            get { return CreateArray().SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return CreateArray().IsSynchronized; }
        }

        public class CollectionEnumerator<T1> : IEnumerator
            where T1 : BaseView
        {
            private List<T1> m_Collection;
            int position = -1;

            public CollectionEnumerator(List<T1> p_Collection)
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
                        // Before the first MoveNext or past the end, the index throws, and this is
                        // reported as InvalidOperationException.
                        return m_Collection[position];
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }

            public void Dispose()
            {
                if (m_Collection is IDisposable)
                {
                    ((IDisposable)m_Collection).Dispose();
                }
            }
        }
    }
}
