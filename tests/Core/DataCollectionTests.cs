/*
 * Tests of the record-tracking collections: Collection and ViewCollection keep each item's eState
 * and list added, dirty and deleted items until Clean resets them. Saved builds a collection and
 * cleans it, so its items start Clean as if loaded, and each test then checks only the changes it
 * makes. Other tests check Key equality, FieldValues lookup by FieldKey, the text, priority and
 * type of the field messages, and ClientMessages.Sort.
 */
using System;
using System.Collections;
using Dorsavan.Data;
using Dorsavan.Enums;
using Xunit;

namespace Backend.Tests.Core
{
    public class DataCollectionTests
    {
        /// <summary>
        /// The second constructor sets only the key, so a new Item stays in the Added state until
        /// something cleans it.
        /// </summary>
        public class Item : Base<int> { public Item() { } public Item(int key) { PrimaryKey = key; } }
        public class Items : Collection<Item, Items, int> { }
        public class View : BaseView
        {
            public View() { }
            /// <summary>
            /// Each View is keyed by a one-element array holding a Department key; the
            /// parameterless constructor lets a test set Keys itself.
            /// </summary>
            public View(int key) : base(new BaseKey[] { new Key<int>(eTables.Department, key) }) { }
        }

        private static Items Saved(params int[] keys)
        {
            var items = new Items();
            foreach (int key in keys) items.Add(new Item(key));
            // Clean turns every item from Added to Clean, so later Adds are the only Added items.
            items.Clean();
            return items;
        }

        [Fact]
        public void Collection_TracksAddedDirtyAndDeletedRowsUntilCleaned()
        {
            Items items = Saved(1, 2, 3);
            var added = new Item(4);
            items.Add(added);

            Assert.Same(added, Assert.Single(items.AddedItems.Items));
            // Marking a Clean item Dirty takes effect; Base only refuses Dirty for Added and
            // Deleted items.
            items.Find(i => i.PrimaryKey == 2).State = eState.Dirty;
            // A saved item removed by key is marked Deleted and kept in DeletedItems for the next
            // save.
            Item removed = items.RemoveByPrimary(3);

            Assert.Equal(2, Assert.Single(items.DirtyItems.Items).PrimaryKey);
            Assert.Equal(eState.Deleted, removed.State);
            Assert.Same(removed, Assert.Single(items.DeletedItems.Items));
            Assert.True(items.Changed);

            // Clean empties the deleted list and keeps 1, 2 and 4, so Count is 3.
            items.Clean();

            Assert.False(items.Changed);
            Assert.Empty(items.DeletedItems.Items);
            Assert.Equal(3, items.Count);
        }

        [Fact]
        public void Collection_AnAddedItemStaysAddedAndIsDroppedWithoutADelete()
        {
            Items items = Saved(1);
            var added = new Item(2);
            items.Add(added);

            // The State setter ignores Dirty on an Added item, so it stays Added.
            added.State = eState.Dirty;
            Assert.Equal(eState.Added, added.State);

            // An Added item was never saved, so removing it lists nothing as deleted.
            items.Remove(added);
            Assert.Empty(items.DeletedItems.Items);
            // A key that is not in the collection gives null, not an exception.
            Assert.Null(items.RemoveByPrimary(9));
            Assert.Same(items[0], items.FindByPrimary(1));
        }

        [Fact]
        public void Collection_RemoveAllRemovesTheMatchesAndListsOnlySavedOnesAsDeleted()
        {
            Items items = Saved(1, 2, 3);
            items.Add(new Item(4));

            // Items 2, 3 and 4 go; only 2 and 3 were saved, so DeletedItems holds 2, and 4 is
            // dropped.
            items.RemoveAll(i => i.PrimaryKey > 1);

            Assert.Equal(1, Assert.Single(items.Items).PrimaryKey);
            Assert.Equal(2, items.DeletedItems.Count);
            Assert.All(items.DeletedItems.Items, i => Assert.Equal(eState.Deleted, i.State));
        }

        [Fact]
        public void Enumerators_CurrentOutsideTheItemsThrowsInvalidOperation()
        {
            IEnumerator list = Saved(1).GetEnumerator();
            var views = new ViewCollection<View>();
            views.Add(new View(1));
            IEnumerator keyed = views.GetEnumerator();

            // Current before the first MoveNext throws, for both enumerators; after the last
            // MoveNext returns false it throws again.
            Assert.Throws<InvalidOperationException>(() => list.Current);
            Assert.Throws<InvalidOperationException>(() => keyed.Current);
            while (list.MoveNext()) { }
            Assert.Throws<InvalidOperationException>(() => list.Current);
        }

