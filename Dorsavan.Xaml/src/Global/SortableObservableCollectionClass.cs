/*
 * ObservableCollection that sorts in place. Sort builds the ordered sequence with LINQ OrderBy or
 * OrderByDescending. ApplySort then moves each item into its target slot with Move, so bound views
 * receive move notifications and not a reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Dorsavan.Xaml.Global
{
    public class SortableObservableCollectionClass<T> : ObservableCollection<T>
    {
        public SortableObservableCollectionClass() : base() { }

        public SortableObservableCollectionClass(List<T> list) : base(list) { }

        public SortableObservableCollectionClass(IEnumerable<T> collection) : base(collection) { }

        public void Sort<TKey>(Func<T, TKey> keySelector, ListSortDirection direction)
        {
            // A direction value outside the two members matches no case and leaves the collection
            // unchanged.
            switch (direction)
            {
                case ListSortDirection.Ascending:
                    {
                        ApplySort(Items.OrderBy(keySelector));
                        break;
                    }
                case ListSortDirection.Descending:
                    {
                        ApplySort(Items.OrderByDescending(keySelector));
                        break;
                    }
            }
        }

        public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
        {
            ApplySort(Items.OrderBy(keySelector, comparer));
        }

        private void ApplySort(IEnumerable<T> sortedItems)
        {
            // ToList runs the query once, which fixes the target order before any Move starts
            // rearranging Items.
            var sortedItemsList = sortedItems.ToList();

            for (int i = 0; i < sortedItemsList.Count; i++)
            {
                var item = sortedItemsList[i];
                int current = i;
                // Slots before i already hold their final items, so the search starts at i.
                // Example: Items [c,a,b] sorted to [a,b,c]. At i=0, a is found at 1, and Move(1,0)
                // gives [a,c,b]. At i=1, b is found at 2, and Move(2,1) gives [a,b,c]. At i=2, c
                // is already at 2. Items equal under the default comparer are matched in index
                // order.
                while (!EqualityComparer<T>.Default.Equals(Items[current], item))
                {
                    current++;
                }
                Move(current, i);
            }
        }
    }
}
