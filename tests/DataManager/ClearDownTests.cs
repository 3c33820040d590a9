/*
 * Tests the DataManager's clear-down and removal jobs against SQLite files built from the shipped
 * schemas in a temporary folder. Each test points the static StorageHelper paths at fresh files,
 * seeds rows with DbTest's Exec, runs Gm jobs and reads back what stays with Count, Column or
 * Scalar. Files made by ExistingFile are the paths the jobs should find on disk; every other path
 * is never created. Since StorageHelper is static, the tests run one at a time in DbTest's
 * collection, and Dispose turns IsBatchProcess off.
 */
using System.IO;
using Dorsavan.MediaDatabase.Storage;
using Xunit;

namespace Backend.Tests.DataManager
{
    /// <summary>
    /// The clear-down jobs remove the rows whose files or folders no longer exist and keep the
    /// others.
    /// </summary>
    public class ClearDownTests : DbTest
    {
        [Fact]
        public void ClearDownVideoDB_removes_missing_files_and_folders_across_the_video_group()
        {
            // Both folder names end in "/" as the stored folder names do; films is created and
            // holds a.mkv, while gone never exists.
            string films = Path.Combine(Dir, "films") + "/", gone = Path.Combine(Dir, "gone") + "/";
            Directory.CreateDirectory(films);
            File.WriteAllText(films + "a.mkv", "");
            // The chained assignment points the job at the new file and keeps its path for
            // seeding.
            string video = StorageHelper.VideoDatabaseV5 = Create("VideoDatabaseV5");
            string folder = StorageHelper.FolderDatabase3 = Create("FolderDatabase3");
            string fanart = StorageHelper.FanartHandler = Create("FanartHandler");

            Exec(video, "INSERT INTO path (idPath, strPath) VALUES (1, @p0), (2, @p1)", films, gone);
            // File 1 exists, file 2 names a b.mkv that is never written, and file 3 lies under the
            // missing folder, so only file 1 should survive.
            Exec(video, "INSERT INTO files (idFile, idPath, idMovie, strFilename) VALUES (1, 1, 1, @p0), (2, 1, 2, @p1), (3, 2, 3, @p2)", "a.mkv", "b.mkv", "c.mkv");
            Exec(video, "INSERT INTO movie (idMovie, idPath) VALUES (1, 1), (2, 1), (3, 2)");
            Exec(video, "INSERT INTO movieinfo (idMovie, strTitle, IMDBID) VALUES (1, @p0, @p1), (2, @p2, @p3), (3, @p4, @p5)", "A", "tt1", "B", "tt2", "C", "tt3");
            // Each resume row hangs off a file and each genre link off a movie, so the purges must
            // follow files 2 and 3 and movies 2 and 3 into these tables.
            Exec(video, "INSERT INTO resume (idResume, idFile, stoptime) VALUES (1, 1, 5), (2, 2, 5), (3, 3, 5)");
            Exec(video, "INSERT INTO genrelinkmovie (idGenre, idMovie) VALUES (1, 1), (1, 2), (1, 3)");
            // The missing folder is stored upper-cased here, so this database's path differs in
            // case from the video database's.
            Exec(folder, "INSERT INTO tblPath (idPath, strPath) VALUES (1, @p0), (2, @p1)", films, gone.ToUpper());
            // Setting 3 points at idPath 9, which has no tblPath row.
            Exec(folder, "INSERT INTO tblSetting (idSetting, idPath, tagName, tagValue) VALUES (1, 1, @p0, @p1), (2, 2, @p0, @p1), (3, 9, @p0, @p1)", "view", "list");
            // "kept" points at an existing file and "lost" at one never written.
            Exec(fanart, "INSERT INTO Image (Id, Provider, Key1, Category, SubCategory, FullPath) VALUES (@p0, @p1, @p2, @p3, @p4, @p5), (@p6, @p1, @p2, @p3, @p4, @p7)",
                "kept", "Dummy", "k", "MusicAlbum", "MusicAlbumThumbScraped", ExistingFile("album.jpg"), "lost", Path.Combine(Dir, "lost.jpg"));

            string scraped1 = ExistingFile("1.jpg"), scraped2 = ExistingFile("2.jpg");
            // Binds to FanartTV row "tv2" keyed by IMDB id tt2 (movie 2), plus two Local
            // MovieScraped rows whose Id is the image file path and whose Key1 is movie id "2" or
            // "1".
            Exec(fanart, "INSERT INTO Image (Id, Provider, Key1, Category, SubCategory) VALUES (@p0, @p1, @p2, @p1, @p3), (@p4, @p5, @p6, @p7, @p8), (@p9, @p5, @p10, @p7, @p8)",
                "tv2", "FanartTV", "tt2", "FanartTVMovie", scraped2, "Local", "2", "Movie", "MovieScraped", scraped1, "1");

            Assert.True(Gm.ClearDownVideoDB());

            // Only file 1, a.mkv in the existing folder, remains.
            Assert.Equal(1L, Count(video, "files"));
            // One run also removes what the orphan purges find under the missing folder.
            Assert.Equal(new[] { "1" }, Column(video, "SELECT idMovie FROM movie"));
            Assert.Equal(new[] { "1" }, Column(video, "SELECT idMovie FROM movieinfo"));
            Assert.Equal(new[] { "1" }, Column(video, "SELECT idFile FROM resume"));
            Assert.Equal(new[] { "1" }, Column(video, "SELECT idMovie FROM genrelinkmovie"));
            Assert.Equal(films, Scalar(video, "SELECT strPath FROM path"));
            // The seed never sets cdlabel, yet the kept path row is expected to read "unknown".
            Assert.Equal("unknown", Scalar(video, "SELECT cdlabel FROM path"));
            Assert.Equal(1L, Scalar(folder, "SELECT idPath FROM tblPath"));
            Assert.Equal(1L, Scalar(folder, "SELECT idSetting FROM tblSetting"));
            // The movie whose file is gone loses its FanartTV and scraped images, and the scraped
            // image file is deleted.
            Assert.Equal(new[] { scraped1, "kept" }, Column(fanart, "SELECT Id FROM Image ORDER BY Id"));
            // Removing movie 2's scraped row also deletes its image file from disk.
            Assert.False(File.Exists(scraped2));
        }

