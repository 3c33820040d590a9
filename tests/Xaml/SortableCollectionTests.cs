/*
 * Checks that SortableObservableCollectionClass reorders its own items by a key selector, with
 * either a sort direction or a custom comparer, and keeps every duplicate.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Dorsavan.Xaml.Global;
using Xunit;

namespace Backend.Tests.Xaml
{
    public class SortableCollectionTests
    {
        [Fact]
        public void SortOrdersItemsInPlaceBothWays()
        {
            var items = new SortableObservableCollectionClass<string>(new List<string> { "pear", "fig", "apple", "kiwi" });

            items.Sort(s => s, ListSortDirection.Ascending);
            Assert.Equal(new[] { "apple", "fig", "kiwi", "pear" }, items);
            // Sorting by length in descending order puts kiwi before pear, both four letters, so
            // the sort must keep the order left by the previous ascending sort.
            items.Sort(s => s.Length, ListSortDirection.Descending);
            Assert.Equal(new[] { "apple", "kiwi", "pear", "fig" }, items);
            // The comparer swaps its arguments, which gives reverse ordinal order.
            items.Sort(s => s, Comparer<string>.Create((a, b) => string.CompareOrdinal(b, a)));
            Assert.Equal(new[] { "pear", "kiwi", "fig", "apple" }, items);
        }

        [Fact]
        public void SortKeepsDuplicates()
        {
            var items = new SortableObservableCollectionClass<int>(new[] { 2, 3, 2, 1, 3 });

            items.Sort(n => n, ListSortDirection.Ascending);
            Assert.Equal(new[] { 1, 2, 2, 3, 3 }, items);
            // A fresh collection made only of pairs checks that equal items are neither dropped
            // nor merged.
            items = new SortableObservableCollectionClass<int>(new[] { 2, 2, 1, 1 });
            items.Sort(n => n, ListSortDirection.Ascending);
            Assert.Equal(new[] { 1, 1, 2, 2 }, items);
        }
    }
}