        [Fact]
        public void ViewCollection_TracksViewsByTheirKeys()
        {
            var views = new ViewCollection<View>();
            View first = new View(1), second = new View(2), added = new View(3);
            views.AddRange(new[] { first, second });
            views.Clean();
            views.Add(added);

            second.Validated = true;
            second.State = eState.Dirty;
            views.Remove(first);
            views.Remove(added);

            // The indexer finds a view by its Keys array.
            Assert.Same(second, views[second.Keys]);
            Assert.False(second.Validated);
            Assert.Same(second, Assert.Single(views.DirtyItems.Items));
            Assert.Same(first, Assert.Single(views.DeletedItems.Items));
            Assert.Equal(eState.Deleted, first.State);
            Assert.True(views.Changed);
            // A second view with the same Keys array is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => views.Add(new View { Keys = second.Keys }));
        }

        [Fact]
        public void ViewCollection_RemoveByPrimaryAndRemoveAll()
        {
            var views = new ViewCollection<View>();
            View first = new View(1), second = new View(2);
            views.AddRange(new[] { first, second });
            views.Clean();

            // A new array holding an equal key is not found; only first's own Keys array matches.
            Assert.Null(views.RemoveByPrimary(new View(1).Keys));
            Assert.Same(first, views.RemoveByPrimary(first.Keys));

            // Both saved views are now removed, so DeletedItems holds 2.
            views.RemoveAll(v => true);

            Assert.Equal(0, views.Count);
            Assert.Equal(2, views.DeletedItems.Count);
        }

        [Fact]
        public void Key_EqualWhenTableAndPrimaryKeyMatch()
        {
            // Keys are equal when table and primary key match, not only when they are the same
            // object.
            Assert.Equal(new Key<int>(eTables.Department, 5), new Key<int>(eTables.Department, 5));
            Assert.NotEqual(new Key<int>(eTables.DropDownList, 1), new Key<int>(eTables.DropDownList, 2));
            Assert.NotEqual(new Key<int>(eTables.Department, 2), new Key<int>(eTables.FieldKey, -6));

            // FieldValues finds a value by a new key of the same table, primary key and field.
            var values = new FieldValues { new FieldValue(eTables.Department, 5, 1, "a"), new FieldValue(eTables.Department, 5, 2, "b") };
            // FindFieldKey matches on table, primary key and field number; field 3 has no value,
            // so null.
            Assert.Equal("b", values.FindFieldKey(new FieldKey(eTables.Department, 5, 2)).Value);
            Assert.Null(values.FindFieldKey(new FieldKey(eTables.Department, 5, 3)));
        }

        [Fact]
        public void FieldMessages_TextPriorityAndTypeFromTheField()
        {
            var required = new RequiredField<string>("Surname");
            var pattern = new RegularExpression<string>("Postcode", "Use AB1 2CD");
            var identity = new FieldIdentity(4);
            var mandatory = new NullReference(new ScreenField<string>("Post code", "", false, identity));

            Assert.Equal("Surname is a required field", required.Message);
            Assert.Equal(eMessagePriority.Low, required.MessagePriority);
            Assert.Equal(eMessageType.Warning, required.MessageType);
            Assert.Equal("Postcode is a validated field\nUse AB1 2CD", pattern.Message);
            // The space in "Post code" becomes an underscore in the message text.
            Assert.Equal("Post_code is a mandatory field", mandatory.Message);
            Assert.Equal(eMessagePriority.High, mandatory.MessagePriority);
            Assert.Equal(eMessageType.Error, mandatory.MessageType);
            Assert.Same(identity, mandatory.Identity);
        }

        [Fact]
        public void ClientMessages_SortPutsTheLowestPriorityValueFirst()
        {
            var messages = new ClientMessages();
            messages.Add("saved", eMessageType.Information, eMessagePriority.High);
            messages.Add(new FieldMessage(new FieldIdentity(1), "check", eMessagePriority.Low, eMessageType.Validation));

            // After Sort the Low-priority field message comes ahead of the High-priority one.
            messages.Sort(eMessagePriority.High);

            Assert.Equal(new[] { "check", "saved" }, messages.ConvertAll(m => m.Message).ToArray());
        }
    }
}
