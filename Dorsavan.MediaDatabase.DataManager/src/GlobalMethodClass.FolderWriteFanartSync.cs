/*
 * Maintains the folder database (tblPath and tblSetting rows) and moves fanart data between
 * in-memory lists and the fanart store. The folder methods switch on the static
 * StorageHelper.IsBatchProcess flag. When it is false, each call opens its own context through
 * ConnectFolder into the shared folderDatabase3 field and disposes it on exit. When it is true,
 * they work on a folderDatabase3 the caller already opened, and some of them leave the save to
 * SaveChangesFolder. Fanart moves in stages: ExtractFanart fills the *Extracted lists, GetFanart
 * fills either the client lists or the *Sync lists, and SetFanart writes the extracted lists and
 * then empties every list. Errors are rethrown as a new Exception whose message holds the method
 * name, the inner message and the inner exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;
using System.Data;


namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass: IDisposable
    {
        #region Database Call Methods
        #region Clear Down/Purging
        /// <summary>
        /// Deletes every tblSetting row whose idPath matches no tblPath row, and either returns
        /// true or throws. The orphan query is materialised with ToList before the loop, so rows
        /// are removed from the set only after the query has been fully read, not while it is still
        /// being enumerated.
        /// </summary>
        public bool PurgeOrphanedFolderData()
        {
            bool lResult = true;
            try
            {
                // Only the non-batch branch opens and disposes its own context. The batch branch
                // below needs folderDatabase3 to be open already.
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        // Rows are marked for deletion and saved here. In batch mode they reach
                        // the database when SaveChangesFolder runs on the same open context.
                        foreach (tblSetting p in folderDatabase3.tblSettings.Where(p => !folderDatabase3.tblPaths.Any(s => s.idPath == p.idPath)).ToList())
                        {
                            folderDatabase3.tblSettings.Remove(p);
                        }
                        folderDatabase3.SaveChanges();
                    }
                }
                else
                {
                    // Same query, run on the caller's open context. Nothing is saved in this
                    // branch, so the removals stay pending until the caller saves.
                    foreach (tblSetting p in folderDatabase3.tblSettings.Where(p => !folderDatabase3.tblPaths.Any(s => s.idPath == p.idPath)).ToList())
                    {
                        folderDatabase3.tblSettings.Remove(p);
                    }
                }
            }
            catch (Exception ex)
            {
                lResult = false;
                // The lResult = false above is never returned, so the method returns true or
                // throws. Concatenating ex.InnerException uses its ToString, so the inner
                // exception's type and stack trace become part of the message, and a null inner
                // exception adds nothing.
                throw new Exception("PurgeOrphanedFolderData: error " + ex.Message + " " + ex.InnerException);
            }
            return lResult;
        }

        /// <summary>
        /// Deletes the tblPath row with the given id, if there is one, and saves in both modes. In
        /// batch mode that save also commits any other changes already pending on the shared
        /// context. An id with no match changes nothing and still returns true.
        /// </summary>
        public bool RemoveTblPath(long pPathID)
        {
            bool lResult = true;
            List<tblPath> lTblPathList = new List<tblPath>();
            tblPath lTblPath = new tblPath();
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        // Only the first matching row is removed, even if the query returns
                        // several.
                        lTblPathList = folderDatabase3.tblPaths.Where(p => p.idPath == pPathID).ToList();
                        if (lTblPathList.Count > 0)
                        {
                            lTblPath = lTblPathList.First();
                            folderDatabase3.tblPaths.Remove(lTblPath);
                            folderDatabase3.SaveChanges();
                        }
                    }
                }
                else
                {
                    lTblPathList = folderDatabase3.tblPaths.Where(p => p.idPath == pPathID).ToList();
                    if (lTblPathList.Count > 0)
                    {
                        lTblPath = lTblPathList.First();
                        folderDatabase3.tblPaths.Remove(lTblPath);
                        folderDatabase3.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("RemoveTblPath: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lTblPathList = null;
            }
            return lResult;
        }

        /// <summary>
        /// Deletes the first tblPath row whose strPath equals pPathName ignoring case, by comparing
        /// both sides upper-cased. For example, "C:\Music\" matches a stored "c:\music\" but not
        /// "c:\music" without the trailing separator, because only letter case is normalised.
        /// </summary>
        public bool RemoveTblPath(string pPathName)
        {
            bool lResult = true;
            List<tblPath> lTblPathList = new List<tblPath>();
            tblPath lTblPath = new tblPath();
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        // Removal is saved here. Unlike the id overload, the batch branch does
                        // not call SaveChanges, so in batch mode the change is written by a
                        // later SaveChangesFolder.
                        lTblPathList = folderDatabase3.tblPaths.Where(p => p.strPath.ToUpper() == pPathName.ToUpper()).ToList();
                        if (lTblPathList.Count > 0)
                        {
                            lTblPath = lTblPathList.First();
                            folderDatabase3.tblPaths.Remove(lTblPath);
                        }
                        // SaveChanges runs even when nothing matched, so any other changes pending
                        // on this new context are written too.
                        folderDatabase3.SaveChanges();
                    }
                }
                else
                {
                    // Batch branch removes the row without saving; the caller's later
                    // SaveChangesFolder commits it.
                    lTblPathList = folderDatabase3.tblPaths.Where(p => p.strPath.ToUpper() == pPathName.ToUpper()).ToList();
                    if (lTblPathList.Count > 0)
                    {
                        lTblPath = lTblPathList.First();
                        folderDatabase3.tblPaths.Remove(lTblPath);
                    }
                }
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("RemoveTblPath: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lTblPathList = null;
            }
            return lResult;
        }

        /// <summary>
        /// Deletes every tblSetting row for one idPath and saves in either mode. An id with no
        /// settings removes nothing but still saves whatever else is pending on the context.
        /// </summary>
        public bool RemoveTblSettings(long pPathID)
        {
            bool lResult = true;
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        // ToList materialises the matches first, so removing them does not modify
                        // the set while the query is still being read.
                        foreach (tblSetting lTblSetting in folderDatabase3.tblSettings.Where(p => p.idPath == pPathID).ToList())
                        {
                            folderDatabase3.tblSettings.Remove(lTblSetting);
                        }
                        folderDatabase3.SaveChanges();
                    }
                }
                else
                {
                    foreach (tblSetting lTblSetting in folderDatabase3.tblSettings.Where(p => p.idPath == pPathID).ToList())
                    {
                        folderDatabase3.tblSettings.Remove(lTblSetting);
                    }
                    folderDatabase3.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("RemoveTblSetting: error " + ex.Message + " " + ex.InnerException);
            }
            return lResult;
        }

        /// <summary>
        /// Deletes the settings of every path whose strPath matches pPathName ignoring case, found
        /// by joining tblSettings to tblPaths on idPath. The matches are held in the shared
        /// tblSettingList field, which the finally block sets to null whether or not the removal
        /// succeeded.
        /// </summary>
        public bool RemoveTblSettings(string pPathName)
        {
            bool lResult = true;
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        // The join keeps only settings whose idPath has a path row. Orphaned
                        // settings are never found by name and need PurgeOrphanedFolderData
                        // instead.
                        tblSettingList = (from p in folderDatabase3.tblSettings
                                          join s in folderDatabase3.tblPaths on p.idPath equals s.idPath
                                          where s.strPath.ToUpper() == pPathName.ToUpper()
                                          select p).ToList();
                        foreach (tblSetting lTblSetting in tblSettingList)
                        {
                            folderDatabase3.tblSettings.Remove(lTblSetting);
                        }
                        folderDatabase3.SaveChanges();
                    }
                }
                else
                {
                    tblSettingList = (from p in folderDatabase3.tblSettings
                                      join s in folderDatabase3.tblPaths on p.idPath equals s.idPath
                                      where s.strPath.ToUpper() == pPathName.ToUpper()
                                      select p).ToList();
                    // As in RemoveTblPath(string), the batch branch does not save, and the
                    // removals wait for SaveChangesFolder on the same context.
                    foreach (tblSetting lTblSetting in tblSettingList)
                    {
                        folderDatabase3.tblSettings.Remove(lTblSetting);
                    }
                }
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("RemoveTblSetting: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                // Runs on success and failure alike, so after any call to this method
                // tblSettingList reads as null.
                tblSettingList = null;
            }
            return lResult;
        }

        /// <summary>
        /// Commits pending folder changes and either returns true or throws. Outside batch mode it
        /// saves a newly opened context from ConnectFolder and disposes it.
        /// </summary>
        public bool SaveChangesFolder()
        {
            bool lResult = true;
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (folderDatabase3 = ConnectFolder())
                    {
                        folderDatabase3.SaveChanges();
                    }
                }
                else
                {
                    // In batch mode this is the save point for removals left pending by
                    // PurgeOrphanedFolderData, RemoveTblPath(string) and RemoveTblSettings(string)
                    // on the same open context.
                    folderDatabase3.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("SaveChangesFolder: error " + ex.Message + " " + ex.InnerException);
            }
            return lResult;
        }
        #endregion

        #region Folder Sync and Client Methods
        /// <summary>
        /// Adds every path in pList to tblPaths and saves in both modes. An empty list returns true
        /// without connecting. A null list makes pList.Count throw, and the catch rewraps that
        /// exception.
        /// </summary>
        public bool SetTblPaths(List<tblPath> pList)
        {
            bool lResult = true;
            try
            {
                if (pList.Count > 0)
                {
                    if (StorageHelper.IsBatchProcess == false)
                    {
                        using (folderDatabase3 = ConnectFolder())
                        {
                            foreach (tblPath lPath in pList)
                            {
                                folderDatabase3.tblPaths.Add(lPath);
                            }
                            folderDatabase3.SaveChanges();
                        }
                    }
                    else
                    {
                        foreach (tblPath lPath in pList)
                        {
                            folderDatabase3.tblPaths.Add(lPath);
                        }
                        folderDatabase3.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("SetTblPaths: error " + ex.Message + " " + ex.InnerException);
            }
            return lResult;
        }

        /// <summary>
        /// Adds every setting in pList to tblSettings and saves in both modes, with the same
        /// empty-list and null-list behaviour as SetTblPaths.
        /// </summary>
        public bool SetTblSetting(List<tblSetting> pList)
        {
            bool lResult = true;
            try
            {
                if (pList.Count > 0)
                {
                    if (StorageHelper.IsBatchProcess == false)
                    {
                        using (folderDatabase3 = ConnectFolder())
                        {
                            foreach (tblSetting lSetting in pList)
                            {
                                folderDatabase3.tblSettings.Add(lSetting);
                            }
                            folderDatabase3.SaveChanges();
                        }
                    }
                    else
                    {
                        foreach (tblSetting lSetting in pList)
                        {
                            folderDatabase3.tblSettings.Add(lSetting);
                        }
                        folderDatabase3.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("SetTblSetting: error " + ex.Message + " " + ex.InnerException);
            }
            return lResult;
        }
        #endregion

        #region Fanart Sync
        /// <summary>
        /// Removes image records whose file no longer exists, in four passes: album thumbs, artist
        /// thumbs, local music fanart and dummy music fanart. Each record's lExists is assigned in
        /// every branch before it is read, so a result never carries over from the previous image.
        /// </summary>
        public bool ClearDownFanartDB()
        {
            bool lResult = true;
            bool lExists = false;
            List<Image> imageList = new List<Image>();
            try
            {
                #region Album Fanart
                imageList = GetImages("MusicAlbum", "MusicAlbumThumbScraped");
                if (imageList != null && imageList.Count > 0)
                {
                    foreach (Image image in imageList)
                    {
                        try
                        {
                            var file = new FileInfo(image.FullPath);
                            if (!file.Exists)
                            {
                                lExists = false;
                            }
                            else
                            {
                                lExists = true;
                            }
                        }
                        catch
                        {
                            lExists = false;
                        }
                        if (!lExists)
                        {
                            RemoveImageID(image.Id, "MusicAlbum", "MusicAlbumThumbScraped", "Dummy");
                        }
                    }
                }
                #endregion

                #region Artist Fanart
                imageList = GetImages("MusicArtist", "MusicArtistThumbScraped");
                if (imageList != null && imageList.Count > 0)
                {
                    foreach (Image image in imageList)
                    {
                        try
                        {
                            var file = new FileInfo(image.FullPath);
                            if (!file.Exists)
                            {
                                lExists = false;
                            }
                            else
                            {
                                lExists = true;
                            }
                        }
                        catch
                        {
                            lExists = false;
                        }
                        if (!lExists)
                        {
                            RemoveImageID(image.Id, "MusicArtist", "MusicArtistThumbScraped", "Dummy");
                        }
                    }
                }
                #endregion

                #region Music Fanart
                // Local music fanart is fetched with a third argument, and the removal below
                // passes the same "Local" value so that it targets this group.
                imageList = GetImages("MusicFanart", "MusicFanartScraped", "Local");
                if (imageList != null && imageList.Count > 0)
                {
                    foreach (Image image in imageList)
                    {
                        try
                        {
                            var file = new FileInfo(image.FullPath);
                            if (!file.Exists)
                            {
                                lExists = false;
                            }
                            else
                            {
                                lExists = true;
                            }
                        }
                        catch
                        {
                            lExists = false;
                        }
                        if (!lExists)
                        {
                            RemoveImageID(image.Id, "MusicFanart", "MusicFanartScraped", "Local");
                        }
                    }
                    // The dummy pass sits inside the local block, so it runs only when the local
                    // list was non-empty. With no local music fanart, dummy records are not
                    // checked.
                    imageList = GetImages("MusicFanart", "MusicFanartScraped", "Dummy");
                    if (imageList != null && imageList.Count > 0)
                    {
                        foreach (Image image in imageList)
                        {
                            try
                            {
                                // For dummy records the existence check uses image.Id as the file
                                // path instead of FullPath.
                                var file = new FileInfo(image.Id);
                                if (!file.Exists)
                                {
                                    lExists = false;
                                }
                                else
                                {
                                    lExists = true;
                                }
                            }
                            catch
                            {
                                lExists = false;
                            }
                            if (!lExists)
                            {
                                RemoveImageID(image.Id, "MusicFanart", "MusicFanartScraped", "Dummy");
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("ClearDownFanartDB: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                pathList = null;
            }
            return lResult;
        }

        #region Operational Methods
        /// <summary>
        /// Replaces the *Extracted lists with fresh lists, then fills images, movie collections,
        /// record labels and record label albums from the Extract* calls, passing pIsClient to
        /// each. These are the lists SetFanart later writes.
        /// </summary>
        public bool ExtractFanart(bool pIsClient)
        {
            bool lResult = true;
            imageListExtracted = new List<Image>();
            movieCollectionListExtracted = new List<MovieCollection>();
            paramListExtracted = new List<Param>();
            recordLabelListExtracted = new List<RecordLabel>();
            recordLabelAlbumListExtracted = new List<RecordLabelAlbum>();
            try
            {
                // The calls run in sequence, so if one throws, the lists filled before it keep
                // their new contents and the rest stay empty.
                imageListExtracted = ExtractImages(pIsClient);
                movieCollectionListExtracted = ExtractMovieCollectionList(pIsClient);
                recordLabelListExtracted = ExtractRecordLabels(pIsClient);
                recordLabelAlbumListExtracted = ExtractRecordLabelAlbums(pIsClient);
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("ExtractFanart: error " + ex.Message + " " + ex.InnerException);
            }
            return lResult;
        }

        /// <summary>
        /// Reads images, movie collections, record labels and record label albums from the fanart
        /// store into the client lists when pIsClient is true, or into the *Sync lists when it is
        /// false. The target set is emptied before connecting, so after a failed read those fields
        /// hold empty lists rather than older data.
        /// </summary>
        public bool GetFanart(bool pIsClient)
        {
            bool lResult = true;
            List<Image> lImageList = new List<Image>();
            List<MovieCollection> lMovieCollectionList = new List<MovieCollection>();
            List<Param> lParamList = new List<Param>();
            List<RecordLabel> lRecordLabelList = new List<RecordLabel>();
            List<RecordLabelAlbum> lRecordLabelAlbumList = new List<RecordLabelAlbum>();
            if (pIsClient)
            {
                imageList = new List<Image>();
                movieCollectionList = new List<MovieCollection>();
                paramList = new List<Param>();
                recordLabelList = new List<RecordLabel>();
                recordLabelAlbumList = new List<RecordLabelAlbum>();
            }
            else
            {
                imageListSync = new List<Image>();
                movieCollectionListSync = new List<MovieCollection>();
                paramListSync = new List<Param>();
                recordLabelListSync = new List<RecordLabel>();
                recordLabelAlbumListSync = new List<RecordLabelAlbum>();
            }
            try
            {
                // ConnectFanart and the batch flag are set together and both undone in finally, so
                // an exception cannot leave the flag set. The flag goes back to false rather than
                // to its earlier value, so a caller already in batch mode leaves it.
                PropFanartHandler = this.ConnectFanart();
                StorageHelper.IsBatchProcess = true;
                lImageList = GetImages();
                lMovieCollectionList = GetMovieCollectionList();
                lRecordLabelList = GetRecordLabels();
                lRecordLabelAlbumList = GetRecordLabelAlbums();

                // Assignment happens only after all four reads succeed, so the target set is
                // either fully replaced or left empty.
                if (pIsClient)
                {
                    imageList = lImageList;
                    movieCollectionList = lMovieCollectionList;
                    recordLabelList = lRecordLabelList;
                    recordLabelAlbumList = lRecordLabelAlbumList;
                }
                else
                {
                    imageListSync = lImageList;
                    movieCollectionListSync = lMovieCollectionList;
                    recordLabelListSync = lRecordLabelList;
                    recordLabelAlbumListSync = lRecordLabelAlbumList;
                }
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("GetFanart: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                PropFanartHandler = this.DisconnectFanart();
                StorageHelper.IsBatchProcess = false;
            }
            return lResult;
        }

        /// <summary>
        /// Zeroes the max-id fields, then reads the image, movie collection, record label and
        /// record label album maxima under the same connect, batch and disconnect pattern as
        /// GetFanart. If a read throws, the fields read before it keep their values and the others
        /// stay 0.
        /// </summary>
        public bool GetFanartMaxID()
        {
            bool lResult = true;
            imageMaxID = 0;
            movieCollectionMaxID = 0;
            paramMaxID = 0;
            recordLabelMaxID = 0;
            recordLabelAlbumMaxID = 0;
            try
            {
                PropFanartHandler = this.ConnectFanart();
                StorageHelper.IsBatchProcess = true;
                imageMaxID = GetImageMaxID();
                movieCollectionMaxID = GetMovieCollectionListMaxID();
                recordLabelMaxID = GetRecordLabelMaxID();
                recordLabelAlbumMaxID = GetRecordLabelAlbumMaxID();
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("GetFanart: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                PropFanartHandler = this.DisconnectFanart();
                StorageHelper.IsBatchProcess = false;
            }
            return lResult;
        }

        /// <summary>
        /// Writes the extracted lists to the fanart store in a fixed order: images followed by
        /// SaveChangesFanart, then movie collections, record labels and record label albums. Each
        /// step runs only if the previous one returned true, so the first false stops the chain and
        /// is returned; for example, a false from SetImages skips SaveChangesFanart too.
        /// </summary>
        public bool SetFanart()
        {
            bool lResult = true;
            try
            {
                PropFanartHandler = this.ConnectFanart();
                StorageHelper.IsBatchProcess = true;
                lResult = SetImages(imageListExtracted) && SaveChangesFanart();
                if (lResult)
                {
                    lResult = SetMovieCollections(movieCollectionListExtracted);
                    if (lResult)
                    {
                        lResult = SetRecordLabels(recordLabelListExtracted);
                        if (lResult)
                        {
                            lResult = SetRecordLabelAlbums(recordLabelAlbumListExtracted);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("SetFanart: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                // The finally block empties the client, extracted and sync lists whatever the
                // outcome, so ExtractFanart must run again before another SetFanart has anything
                // to write.
                imageList = new List<Image>();
                movieCollectionList = new List<MovieCollection>();
                recordLabelList = new List<RecordLabel>();
                recordLabelAlbumList = new List<RecordLabelAlbum>();

                imageListExtracted = new List<Image>();
                movieCollectionListExtracted = new List<MovieCollection>();
                recordLabelListExtracted = new List<RecordLabel>();
                recordLabelAlbumListExtracted = new List<RecordLabelAlbum>();
                
                imageListSync = new List<Image>();
                movieCollectionListSync = new List<MovieCollection>();
                recordLabelListSync = new List<RecordLabel>();
                recordLabelAlbumListSync = new List<RecordLabelAlbum>();

                // Disconnects and clears the batch flag last, after the lists are reset, as in
                // GetFanart.
                PropFanartHandler = this.DisconnectFanart();
                StorageHelper.IsBatchProcess = false;
            }
            return lResult;
        }
        #endregion
        #endregion

        #region Folder Methods
        /// <summary>
        /// Fills tblPathListExtracted and tblSettingListExtracted from ExtractTblPaths and
        /// ExtractTblSettings, passing pIsClient to both. Both lists are reset first, so if the
        /// settings call throws, the paths list already holds its new value while the settings list
        /// stays empty.
        /// </summary>
        public bool ExtractFolder(bool pIsClient)
        {
            bool lResult = true;
            tblPathListExtracted = new List<tblPath>();
            tblSettingListExtracted = new List<tblSetting>();
            try
            {
                tblPathListExtracted = ExtractTblPaths(pIsClient);
                tblSettingListExtracted = ExtractTblSettings(pIsClient);
            }
            catch (Exception ex)
            {
                lResult = false;
                throw new Exception("ExtractFolder: error " + ex.Message + " " + ex.InnerException);
            }
            return lResult;
        }
        #endregion
        #endregion
    }
}