        [Fact]
        public void PurgeOrphanedMusicData_removes_tracks_whose_files_are_gone()
        {
            string music = StorageHelper.MusicDatabaseV13 = Create("MusicDatabaseV13");
            // Track 1's file exists; track 2's was never written.
            Exec(music, "INSERT INTO tracks (idTrack, strPath) VALUES (1, @p0), (2, @p1)", ExistingFile("1.mp3"), Path.Combine(Dir, "2.mp3"));

            Assert.True(Gm.PurgeOrphanedMusicData());

            Assert.Equal(1L, Scalar(music, "SELECT idTrack FROM tracks"));
        }

        [Fact]
        public void ClearDownPictureDB_removes_pictures_whose_files_are_gone()
        {
            string pictures = StorageHelper.PictureDatabase = Create("PictureDatabase");
            // Row 3 has an empty strFile, an edge case next to a missing file and an existing one.
            Exec(pictures, "INSERT INTO picture (idPicture, strFile) VALUES (1, @p0), (2, @p1), (3, @p2)", Path.Combine(Dir, "gone.jpg"), ExistingFile("1.jpg"), "");

            Assert.True(Gm.ClearDownPictureDB());

            Assert.Equal(2L, Scalar(pictures, "SELECT idPicture FROM picture"));
        }

