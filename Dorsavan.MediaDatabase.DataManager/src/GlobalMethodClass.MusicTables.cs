/*
 * Reads, extends and prunes the music tables through a database context held in the shared
 * musicDatabaseV13 field. Each public method branches on StorageHelper.IsBatchProcess. In batch
 * mode it uses the context already stored in the field; otherwise it assigns a new context from
 * ConnectMusic to that field and disposes it when the using block ends. The scalar Get*MaxID
 * methods return a table's highest key, or 0 when the table is empty; the list Get*MaxID methods
 * return rows whose key lies above a per-table threshold field; and the Set* methods insert lists
 * of new rows. Each public method rethrows any failure as a plain Exception whose message starts
 * with a method name.
 */
using Dorsavan.MediaDatabase.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Returns the artists whose idArtist is strictly greater than the artistMaxID field, as
        /// that field stands at call time, sorted by idArtist ascending. For example, with
        /// artistMaxID 40 and stored ids 38, 41 and 45, the result is the rows 41 and 45. When no
        /// row qualifies, the result is an empty list, not null.
        /// </summary>
        public List<artist> GetArtistsMaxID()
        {
            List<artist> result = new List<artist>();

            try
            {
                // In batch mode the query runs on whatever context the field already holds, and
                // nothing here opens or disposes it. The caller must therefore have put a usable
                // context in the field before this call.
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.artists.
                    Where(p => p.idArtist > artistMaxID).
                    OrderBy(o => o.idArtist).ToList();
                }
                else
                {
                    // The new context is stored in the shared field, not in a local, so after the
                    // using block ends the field still refers to the disposed context. ToList runs
                    // the query before disposal, so the returned list is already fully loaded.
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.artists.
                        Where(p => p.idArtist > artistMaxID).
                        OrderBy(o => o.idArtist).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                result = null;
                // The original exception is not attached as InnerException; only its message and
                // the text of its own inner exception are folded into the new message. Callers
                // therefore receive a plain Exception, whatever type was thrown.
                throw new Exception("GetArtistsMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns artistinfo rows whose idArtistInfo is above the artistInfoMaxID field, in
        /// ascending key order, with the same batch and connection handling as GetArtistsMaxID.
        /// </summary>
        public List<artistinfo> GetArtistInfosMaxID()
        {
            List<artistinfo> result = new List<artistinfo>();

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.artistinfos.
                    Where(p => p.idArtistInfo > artistInfoMaxID).
                    OrderBy(o => o.idArtistInfo).ToList();
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.artistinfos.
                        Where(p => p.idArtistInfo > artistInfoMaxID).
                        OrderBy(o => o.idArtistInfo).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                result = null;
                throw new Exception("GetArtistInfosMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns composers whose idComposer exceeds the composerMaxID field, sorted ascending.
        /// For example, a threshold of 0 returns every composer row.
        /// </summary>
        public List<composer> GetComposersMaxID()
        {
            List<composer> result = new List<composer>();

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.composers.
                    Where(p => p.idComposer > composerMaxID).
                    OrderBy(o => o.idComposer).ToList();
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.composers.
                        Where(p => p.idComposer > composerMaxID).
                        OrderBy(o => o.idComposer).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                result = null;
                throw new Exception("GetComposersMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns genremusic rows whose idGenre is above the genremusicMaxID field, ordered by
        /// idGenre. An empty table, or a threshold at or above the largest key, yields an empty
        /// list.
        /// </summary>
        public List<genremusic> GetGenreMusicsMaxID()
        {
            List<genremusic> result = new List<genremusic>();

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.genremusics.
                    Where(p => p.idGenre > genremusicMaxID).
                    OrderBy(o => o.idGenre).ToList();
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.genremusics.
                        Where(p => p.idGenre > genremusicMaxID).
                        OrderBy(o => o.idGenre).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                result = null;
                throw new Exception("GetGenresMusicMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns lastfmuser rows whose idLastFMUser is above the lastFMUserMaxID field, in
        /// ascending key order.
        /// </summary>
        public List<lastfmuser> GetLastFMUsersMaxID()
        {
            List<lastfmuser> result = new List<lastfmuser>();

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.lastfmusers.
                    Where(p => p.idLastFMUser > lastFMUserMaxID).
                    OrderBy(o => o.idLastFMUser).ToList();
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.lastfmusers.
                        Where(p => p.idLastFMUser > lastFMUserMaxID).
                        OrderBy(o => o.idLastFMUser).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                result = null;
                throw new Exception("GetLastFMUsersMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns tracks whose idTrack exceeds the trackMaxID field, ordered by idTrack. The whole
        /// matching set is loaded into memory at once.
        /// </summary>
        public List<track> GetTracksMaxID()
        {
            List<track> result = new List<track>();

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.tracks.
                    Where(p => p.idTrack > trackMaxID).
                    OrderBy(o => o.idTrack).ToList();
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.tracks.
                        Where(p => p.idTrack > trackMaxID).
                        OrderBy(o => o.idTrack).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                result = null;
                throw new Exception("GetTracksMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns the largest idAlbumArtist in the albumartists table, or 0 when the table has no
        /// rows.
        /// </summary>
        public long GetAlbumArtistMaxID()
        {
            long result = 0;

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    // The Any check comes first because Max over an empty table has no value and
                    // would fail. With ids 3, 7 and 12 the result is 12; with no rows it is 0.
                    // This costs two queries against the same table.
                    result = musicDatabaseV13.albumartists.Any() ?
                        musicDatabaseV13.albumartists.Max(q => q.idAlbumArtist) : 0;
                }
                else
                {
                    // This is the same two-query lookup as above, run on a context that lives only
                    // for this call.
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.albumartists.Any() ?
                            musicDatabaseV13.albumartists.Max(q => q.idAlbumArtist) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // The reset to 0 never reaches the caller, because the next statement throws.
                result = 0;
                throw new Exception("GetAlbumArtistMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns the largest idAlbumInfo in albuminfos, or 0 for an empty table. The Any guard
        /// works the same way as in GetAlbumArtistMaxID.
        /// </summary>
        public long GetAlbumInfoMaxID()
        {
            long result = 0;

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.albuminfos.Any() ?
                        musicDatabaseV13.albuminfos.Max(q => q.idAlbumInfo) : 0;
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.albuminfos.Any() ?
                            musicDatabaseV13.albuminfos.Max(q => q.idAlbumInfo) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                result = 0;
                throw new Exception("GetAlbumInfoMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns the highest idArtist, or 0 when artists is empty. A caller can use this value as
        /// the threshold that GetArtistsMaxID compares against.
        /// </summary>
        public long GetArtistMaxID()
        {
            long result = 0;

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.artists.Any() ?
                        musicDatabaseV13.artists.Max(q => q.idArtist) : 0;
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.artists.Any() ?
                            musicDatabaseV13.artists.Max(q => q.idArtist) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                result = 0;
                throw new Exception("GetArtistMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns the highest idArtistInfo in artistinfos, falling back to 0 when no row exists.
        /// </summary>
        public long GetArtistInfoMaxID()
        {
            long result = 0;

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.artistinfos.Any() ?
                        musicDatabaseV13.artistinfos.Max(q => q.idArtistInfo) : 0;
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.artistinfos.Any() ?
                            musicDatabaseV13.artistinfos.Max(q => q.idArtistInfo) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                result = 0;
                throw new Exception("GetArtistInfoMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns the highest idComposer, or 0 when composers has no rows.
        /// </summary>
        public long GetComposerMaxID()
        {
            long result = 0;

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.composers.Any() ?
                        musicDatabaseV13.composers.Max(q => q.idComposer) : 0;
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.composers.Any() ?
                            musicDatabaseV13.composers.Max(q => q.idComposer) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                result = 0;
                throw new Exception("GetComposerMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns the highest idGenre in genremusics, or 0 for an empty table.
        /// </summary>
        public long GetGenreMusicMaxID()
        {
            long result = 0;

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.genremusics.Any() ?
                        musicDatabaseV13.genremusics.Max(q => q.idGenre) : 0;
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.genremusics.Any() ?
                            musicDatabaseV13.genremusics.Max(q => q.idGenre) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                result = 0;
                throw new Exception("GetGenreMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns the highest idLastFMUser in lastfmusers, or 0 when it is empty.
        /// </summary>
        public long GetLastFMUserMaxID()
        {
            long result = 0;

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.lastfmusers.Any() ?
                        musicDatabaseV13.lastfmusers.Max(q => q.idLastFMUser) : 0;
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.lastfmusers.Any() ?
                            musicDatabaseV13.lastfmusers.Max(q => q.idLastFMUser) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                result = 0;
                throw new Exception("GetLastFMUserMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Returns the highest idTrack, or 0 when tracks has no rows. The value is read in a
        /// separate query from any list load, so rows inserted between the two calls can make them
        /// disagree.
        /// </summary>
        public long GetTrackMaxID()
        {
            long result = 0;

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    result = musicDatabaseV13.tracks.Any() ?
                        musicDatabaseV13.tracks.Max(q => q.idTrack) : 0;
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        result = musicDatabaseV13.tracks.Any() ?
                            musicDatabaseV13.tracks.Max(q => q.idTrack) : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                result = 0;
                throw new Exception("GetTrackMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Removes every track whose strPath no longer points to an existing file, walking the
        /// whole table in idTrack order. A path whose drive, share or directory cannot be reached or
        /// read is kept, because its file may still exist.
        /// </summary>
        public bool PurgeOrphanedMusicData()
        {
            // The method returns true on every normal exit; any failure leaves through the rethrow
            // below instead of returning false.
            bool result = true;
            List<track> tracks = new List<track>();

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    // The whole table is first copied into a list, so the loop iterates that list
                    // rather than the DbSet. This is what allows Remove to be called inside the
                    // loop without changing the sequence being enumerated.
                    tracks = musicDatabaseV13.tracks.
                    Select(p => p).OrderBy(o => o.idTrack).ToList();
                    FileInfo finfo;

                    foreach (track item in tracks)
                    {
                        // The FileInfo constructor throws for a null or empty strPath, or for one
                        // with invalid characters. A single bad row therefore aborts the whole
                        // purge through the catch below.
                        finfo = new FileInfo(item.strPath);

                        // FileInfo.Exists returns false both for a missing file and for one that
                        // cannot be reached, so it cannot tell the two apart. Only when it says
                        // false does IsTrackFileMissing run, to separate a truly absent file from
                        // an unreachable one.
                        if (finfo.Exists == false && IsTrackFileMissing(finfo.FullName))
                        {
                            // In batch mode the removal is only tracked by the shared context,
                            // because this branch never calls SaveChanges. The rows leave the
                            // database only when a later call such as SaveChangesMusic saves that
                            // context.
                            musicDatabaseV13.tracks.Remove(item);
                        }
                    }
                }
                else
                {
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        tracks = musicDatabaseV13.tracks.
                        Select(p => p).OrderBy(o => o.idTrack).ToList();
                        FileInfo finfo;

                        foreach (track item in tracks)
                        {
                            finfo = new FileInfo(item.strPath);

                            if (finfo.Exists == false && IsTrackFileMissing(finfo.FullName))
                            {
                                musicDatabaseV13.tracks.Remove(item);
                            }
                        }

                        // All removals are written in one save at the end. If an exception is
                        // thrown earlier in the loop, nothing is saved, because the context is
                        // disposed without SaveChanges.
                        musicDatabaseV13.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("PurgeOrphanedMusicData: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                tracks = null;
            }

            return result;
        }

        /// <summary>
        /// Decides whether a path is certainly gone by asking the file system for its attributes.
        /// Each failure type maps to missing (true) or possibly present (false). Exceptions not
        /// caught here, such as ArgumentException for a malformed path, propagate to the caller.
        /// </summary>
        private static bool IsTrackFileMissing(string path)
        {
            try
            {
                // Getting the attributes succeeds for any existing entry, including a directory,
                // so such a path counts as present.
                File.GetAttributes(path);
                return false;
            }
            catch (FileNotFoundException)
            {
                // The parent directory is readable but the file is not in it, so the file is
                // certainly gone.
                return true;
            }
            catch (DirectoryNotFoundException)
            {
                // A missing directory counts as a missing file only when the path's root still
                // exists. For example, for D:\Music\a.mp3 the root is D:\. If D:\ is present the
                // track is treated as gone, but if the drive is absent the track is kept.
                return Directory.Exists(Path.GetPathRoot(path));
            }
            catch (UnauthorizedAccessException)
            {
                // Access is denied, so the file's existence cannot be decided and the track is
                // kept.
                return false;
            }
            catch (IOException)
            {
                // Other I/O failures also keep the track. This includes PathTooLongException,
                // which derives from IOException.
                return false;
            }
        }

        /// <summary>
        /// In batch mode this writes every change pending on the shared context, such as the track
        /// removals from PurgeOrphanedMusicData. On a normal exit the method returns true; a failed
        /// save surfaces as the rethrown exception.
        /// </summary>
        public bool SaveChangesMusic()
        {
            bool result = true;

            try
            {
                if (StorageHelper.IsBatchProcess)
                {
                    musicDatabaseV13.SaveChanges();
                }
                else
                {
                    // This branch saves a context created inside the same using block.
                    using (musicDatabaseV13 = ConnectMusic())
                    {
                        musicDatabaseV13.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SaveChangesMusic: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Inserts every album artist in pList, then saves once, so all the rows are sent in a
        /// single SaveChanges. A null list fails on Count and is rethrown like any other error.
        /// </summary>
        public bool SetAlbumArtists(List<albumartist> pList)
        {
            bool result = true;

            try
            {
                // An empty list touches no context at all: no connection is opened and the method
                // returns true.
                if (pList.Count > 0)
                {
                    if (StorageHelper.IsBatchProcess)
                    {
                        foreach (albumartist item in pList)
                        {
                            musicDatabaseV13.albumartists.Add(item);
                        }

                        // Unlike the batch branch of PurgeOrphanedMusicData, the batch path saves
                        // immediately, so the inserts do not wait for SaveChangesMusic.
                        musicDatabaseV13.SaveChanges();
                    }
                    else
                    {
                        using (musicDatabaseV13 = ConnectMusic())
                        {
                            foreach (albumartist item in pList)
                            {
                                musicDatabaseV13.albumartists.Add(item);
                            }

                            musicDatabaseV13.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // If the save fails, the added entities remain tracked by the batch context; in
                // non-batch mode they are dropped along with the disposed context.
                result = false;
                throw new Exception("SetAlbumArtists: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Adds each albuminfo in pList and saves them together; an empty list returns true without
        /// connecting.
        /// </summary>
        public bool SetAlbumInfos(List<albuminfo> pList)
        {
            bool result = true;

            try
            {
                if (pList.Count > 0)
                {
                    if (StorageHelper.IsBatchProcess)
                    {
                        foreach (albuminfo item in pList)
                        {
                            musicDatabaseV13.albuminfos.Add(item);
                        }

                        musicDatabaseV13.SaveChanges();
                    }
                    else
                    {
                        using (musicDatabaseV13 = ConnectMusic())
                        {
                            foreach (albuminfo item in pList)
                            {
                                musicDatabaseV13.albuminfos.Add(item);
                            }

                            musicDatabaseV13.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SetAlbumInfos: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Inserts the given artists with one save. Rows added here with keys above artistMaxID are
        /// the ones a later GetArtistsMaxID call returns.
        /// </summary>
        public bool SetArtists(List<artist> pList)
        {
            bool result = true;

            try
            {
                if (pList.Count > 0)
                {
                    if (StorageHelper.IsBatchProcess)
                    {
                        foreach (artist item in pList)
                        {
                            musicDatabaseV13.artists.Add(item);
                        }

                        musicDatabaseV13.SaveChanges();
                    }
                    else
                    {
                        using (musicDatabaseV13 = ConnectMusic())
                        {
                            foreach (artist item in pList)
                            {
                                musicDatabaseV13.artists.Add(item);
                            }

                            musicDatabaseV13.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SetArtists: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Adds each artistinfo in pList to the context and saves once. Errors from the save are
        /// wrapped with this method's name.
        /// </summary>
        public bool SetArtistInfos(List<artistinfo> pList)
        {
            bool result = true;

            try
            {
                if (pList.Count > 0)
                {
                    if (StorageHelper.IsBatchProcess)
                    {
                        foreach (artistinfo item in pList)
                        {
                            musicDatabaseV13.artistinfos.Add(item);
                        }

                        musicDatabaseV13.SaveChanges();
                    }
                    else
                    {
                        using (musicDatabaseV13 = ConnectMusic())
                        {
                            foreach (artistinfo item in pList)
                            {
                                musicDatabaseV13.artistinfos.Add(item);
                            }

                            musicDatabaseV13.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SetArtistInfos: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Inserts the composers in pList with a single save; an empty list is a no-op that returns
        /// true.
        /// </summary>
        public bool SetComposers(List<composer> pList)
        {
            bool result = true;

            try
            {
                if (pList.Count > 0)
                {
                    if (StorageHelper.IsBatchProcess)
                    {
                        foreach (composer item in pList)
                        {
                            musicDatabaseV13.composers.Add(item);
                        }

                        musicDatabaseV13.SaveChanges();
                    }
                    else
                    {
                        using (musicDatabaseV13 = ConnectMusic())
                        {
                            foreach (composer item in pList)
                            {
                                musicDatabaseV13.composers.Add(item);
                            }

                            musicDatabaseV13.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SetComposers: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Adds each genremusic row in pList and saves them together. Its error message starts with
        /// SetGenres.
        /// </summary>
        public bool SetGenres(List<genremusic> pList)
        {
            bool result = true;

            try
            {
                if (pList.Count > 0)
                {
                    if (StorageHelper.IsBatchProcess)
                    {
                        foreach (genremusic item in pList)
                        {
                            musicDatabaseV13.genremusics.Add(item);
                        }

                        musicDatabaseV13.SaveChanges();
                    }
                    else
                    {
                        using (musicDatabaseV13 = ConnectMusic())
                        {
                            foreach (genremusic item in pList)
                            {
                                musicDatabaseV13.genremusics.Add(item);
                            }

                            musicDatabaseV13.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SetGenres: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Inserts the lastfmuser rows in pList with one save. An empty list returns true without
        /// opening a context.
        /// </summary>
        public bool SetLastFMUsers(List<lastfmuser> pList)
        {
            bool result = true;

            try
            {
                if (pList.Count > 0)
                {
                    if (StorageHelper.IsBatchProcess)
                    {
                        foreach (lastfmuser item in pList)
                        {
                            musicDatabaseV13.lastfmusers.Add(item);
                        }

                        musicDatabaseV13.SaveChanges();
                    }
                    else
                    {
                        using (musicDatabaseV13 = ConnectMusic())
                        {
                            foreach (lastfmuser item in pList)
                            {
                                musicDatabaseV13.lastfmusers.Add(item);
                            }

                            musicDatabaseV13.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SetLastFMUsers: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }
    }
}
