/*
 * Syncs pairs of SQLite files built from the same schema, one as source and one as target, and
 * checks that the target gains the source's new rows and its changed play or watch data. Each
 * group runs through Sync, which sets the group's static StorageHelper path to the source or the
 * target before each step, because the helpers work on whichever file that path names at the time
 * of the call. Every test puts shared rows at the same ids into both files, adds rows to the
 * source alone, and then reads the target with plain SQL through DbTest.
 */
using System;
using Dorsavan.MediaDatabase.Storage;
using Xunit;

namespace Backend.Tests.DataManager
{
    /// <summary>
    /// The sync of a media database group from a source (client) file to a target (sync) file, in
    /// the order the Media Sync Service runs it: GetXMaxID on the target, GetX(true) on the source,
    /// GetX(false) on the target, ExtractX(true), SetX on the target.
    /// </summary>
    public class MediaSyncTests : DbTest
    {
        /// <summary>
        /// point assigns the file to the group's StorageHelper path property. The four delegates
        /// are that group's GlobalMethodClass methods passed as method groups, and Sync ignores
        /// their bool results.
        /// </summary>
        private static void Sync(Action<string> point, string source, string target,
            Func<bool> maxId, Func<bool, bool> get, Func<bool, bool> extract, Func<bool> set)
        {
            // The max-id step runs against the target before anything is read from the source.
            point(target); maxId();
            // The same get method reads the source with true and the target with false, so only
            // the flag tells it which side it is reading.
            point(source); get(true);
            point(target); get(false);
            // extract runs without resetting the path, after both sides have been read.
            extract(true);
            // Per-call methods (GetPictures, GetClientDatabases, ...) misuse a dropped context
            // while batch mode is on, so every step has to leave it off.
            Assert.False(StorageHelper.IsBatchProcess, "batch mode left on");
            // The path is set back to the target before set writes, so the writes land there and
            // not in the source.
            point(target); set();
        }

        [Fact]
        public void Picture_sync_adds_missing_pictures_and_carries_rotation()
        {
            // Both files hold pictures 1 and 2; the source also has picture 5 and gives picture 2
            // a rotation of 90 where the target has 0.
            string source = Create("PictureDatabase", "source"), target = Create("PictureDatabase", "target");
            const string insert = "INSERT INTO picture (idPicture, strFile, iRotation) VALUES (@p0, @p1, @p2)";
            Exec(source, insert, 1, "/p/a.jpg", 0); Exec(source, insert, 2, "/p/b.jpg", 90); Exec(source, insert, 5, "/p/c.jpg", 0);
            Exec(target, insert, 1, "/p/a.jpg", 0); Exec(target, insert, 2, "/p/b.jpg", 0);

            // The lambda stores each file in StorageHelper.PictureDatabase, so every step inside
            // Sync works on the side named just before it.
            Sync(f => StorageHelper.PictureDatabase = f, source, target,
                Gm.GetPictureMaxID, Gm.GetPicture, Gm.ExtractPicture, Gm.SetPicture);

            // Three rows: picture 5 is added and 1 and 2 are not duplicated. SQLite returns
            // integers as long, hence the L suffixes here and below.
            Assert.Equal(3L, Count(target, "picture"));
            Assert.Equal(90L, Scalar(target, "SELECT iRotation FROM picture WHERE idPicture = 2"));
            Assert.Equal("/p/c.jpg", Scalar(target, "SELECT strFile FROM picture WHERE idPicture = 5"));
        }

