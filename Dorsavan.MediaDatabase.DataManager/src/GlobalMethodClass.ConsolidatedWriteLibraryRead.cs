using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

using Dorsavan.MediaDatabase.Storage;


namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Returns all timeshift rows ordered by file name, or an empty list when there are none.
        /// </summary>
        public List<timeshift> GetTimeshift()
        {
            List<timeshift> nlTimeshiftList = new List<timeshift>();

            try
            {
                // The using block assigns the shared field, so after this method the field still
                // refers to a disposed context.
                using (mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    // 900 seconds, which gives each command up to 15 minutes.
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;

                    nlTimeshiftList = mpConsolidatedSchedule.timeshifts.Select(p => p).OrderBy(o => o.fileName).ToList();

                }
            }
            catch (Exception ex)
            {
                nlTimeshiftList = new List<timeshift>();
                // The rethrow keeps only the message text and the inner exception's ToString. The
                // original exception is not attached, so its type and stack trace are lost to
                // callers.
                throw new Exception("GetTimeshift: error " + ex.Message + " " + ex.InnerException);
            }

            return nlTimeshiftList;
        }


#if TVSERVER_DATABASE
        // Left out of the build with the TV-server database code (the GlobalMethodClass.Tv*.cs
        // files), which declares the schedule lookups and ScheduleType members
        // used here.
        /// <summary>
        /// Same purge as PurgeConsolidatedScheduleData, but it always checks the local store,
        /// whatever the data source type.
        /// </summary>
        public bool PurgeConsolidatedScheduleDataSQL()
        {

            bool pSuccess = true;
            schedule mpSchedule = new schedule();

            try
            {
                using (mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;

                    List<consolidatedSchedule> nlconsolidatedScheduleList = new List<consolidatedSchedule>();

                    foreach (consolidatedSchedule nCSchedule in mpConsolidatedSchedule.consolidatedSchedules.Select(p => p).ToList())
                    {
                        mpSchedule = GetScheduleByIDSQL(Convert.ToInt32(nCSchedule.idSchedule));
                        if (mpSchedule == null)
                        {
                            mpConsolidatedSchedule.consolidatedSchedules.Remove(nCSchedule);
                        }
                    }

                    mpConsolidatedSchedule.SaveChanges();


                }
            }
            catch (Exception ex)
            {
                pSuccess = false;
                throw new Exception("PurgeConsolidatedScheduleData: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {

            }
            return pSuccess;
        }
#endif





#if TVSERVER_DATABASE
        // Left out of the build with the TV-server database code (the GlobalMethodClass.Tv*.cs
        // files), which declares the schedule lookups and ScheduleType members
        // used here.
        /// <summary>
        /// Deletes consolidated entries whose schedule no longer exists in the active back end.
        /// StorageHelper.DataSourceType decides whether SQL Server or the local store is checked.
        /// </summary>
        public bool PurgeConsolidatedScheduleData()
        {

            bool pSuccess = true;
            Schedule mpScheduleSQLServer = new Schedule();
            schedule mpSchedule = new schedule();
            try
            {
                using (mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;

                    List<consolidatedSchedule> nlconsolidatedScheduleList = new List<consolidatedSchedule>();

                    // The entries are materialized with ToList first, so Remove inside the loop
                    // does not alter the sequence being enumerated.
                    foreach (consolidatedSchedule nCSchedule in mpConsolidatedSchedule.consolidatedSchedules.Select(p => p).ToList())
                    {
                        if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer)
                        {
                            // Convert.ToInt32 throws OverflowException for an idSchedule above
                            // int.MaxValue, and that aborts the whole purge.
                            mpScheduleSQLServer = GetScheduleByIDSQLServer(Convert.ToInt32(nCSchedule.idSchedule));
                            if (mpScheduleSQLServer == null)
                            {
                                mpConsolidatedSchedule.consolidatedSchedules.Remove(nCSchedule);
                            }
                        }
                        else
                        {
                            mpSchedule = GetScheduleByIDSQL(Convert.ToInt32(nCSchedule.idSchedule));
                            if (mpSchedule == null)
                            {
                                mpConsolidatedSchedule.consolidatedSchedules.Remove(nCSchedule);
                            }
                        }


                    }

                    // Every removal is saved in one batch, so a failure leaves all rows in place.
                    mpConsolidatedSchedule.SaveChanges();


                }

            }
            catch (Exception ex)
            {
                pSuccess = false;
                throw new Exception("PurgeConsolidatedScheduleData: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {

            }
            return pSuccess;
        }
#endif



        /// <summary>
        /// Deletes only the first entry with this schedule id. A missing id is not an error.
        /// </summary>
        public void RemoveConsolidatedSchedule(long pIdSchedule)
        {

            consolidatedSchedule mpConsolidatedScheduleRow = new consolidatedSchedule();
            List<consolidatedSchedule> nlconsolidatedScheduleList = new List<consolidatedSchedule>();

            try
            {
                using (mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;

                    nlconsolidatedScheduleList = mpConsolidatedSchedule.consolidatedSchedules.Where(p => p.idSchedule == pIdSchedule).ToList();

                    if (nlconsolidatedScheduleList.Count > 0)
                    {
                        mpConsolidatedScheduleRow = nlconsolidatedScheduleList.First();
                        mpConsolidatedSchedule.consolidatedSchedules.Remove(mpConsolidatedScheduleRow);
                        mpConsolidatedSchedule.SaveChanges();
                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception("RemoveConsolidatedSchedule: error " + ex.Message + " " + ex.InnerException);
            }

        }



        /// <summary>
        /// Returns the removed row, or a blank favoriteChannel when no channel has that name.
        /// </summary>
        public favoriteChannel RemoveFavoriteChannel(favoriteChannel pFavoriteChannel)
        {



            favoriteChannel mpSavedFavoriteChannel = new favoriteChannel();
            List<favoriteChannel> nlFavoriteChannelList = new List<favoriteChannel>();

            try
            {
                using (mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;


                    nlFavoriteChannelList = mpConsolidatedSchedule.favoriteChannels.Where(p => p.channelName == pFavoriteChannel.channelName).ToList();

                    if (nlFavoriteChannelList.Count > 0)
                    {
                        mpSavedFavoriteChannel = nlFavoriteChannelList.First();


                        mpConsolidatedSchedule.favoriteChannels.Remove(mpSavedFavoriteChannel);

                        mpConsolidatedSchedule.SaveChanges();
                    }
                }

            }
            catch (Exception ex)
            {
                mpSavedFavoriteChannel = null;
                throw new Exception("RemoveFavoriteChannel: error " + ex.Message + " " + ex.InnerException);
            }

            return mpSavedFavoriteChannel;

        }

        /// <summary>
        /// Removes only the first row with this exact file name. Any further duplicates remain.
        /// </summary>
        public void RemoveTimeshift(string pFilename)
        {

            timeshift mpTimeshift = new timeshift();
            List<timeshift> nlTimeshiftList = new List<timeshift>();

            try
            {
                using (mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;



                    nlTimeshiftList = mpConsolidatedSchedule.timeshifts.Where(p => p.fileName == pFilename).ToList();

                    if (nlTimeshiftList.Count > 0)
                    {
                        mpTimeshift = nlTimeshiftList.First();
                        mpConsolidatedSchedule.timeshifts.Remove(mpTimeshift);
                        mpConsolidatedSchedule.SaveChanges();
                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception("RemoveTimeshift: error " + ex.Message + " " + ex.InnerException);
            }

        }

        /// <summary>
        /// Deletes each timeshift matched by idTimeshift. Ids that are not found are skipped.
        /// </summary>
        public bool RemoveTimeshift(List<timeshift> pTimeshiftList)
        {

            bool pSuccess = true;
            List<timeshift> nlTimeshiftList = null;
            timeshift mpTimeshift = null;
            try
            {
                using (mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;

                    foreach (timeshift nTimeshift in pTimeshiftList)
                    {
                        nlTimeshiftList = new List<timeshift>();
                        mpTimeshift = new timeshift();
                        nlTimeshiftList = mpConsolidatedSchedule.timeshifts.Where(p => p.idTimeshift == nTimeshift.idTimeshift).ToList();

                        if (nlTimeshiftList.Count > 0)
                        {
                            mpTimeshift = nlTimeshiftList.First();
                            mpConsolidatedSchedule.timeshifts.Remove(mpTimeshift);
                            // Saving per item means deletions done before a failing item stay
                            // committed even though the call throws.
                            mpConsolidatedSchedule.SaveChanges();
                        }



                    }

                }

            }
            catch (Exception ex)
            {
                pSuccess = false;
                throw new Exception("RemoveTimeshift: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                nlTimeshiftList = null;
                mpTimeshift = null;
            }

            return pSuccess;

        }


        /// <summary>
        /// Upsert keyed by idSchedule. An existing row gets its match name replaced, otherwise a
        /// new row is added. A null or empty name makes the call do nothing.
        /// </summary>
        public void SetConsolidatedSchedule(long pIdSchedule, string pNameToMatch)
        {

            consolidatedSchedule mpConsolidatedScheduleRow = new consolidatedSchedule();
            List<consolidatedSchedule> nlconsolidatedScheduleList = new List<consolidatedSchedule>();
            if (!string.IsNullOrEmpty(pNameToMatch))
            {
                try
                {
                    using (mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                    {
                        mpConsolidatedSchedule.Database.CommandTimeout = 900;

                        nlconsolidatedScheduleList = mpConsolidatedSchedule.consolidatedSchedules.Where(p => p.idSchedule == pIdSchedule).ToList();

                        if (nlconsolidatedScheduleList.Count > 0)
                        {
                            mpConsolidatedScheduleRow = nlconsolidatedScheduleList.First();
                            mpConsolidatedScheduleRow.nameToMatch = pNameToMatch;
                        }
                        else
                        {
                            mpConsolidatedScheduleRow = new consolidatedSchedule();
                            mpConsolidatedScheduleRow.idSchedule = pIdSchedule;
                            mpConsolidatedScheduleRow.nameToMatch = pNameToMatch;
                            mpConsolidatedSchedule.consolidatedSchedules.Add(mpConsolidatedScheduleRow);
                        }



                        mpConsolidatedSchedule.SaveChanges();
                    }

                }
                catch (Exception ex)
                {
                    throw new Exception("SetConsolidatedSchedule: error " + ex.Message + " " + ex.InnerException);
                }
            }
        }



        /// <summary>
        /// Get-or-create by channel name. An existing row is returned unchanged. A null or empty
        /// name returns a blank, unsaved favoriteChannel.
        /// </summary>
        public favoriteChannel SetFavoriteChannel(string pChannelName)
        {

            favoriteChannel mpFavoriteChannel = new favoriteChannel();

            List<favoriteChannel> nlFavoriteChannelList = new List<favoriteChannel>();
            if (!string.IsNullOrEmpty(pChannelName))
            {
                try
                {
                    using (mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                    {
                        mpConsolidatedSchedule.Database.CommandTimeout = 900;


                        nlFavoriteChannelList = mpConsolidatedSchedule.favoriteChannels.Where(p => p.channelName == pChannelName).ToList();

                        if (nlFavoriteChannelList.Count > 0)
                        {
                            mpFavoriteChannel = nlFavoriteChannelList.First();
                        }
                        else
                        {
                            mpFavoriteChannel = new favoriteChannel();
                            mpFavoriteChannel.channelName = pChannelName;
                            mpConsolidatedSchedule.favoriteChannels.Add(mpFavoriteChannel);
                        }

                        mpConsolidatedSchedule.SaveChanges();
                    }

                }
                catch (Exception ex)
                {
                    mpFavoriteChannel = null;
                    throw new Exception("SetFavoriteChannel: error " + ex.Message + " " + ex.InnerException);
                }
            }

            return mpFavoriteChannel;

        }


        /// <summary>
        /// Upsert of the resume position keyed by file name. A null or empty file name is ignored
        /// without error.
        /// </summary>
        public void SetTimeshift(string pFilename, double pCurrentPosition)
        {

            timeshift mpTimeshift = new timeshift();
            List<timeshift> nlTimeshiftList = new List<timeshift>();
            if (!string.IsNullOrEmpty(pFilename))
            {
                try
                {
                    using (mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                    {
                        mpConsolidatedSchedule.Database.CommandTimeout = 900;

                        nlTimeshiftList = mpConsolidatedSchedule.timeshifts.Where(p => p.fileName == pFilename).ToList();

                        if (nlTimeshiftList.Count > 0)
                        {
                            mpTimeshift = nlTimeshiftList.First();
                            mpTimeshift.currentPosition = pCurrentPosition;
                        }
                        else
                        {
                            mpTimeshift = new timeshift();
                            mpTimeshift.fileName = pFilename;
                            mpTimeshift.currentPosition = pCurrentPosition;
                            mpConsolidatedSchedule.timeshifts.Add(mpTimeshift);
                        }

                        mpConsolidatedSchedule.SaveChanges();
                    }

                }
                catch (Exception ex)
                {
                    throw new Exception("SetTimeshift: error " + ex.Message + " " + ex.InnerException);
                }
            }
        }

        public MpTvLibrary PropMpTvLibrary
        {
            set { mpTvLibrary = value; }
            get { return mpTvLibrary; }
        }


        #region library
        /// <summary>
        /// Clears the field and forces a collection with finalizers, so a context that was never
        /// disposed can release the SQLite file. This always returns null.
        /// </summary>
        public MpTvLibrary DisconnectLibrary()
        {
            if (mpTvLibrary != null)
            {
                mpTvLibrary = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return mpTvLibrary;

        }

        /// <summary>
        /// Opens a new library context on the file named by StorageHelper.LibraryDatabase. The
        /// caller owns the result and must dispose it.
        /// </summary>
        public MpTvLibrary ConnectLibrary()
        {


            mpTvLibraryLocal = new MpTvLibrary();
            // Only the data source is set, so SQLite's defaults apply to everything else in the
            // connection.
            mpTvLibraryLocal.Database.Connection.ConnectionString = String.Format("data source={0}", StorageHelper.LibraryDatabase);
            mpTvLibraryLocal.Database.CommandTimeout = 900;
            return mpTvLibraryLocal;
        }


        /// <summary>
        /// Lists recordings of one type, TV or radio, ordered by file name. An empty list means
        /// there are no rows of that type.
        /// </summary>
        public List<libraryRecording> GetLibraryPrograms(bool pIsTV)
        {

            List<libraryRecording> nlRecordingList = new List<libraryRecording>();
   

            int nRecordingType = 0;
            if (pIsTV)
            {
                nRecordingType = (int)enumRecordingType.TV;
            }
            else
            {
                nRecordingType = (int)enumRecordingType.Radio;
            }
            try
            {
                using (mpTvLibrary = ConnectLibrary())
                {
                    mpTvLibrary.Database.CommandTimeout = 900;

                    nlRecordingList = new List<libraryRecording>();
                    nlRecordingList = mpTvLibrary.libraryRecordings.Where(p => p.idRecordingType == nRecordingType).OrderBy(o => o.fileName).ToList();
                }




            }
            catch (Exception ex)
            {
                nlRecordingList = new List<libraryRecording>();
                throw new Exception("GetLibraryPrograms: error " + ex.Message + " " + ex.InnerException);
            }

            return nlRecordingList;

        }


        /// <summary>
        /// Loads recordings of one type and fills spDictionary, mapping each file path to a unique
        /// key derived from its file name. Keys already in the dictionary take part in that
        /// derivation.
        /// </summary>
        public List<libraryRecording> GetLibraryPrograms(bool pIsTV, ref SortedDictionary<string, string> spDictionary)
        {
            List<libraryRecording> nlRecordingList = new List<libraryRecording>();
            int nRecordingType = 0;
            string pUniqueKey = null;

            if (pIsTV)
            {
                nRecordingType = (int)enumRecordingType.TV;
            }
            else
            {
                nRecordingType = (int)enumRecordingType.Radio;
            }
            try
            {
                using (mpTvLibrary = ConnectLibrary())
                {
                    mpTvLibrary.Database.CommandTimeout = 900;

                    nlRecordingList = new List<libraryRecording>();
                    nlRecordingList = mpTvLibrary.libraryRecordings.Where(p => p.idRecordingType == nRecordingType).OrderBy(o => o.fileName).ToList();

                    foreach (libraryRecording nRecording in nlRecordingList)
                    {
                        pUniqueKey = globalMethod.FindFilenameUniqueKey(nRecording.fileName, spDictionary);
                        // Dictionary.Add throws on a file path that is already present, whether it
                        // came from an earlier call or from a duplicate row. The wrapped exception
                        // then aborts the whole load.
                        spDictionary.Add(nRecording.filePath, pUniqueKey);

                    }
                }




            }
            catch (Exception ex)
            {
                nlRecordingList = new List<libraryRecording>();
                throw new Exception("GetLibraryPrograms: error " + ex.Message + " " + ex.InnerException);
            }

            return nlRecordingList;

        }

        /// <summary>
        /// Lists recordings assigned to a category at the given level. The type filter is fixed to
        /// Radio and ignores any TV or radio choice. Results are ordered by path, then by name.
        /// </summary>
        public List<libraryRecording> GetLibraryPrograms(recordingCategory pSelectedCategory, int nplevel)
        {
            List<libraryRecording> nlLibraryRecording = new List<libraryRecording>();
            int nRecordingType = (int)enumRecordingType.Radio;

            try
            {
                using (mpTvLibrary = ConnectLibrary())
                {
                    mpTvLibrary.Database.CommandTimeout = 900;

                    nlLibraryRecording = new List<libraryRecording>();

                    nlLibraryRecording = (from p in mpTvLibrary.libraryRecordings
                                          join s in mpTvLibrary.libraryCategories on p.idLibraryRecording equals s.idLibraryRecording
                                          where s.idRecordingCategory == pSelectedCategory.idRecordingCategory && s.Level == nplevel &&
                                          p.idRecordingType == nRecordingType
                                          orderby p.filePath, p.fileName
                                          select p).ToList();
                }

            }
            catch (Exception ex)
            {
                nlLibraryRecording = new List<libraryRecording>();
                throw new Exception("GetLibraryPrograms: error " + ex.Message + " " + ex.InnerException);
            }
            return nlLibraryRecording;
        }



        /// <summary>
        /// This is a case-insensitive substring search on the file name, done by upper-casing both
        /// sides. A null pSearchCriteria fails inside the query and surfaces as the wrapped
        /// exception.
        /// </summary>
        public List<libraryRecording> GetLibraryPrograms(string pSearchCriteria, bool pIsTV)
        {

            List<libraryRecording> nlRecordingList = new List<libraryRecording>();


            int nRecordingType = 0;
            if (pIsTV)
            {
                nRecordingType = (int)enumRecordingType.TV;
            }
            else
            {
                nRecordingType = (int)enumRecordingType.Radio;
            }
            try
            {
                using (mpTvLibrary = ConnectLibrary())
                {
                    mpTvLibrary.Database.CommandTimeout = 900;

                    nlRecordingList = new List<libraryRecording>();
                    nlRecordingList = mpTvLibrary.libraryRecordings.Where(p => (p.fileName.ToUpper().Contains(pSearchCriteria.ToUpper()))
                        && p.idRecordingType == nRecordingType).OrderBy(o => o.fileName).ToList();
                }




            }
            catch (Exception ex)
            {
                nlRecordingList = new List<libraryRecording>();
                throw new Exception("GetLibraryPrograms: error " + ex.Message + " " + ex.InnerException);
            }

            return nlRecordingList;

        }



        /// <summary>
        /// Synchronizes the library with files found on disk. Each dictionary key is a file name
        /// and each value is its full path. A name with exactly one stored match of this recording
        /// type gets its path updated and is marked synchronized. A name with no match is inserted
        /// as a new synchronized row. A name with two or more matches is left unchanged.
        /// </summary>
        public libraryRecording GetLibraryRecordings(SortedDictionary<string, string> spDictionary, bool pIsTV)
        {
            libraryRecording mpRecordings = new libraryRecording();
            List<libraryRecording> nlLibraryRecordingList = new List<libraryRecording>();
            // Typed short? so it compares directly with idRecordingType inside the query.
            short? nRecordingType = 0;

            if (pIsTV)
            {
                nRecordingType = (short)enumRecordingType.TV;
            }
            else
            {
                nRecordingType = (short)enumRecordingType.Radio;
            }
            try
            {
                using (mpTvLibrary = ConnectLibrary())
                {
                    mpTvLibrary.Database.CommandTimeout = 900;

                    foreach (KeyValuePair<string, string> dict in spDictionary)
                    {
                        // This runs one query per dictionary entry, so a dictionary of 500 files
                        // issues 500 lookups on this context.
                        nlLibraryRecordingList = mpTvLibrary.libraryRecordings.Where(p => p.fileName == dict.Key && p.idRecordingType == nRecordingType).ToList();

                        if (nlLibraryRecordingList.Count > 0)
                        {
                            if (nlLibraryRecordingList.Count == 1)
                            {
                                mpRecordings = nlLibraryRecordingList.First();
                                // The paths are compared case-insensitively, so a path that
                                // differs only in letter case is not rewritten.
                                if (mpRecordings.filePath.ToUpper() != dict.Value.ToUpper())
                                {
                                    mpRecordings.filePath = dict.Value;
                                }
                                mpRecordings.isSynchronized = (long)enumIsSynchronized.YES;
                            }

                        }
                        else
                        {
                            mpRecordings = new libraryRecording();
                            mpRecordings.idRecordingType = nRecordingType;
                            mpRecordings.fileName = dict.Key;
                            mpRecordings.filePath = dict.Value;
                            mpRecordings.isSynchronized = (long)enumIsSynchronized.YES;
                            mpTvLibrary.libraryRecordings.Add(mpRecordings);
                        }



                    }

                    // All inserts and path updates are saved together here. If any entry fails,
                    // nothing from this call is persisted.
                    mpTvLibrary.SaveChanges();

                }

            }
            catch (Exception ex)
            {
                mpRecordings = null;
                throw new Exception("GetlibraryRecordings: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                nlLibraryRecordingList = null;
            }
            return mpRecordings;
        }


        /// <summary>
        /// Looks a category up by exact name and returns null when none exists.
        /// </summary>
        public recordingCategory GetRecordingCategory(string pName)
        {

            List<recordingCategory> nlRecordingCategory = new List<recordingCategory>();

            recordingCategory mpRecordingCategory = new recordingCategory();

            try
            {
                // Outside batch mode, a fresh library context is opened and disposed for each
                // lookup.
                if (!StorageHelper.IsBatchProcess)
                {
                    using (mpTvLibrary = ConnectLibrary())
                    {
                        mpTvLibrary.Database.CommandTimeout = 900;

                        nlRecordingCategory = mpTvLibrary.recordingCategories.Where(p => p.Name == pName).ToList();

                        if (nlRecordingCategory.Count > 0)
                        {
                            mpRecordingCategory = nlRecordingCategory.First();
                        }
                        else
                        {
                            mpRecordingCategory = null;
                        }
                    }
                }
                else
                {
                    // In batch mode the current mpTvLibrary field is used as is. The caller must
                    // first have assigned an open context, through ConnectLibrary or
                    // PropMpTvLibrary, and must keep it undisposed for the whole batch.
                    nlRecordingCategory = mpTvLibrary.recordingCategories.Where(p => p.Name == pName).ToList();

                    if (nlRecordingCategory.Count > 0)
                    {
                        mpRecordingCategory = nlRecordingCategory.First();
                    }
                    else
                    {
                        mpRecordingCategory = null;
                    }
                }
            }
            catch (Exception ex)
            {
                mpRecordingCategory = null;
                throw new Exception("GetRecordingCategory: error " + ex.Message + " " + ex.InnerException);
            }

            return mpRecordingCategory;
        }
        #endregion
    }
}
