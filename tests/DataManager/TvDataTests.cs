/*
 * Covers the TV data jobs against fresh databases. Each test points a StorageHelper path at a
 * database built from its schema, then drives the data methods on Gm and checks both their return
 * values and the raw tables through the DbTest SQL helpers. The asserted rules include updating
 * instead of duplicating, empty lists coming back as null, and reset flags deciding what a purge
 * removes.
 */
using System.Collections.Generic;
using System.Linq;
using Dorsavan.MediaDatabase.DataManager;
using Dorsavan.MediaDatabase.Storage;
using Xunit;

namespace Backend.Tests.DataManager
{
    /// <summary>
    /// The TV side jobs: consolidated schedules, favourite channels and timeshift positions
    /// (MpConsolidatedSchedule), the recording library (MpTvLibrary) and the TV service log
    /// (MpTvServiceLog).
    /// </summary>
    public class TvDataTests : DbTest
    {
        [Fact]
        public void Consolidated_schedules_favourites_and_timeshifts_are_upserted_read_and_removed()
        {
            // The StorageHelper path must be set before any call below, because the data methods
            // open whatever it names; db keeps the same file for raw checks.
            string db = StorageHelper.ConsolidatedScheduleDatabase = Create("MpConsolidatedSchedule");

            // A second set for id 5 updates its name instead of adding a row, and a set with an
            // empty name stores nothing, so one schedule remains.
            Gm.SetConsolidatedSchedule(5, "News");
            Gm.SetConsolidatedSchedule(5, "News at Ten");
            Gm.SetConsolidatedSchedule(6, "");
            Assert.Equal("News at Ten", Gm.GetConsolidatedSchedule(5).nameToMatch);
            Assert.Single(Gm.GetConsolidatedSchedules());
            Gm.RemoveConsolidatedSchedule(5);
            // An empty table is returned as null, not as an empty list.
            Assert.Null(Gm.GetConsolidatedSchedules());
            Assert.Null(Gm.GetConsolidatedSchedule(5));

            // Setting an existing channel returns its existing id, and removal matches on
            // channelName alone.
            long id = Gm.SetFavoriteChannel("BBC One").idFavoriteChannel;
            Assert.Equal(id, Gm.SetFavoriteChannel("BBC One").idFavoriteChannel);
            Assert.Equal(id, Gm.GetFavoriteChannel("BBC One").idFavoriteChannel);
            Assert.Single(Gm.GetFavoriteChannels());
            Assert.Equal(id, Gm.RemoveFavoriteChannel(new favoriteChannel { channelName = "BBC One" }).idFavoriteChannel);
            Assert.Null(Gm.GetFavoriteChannels());

            // A file with no stored position reads as 0.
            Assert.Equal(0, Gm.GetTimeshift("/rec/a.ts"));
            Gm.SetTimeshift("/rec/a.ts", 12.5);
            Gm.SetTimeshift("/rec/b.ts", 3);
            Assert.Equal(12.5, Gm.GetTimeshift("/rec/a.ts"));
            // Without arguments every position is listed, ordered by file name.
            Assert.Equal(new[] { "/rec/a.ts", "/rec/b.ts" }, Gm.GetTimeshift().Select(t => t.fileName));
            Gm.RemoveTimeshift("/rec/a.ts");
            Assert.True(Gm.RemoveTimeshift(Gm.GetTimeshift()));
            Assert.Equal(0L, Count(db, "timeshift"));
        }