        [Fact]
        public void Music_sync_adds_new_rows_of_every_table_and_carries_play_data()
        {
            // Each table gets the same row 1 in both files, so only the id 2 rows added to the
            // source below are new.
            string source = Create("MusicDatabaseV13", "source"), target = Create("MusicDatabaseV13", "target");
            foreach (string db in new[] { source, target })
            {
                Exec(db, "INSERT INTO artist (idArtist, strArtist) VALUES (1, @p0)", "Artist 1");
                Exec(db, "INSERT INTO albumartist (idAlbumArtist, strAlbumArtist) VALUES (1, @p0)", "Album artist 1");
                Exec(db, "INSERT INTO albuminfo (idAlbumInfo, strAlbum) VALUES (1, @p0)", "Album 1");
                Exec(db, "INSERT INTO artistinfo (idArtistInfo, strArtist) VALUES (1, @p0)", "Artist 1");
                Exec(db, "INSERT INTO composer (idComposer, strComposer) VALUES (1, @p0)", "Composer 1");
                Exec(db, "INSERT INTO genre (idGenre, strGenre) VALUES (1, @p0)", "Genre 1");
                Exec(db, "INSERT INTO lastfmusers (idLastFMUser, strUserName) VALUES (1, @p0)", "user1");
                // Track 1 has a play count of 3, a rating of 4 and a set last-played time in the
                // source, but zeros and the default date text in the target, so those values must
                // come from the source.
                Exec(db, "INSERT INTO tracks (idTrack, strPath, iTimesPlayed, iRating, dateLastPlayed) VALUES (1, @p0, @p1, @p2, @p3)",
                    "/m/1.mp3", db == source ? 3 : 0, db == source ? 4 : 0, db == source ? "2024-03-07 21:30:00" : "0001-01-01 00:00:00");
            }
            Exec(source, "INSERT INTO artist (idArtist, strArtist) VALUES (2, @p0)", "Artist 2");
            Exec(source, "INSERT INTO albumartist (idAlbumArtist, strAlbumArtist) VALUES (2, @p0)", "Album artist 2");
            Exec(source, "INSERT INTO albuminfo (idAlbumInfo, strAlbum) VALUES (2, @p0)", "Album 2");
            Exec(source, "INSERT INTO artistinfo (idArtistInfo, strArtist) VALUES (2, @p0)", "Artist 2");
            Exec(source, "INSERT INTO composer (idComposer, strComposer) VALUES (2, @p0)", "Composer 2");
            Exec(source, "INSERT INTO genre (idGenre, strGenre) VALUES (2, @p0)", "Genre 2");
            Exec(source, "INSERT INTO lastfmusers (idLastFMUser, strUserName) VALUES (2, @p0)", "user2");
            // Track 2 is new in the source, with only its path and the default last-played text.
            Exec(source, "INSERT INTO tracks (idTrack, strPath, dateLastPlayed) VALUES (2, @p0, @p1)", "/m/2.mp3", "0001-01-01 00:00:00");

            Sync(f => StorageHelper.MusicDatabaseV13 = f, source, target,
                Gm.GetMusicMaxID, Gm.GetMusic, Gm.ExtractMusic, Gm.SetMusic);

            Assert.Equal("Artist 2", Scalar(target, "SELECT strArtist FROM artist WHERE idArtist = 2"));
            Assert.Equal("Album artist 2", Scalar(target, "SELECT strAlbumArtist FROM albumartist WHERE idAlbumArtist = 2"));
            Assert.Equal("Album 2", Scalar(target, "SELECT strAlbum FROM albuminfo WHERE idAlbumInfo = 2"));
            Assert.Equal("Artist 2", Scalar(target, "SELECT strArtist FROM artistinfo WHERE idArtistInfo = 2"));
            Assert.Equal("Composer 2", Scalar(target, "SELECT strComposer FROM composer WHERE idComposer = 2"));
            Assert.Equal("Genre 2", Scalar(target, "SELECT strGenre FROM genre WHERE idGenre = 2"));
            Assert.Equal("user2", Scalar(target, "SELECT strUserName FROM lastfmusers WHERE idLastFMUser = 2"));
            // Two artists rather than three shows that the shared artist 1 was not added again.
            Assert.Equal(2L, Count(target, "artist"));
            Assert.Equal("/m/2.mp3", Scalar(target, "SELECT strPath FROM tracks WHERE idTrack = 2"));
            // Play count, rating and last-played time of track 1 come from the source, even though
            // the row already existed in the target.
            Assert.Equal(3L, Scalar(target, "SELECT iTimesPlayed FROM tracks WHERE idTrack = 1"));
            Assert.Equal(4L, Scalar(target, "SELECT iRating FROM tracks WHERE idTrack = 1"));
            Assert.Equal("2024-03-07 21:30:00", Scalar(target, "SELECT dateLastPlayed FROM tracks WHERE idTrack = 1"));
        }
            /// <summary>One row per video table; key is the id the row gets.</summary>
        private static void VideoRows(string db, int key)
        {
            // Every text value is built from the key, v1 or v2, so the two keys' rows differ in
            // every table.
            string text = "v" + key;
            Exec(db, "INSERT INTO path (idPath, strPath) VALUES (@p0, @p1)", key, "/v/" + text + "/");
            // @p0 is bound once and used for both the movie id and the path id, so the row for key
            // k links to path k; the same goes for every foreign id below.
            Exec(db, "INSERT INTO movie (idMovie, idPath, watched, iwatchedPercent) VALUES (@p0, @p0, 0, 0)", key);
            Exec(db, "INSERT INTO movieinfo (idMovie, strTitle) VALUES (@p0, @p1)", key, text);
            Exec(db, "INSERT INTO files (idFile, idPath, idMovie, strFilename) VALUES (@p0, @p0, @p0, @p1)", key, text + ".mkv");
            Exec(db, "INSERT INTO duration (idDuration, idFile, duration) VALUES (@p0, @p0, 60)", key);
            Exec(db, "INSERT INTO bookmark (idBookmark, idFile, fPercentage) VALUES (@p0, @p0, @p1)", key, "10");
            Exec(db, "INSERT INTO resume (idResume, idFile, stoptime) VALUES (@p0, @p0, 0)", key);
            Exec(db, "INSERT INTO filesmediainfo (idFile, videoCodec) VALUES (@p0, @p1)", key, text);
            Exec(db, "INSERT INTO genre (idGenre, strGenre) VALUES (@p0, @p1)", key, text);
            Exec(db, "INSERT INTO genrelinkmovie (idGenre, idMovie) VALUES (@p0, @p0)", key);
            Exec(db, "INSERT INTO moviecollection (idCollection, strCollection) VALUES (@p0, @p1)", key, text);
            Exec(db, "INSERT INTO moviecollectionlinkmovie (idCollection, idMovie) VALUES (@p0, @p0)", key);
            Exec(db, "INSERT INTO usergroup (idGroup, strGroup) VALUES (@p0, @p1)", key, text);
            Exec(db, "INSERT INTO usergrouplinkmovie (idGroup, idMovie) VALUES (@p0, @p0)", key);
            Exec(db, "INSERT INTO actors (idActor, strActor) VALUES (@p0, @p1)", key, text);
            Exec(db, "INSERT INTO actorinfo (idActor, biography) VALUES (@p0, @p1)", key, text);
            Exec(db, "INSERT INTO actorlinkmovie (idActor, idMovie, strRole) VALUES (@p0, @p0, @p1)", key, text);
            Exec(db, "INSERT INTO actorinfomovies (idActor, strTitle) VALUES (@p0, @p1)", key, text);
            // IMDBmovies takes a text id, so the key is prefixed to make one.
            Exec(db, "INSERT INTO IMDBmovies (idIMDB, strTitle) VALUES (@p0, @p1)", "tt" + key, text);
            Exec(db, "INSERT INTO VideoThumbBList (idVideoThumbBList, strPath) VALUES (@p0, @p1)", key, text);
        }