        /// <summary>
        /// Dispose leaves IsBatchProcess off, so each removal here is expected to be written
        /// straight away.
        /// </summary>
        [Fact]
        public void Removals_outside_a_batch_are_saved()
        {
            string folder = StorageHelper.FolderDatabase3 = Create("FolderDatabase3");
            string pictures = StorageHelper.PictureDatabase = Create("PictureDatabase");
            string video = StorageHelper.VideoDatabaseV5 = Create("VideoDatabaseV5");
            string fanart = StorageHelper.FanartHandler = Create("FanartHandler");
            Exec(folder, "INSERT INTO tblPath (idPath, strPath) VALUES (1, @p0), (2, @p1)", "/a/", "/b/");
            Exec(folder, "INSERT INTO tblSetting (idSetting, idPath, tagName, tagValue) VALUES (1, 1, @p0, @p1), (2, 2, @p0, @p1), (3, 9, @p0, @p1)", "view", "list");
            Exec(pictures, "INSERT INTO picture (idPicture, strFile) VALUES (1, @p0), (2, @p1)", "/a/1.jpg", "/a/2.jpg");
            Exec(video, "INSERT INTO files (idFile, idPath, idMovie, strFilename) VALUES (1, 1, 1, @p0), (2, 1, 2, @p1)", "a.mkv", "b.mkv");
            Exec(video, "INSERT INTO movie (idMovie, idPath) VALUES (1, 1), (2, 1)");
            // Binds both rows as Provider and Key1 "Local", Category MusicFanart, SubCategory
            // MusicFanartScraped, with Ids "1.jpg" and "2.jpg".
            Exec(fanart, "INSERT INTO Image (Id, Provider, Key1, Category, SubCategory) VALUES (@p0, @p2, @p2, @p3, @p4), (@p1, @p2, @p2, @p3, @p4)", "1.jpg", "2.jpg", "Local", "MusicFanart", "MusicFanartScraped");
            Exec(fanart, "INSERT INTO MovieCollections (ID, Name) VALUES (@p0, @p1), (@p2, @p3)", "tt1", "A", "tt2", "B");

            // The upper-cased "/A/" is expected to remove the setting of the stored "/a/", so this
            // match ignores case.
            Assert.True(Gm.RemoveTblSettings("/A/"));
            Assert.True(Gm.RemoveTblPath("/a/"));
            Assert.True(Gm.PurgeOrphanedFolderData());
            // The upper-cased "/A/1.JPG" is likewise expected to remove the "/a/1.jpg" row.
            Assert.True(Gm.RemovePicture("/A/1.JPG"));
            Assert.True(Gm.RemoveFile(1));
            Assert.True(Gm.RemoveMovie(1));
            Assert.True(Gm.RemoveImageID("1.jpg", "MusicFanart", "MusicFanartScraped"));
            Assert.True(Gm.RemoveMovieCollection("tt1"));

            // Each query's first row should now be row 2, showing that row 1 was removed.
            Assert.Equal(2L, Scalar(folder, "SELECT idPath FROM tblPath"));
            Assert.Equal(2L, Scalar(folder, "SELECT idSetting FROM tblSetting"));
            Assert.Equal(2L, Scalar(pictures, "SELECT idPicture FROM picture"));
            Assert.Equal(2L, Scalar(video, "SELECT idFile FROM files"));
            Assert.Equal(2L, Scalar(video, "SELECT idMovie FROM movie"));
            Assert.Equal("2.jpg", Scalar(fanart, "SELECT Id FROM Image"));
            Assert.Equal("tt2", Scalar(fanart, "SELECT ID FROM MovieCollections"));
        }
            [Fact]
        public void Batch_jobs_on_a_database_without_tables_throw_and_leave_batch_mode_off()
        {
            string empty = Path.Combine(Dir, "empty.db3");
            // A zero-byte file opens as a database with no tables, so every job's first query
            // should fail.
            File.WriteAllBytes(empty, new byte[0]);
            StorageHelper.PictureDatabase = StorageHelper.MusicDatabaseV13 = StorageHelper.VideoDatabaseV5 = empty;
            StorageHelper.FolderDatabase3 = StorageHelper.FanartHandler = StorageHelper.LibraryDatabase = empty;
            // Jobs that take arguments are wrapped in lambdas; the rest convert to Func<bool> as
            // method groups.
            var jobs = new System.Func<bool>[]
            {
                () => Gm.GetPicture(true), Gm.ClearDownPictureDB, Gm.GetMusicMaxID, () => Gm.GetMusic(false), Gm.ClearDownMusicDB,
                Gm.GetFolderMaxID, () => Gm.GetFolder(true), () => Gm.GetFanart(true), Gm.GetVideoMaxID, () => Gm.GetVideo(true),
                Gm.ClearDownVideoDB, () => Gm.SetLibraryRecordings(new System.Collections.Generic.List<string>())
            };
            foreach (var job in jobs)
            {
                Assert.ThrowsAny<System.Exception>(() => job());
                // Checked after every throw: a job that enters batch mode must leave it off even
                // when it fails, or the next job would start in batch mode.
                Assert.False(StorageHelper.IsBatchProcess);
            }
        }
    }
}
