/*
 * Moves music and folder-settings data between working copies of the media database through Entity
 * Framework contexts kept in shared fields. GetMusic fills either the client lists or the Sync
 * lists from the *MaxID readers. ExtractMusic copies one of those two families into the Extracted
 * lists. SetMusic then writes the Extracted lists back through upsert helpers such as SetTracks
 * and empties every list. The static StorageHelper.IsBatchProcess flag picks the context each
 * helper uses: when false it opens and disposes its own, and when true it uses the shared context
 * that the calling orchestrator connected. The orchestrators set the flag and the connection
 * before their helper calls and reset both in finally blocks.
 */
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        #region Tracks
        /// <summary>
        /// Upserts tracks keyed by idTrack. An existing row takes only the item's dateLastPlayed,
        /// iRating and iTimesPlayed, and its other columns are left as stored. A track whose id is
        /// not found is added whole. All changes are committed by one SaveChanges call at the end.
        /// For example, if stored track 5 has iRating 3 and the incoming item 5 has iRating 4, the
        /// row is saved with 4 and its play date and count are copied only if they differ.
        /// </summary>
        public bool SetTracks(List<track> pList)
        {
            bool result = true;
            List<track> localTrackList = new List<track>();
            track localTrack = new track();
            try
            {
                // An empty list opens no connection, saves nothing and returns true.
                if (pList.Count > 0)
                {
                    // Outside a batch, the method opens its own context for the whole loop and
                    // disposes it when the using block ends.
                    if (!StorageHelper.IsBatchProcess)
                    {
                        using (musicDatabaseV13 = ConnectMusic())
                        {
                            foreach (track item in pList)
                            {
                                // The lookup is one database query per incoming item, so the cost
                                // grows with the list length.
                                localTrackList =
                                    (from p in musicDatabaseV13.tracks
                                     where p.idTrack == item.idTrack
                                     select p).ToList();
                                if (localTrackList.Count > 0)
                                {
                                    // Only values that differ are assigned, so a matching row with
                                    // identical values is left unchanged.
                                    localTrack = localTrackList.First();
                                    if (localTrack.dateLastPlayed != item.dateLastPlayed)
                                    {
                                        localTrack.dateLastPlayed = item.dateLastPlayed;
                                    }
                                    if (localTrack.iRating != item.iRating)
                                    {
                                        localTrack.iRating = item.iRating;
                                    }
                                    if (localTrack.iTimesPlayed != item.iTimesPlayed)
                                    {
                                        localTrack.iTimesPlayed = item.iTimesPlayed;
                                    }
                                }
                                else
                                {
                                    // The incoming object itself is attached as a new row, so the
                                    // caller's instance becomes tracked by this context.
                                    musicDatabaseV13.tracks.Add(item);
                                }
                            }
                            // Nothing is written until this call, so a failure on any item leaves
                            // the whole batch unsaved.
                            musicDatabaseV13.SaveChanges();
                        }
                    }
                    else
                    {
                        // In batch mode the method uses the shared musicDatabaseV13 context as it
                        // stands and does not dispose it, so the caller must have opened it first
                        // and must close it afterwards.
                        foreach (track item in pList)
                        {
                            localTrackList =
                                (from p in musicDatabaseV13.tracks
                                 where p.idTrack == item.idTrack
                                 select p).ToList();
                            if (localTrackList.Count > 0)
                            {
                                localTrack = localTrackList.First();
                                if (localTrack.dateLastPlayed != item.dateLastPlayed)
                                {
                                    localTrack.dateLastPlayed = item.dateLastPlayed;
                                }
                                if (localTrack.iRating != item.iRating)
                                {
                                    localTrack.iRating = item.iRating;
                                }
                                if (localTrack.iTimesPlayed != item.iTimesPlayed)
                                {
                                    localTrack.iTimesPlayed = item.iTimesPlayed;
                                }
                            }
                            else
                            {
                                musicDatabaseV13.tracks.Add(item);
                            }
                        }
                        musicDatabaseV13.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failure is reported only by the exception thrown below, so callers never receive
                // false from this method.
                result = false;
                // Rethrows with the original message and inner exception folded into the text, so
                // the original exception type and stack trace are not kept.
                throw new Exception("SetTracks: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }
        #endregion Tracks
        #region ClearDownDB
        /// <summary>
        /// Opens the shared music connection, then runs PurgeOrphanedMusicData with the batch flag
        /// switched off. The finally block disconnects and clears the flag whether or not the purge
        /// succeeds.
        /// </summary>
        public bool ClearDownMusicDB()
        {
            bool result = true;
            try
            {
                PropMusicDatabaseV13 = ConnectMusic();
                // With the flag off, any helper of the shape shown in this file takes its
                // self-contained path and opens its own context instead of the shared one.
                StorageHelper.IsBatchProcess = false;
                PurgeOrphanedMusicData();
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("ClearDownMusicDB: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                PropMusicDatabaseV13 = DisconnectMusic();
                StorageHelper.IsBatchProcess = false;
            }

            return result;
        }
        #endregion ClearDownDB
        #region Extract music
        /// <summary>
        /// Refills the Extracted lists from either the client lists (pIsClient true) or the Sync
        /// lists. SetMusic writes exactly these lists, so this call must come first.
        /// </summary>
        public bool ExtractMusic(bool pIsClient)
        {
            bool result = true;
            // Resetting every Extracted list before the copies means a failure partway through
            // leaves the later lists empty rather than holding stale data.
            albumArtistListExtracted = new List<albumartist>();
            albumInfoListExtracted = new List<albuminfo>();
            artistListExtracted = new List<artist>();
            artistInfoListExtracted = new List<artistinfo>();
            composerListExtracted = new List<composer>();
            genremusicListExtracted = new List<genremusic>();
            lastFMUserListExtracted = new List<lastfmuser>();
            trackListExtracted = new List<track>();
            try
            {
                albumArtistListExtracted = ExtractAlbumArtists(pIsClient);
                albumInfoListExtracted = ExtractAlbumInfos(pIsClient);
                artistListExtracted = ExtractArtists(pIsClient);
                artistInfoListExtracted = ExtractArtistInfos(pIsClient);
                composerListExtracted = ExtractComposers(pIsClient);
                genremusicListExtracted = ExtractGenre(pIsClient);
                lastFMUserListExtracted = ExtractLastFMUsers(pIsClient);
                trackListExtracted = ExtractTracks(pIsClient);
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("ExtractMusic: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }
        #endregion Extract music
        #region Get music
        /// <summary>
        /// Loads each music table through its *MaxID reader under one shared connection. The
        /// results are stored in the client lists when pIsClient is true, or in the Sync lists
        /// otherwise, and the other family is left untouched.
        /// </summary>
        public bool GetMusic(bool pIsClient)
        {
            bool result = true;
            // Results go into locals first and are published to the fields only after all eight
            // reads succeed.
            List<albumartist> albumArtistListPriv = new List<albumartist>();
            List<albuminfo> albumInfoListPriv = new List<albuminfo>();
            List<artist> artistListPriv = new List<artist>();
            List<artistinfo> artistInfoListPriv = new List<artistinfo>();
            List<composer> composerListPriv = new List<composer>();
            List<genremusic> genremusicListPriv = new List<genremusic>();
            List<lastfmuser> lastFMUserListPriv = new List<lastfmuser>();
            List<track> trackListPriv = new List<track>();
            // The target family is emptied up front, so a failed read leaves it empty rather than
            // partly filled.
            if (pIsClient)
            {
                albumArtistList = new List<albumartist>();
                albumInfoList = new List<albuminfo>();
                artistList = new List<artist>();
                artistInfoList = new List<artistinfo>();
                composerList = new List<composer>();
                genremusicList = new List<genremusic>();
                lastFMUserList = new List<lastfmuser>();
                trackList = new List<track>();
            }
            else
            {
                albumArtistListSync = new List<albumartist>();
                albumInfoListSync = new List<albuminfo>();
                artistListSync = new List<artist>();
                artistInfoListSync = new List<artistinfo>();
                composerListSync = new List<composer>();
                genremusicListSync = new List<genremusic>();
                lastFMUserListSync = new List<lastfmuser>();
                trackListSync = new List<track>();
            }
            try
            {
                PropMusicDatabaseV13 = ConnectMusic();
                // Setting the batch flag after connecting makes the readers of the pattern shown
                // here, such as GetTblPathsMaxID, query the shared context instead of opening one
                // each.
                StorageHelper.IsBatchProcess = true;
                albumArtistListPriv = GetAlbumArtistsMaxID();
                albumInfoListPriv = GetAlbumInfosMaxID();
                artistListPriv = GetArtistsMaxID();
                artistInfoListPriv = GetArtistInfosMaxID();
                composerListPriv = GetComposersMaxID();
                genremusicListPriv = GetGenreMusicsMaxID();
                lastFMUserListPriv = GetLastFMUsersMaxID();
                trackListPriv = GetTracksMaxID();
                if (pIsClient)
                {
                    albumArtistList = albumArtistListPriv;
                    albumInfoList = albumInfoListPriv;
                    artistList = artistListPriv;
                    artistInfoList = artistInfoListPriv;
                    composerList = composerListPriv;
                    genremusicList = genremusicListPriv;
                    lastFMUserList = lastFMUserListPriv;
                    trackList = trackListPriv;
                }
                else
                {
                    albumArtistListSync = albumArtistListPriv;
                    albumInfoListSync = albumInfoListPriv;
                    artistListSync = artistListPriv;
                    artistInfoListSync = artistInfoListPriv;
                    composerListSync = composerListPriv;
                    genremusicListSync = genremusicListPriv;
                    lastFMUserListSync = lastFMUserListPriv;
                    trackListSync = trackListPriv;
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("GetMusic: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                // Runs on success and failure alike. It drops the shared connection and clears the
                // flag, so later single calls go back to their self-contained path.
                PropMusicDatabaseV13 = DisconnectMusic();
                StorageHelper.IsBatchProcess = false;
            }

            return result;
        }
        #endregion Get music
        #region Get music max ids
        /// <summary>
        /// Resets the stored maximum ids to zero and reloads them under one shared connection.
        /// These fields are the thresholds that the *MaxID list readers compare against, as
        /// tblPathMaxID is in GetTblPathsMaxID.
        /// </summary>
        public bool GetMusicMaxID()
        {
            bool result = true;
            // Zeroing first means a failed reload leaves a threshold of 0, which lets a later
            // *MaxID read return every row of that table.
            albumArtistMaxID = 0;
            albumInfoMaxID = 0;
            artistMaxID = 0;
            artistInfoMaxID = 0;
            composerMaxID = 0;
            genremusicMaxID = 0;
            lastFMUserMaxID = 0;
            trackMaxID = 0;
            try
            {
                PropMusicDatabaseV13 = ConnectMusic();
                // The batch flag must be set after the connection is made, so that each max-id
                // helper reuses it.
                StorageHelper.IsBatchProcess = true;
                albumArtistMaxID = GetAlbumArtistMaxID();
                albumInfoMaxID = GetAlbumInfoMaxID();
                artistMaxID = GetArtistMaxID();
                artistInfoMaxID = GetArtistInfoMaxID();
                composerMaxID = GetComposerMaxID();
                genremusicMaxID = GetGenreMusicMaxID();
                lastFMUserMaxID = GetLastFMUserMaxID();
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("GetMusic: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                PropMusicDatabaseV13 = DisconnectMusic();
                StorageHelper.IsBatchProcess = false;
            }

            return result;
        }
        #endregion Get music max ids
        #region Set music
        /// <summary>
        /// Writes all eight Extracted lists to the music database under one shared connection, then
        /// clears the client, Extracted and Sync lists whether or not the writes succeed.
        /// </summary>
        public bool SetMusic()
        {
            bool result = true;
            try
            {
                PropMusicDatabaseV13 = ConnectMusic();
                StorageHelper.IsBatchProcess = true;
                // Each call overwrites result, so the value returned is the one from SetTracks,
                // and any error surfaces as an exception.
                result = SetArtists(artistListExtracted);
                result = SetArtistInfos(artistInfoListExtracted);
                result = SetAlbumArtists(albumArtistListExtracted);
                result = SetAlbumInfos(albumInfoListExtracted);
                result = SetComposers(composerListExtracted);
                result = SetGenres(genremusicListExtracted);
                result = SetLastFMUsers(lastFMUserListExtracted);
                result = SetTracks(trackListExtracted);
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SetMusic: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                // The lists are replaced rather than cleared, so a caller still holding a
                // reference to an old list keeps its contents.
                albumArtistList = new List<albumartist>();
                albumInfoList = new List<albuminfo>();
                artistList = new List<artist>();
                artistInfoList = new List<artistinfo>();
                composerList = new List<composer>();
                genremusicList = new List<genremusic>();
                lastFMUserList = new List<lastfmuser>();
                trackList = new List<track>();
                albumArtistListExtracted = new List<albumartist>();
                albumInfoListExtracted = new List<albuminfo>();
                artistListExtracted = new List<artist>();
                artistInfoListExtracted = new List<artistinfo>();
                composerListExtracted = new List<composer>();
                genremusicListExtracted = new List<genremusic>();
                lastFMUserListExtracted = new List<lastfmuser>();
                trackListExtracted = new List<track>();
                albumArtistListSync = new List<albumartist>();
                albumInfoListSync = new List<albuminfo>();
                artistListSync = new List<artist>();
                artistInfoListSync = new List<artistinfo>();
                composerListSync = new List<composer>();
                genremusicListSync = new List<genremusic>();
                lastFMUserListSync = new List<lastfmuser>();
                trackListSync = new List<track>();
                // The connection is dropped after the lists are reset, and the batch flag is
                // cleared last.
                PropMusicDatabaseV13 = DisconnectMusic();
                StorageHelper.IsBatchProcess = false;
            }

            return result;
        }
        #endregion Set music
        #region Folder database3
        #region Connection Handling
        /// <summary>
        /// Gives direct access to the shared folder context that the batch-mode branches of the
        /// folder helpers query.
        /// </summary>
        public FolderDatabase3 PropFolderDatabase3
        {
            get
            {
                return folderDatabase3;
            }
            set
            {
                folderDatabase3 = value;
            }
        }
        /// <summary>
        /// Drops the shared folder context and always returns null, which callers assign back to
        /// the field or property to mark it disconnected.
        /// </summary>
        public FolderDatabase3 DisconnectFolder()
        {
            if (folderDatabase3 != null)
            {
                folderDatabase3 = null;
                // The reference is dropped without calling Dispose. A full collection followed by
                // waiting for pending finalizers makes anything finalizable it held run before
                // this method returns.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            // Signal that the connection has been broken.
            return folderDatabase3;
        }
        /// <summary>
        /// Builds a new folder context whose connection string is "data source=" followed by
        /// StorageHelper.FolderDatabase3. Each call returns a fresh instance, and the caller owns
        /// it.
        /// </summary>
        public FolderDatabase3 ConnectFolder()
        {
            FolderDatabase3 MediaDatabaseNew = new FolderDatabase3();
            MediaDatabaseNew.Database.Connection.ConnectionString =
                string.Format
                (
                "data source={0}",
                 StorageHelper.FolderDatabase3
                 );
            // 900 seconds allows each command up to fifteen minutes before it times out.
            MediaDatabaseNew.Database.CommandTimeout = 900;     //in seconds

            return MediaDatabaseNew;
        }
        #endregion Connection handling
        #region Extracted lists
        /// <summary>
        /// Returns a new list holding the items of tblPathList (pIsClient true) or tblPathListSync.
        /// Later reassignment of the source field does not change the returned list. A null source
        /// field fails in the loop and is rethrown as a wrapped exception.
        /// </summary>
        public List<tblPath> ExtractTblPaths(bool pIsClient)
        {
            List<tblPath> result = new List<tblPath>();
            List<tblPath> localList;
            if (pIsClient)
            {
                localList = tblPathList;
            }
            else
            {
                localList = tblPathListSync;
            }
            try
            {
                foreach (tblPath item in localList)
                {
                    result.Add(item);
                }
            }
            catch (Exception ex)
            {
                result = null;
                throw new Exception("ExtractTblPaths: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }
        /// <summary>
        /// Same copy as ExtractTblPaths, taking from tblSettingList or tblSettingListSync depending
        /// on pIsClient.
        /// </summary>
        public List<tblSetting> ExtractTblSettings(bool pIsClient)
        {
            List<tblSetting> result = new List<tblSetting>();
            List<tblSetting> localList;
            if (pIsClient)
            {
                localList = tblSettingList;
            }
            else
            {
                localList = tblSettingListSync;
            }
            try
            {
                foreach (tblSetting item in localList)
                {
                    result.Add(item);
                }
            }
            catch (Exception ex)
            {
                result = null;
                throw new Exception("ExtractTblSettings: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }
        #endregion Extracted lists
        #region Read Write Functions
        /// <summary>
        /// Finds a path row by its text, ignoring letter case, and returns null when there is no
        /// match. For example, "C:\Music" matches a stored "c:\music".
        /// </summary>
        public tblPath GetTblPath(string pPath)
        {
            List<tblPath> localList = new List<tblPath>();
            tblPath localTblPath = new tblPath();
            try
            {
                if (!StorageHelper.IsBatchProcess)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        // Both sides are upper-cased inside the query, so the comparison ignores
                        // case. When several rows match, the first one returned is used.
                        localList =
                            (from p in folderDatabase3.tblPaths
                             where p.strPath.ToUpper() == pPath.ToUpper()
                             select p).ToList();
                        if (localList.Count > 0)
                        {
                            localTblPath = localList.First();
                        }
                        else
                        {
                            localTblPath = null;
                        }
                    }
                }
                else
                {
                    // The batch branch queries whatever context folderDatabase3 currently holds,
                    // so a connection must already be open.
                    localList =
                        (from p in folderDatabase3.tblPaths
                         where p.strPath.ToUpper() == pPath.ToUpper()
                         select p).ToList();
                    if (localList.Count > 0)
                    {
                        localTblPath = localList.First();
                    }
                    else
                    {
                        localTblPath = null;
                    }
                }
            }
            catch (Exception ex)
            {
                localTblPath = null;
                throw new Exception("GetTblPath: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                localList = null;
            }

            return localTblPath;
        }
        /// <summary>
        /// Returns path rows whose idPath is above the stored tblPathMaxID, sorted by path text
        /// rather than by id. For example, with tblPathMaxID 10 and stored ids 8, 11 and 12, only
        /// rows 11 and 12 come back, in strPath order.
        /// </summary>
        public List<tblPath> GetTblPathsMaxID()
        {
            List<tblPath> localList = new List<tblPath>();
            try
            {
                if (!StorageHelper.IsBatchProcess)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        // In the non-batch path the list is fully read by ToList before the
                        // context is disposed, so the returned rows don't depend on the closed
                        // connection.
                        localList =
                            (from p in folderDatabase3.tblPaths
                             where p.idPath > tblPathMaxID
                             orderby p.strPath
                             select p).ToList();
                    }
                }
                else
                {
                    localList =
                        (from p in folderDatabase3.tblPaths
                         where p.idPath > tblPathMaxID
                         orderby p.strPath
                         select p).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetTblPathsMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return localList;
        }
        /// <summary>
        /// Returns the setting with this exact path id and tag name, or null when none exists. If
        /// several match, the first row returned is used.
        /// </summary>
        public tblSetting GetTblSetting(long pPathID, string pTagName)
        {
            List<tblSetting> localList = new List<tblSetting>();
            tblSetting localTblSetting = new tblSetting();
            try
            {
                if (!StorageHelper.IsBatchProcess)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        localList =
                            (from p in folderDatabase3.tblSettings
                             where p.idPath == pPathID && p.tagName == pTagName
                             select p).ToList();
                        if (localList.Count > 0)
                        {
                            localTblSetting = localList.First();
                        }
                        else
                        {
                            localTblSetting = null;
                        }
                    }
                }
                else
                {
                    localList =
                        (from p in folderDatabase3.tblSettings
                         where p.idPath == pPathID && p.tagName == pTagName
                         select p).ToList();
                    if (localList.Count > 0)
                    {
                        localTblSetting = localList.First();
                    }
                    else
                    {
                        localTblSetting = null;
                    }
                }
            }
            catch (Exception ex)
            {
                localTblSetting = null;
                throw new Exception("GetTblSetting: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                localList = null;
            }

            return localTblSetting;
        }
        /// <summary>
        /// Returns setting rows whose idSetting is above tblSettingMaxID, in id order. For example,
        /// with tblSettingMaxID 40 and stored ids 38 to 45, rows 41 to 45 are returned.
        /// </summary>
        public List<tblSetting> GetTblSettingsMaxID()
        {
            List<tblSetting> localList = new List<tblSetting>();
            try
            {
                if (!StorageHelper.IsBatchProcess)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        localList =
                            (from p in folderDatabase3.tblSettings
                             where p.idSetting > tblSettingMaxID
                             orderby p.idSetting
                             select p).ToList();
                    }
                }
                else
                {
                    localList =
                        (from p in folderDatabase3.tblSettings
                         where p.idSetting > tblSettingMaxID
                         orderby p.idSetting
                         select p).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetTblSettingsMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return localList;
        }
        /// <summary>
        /// Returns every setting attached to one path id, in id order. A path with no settings
        /// yields an empty list, not null.
        /// </summary>
        public List<tblSetting> GetTblSettings(long pPathID)
        {
            List<tblSetting> localList = new List<tblSetting>();
            try
            {
                if (!StorageHelper.IsBatchProcess)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        localList =
                            (from p in folderDatabase3.tblSettings
                             where p.idPath == pPathID
                             orderby p.idSetting
                             select p).ToList();
                    }
                }
                else
                {
                    localList =
                        (from p in folderDatabase3.tblSettings
                         where p.idPath == pPathID
                         orderby p.idSetting
                         select p).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetTblSettings: error " + ex.Message + " " + ex.InnerException);
            }

            return localList;
        }
        /// <summary>
        /// Returns the highest idPath, or 0 when the table is empty. For example, stored ids 1, 4
        /// and 9 give 9.
        /// </summary>
        public long GetTblPathMaxID()
        {
            long result = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        // Any() is checked first because Max over an empty table throws instead of
                        // returning 0. The check costs a second query.
                        result = folderDatabase3.tblPaths.Any() ? folderDatabase3.tblPaths.Max(q => q.idPath) : 0;
                    }
                }
                else
                {
                    result = folderDatabase3.tblPaths.Any() ? folderDatabase3.tblPaths.Max(q => q.idPath) : 0;
                }
            }
            catch (Exception ex)
            {
                result = 0;
                throw new Exception("GetTblPathMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }
        /// <summary>
        /// Returns the highest idSetting, or 0 for an empty table. It uses the same Any() guard and
        /// the same batch-flag choice of context as GetTblPathMaxID.
        /// </summary>
        public long GetTblSettingMaxID()
        {
            long result = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        result = folderDatabase3.tblSettings.Any() ? folderDatabase3.tblSettings.Max(q => q.idSetting) : 0;
                    }
                }
                else
                {
                    result = folderDatabase3.tblSettings.Any() ? folderDatabase3.tblSettings.Max(q => q.idSetting) : 0;
                }
            }
            catch (Exception ex)
            {
                result = 0;
                throw new Exception("GetTblSettingMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }
        #endregion Read write functions
        #endregion Folder database3
    }
}