        [Fact]
        public void Fanart_sync_writes_a_new_image_when_no_other_fanart_row_is_new()
        {
            string source = Create("FanartHandler", "source"), target = Create("FanartHandler", "target");
            // Only the source holds an image and no other fanart table has a row in either file,
            // so the sync must write Image even when it is the only table with new data.
            Exec(source, "INSERT INTO Image (Id, Provider, Key1, FullPath) VALUES (@p0, @p1, @p2, @p3)", "i1", "Local", "k1", "/f/1.jpg");

            Sync(f => StorageHelper.FanartHandler = f, source, target, Gm.GetFanartMaxID, Gm.GetFanart, Gm.ExtractFanart, Gm.SetFanart);

            // Scalar reads the first row, and the image is the only row the target can hold, so
            // its Id shows the image arrived.
            Assert.Equal("i1", Scalar(target, "SELECT Id FROM Image"));
        }

        /// <summary>
        /// The twenty tables VideoRows fills; after the sync, each must hold only the shared key-1
        /// row and the key-2 row added from the source.
        /// </summary>
        private static readonly string[] VideoTables =
        {
            "path", "movie", "movieinfo", "files", "duration", "bookmark", "resume", "filesmediainfo", "genre", "genrelinkmovie",
            "moviecollection", "moviecollectionlinkmovie", "usergroup", "usergrouplinkmovie", "actors", "actorinfo",
            "actorlinkmovie", "actorinfomovies", "IMDBmovies", "VideoThumbBList"
        };

