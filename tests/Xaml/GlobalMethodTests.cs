/*
 * Checks the helpers of GlobalMethodClass with xUnit facts: case-insensitive list search, date and
 * time building and formatting, delimiter and article prefixes, plural and proper casing, and page
 * numbering. Each fact compares helper results with fixed expected values, including empty, null
 * and out-of-range inputs.
 */
using System;
using System.Collections;
using Dorsavan.Xaml.Global;
using Xunit;

namespace Backend.Tests.Xaml
{
    public class GlobalMethodTests
    {
        /// <summary>
        /// xUnit builds a new test class object for every fact, so this instance carries no state
        /// from one fact to the next.
        /// </summary>
        private readonly GlobalMethodClass global = new GlobalMethodClass();

        [Fact]
        public void ArrayListSearchIgnoresCase()
        {
            var list = new ArrayList { "Alpha", "Beta" };

            Assert.True(global.ArrayListSearch(list, "beta"));
            Assert.False(global.ArrayListSearch(list, "Gamma"));
            // An empty search term is expected not to match, and an empty list matches nothing.
            Assert.False(global.ArrayListSearch(list, ""));
            Assert.False(global.ArrayListSearch(new ArrayList(), "Alpha"));
        }

        [Fact]
        public void GetDateTimeCountsYearsFrom2000AndRollsOverOutOfRangeDays()
        {
            Assert.Equal(new DateTime(2024, 3, 5, 13, 45, 30), global.GetDateTime("24", "3", "5", "13", "45", "30"));
            // Two-digit years are added to 2000, and day 30 of February 2023 rolls past that
            // month's 28 days to 2 March.
            Assert.Equal(new DateTime(2023, 3, 2), global.GetDateTime("23", "2", "30", "0", "0", "0"));
        }

        [Fact]
        public void GetTimeFormatsAndParsesHoursAndMinutes()
        {
            Assert.Equal("07:05", global.GetTime(new DateTime(2020, 1, 1, 7, 5, 0)));
            Assert.Equal("23:59", global.GetTime(new DateTime(2020, 1, 1, 23, 59, 0)));
            // Parsing keeps only hours and minutes on the fixed date 1 January 2001, and text with
            // no minutes part, such as "9", throws.
            Assert.Equal(new DateTime(2001, 1, 1, 9, 30, 0), global.GetTime("09:30"));
            Assert.ThrowsAny<ArgumentException>(() => global.GetTime("9"));
        }

        [Fact]
        public void PrefixDelimitersJoinOnlyNonEmptyParts()
        {
            Assert.Equal(", b", global.StringPrefixDelimiter("b", ", "));
            Assert.Equal("", global.StringPrefixDelimiter("", ", "));
            Assert.Equal("a, b", global.StringPrefixGroupDelimiter("a", "b", ", "));
            // A null leading part is dropped together with its delimiter, so only "b" remains.
            Assert.Equal("b", global.StringPrefixGroupDelimiter(null, "b", ", "));
        }

        [Fact]
        public void IndefiniteArticlesFollowTheFirstLetter()
        {
            Assert.Equal("an apple", global.StringPrefixIndefiniteArticle("apple"));
            Assert.Equal("an Order", global.StringPrefixIndefiniteArticle("Order"));
            Assert.Equal("a file", global.StringPrefixIndefiniteArticle("file"));
            Assert.Equal("an item", global.StringQueryIndefiniteArticleAppend("item"));
            Assert.Equal("a folder", global.StringQueryIndefiniteArticleAppend("folder"));
            // Null input yields an empty string, not a bare article.
            Assert.Equal("", global.StringQueryIndefiniteArticleAppend(null));
        }

        [Fact]
        public void PluralAndProperCaseFollowTheirRules()
        {
            Assert.Equal("categories", global.StringQueryPlural("category"));
            Assert.Equal("branches", global.StringQueryPlural("branch"));
            Assert.Equal("files", global.StringQueryPlural("file"));
            Assert.Equal("", global.StringQueryPlural(""));
            // Proper case capitalises only the first letter and lowercases the rest.
            Assert.Equal("Media service", global.StringQueryProper("mEDIA SERVICE"));
            Assert.Equal("", global.StringQueryProper(null));
        }

        [Fact]
        public void PageNumbersStartAtZero()
        {
            Assert.Equal(0, global.CalculatePageNumber(9, 10));
            // Integer division gives the zero-based page: 25 / 10 truncates to 2 and 9 / 10 to 0,
            // while a page size of zero is expected to throw.
            Assert.Equal(2, global.CalculatePageNumber(25, 10));
            Assert.Throws<DivideByZeroException>(() => global.CalculatePageNumber(1, 0));
        }
    }
}
