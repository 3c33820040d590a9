/*
 * Checks EnumHelper and StorageHelper against a private enum: listing values in declaration order,
 * rejecting non-enum types, naming members, and mapping between Description attribute text and
 * numeric values.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Dorsavan.Xaml.Storage;
using Xunit;

namespace Backend.Tests.Xaml
{
    public class StorageEnumTests
    {
        /// <summary>
        /// The values are out of numeric order, so the expected sequences tell declaration order
        /// apart from value order, and Green has no Description so that the fallback to the member
        /// name is tested.
        /// </summary>
        private enum Colour
        {
            [Description("Deep red")] Red = 2,
            Green = 1,
            [Description("Sky blue")] Blue = 3,
        }

        [Fact]
        public void GetValuesListsMembersInDeclarationOrder()
        {
            var expected = new[] { Colour.Red, Colour.Green, Colour.Blue };

            Assert.Equal(expected, EnumHelper.GetValues<Colour>());
            Assert.Equal(expected.Cast<object>(), EnumHelper.GetValues(typeof(Colour)));
            Assert.Equal(expected, StorageHelper.GetValues<Colour>());
        }

        [Fact]
        public void NonEnumTypesAreRejected()
        {
            Assert.Throws<ArgumentException>(() => EnumHelper.GetValues<int>());
            Assert.Throws<ArgumentException>(() => EnumHelper.GetValues(typeof(string)));
            Assert.Throws<ArgumentException>(() => StorageHelper.GetValues<DateTime>());
            Assert.Throws<ArgumentException>(() => StorageHelper.GetEnumStrings<int>());
        }

        [Fact]
        public void GetEnumStringsAndToCollectionNameTheMembers()
        {
            Assert.Equal(new[] { "Red", "Green", "Blue" }, StorageHelper.GetEnumStrings<Colour>());
            var pairs = StorageHelper.ToCollection<Colour>();
            Assert.Equal(3, pairs.Count);
            // Each pair maps a member name to its numeric value, here Blue to 3.
            Assert.Contains(pairs, p => p.Key == "Blue" && p.Value == 3);
        }

        [Fact]
        public void DescriptionsAndValuesLookEachOtherUp()
        {
            Assert.Equal("Deep red", StorageHelper.GetDescription(Colour.Red));
            Assert.Equal("Green", StorageHelper.GetDescription(Colour.Green));
            // A number with no matching member comes back as its digits.
            Assert.Equal("7", StorageHelper.GetDescription((Colour)7));
            Assert.Equal(3, StorageHelper.GetEnumValue<Colour>("Sky blue"));
            Assert.Equal(1, StorageHelper.GetEnumValue<Colour>("Green"));
            // Lookup matches either description text or member name, and an unknown text such as
            // Purple gives 0.
            Assert.Equal(0, StorageHelper.GetEnumValue<Colour>("Purple"));
        }
    }
}