        [Fact]
        public void Video_group_sync_adds_missing_rows_of_every_table_and_carries_watch_state()
        {
            string source = Create("VideoDatabaseV5", "source"), target = Create("VideoDatabaseV5", "target");
            // Key 1 goes into both files and key 2 into the source alone, so every table should
            // gain one row.
            VideoRows(source, 1); VideoRows(source, 2); VideoRows(target, 1);
            // In the source only, movie 1 is marked watched at 80 percent and its resume point is
            // set to 95, so the target must take that watch state from the source.
            Exec(source, "UPDATE movie SET watched = 1, iwatchedPercent = 80 WHERE idMovie = 1");
            Exec(source, "UPDATE resume SET stoptime = 95 WHERE idResume = 1");

            // A fanart pair and a folder-settings pair are synced alongside the video pair, each
            // from its own schema and through its own path property.
            string fanartSource = Create("FanartHandler", "fanartSource"), fanartTarget = Create("FanartHandler", "fanartTarget");
            foreach (string db in new[] { fanartSource, fanartTarget })
            {
                Exec(db, "INSERT INTO Image (Id, Provider, Key1, FullPath) VALUES (@p0, @p1, @p2, @p3)", "i1", "Local", "k1", "/f/1.jpg");
                Exec(db, "INSERT INTO MovieCollections (ID, Name) VALUES (@p0, @p1)", "c1", "Collection 1");
                Exec(db, "INSERT INTO RecordLabel (mbid, name) VALUES (@p0, @p1)", "l1", "Label 1");
                Exec(db, "INSERT INTO RecordLabelAlbum (AlbumMBID, RecordLabelMBID) VALUES (@p0, @p1)", "a1", "l1");
            }
            // Image i2 is inserted with Enabled set to 1, a value the target must keep.
            Exec(fanartSource, "INSERT INTO Image (Id, Provider, Key1, FullPath, Enabled) VALUES (@p0, @p1, @p2, @p3, 1)", "i2", "Local", "k2", "/f/2.jpg");
            Exec(fanartSource, "INSERT INTO MovieCollections (ID, Name) VALUES (@p0, @p1)", "c2", "Collection 2");
            Exec(fanartSource, "INSERT INTO RecordLabel (mbid, name) VALUES (@p0, @p1)", "l2", "Label 2");
            Exec(fanartSource, "INSERT INTO RecordLabelAlbum (AlbumMBID, RecordLabelMBID) VALUES (@p0, @p1)", "a2", "l2");

            string folderSource = Create("FolderDatabase3", "folderSource"), folderTarget = Create("FolderDatabase3", "folderTarget");
            foreach (string db in new[] { folderSource, folderTarget })
            {
                Exec(db, "INSERT INTO tblPath (idPath, strPath) VALUES (1, @p0)", "/v/v1/");
                Exec(db, "INSERT INTO tblSetting (idSetting, idPath, tagName, tagValue) VALUES (1, 1, @p0, @p1)", "view", "list");
            }
            // The new path takes id 3 and its setting id 4; the target holds neither id, so both
            // rows are new there.
            Exec(folderSource, "INSERT INTO tblPath (idPath, strPath) VALUES (3, @p0)", "/v/v2/");
            Exec(folderSource, "INSERT INTO tblSetting (idSetting, idPath, tagName, tagValue) VALUES (4, 3, @p0, @p1)", "view", "icons");

            // The three groups run one after another; since Sync checks batch mode after each
            // extract, a group that leaves it on fails at its own step, before the next group
            // runs.
            Sync(f => StorageHelper.VideoDatabaseV5 = f, source, target, Gm.GetVideoMaxID, Gm.GetVideo, Gm.ExtractVideo, Gm.SetVideo);
            Sync(f => StorageHelper.FanartHandler = f, fanartSource, fanartTarget, Gm.GetFanartMaxID, Gm.GetFanart, Gm.ExtractFanart, Gm.SetFanart);
            Sync(f => StorageHelper.FolderDatabase3 = f, folderSource, folderTarget, Gm.GetFolderMaxID, Gm.GetFolder, Gm.ExtractFolder, Gm.SetFolder);

            foreach (string table in VideoTables)
                Assert.True(Count(target, table) == 2, table + " has " + Count(target, table) + " rows");
            Assert.Equal("v2.mkv", Scalar(target, "SELECT strFilename FROM files WHERE idFile = 2"));
            // Watched state, watched percent and resume point come from the source, even though
            // movie 1 and resume 1 already existed in the target.
            Assert.Equal(1L, Scalar(target, "SELECT watched FROM movie WHERE idMovie = 1"));
            Assert.Equal(80L, Scalar(target, "SELECT iwatchedPercent FROM movie WHERE idMovie = 1"));
            Assert.Equal(95L, Scalar(target, "SELECT stoptime FROM resume WHERE idResume = 1"));

            // The copied image keeps its Enabled value of 1.
            Assert.Equal(1L, Scalar(fanartTarget, "SELECT Enabled FROM Image WHERE Id = 'i2'"));
            foreach (string table in new[] { "Image", "MovieCollections", "RecordLabel", "RecordLabelAlbum" })
                Assert.True(Count(fanartTarget, table) == 2, table + " has " + Count(fanartTarget, table) + " rows");

            // The folder path and its setting keep their source ids 3 and 4 in the target.
            Assert.Equal("/v/v2/", Scalar(folderTarget, "SELECT strPath FROM tblPath WHERE idPath = 3"));
            Assert.Equal("icons", Scalar(folderTarget, "SELECT tagValue FROM tblSetting WHERE idSetting = 4 AND idPath = 3"));
        }
    }
}