        [Fact]
        public void Recording_library_records_files_builds_film_categories_and_purges_and_resets()
        {
            string db = StorageHelper.LibraryDatabase = Create("MpTvLibrary");
            // Each key is a file name and each value its folder; true records TV recordings and
            // false records films.
            var tv = new SortedDictionary<string, string> { { "b.ts", @"D:\Rec" }, { "a.ts", @"D:\Rec" } };
            var films = new SortedDictionary<string, string> { { "f.mkv", @"D:\Films\Drama\Thriller" } };

            Gm.GetLibraryRecordings(tv, true);
            Gm.GetLibraryRecordings(films, false);
            // Recording a known name again under a new folder moves it there, as the D:\Rec2
            // lookup below shows.
            Gm.GetLibraryRecordings(new SortedDictionary<string, string> { { "a.ts", @"D:\Rec2" } }, true);
            // A name stored twice for the type is left as it is.
            Exec(db, "INSERT INTO libraryRecording (idRecordingType, fileName, filePath) VALUES (1, @p0, @p1), (1, @p0, @p1)", "c.ts", "old");
            Gm.GetLibraryRecordings(new SortedDictionary<string, string> { { "c.ts", "new" } }, true);
            Assert.Equal(new[] { "old", "old" }, Column(db, "SELECT filePath FROM libraryRecording WHERE fileName = @p0", "c.ts"));
            // Removing c.ts leaves only a.ts, b.ts and f.mkv for the counts that follow.
            Exec(db, "DELETE FROM libraryRecording WHERE fileName = @p0", "c.ts");

            Assert.Equal(new[] { "a.ts", "b.ts" }, Gm.GetLibraryPrograms(true).Select(r => r.fileName));
            // "A.T" still finds a.ts despite the difference in case.
            Assert.Equal(@"D:\Rec2", Gm.GetLibraryPrograms("A.T", true).Single().filePath);
            Assert.Equal("f.mkv", Gm.GetLibraryPrograms(false).Single().fileName);
            // The sum of 3 shows that every remaining row is flagged synchronized once recorded.
            Assert.Equal(3L, Scalar(db, "SELECT SUM(isSynchronized) FROM libraryRecording"));

            // The folders of film paths below D:\Films become categories: Drama and Thriller.
            Assert.True(Gm.SetLibraryRecordings(new List<string> { "D:", "Films" }));
            Assert.Equal(new[] { "Drama", "Thriller" }, Gm.GetRecordingCategories().Select(c => c.Name));
            // Under Thriller, f.mkv is found with 2 but not with 1.
            Assert.Equal("f.mkv", Gm.GetLibraryPrograms(Gm.GetRecordingCategory("Thriller"), 2).Single().fileName);
            Assert.Empty(Gm.GetLibraryPrograms(Gm.GetRecordingCategory("Thriller"), 1));

            var keys = new SortedDictionary<string, string>();
            // The ref dictionary is filled folder to file name, so D:\Rec2 maps to a.ts.
            Gm.GetLibraryPrograms(true, ref keys);
            Assert.Equal("a.ts", keys[@"D:\Rec2"]);

            // Resetting TV clears the flag on a.ts and b.ts, leaving the film's 1; the TV purge
            // then deletes those two rows while the film and both categories stay.
            Assert.True(Gm.ResetLibraryData(true));
            Assert.Equal(1L, Scalar(db, "SELECT SUM(isSynchronized) FROM libraryRecording"));
            Assert.True(Gm.PurgeLibraryData(false));
            Assert.True(Gm.PurgeLibraryData(true));
            Assert.Equal("f.mkv", Scalar(db, "SELECT fileName FROM libraryRecording"));
            Assert.Equal(2L, Count(db, "libraryCategory"));
            // Resetting and then purging films also removes the categories, leaving both tables
            // empty.
            Gm.ResetLibraryData(false);
            Gm.PurgeLibraryData(false);
            Assert.Equal(0L, Count(db, "libraryRecording") + Count(db, "libraryCategory"));
        }

        [Fact]
        public void Tv_service_log_adds_reads_acknowledges_and_purges_errors()
        {
            string db = StorageHelper.TvServiceLogDatabase = Create("MpTvServiceLog");

            // The same message twice gives two log rows but one error type and one server row; the
            // null message adds no log row.
            Gm.AddTvServiceLog("Server", "Tuner lost");
            Gm.AddTvServiceLog("Server", "Tuner lost");
            Gm.AddTvServiceLog("Server", null);

            var logs = Gm.GetTvServiceLogs();
            Assert.Equal(2, logs.Count);
            Assert.Equal(1L, Count(db, "errorType"));
            Assert.Equal(1L, Count(db, "mediaServer"));
            Assert.Equal(Gm.GetErrorType("Tuner lost").idErrorType, Gm.GetTvServiceLog(logs[0].idTvServerLog).idErrorType);

            // An acknowledged entry drops out of the list, and an unknown id gives null.
            Assert.True(Gm.SetTvServiceLog(logs[0].idTvServerLog).isAcknowledged);
            Assert.Single(Gm.GetTvServiceLogs());
            Assert.Null(Gm.SetTvServiceLog(99));

            // The purge removes the log rows but keeps the error types.
            Assert.True(Gm.PurgeTvServiceLogData());
            Assert.Null(Gm.GetTvServiceLogs());
            Assert.Equal(1L, Count(db, "errorType"));
        }
    }
}
