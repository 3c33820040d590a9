/*
 * Checks the episode, date and time text helpers of GlobalMethodClass, mostly by calling them
 * through reflection on one shared instance, so private helpers are reached by name. Each
 * assertion fixes one input text and the parsed parts, date or formatted string that comes back,
 * including the null, MinValue or fallback result for text the helper cannot read.
 */
using System;
using System.Linq;
using System.Reflection;
using Dorsavan.MediaDatabase.DataManager;
using Xunit;

namespace Backend.Tests.DataManager
{
    /// <summary>
    /// The episode, date and time text helpers of GlobalMethodClass (most of them private, used by
    /// the TV listing code, so they are called here by name).
    /// </summary>
    public class TextHelperTests
    {
        private readonly GlobalMethodClass gm = new GlobalMethodClass();

        /// <summary>
        /// Finds the one instance method, public or not, with this name and argument count. Single
        /// throws when none or several match, so an added overload with the same count breaks every
        /// call to that name. Exceptions from the helper arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        private T Call<T>(string name, params object[] args)
        {
            MethodInfo method = typeof(GlobalMethodClass).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Single(m => m.Name == name && m.GetParameters().Length == args.Length);
            return (T)method.Invoke(gm, args);
        }

        private Episode Ep(string name, params object[] args)
        {
            return Call<Episode>(name, args);
        }

        [Fact]
        public void Episode_texts_give_name_series_and_episode()
        {
            Assert.Equal("Pilot (1)", Call<string>("ExtractEpisode", "Show - Pilot (1)"));
            Assert.Equal("Pilot", Call<string>("ExtractEpisode", "Show (Pilot)"));
            Assert.Null(Call<string>("ExtractEpisode", "Show"));

            // The number pair before ". " becomes EpisodeNumber and the rest EpisodeName; the next
            // three lines show a word, the pair 10/120 and text with no dot all giving a
            // non-series result.
            Episode e = Ep("ExtractEpisodeNumber", "3/12. The Visitor");
            Assert.True(e.IsSeries);
            Assert.Equal("3/12", e.EpisodeNumber);
            Assert.Equal("The Visitor", e.EpisodeName);
            Assert.False(Ep("ExtractEpisodeNumber", "New. Pilot").IsSeries);
            Assert.False(Ep("ExtractEpisodeNumber", "10/120. Pilot").IsSeries);
            Assert.False(Ep("ExtractEpisodeNumber", "No dot").IsSeries);

            // Parts split on " - ": three parts give description, series and episode; two parts
            // give only the episode, with SeriesNumber left null.
            e = Ep("GetEpisodeData", "Show - 2 - 5");
            Assert.Equal(new[] { "Show", "2", "5" }, new[] { e.Description, e.SeriesNumber, e.EpisodeNumber });
            e = Ep("GetEpisodeData", "Show - 4");
            Assert.Equal(new[] { "4", null }, new[] { e.EpisodeNumber, e.SeriesNumber });
            Assert.False(Ep("GetEpisodeData", "Show - Special").IsSeries);

            // The part before "/" is the episode number; a non-numeric part gives null rather than
            // an exception.
            Assert.Equal("5", Call<string>("GetEpisodeNumber", "5/12"));
            Assert.Equal("7", Call<string>("GetEpisodeNumber", "7"));
            Assert.Null(Call<string>("GetEpisodeNumber", "x/12"));

            // The marker "Ep" finds "(S2 Ep3)" and the name is cut at the colon; with a marker
            // absent from the text, the "4/6." form is read instead.
            e = Ep("IsEpisode", "Pilot: A new start (S2 Ep3)", "Ep");
            Assert.Equal(new[] { "Pilot", "2", "3" }, new[] { e.EpisodeName, e.SeriesNumber, e.EpisodeNumber });
            e = Ep("IsEpisode", "Brand new series - 4/6. The Return", "xyz");
            Assert.True(e.IsSeries);
            Assert.Equal(new[] { "The Return", "4/6" }, new[] { e.Description, e.EpisodeNumber });

            Assert.Equal(5, Call<int>("FindExtensionEnd", "Hello! World"));
            Assert.Equal(-1, Call<int>("FindExtensionEnd", "No marks here"));
            // The exclusion list is split on ";", so "News" matches "News at Ten"; an empty list
            // excludes nothing.
            Assert.True(Call<bool>("IsExcluded", "News at Ten", "Film;News"));
            Assert.False(Call<bool>("IsExcluded", "News at Ten", ""));
        }

        [Fact]
        public void Date_and_time_texts_are_read_and_written()
        {
            // Two-digit years land in different centuries: 15 gives 2015, 85 gives 1985. A
            // well-formed but impossible date such as 30 February gives DateTime.MinValue, while
            // malformed text gives null.
            Assert.Equal(new DateTime(2015, 3, 7), gm.ValidateDate("15-03-07"));
            Assert.Equal(new DateTime(1985, 3, 7), gm.ValidateDate("85-03-07"));
            Assert.Equal(new DateTime(2015, 3, 7), gm.ValidateDate("20150307"));
            Assert.Equal(new DateTime(2015, 3, 7), gm.ValidateDate("2015-03-07"));
            Assert.Equal(DateTime.MinValue, gm.ValidateDate("2015-02-30"));
            Assert.Null(gm.ValidateDate("2015-3"));

            // Surrounding spaces are trimmed, but only the yyyyMMdd form is read; the dashed form
            // gives null.
            Assert.Equal(new DateTime(2024, 3, 7), gm.DateGetDate(" 20240307 "));
            Assert.Null(gm.DateGetDate("2024-03-07"));
            // An unreadable time gives midnight, but "2570" gives null, whereas DateAddTime below
            // rolls "2500" into 01:00 of the next day.
            Assert.Equal("07 Mar 2024 21:30", gm.SetTimeForDate(new DateTime(2024, 3, 7), "2130"));
            Assert.Equal("07 Mar 2024 00:00", gm.SetTimeForDate(new DateTime(2024, 3, 7), "x"));
            Assert.Null(gm.SetTimeForDate(new DateTime(2024, 3, 7), "2570"));

            Assert.Equal("05 Mar 2016 21:30", Call<string>("DateAddTime", new DateTime(2016, 3, 5), "2130"));
            Assert.Equal("06 Mar 2016 01:00", Call<string>("DateAddTime", new DateTime(2016, 3, 5), "2500"));
            Assert.Equal("05 Mar 2016 00:00", Call<string>("DateAddTime", new DateTime(2016, 3, 5), null));
            Assert.Equal("21hours30mins", Call<string>("FormatTime", " 2130 "));
            Assert.Equal("09:05-10:30", Call<string>("SetTimes", new DateTime(2024, 1, 1, 9, 5, 0), new DateTime(2024, 1, 1, 10, 30, 0)));

            // Unlike ValidateDate, an impossible date here gives null.
            Assert.Equal(new DateTime(2024, 3, 7, 21, 30, 0), Call<DateTime?>("ValidateDateTime", "2024-03-07", "21:30"));
            Assert.Null(Call<DateTime?>("ValidateDateTime", "2024-02-30", "21:30"));
            Assert.Equal(new DateTime(2024, 3, 7, 21, 30, 0), Call<DateTime?>("ValidateDateTimeField", "2024-03-07 21:30"));
        }
    }
}
