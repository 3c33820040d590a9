/*
 * Keeps three lists of rows per media table for a sync between databases, runs the folder-table
 * reads and writes, stores TV service log entries, and parses TV guide text. GetFolder loads the
 * path and setting tables into either the client pair of lists or the Sync pair, GetFolderMaxID
 * records each table's top id, and SetFolder writes whatever the Extracted pair holds and then
 * empties all six folder lists. Each folder method opens the database with ConnectFolder, raises
 * the static StorageHelper.IsBatchProcess flag, and undoes both in finally. Each TV service log
 * method opens a fresh context in a using block assigned to the shared mpTvServiceLog field, and
 * rethrows any failure as a new Exception prefixed with its own name. The private helpers turn a
 * date plus an HHmm time, a programme title and an episode description into display values.
 */
using Dorsavan.Global;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Configuration;
using System.Globalization;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        #region variable declarations
        /// <summary>
        /// Each table gets three lists: a plain one, one suffixed Extracted and one suffixed Sync.
        /// For the folder tables in this file, GetFolder fills the plain pair when reading the
        /// client side and the Sync pair otherwise, and SetFolder writes the Extracted pair.
        /// </summary>
        private List<picture> pictureList = new List<picture>();
        private List<picture> pictureListExtracted = new List<picture>();
        private List<picture> pictureListSync = new List<picture>();
        private List<albumartist> albumArtistList = new List<albumartist>();
        private List<albuminfo> albumInfoList = new List<albuminfo>();
        private List<artist> artistList = new List<artist>();
        private List<artistinfo> artistInfoList = new List<artistinfo>();
        private List<composer> composerList = new List<composer>();
        private List<genremusic> genremusicList = new List<genremusic>();
        private List<lastfmuser> lastFMUserList = new List<lastfmuser>();
        private List<track> trackList = new List<track>();
        private List<albumartist> albumArtistListExtracted = new List<albumartist>();
        private List<albuminfo> albumInfoListExtracted = new List<albuminfo>();
        private List<artist> artistListExtracted = new List<artist>();
        private List<artistinfo> artistInfoListExtracted = new List<artistinfo>();
        private List<composer> composerListExtracted = new List<composer>();
        private List<genremusic> genremusicListExtracted = new List<genremusic>();
        private List<lastfmuser> lastFMUserListExtracted = new List<lastfmuser>();
        private List<track> trackListExtracted = new List<track>();
        private List<albumartist> albumArtistListSync = new List<albumartist>();
        private List<albuminfo> albumInfoListSync = new List<albuminfo>();
        private List<artist> artistListSync = new List<artist>();
        private List<artistinfo> artistInfoListSync = new List<artistinfo>();
        private List<composer> composerListSync = new List<composer>();
        private List<genremusic> genremusicListSync = new List<genremusic>();
        private List<lastfmuser> lastFMUserListSync = new List<lastfmuser>();
        private List<track> trackListSync = new List<track>();
        private List<Image> imageList = new List<Image>();
        private List<MovieCollection> movieCollectionList = new List<MovieCollection>();
        private List<Param> paramList = new List<Param>();
        private List<RecordLabel> recordLabelList = new List<RecordLabel>();
        private List<RecordLabelAlbum> recordLabelAlbumList = new List<RecordLabelAlbum>();
        private List<Image> imageListExtracted = new List<Image>();
        private List<MovieCollection> movieCollectionListExtracted = new List<MovieCollection>();
        private List<Param> paramListExtracted = new List<Param>();
        private List<RecordLabel> recordLabelListExtracted = new List<RecordLabel>();
        private List<RecordLabelAlbum> recordLabelAlbumListExtracted = new List<RecordLabelAlbum>();
        private List<Image> imageListSync = new List<Image>();
        private List<MovieCollection> movieCollectionListSync = new List<MovieCollection>();
        private List<Param> paramListSync = new List<Param>();
        private List<RecordLabel> recordLabelListSync = new List<RecordLabel>();
        private List<RecordLabelAlbum> recordLabelAlbumListSync = new List<RecordLabelAlbum>();
        private List<tblPath> tblPathList = new List<tblPath>();
        private List<tblSetting> tblSettingList = new List<tblSetting>();
        private List<tblPath> tblPathListExtracted = new List<tblPath>();
        private List<tblSetting> tblSettingListExtracted = new List<tblSetting>();
        private List<tblPath> tblPathListSync = new List<tblPath>();
        private List<tblSetting> tblSettingListSync = new List<tblSetting>();

        /// <summary>
        /// Supplies the integer check that DateAddTime and ExtractEpisodeNumber use to accept or
        /// reject digit strings.
        /// </summary>
        private DataValidationClass dataValidation = new DataValidationClass();
        /// <summary>
        /// Written with its full namespace because, inside this class, the bare name
        /// GlobalMethodClass would resolve to this class itself.
        /// </summary>
        private Dorsavan.Global.GlobalMethodClass globalMethod = new Dorsavan.Global.GlobalMethodClass();
        #endregion
        #region folder properties and methods
        //folder db related methods
        public bool GetFolder(bool pIsClient)
        {
            bool blnSuccess = true;
            // These locals share their names with the fields, so the method writes to the fields
            // only through this.; without the prefix the results would stay local.
            List<tblPath> tblPathList = new List<tblPath>();
            List<tblSetting> tblSettingList = new List<tblSetting>();

            // The chosen pair is emptied before the read, so if the read throws, the fields hold
            // empty lists rather than rows left over from an earlier call.
            if (pIsClient)
            {
                this.tblPathList = new List<tblPath>();
                this.tblSettingList = new List<tblSetting>();
            }
            else
            {
                this.tblPathListSync = new List<tblPath>();
                this.tblSettingListSync = new List<tblSetting>();
            }

            try
            {
                //connect to db
                this.PropFolderDatabase3 = ConnectFolder();

                // This static flag is shared by every instance. It is raised only while connected
                // and is lowered in finally, so it is cleared even when a step throws.
                StorageHelper.IsBatchProcess = true;

                //do stuff
                tblPathList = GetTblPathsMaxID();
                tblSettingList = GetTblSettingsMaxID();

                // The same flag that picked which pair to empty now picks which pair gets the
                // results, so a client read never overwrites the Sync lists and a server read
                // never overwrites the client lists.
                if (pIsClient)
                {
                    this.tblPathList = tblPathList;
                    this.tblSettingList = tblSettingList;
                }
                else
                {
                    this.tblPathListSync = tblPathList;
                    this.tblSettingListSync = tblSettingList;
                }
            }
            catch (Exception ex)
            {
                blnSuccess = false;
                // The new exception carries the original only as text: its Message plus the inner
                // exception's string form, which is empty when there is none. The method therefore
                // either returns true or throws.
                throw new Exception("GetFolder: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                //disconnect db
                this.PropFolderDatabase3 = DisconnectFolder();

                StorageHelper.IsBatchProcess = false;
            }
            return blnSuccess;
        }

        public bool GetFolderMaxID()
        {
            bool blnSuccess = true;
            // The ids are zeroed before the connection is opened, so a failed read leaves 0 in
            // both rather than a value from an earlier call.
            this.tblPathMaxID = 0;
            this.tblSettingMaxID = 0;

            try
            {
                //connect to db
                this.PropFolderDatabase3 = ConnectFolder();

                StorageHelper.IsBatchProcess = true;

                //do stuff
                this.tblPathMaxID = GetTblPathMaxID();
                this.tblSettingMaxID = GetTblSettingMaxID();
            }
            catch (Exception ex)
            {
                blnSuccess = false;
                throw new Exception("GetFolder: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                //disconnect db
                this.PropFolderDatabase3 = DisconnectFolder();

                StorageHelper.IsBatchProcess = false;
            }
            return blnSuccess;
        }

        public bool SetFolder()
        {
            bool blnSuccess = true;
            try
            {
                //connect to db
                this.PropFolderDatabase3 = ConnectFolder();

                StorageHelper.IsBatchProcess = true;

                //do stuff
                blnSuccess = SetTblPaths(this.tblPathListExtracted);
                blnSuccess = SetTblSetting(this.tblSettingListExtracted);
            }
            catch (Exception ex)
            {
                blnSuccess = false;
                throw new Exception("SetFolder: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                // All six folder lists are reset whether the writes succeed or throw, so a second
                // SetFolder without a fresh GetFolder and extraction has nothing to write.
                this.tblPathList = new List<tblPath>();
                this.tblSettingList = new List<tblSetting>();
                this.tblPathListExtracted = new List<tblPath>();
                this.tblSettingListExtracted = new List<tblSetting>();
                this.tblPathListSync = new List<tblPath>();
                this.tblSettingListSync = new List<tblSetting>();

                //disconnect db
                this.PropFolderDatabase3 = DisconnectFolder();

                StorageHelper.IsBatchProcess = false;
            }

            return blnSuccess;
        }
        #endregion
        #region tvservicelog properties and methods
        /// <summary>
        /// Exposes the context field that every log method reassigns in its using block, so after
        /// any of those calls this returns a context that has already been disposed.
        /// </summary>
        public MpTvServiceLog PropMpTvServiceLog
        {
            get
            {
                return this.mpTvServiceLog;
            }
            set
            {
                this.mpTvServiceLog = value;
            }
        }

        /// <summary>
        /// Only clears the reference and does not dispose anything; it always returns null.
        /// </summary>
        public MpTvServiceLog DisConnectMpTvServiceLog()
        {
            if (this.mpTvServiceLog != null)
            {
                this.mpTvServiceLog = null;
            }
            return this.mpTvServiceLog;
        }

        /// <summary>
        /// Each call builds a new context, so callers own it and must dispose it, as the using
        /// blocks below do.
        /// </summary>
        public MpTvServiceLog ConnectMpTvServiceLog()
        {
            this.mpTvServiceLogLocal = new MpTvServiceLog();
            // The named entry must exist in the configuration file, or the indexer returns null
            // and reading ConnectionString throws before the context is usable.
            string connString = ConfigurationManager.ConnectionStrings["MpTvServiceLog"].ConnectionString;
            // The connection string is built from the file location in
            // StorageHelper.TvServiceLogDatabase in the form "data source=<path>".
            this.mpTvServiceLogLocal.Database.Connection.ConnectionString = string.Format("data source={0}", StorageHelper.TvServiceLogDatabase);
            return this.mpTvServiceLogLocal;
        }

        /// <summary>
        /// Records one unacknowledged error against a server and error type, creating either lookup
        /// row on first use. An empty or null pErrorType makes the call do nothing.
        /// </summary>
        public void AddTvServiceLog(string pMediaServer, string pErrorType)
        {
            tvServiceLog newTvServiceLog = new tvServiceLog();

            if (!string.IsNullOrEmpty(pErrorType))
            {
                try
                {
                    newTvServiceLog = new tvServiceLog();
                    // An empty server name makes GetMediaServer return an unsaved mediaServer,
                    // so the row gets that object's default id rather than a stored one. The
                    // lookups open and dispose their own contexts in the mpTvServiceLog field, so
                    // they run before this method opens its context there.
                    newTvServiceLog.idMediaServer = GetMediaServer(pMediaServer).idMediaServer;
                    newTvServiceLog.idErrorType = GetErrorType(pErrorType).idErrorType;
                    using (this.mpTvServiceLog = ConnectMpTvServiceLog())
                    {
                        // The 900-second timeout applies only to this context, so each method
                        // below sets it again on its own new context.
                        this.mpTvServiceLog.Database.CommandTimeout = 900;

                        // The time is stored as text in the current culture's default DateTime
                        // format, so the stored form depends on the machine's regional settings.
                        newTvServiceLog.errorTime = System.DateTime.Now.ToString();
                        newTvServiceLog.isAcknowledged = false;
                        this.mpTvServiceLog.tvServiceLogs.Add(newTvServiceLog);
                        this.mpTvServiceLog.SaveChanges();
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("AddTvServiceLog: error " + ex.Message + " " + ex.InnerException);
                }
            }

            return;
        }

        /// <summary>
        /// Gets or creates the error type row with this exact name, so repeated calls with the same
        /// name reuse one row. An empty or null name returns a new errorType that is never saved.
        /// </summary>
        public errorType GetErrorType(string pName)
        {
            errorType currErrorType = new errorType();
            List<errorType> errorTypeList = new List<errorType>();

            if (!string.IsNullOrEmpty(pName))
            {
                try
                {
                    using (this.mpTvServiceLog = ConnectMpTvServiceLog())
                    {
                        this.mpTvServiceLog.Database.CommandTimeout = 900;

                        // The match is an equality test run by the database. If several rows share
                        // the name, the first one returned is used.
                        errorTypeList = this.mpTvServiceLog.errorTypes.Where(p => p.name == pName).ToList();

                        if (errorTypeList.Count > 0)
                        {
                            currErrorType = errorTypeList.First();
                        }
                        else
                        {
                            //add new row
                            currErrorType = new errorType();
                            // Only the name is set; the row is saved within this same context, so
                            // the returned object is the tracked, saved row.
                            currErrorType.name = pName;
                            this.mpTvServiceLog.errorTypes.Add(currErrorType);
                            this.mpTvServiceLog.SaveChanges();
                        }
                    }
                }
                catch (Exception ex)
                {
                    currErrorType = null;
                    throw new Exception("GetErrorType: error " + ex.Message + " " + ex.InnerException);
                }
            }

            return currErrorType;
        }

        /// <summary>
        /// Works the same way as GetErrorType, but for media servers: it finds the row by exact
        /// name or inserts it, and an empty or null name gives back an unsaved mediaServer.
        /// </summary>
        public mediaServer GetMediaServer(string pName)
        {
            mediaServer currMediaServer = new mediaServer();
            List<mediaServer> mediaServerList = new List<mediaServer>();

            if (!string.IsNullOrEmpty(pName))
            {
                try
                {
                    using (this.mpTvServiceLog = ConnectMpTvServiceLog())
                    {
                        this.mpTvServiceLog.Database.CommandTimeout = 900;

                        mediaServerList = this.mpTvServiceLog.mediaServers.Where(p => p.name == pName).ToList();

                        if (mediaServerList.Count > 0)
                        {
                            currMediaServer = mediaServerList.First();
                        }
                        else
                        {
                            //add new row
                            currMediaServer = new mediaServer();
                            currMediaServer.name = pName;
                            this.mpTvServiceLog.mediaServers.Add(currMediaServer);
                            this.mpTvServiceLog.SaveChanges();
                        }
                    }
                }
                catch (Exception ex)
                {
                    currMediaServer = null;
                    throw new Exception("GetMediaServer: error " + ex.Message + " " + ex.InnerException);
                }
            }

            return currMediaServer;
        }

        /// <summary>
        /// Returns the log row whose idTvServerLog equals the argument, or null when none matches.
        /// The row comes from a context that is disposed before the method returns.
        /// </summary>
        public tvServiceLog GetTvServiceLog(Int64 pIdTvServerLog)
        {
            tvServiceLog currTvServiceLog = new tvServiceLog();
            List<tvServiceLog> tvServiceLogList = new List<tvServiceLog>();

            try
            {
                using (this.mpTvServiceLog = ConnectMpTvServiceLog())
                {
                    this.mpTvServiceLog.Database.CommandTimeout = 900;

                    tvServiceLogList = this.mpTvServiceLog.tvServiceLogs.Where(p => p.idTvServerLog == pIdTvServerLog).ToList();

                    if (tvServiceLogList.Count > 0)
                    {
                        currTvServiceLog = tvServiceLogList.First();
                    }
                    else
                    {
                        currTvServiceLog = null;
                    }
                }
            }
            catch (Exception ex)
            {
                tvServiceLogList = null;
                throw new Exception("GetTvServiceLog: error " + ex.Message + " " + ex.InnerException);
            }

            return currTvServiceLog;
        }

        /// <summary>
        /// Returns only rows not yet acknowledged. When there are none, it returns null rather than
        /// an empty list, so callers must check for null before iterating.
        /// </summary>
        public List<tvServiceLog> GetTvServiceLogs()
        {
            List<tvServiceLog> tvServiceLogList = new List<tvServiceLog>();

            try
            {
                using (this.mpTvServiceLog = ConnectMpTvServiceLog())
                {
                    this.mpTvServiceLog.Database.CommandTimeout = 900;

                    tvServiceLogList = this.mpTvServiceLog.tvServiceLogs.Where(p => p.isAcknowledged == false).ToList();

                    if (tvServiceLogList.Count <= 0)
                    {
                        tvServiceLogList = null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetTvServiceLogs: error " + ex.Message + " " + ex.InnerException);
            }

            return tvServiceLogList;
        }

        /// <summary>
        /// Deletes every row in the log table in one SaveChanges. It returns true on success and
        /// throws on failure. The lookup tables for servers and error types are left as they are.
        /// </summary>
        public bool PurgeTvServiceLogData()
        {
            bool result = true;

            try
            {
                using (this.mpTvServiceLog = ConnectMpTvServiceLog())
                {
                    //empty log table
                    this.mpTvServiceLog.Database.CommandTimeout = 900;

                    // ToList loads all rows into memory first, so calling Remove inside the loop
                    // does not change the query being enumerated. A large table is held in memory
                    // in full until the save.
                    foreach (var row in this.mpTvServiceLog.tvServiceLogs.Select(p => p).ToList())
                    {
                        this.mpTvServiceLog.tvServiceLogs.Remove(row);
                    }
                    this.mpTvServiceLog.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("PurgeTvServiceLogData: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
            }

            return result;
        }

        /// <summary>
        /// Looks up one log row by id, marks it acknowledged (isAcknowledged = true), and returns
        /// the updated row. Returns null when the id is not found.
        /// </summary>
        public tvServiceLog SetTvServiceLog(Int64 pIdTvServiceLog)
        {
            tvServiceLog currTvServiceLog = new tvServiceLog();
            List<tvServiceLog> tvServiceLogList = new List<tvServiceLog>();

            try
            {
                using (this.mpTvServiceLog = ConnectMpTvServiceLog())
                {
                    this.mpTvServiceLog.Database.CommandTimeout = 900;

                    // The row is loaded through the same context that saves it, so the change to
                    // isAcknowledged is tracked and written by the single SaveChanges below.
                    tvServiceLogList = this.mpTvServiceLog.tvServiceLogs.Where(p => p.idTvServerLog == pIdTvServiceLog).ToList();

                    if (tvServiceLogList.Count > 0)
                    {
                        currTvServiceLog = tvServiceLogList.First();
                        currTvServiceLog.isAcknowledged = true;
                        this.mpTvServiceLog.SaveChanges();
                    }
                    else
                    {
                        currTvServiceLog = null;
                    }
                }
            }
            catch (Exception ex)
            {
                currTvServiceLog = null;
                throw new Exception("SetTvServiceLog: error " + ex.Message + " " + ex.InnerException);
            }

            return currTvServiceLog;
        }
        #endregion
        #region tvdatabase properties and methods
        /// <summary>
        /// Lists for the video and movie tables, grouped with the same plain, Extracted and Sync
        /// suffixes as the music and folder lists above.
        /// </summary>
        private List<IMDBmovie> imdbMovieList = new List<IMDBmovie>();
        private List<VideoThumbBList> videoThumbBListList = new List<VideoThumbBList>();
        private List<actorinfo> actorInfoList = new List<actorinfo>();
        private List<actorinfomovie> actorInfoMovieList = new List<actorinfomovie>();
        private List<actorlinkmovie> actorLinkMovieList = new List<actorlinkmovie>();
        private List<actor> actorList = new List<actor>();
        private List<bookmark> bookmarkList = new List<bookmark>();
        private List<duration> durationList = new List<duration>();
        private List<file> fileList = new List<file>();
        private List<filesmediainfo> filesMediaInfoList = new List<filesmediainfo>();
        private List<genre> genreList = new List<genre>();
        private List<genrelinkmovie> genreLinkMovieList = new List<genrelinkmovie>();
        private List<movie> movieList = new List<movie>();
        private List<moviecollection> moviecollectionList = new List<moviecollection>();
        private List<moviecollectionlinkmovie> movieCollectionLinkMovieList = new List<moviecollectionlinkmovie>();
        private List<movieinfo> movieInfoList = new List<movieinfo>();
        private List<path> pathList = new List<path>();
        private List<resume> resumeList = new List<resume>();
        private List<usergroup> userGroupList = new List<usergroup>();
        private List<usergrouplinkmovie> userGroupLinkMovieList = new List<usergrouplinkmovie>();

        /// <summary>
        /// The Extracted set for the video tables, named in the same way as tblPathListExtracted,
        /// which SetFolder writes for the folder tables.
        /// </summary>
        private List<IMDBmovie> imdbMovieListExtracted = new List<IMDBmovie>();
        private List<VideoThumbBList> videoThumbBListListExtracted = new List<VideoThumbBList>();
        private List<actorinfo> actorInfoListExtracted = new List<actorinfo>();
        private List<actorinfomovie> actorInfoMovieListExtracted = new List<actorinfomovie>();
        private List<actorlinkmovie> actorLinkMovieListExtracted = new List<actorlinkmovie>();
        private List<actor> actorListExtracted = new List<actor>();
        private List<bookmark> bookmarkListExtracted = new List<bookmark>();
        private List<duration> durationListExtracted = new List<duration>();
        private List<file> fileListExtracted = new List<file>();
        private List<filesmediainfo> filesMediaInfoListExtracted = new List<filesmediainfo>();
        private List<genre> genreListExtracted = new List<genre>();
        private List<genrelinkmovie> genreLinkMovieListExtracted = new List<genrelinkmovie>();
        private List<movie> movieListExtracted = new List<movie>();
        private List<moviecollection> moviecollectionListExtracted = new List<moviecollection>();
        private List<moviecollectionlinkmovie> movieCollectionLinkMovieListExtracted = new List<moviecollectionlinkmovie>();
        private List<movieinfo> movieInfoListExtracted = new List<movieinfo>();
        private List<path> pathListExtracted = new List<path>();
        private List<resume> resumeListExtracted = new List<resume>();
        private List<usergroup> userGroupListExtracted = new List<usergroup>();
        private List<usergrouplinkmovie> userGroupLinkMovieListExtracted = new List<usergrouplinkmovie>();

        /// <summary>
        /// The Sync set for the video tables, the counterpart of tblPathListSync, which GetFolder
        /// fills when it is not reading the client side.
        /// </summary>
        private List<IMDBmovie> imdbMovieListSync = new List<IMDBmovie>();
        private List<VideoThumbBList> videoThumbBListListSync = new List<VideoThumbBList>();
        private List<actorinfo> actorInfoListSync = new List<actorinfo>();
        private List<actorinfomovie> actorInfoMovieListSync = new List<actorinfomovie>();
        private List<actorlinkmovie> actorLinkMovieListSync = new List<actorlinkmovie>();
        private List<actor> actorListSync = new List<actor>();
        private List<bookmark> bookmarkListSync = new List<bookmark>();
        private List<duration> durationListSync = new List<duration>();
        private List<file> fileListSync = new List<file>();
        private List<filesmediainfo> filesMediaInfoListSync = new List<filesmediainfo>();
        private List<genre> genreListSync = new List<genre>();
        private List<genrelinkmovie> genreLinkMovieListSync = new List<genrelinkmovie>();
        private List<movie> movieListSync = new List<movie>();
        private List<moviecollection> moviecollectionListSync = new List<moviecollection>();
        private List<moviecollectionlinkmovie> movieCollectionLinkMovieListSync = new List<moviecollectionlinkmovie>();
        private List<movieinfo> movieInfoListSync = new List<movieinfo>();
        private List<path> pathListSync = new List<path>();
        private List<resume> resumeListSync = new List<resume>();
        private List<usergroup> userGroupListSync = new List<usergroup>();
        private List<usergrouplinkmovie> userGroupLinkMovieListSync = new List<usergrouplinkmovie>();

        #endregion
        public GlobalMethodClass()
        {
        }
        /// <summary>
        /// Releases nothing. Log contexts are disposed by their own using blocks, and folder
        /// connections are dropped through DisconnectFolder in each method's finally.
        /// </summary>
        public void Dispose()
        {
        }
        #region tvdatabase helper methods
        /// <summary>
        /// Adds an HHmm time string to a date and formats the result in en-GB style, such as "05
        /// Mar ... 19:30". It returns null when pDate is null or when the time cannot be split.
        /// </summary>
        private string DateAddTime(DateTime? pDate, string pTime)
        {
            CultureInfo newCulture = new CultureInfo("en-GB");
            if (pTime != null)
            {
                pTime = pTime.Trim();
            }

            // A null, blank or non-numeric time becomes "0000", which adds nothing, so the date
            // keeps its own time of day. Because of this, pTime is never empty further down.
            if (string.IsNullOrEmpty(pTime) || !dataValidation.ValidateInteger(pTime))
            {
                pTime = "0000";
            }

            string newDateTimeString = null;
            // After the defaulting above, only a null pDate can skip this block, and in that case
            // the method returns null.
            if (pDate != null && !string.IsNullOrEmpty(pTime))
            {
                DateTime dateTime = Convert.ToDateTime(pDate);
                try
                {
                    if (!string.IsNullOrEmpty(pTime))
                    {
                        // The first two characters are hours and the next two are minutes, both
                        // added on top of any time already in pDate. For "1930" on a midnight date
                        // the result is 19:30. For "1075", 10 hours plus 75 minutes gives 11:15.
                        // For "9930", 99 hours roll the date forward four days to 03:30.
                        dateTime = dateTime + TimeSpan.FromHours(Convert.ToDouble(pTime.Substring(0, 2)));
                        dateTime = dateTime + TimeSpan.FromMinutes(Convert.ToDouble(pTime.Substring(2, 2)));
                        newDateTimeString = dateTime.ToString("dd MMM yyyy HH:mm", newCulture);
                    }
                }
                catch
                {
                    // A numeric time shorter than four characters, such as "930" or "5", makes
                    // Substring throw; that lands here and the method returns null.
                    newDateTimeString = null;
                }
            }
            return newDateTimeString;
        }
        /// <summary>
        /// Pulls an episode name out of a programme title. A dash wins over parentheses, so "Show -
        /// Pilot" gives "Pilot" and "A-B (C)" gives "B (C)". A null title throws, because it is
        /// used before any check.
        /// </summary>
        private string ExtractEpisode(string pTitle)
        {
            string episode = null;
            int startPos = -1;
            int endPos = -1;
            bool dashExists = false;

            startPos = pTitle.IndexOf('-');
            if (startPos > -1)
            {
                dashExists = true;
                // A title that ends with the dash gives an empty string here, and that empty
                // string is returned as it is rather than null.
                episode = pTitle.Substring(startPos + 1);
                if (!string.IsNullOrEmpty(episode))
                {
                    episode = episode.Trim();
                }
            }

            if (dashExists == false)
            {
                // With no dash, the text between the first '(' and the next ')' is used, so "Show
                // (Part 2)" gives "Part 2". An unclosed '(' or no brackets at all leaves the
                // result null, and "()" gives an empty string.
                startPos = pTitle.IndexOf('(');
                if (startPos > -1)
                {
                    endPos = pTitle.IndexOf(')', startPos);
                    if (endPos > startPos)
                    {
                        episode = pTitle.Substring(startPos + 1, endPos - (startPos + 1));
                    }
                    if (!string.IsNullOrEmpty(episode))
                    {
                        episode = episode.Trim();
                    }
                }
            }
            return episode;
        }
        /// <summary>
        /// Reads a leading "n/m." episode marker from a description. "3/10. The Return" gives
        /// IsSeries true, EpisodeNumber "3/10" and EpisodeName "The Return". Text that does not
        /// match returns the Episode as it was constructed.
        /// </summary>
        private Episode ExtractEpisodeNumber(string pDescription)
        {
            //extract tv episode number
            Episode newEpisode = new Episode();
            string strEpisode = null;
            string newEpString = "New";
            string[] arrStrEpisode = null;
            int firstDotPosition = -1;

            try
            {
                if (!string.IsNullOrEmpty(pDescription))
                {
                    firstDotPosition = pDescription.IndexOf('.');
                    // With no dot, IndexOf returns -1, so Substring throws. The empty catch below
                    // swallows that error and the unchanged Episode is returned.
                    strEpisode = pDescription.Substring(0, firstDotPosition);
                    arrStrEpisode = strEpisode.Split('/');
                    // The dot must be at position 1 to 5, so markers are at most five characters,
                    // such as "12/13"; "100/13." is rejected. Only the part before '/' is checked
                    // as an integer, so "3/x. Title" still counts as a series.
                    if (arrStrEpisode.Length != 0
                        && firstDotPosition > 0 && firstDotPosition < 6 && strEpisode != newEpString && strEpisode.Contains('/') && dataValidation.ValidateInteger(arrStrEpisode[0]))
                    {
                        newEpisode.IsSeries = true;
                        newEpisode.EpisodeNumber = strEpisode;
                        newEpisode.EpisodeName = pDescription.Substring(firstDotPosition + 1).Trim();
                    }
                }
            }
            catch
            {
            }
            return newEpisode;
        }
        #endregion
    }
}
