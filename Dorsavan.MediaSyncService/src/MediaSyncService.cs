/*
 * Keeps a set of named .db3 database files consistent across several client folders, working
 * through a central sync folder and a queue folder. OnStart runs ThreadStart on its own thread.
 * ThreadStart loads settings and the client folder and database lists, creates one
 * FileSystemWatcher per client folder, and then loops, running ProcessClearDownDB and ProcessQueue
 * at minutes chosen by IsDivisible once a wake-up time has been set. Each watcher's Changed event
 * runs OnChanged, which merges a written database through the sync folder and copies the result to
 * the other client folders, or to the queue folder when a copy is locked. The three passes share
 * the client lists, the StorageHelper path properties and the _isRunning flags, take turns through
 * _runningGate, and turn watcher events off while they merge and copy. An exception caught inside
 * OnChanged, ProcessClearDownDB or ProcessQueue sets _stopping, which ends the worker loop at its
 * next check and stops the service.
 */
using Dorsavan.Global;
using Dorsavan.MediaDatabase.DataManager;
using Dorsavan.MediaDatabase.Storage;
using Dorsavan.Shutdown;
using Dorsavan.WakeUp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;

namespace Dorsavan.MediaSyncService
{
    /// <summary>
    /// One instance is handed to the service controller, and its members run on three kinds of
    /// thread: service controller callbacks, the worker thread started in OnStart, and thread-pool
    /// threads raising watcher events.
    /// </summary>
    public class MediaSyncService : ServiceBase
    {
        #region Private Variables

        private ConstantClass Constant = new ConstantClass();
        private DataValidationClass DataValidation = new DataValidationClass();
        private Dorsavan.Global.GlobalMethodClass GlobalMethod = new Dorsavan.Global.GlobalMethodClass();
        private ShutdownClass shutdownClass = new ShutdownClass();
        private WakeUpClass wakeUpClass = new WakeUpClass();

        /// <summary>
        /// Data-manager helper used for every database call in this class; each call is preceded by
        /// pointing the matching static StorageHelper path at the folder to work on.
        /// </summary>
        private Dorsavan.MediaDatabase.DataManager.GlobalMethodClass globalMethodDM = new Dorsavan.MediaDatabase.DataManager.GlobalMethodClass();

        /// <summary>
        /// Loaded once in VerifyConfiguration and read by every pass; nothing in this class reloads
        /// it while the service runs.
        /// </summary>
        private List<ClientDatabase> clientDatabaseList = null;
        /// <summary>
        /// Shared fields: OnChanged assigns both, and ProcessClearDownDB also assigns clientFolder;
        /// the _isRunning flags keep the two passes from running at the same time.
        /// </summary>
        private ClientDatabase clientDatabase = null;
        private List<ClientFolder> clientFolderList = null;
        private ClientFolder clientFolder = null;
        /// <summary>
        /// One watcher per client folder, filled by SetWatcher and switched on or off together by
        /// RaiseEvents.
        /// </summary>
        private List<FileSystemWatcher> fileWatcherList = null;
        private FileSystemWatcher fileSystemWatcher;

        private DateTime timeCurrent = DateTime.MinValue;
        private DateTime timeSystemWatcherChanged = DateTime.MinValue;

        /// <summary>
        /// Written by the service controller callbacks and, for _stopping, by failing passes; the
        /// worker loop polls them without locking.
        /// </summary>
        private bool _stopping = false;
        private bool _pausing = false;
        /// <summary>
        /// Seconds slept between loop passes and for each check while paused; VerifyConfiguration
        /// requires at least 1.
        /// </summary>
        private int _intervalSeconds = -1;
        /// <summary>
        /// Seconds ThreadStart waits after configuration loads, before any watcher is created.
        /// </summary>
        private int _intervalSecondsStartup = -1;

        /// <summary>
        /// Minute intervals passed to IsDivisible to pick maintenance and queue minutes; both must
        /// be at least 1.
        /// </summary>
        private int _intervalMaintainDB = -1;
        private int _intervalProcessQueue = -1;
        /// <summary>
        /// Minutes added to the clock minute before the divisibility test; zero is allowed.
        /// </summary>
        private int _offset = -1;

        /// <summary>
        /// Each flag is true while its pass runs; it is claimed inside _runningGate and cleared
        /// outside it.
        /// </summary>
        private bool _isRunningChanged = false;
        private bool _isRunningMaintain = false;
        private bool _isRunningQueue = false;
        /// <summary>
        /// Held while a pass waits for the others to finish and marks itself running.
        /// </summary>
        private readonly object _runningGate = new object();

        /// <summary>
        /// Worker thread running ThreadStart; it is created with the default foreground setting, so
        /// the process stays up until ThreadStart returns.
        /// </summary>
        private Thread thStart = null;

        private ServiceController[] services = null;

        /// <summary>
        /// Service name, also used to build myController in InitializeComponent.
        /// </summary>
        private string sMyService = null;
        private string sMpTvClientDatabase = null;
        /// <summary>
        /// Folder paths from the app settings: sFolderSync holds the central copies that merges run
        /// against, and sFolderQueue holds copies waiting for ProcessQueue.
        /// </summary>
        private string sFolderSync = null;
        private string sFolderQueue = null;

        /// <summary>
        /// Used by ThreadStart to ask the service controller to stop this service once the worker
        /// loop ends or configuration fails.
        /// </summary>
        private ServiceController myController = null;

        private IContainer components;

        #endregion Private Variables

        public MediaSyncService()
        {
            InitializeComponent();
        }

        static void Main()
        {
            // ServiceBase.Run hands this instance to the service controller and returns only after
            // the service has stopped.
            ServiceBase.Run(new MediaSyncService());
        }

        /// <summary>
        /// Sets the service name and enables stop and pause/continue, so the service controller
        /// delivers OnStop, OnPause and OnContinue.
        /// </summary>
        private void InitializeComponent()
        {
            sMyService = "Media Sync Service";

            this.components = new System.ComponentModel.Container();
            this.ServiceName = sMyService;
            this.CanPauseAndContinue = true;
            this.CanStop = true;

            // On the local machine. Mono implements neither GetServices nor setting ServiceName
            // or MachineName on a controller, and threw here before OnStart could run.
            this.myController = new ServiceController(this.ServiceName);
        }

        protected override void OnStart(string[] args)
        {
            // The work runs on a separate thread, so OnStart returns to the service controller at
            // once.
            ThreadStart _thStart = ThreadStart;
            thStart = new System.Threading.Thread(_thStart);
            thStart.Start();
        }

        protected override void OnStop()
        {
            // Only raises the flag; ThreadStart notices it at its next check, finishes the pass it
            // is in, and then stops the service through myController.
            _stopping = true;
        }

        protected override void OnPause()
        {
            // The worker finishes any pass in progress and then waits in its pause loop; watcher
            // callbacks do not look at this flag and keep running.
            _pausing = true;
        }

        protected override void OnContinue()
        {
            // Picked up by the pause loop after up to IntervalSeconds seconds, because each pause
            // check sleeps that long.
            _pausing = false;
        }

        /// <summary>
        /// Reads the eight app settings, checks each one, publishes the client database path to
        /// StorageHelper, and loads the client database and folder lists through globalMethodDM.
        /// Every failed check is logged and the method carries on, so a single run reports every
        /// bad setting. It returns false if any check failed or anything threw. The lists are still
        /// loaded when a check has failed.
        /// </summary>
        private bool VerifyConfiguration()
        {
            bool bln = true;
            try
            {
                // A missing key makes Int32.Parse or ToString throw, which the catch turns into
                // false, so the IsNullOrEmpty checks below only catch values that are present but
                // empty.
                _intervalSeconds = Int32.Parse(ConfigurationManager.AppSettings["IntervalSeconds"]);
                _intervalSecondsStartup = Int32.Parse(ConfigurationManager.AppSettings["IntervalSecondsStartup"]);
                _intervalMaintainDB = Int32.Parse(ConfigurationManager.AppSettings["IntervalMaintainDB"]);
                _intervalProcessQueue = Int32.Parse(ConfigurationManager.AppSettings["IntervalProcessQueue"]);
                _offset = Int32.Parse(ConfigurationManager.AppSettings["OffSet"]);
                sMpTvClientDatabase = ConfigurationManager.AppSettings["ClientDatabase"].ToString();
                sFolderSync = ConfigurationManager.AppSettings["FolderSync"].ToString();
                sFolderQueue = ConfigurationManager.AppSettings["FolderQueue"].ToString();

                if (_intervalSeconds < 1)
                {
                    LogEvent("VerifyConfiguration(): IntervalSeconds parameter is invalid.");
                    bln = false;
                }

                if (_intervalSecondsStartup < 1)
                {
                    LogEvent("VerifyConfiguration(): IntervalSecondsStartup parameter is invalid.");
                    bln = false;
                }

                if (_intervalMaintainDB < 1)
                {
                    LogEvent("VerifyConfiguration(): IntervalMaintainDB parameter is invalid.");
                    bln = false;
                }

                if (_intervalProcessQueue < 1)
                {
                    LogEvent("VerifyConfiguration(): IntervalProcessQueue parameter is invalid.");
                    bln = false;
                }

                // Unlike the intervals, OffSet may be zero.
                if (_offset < 0)
                {
                    LogEvent("VerifyConfiguration(): OffSet parameter is invalid.");
                    bln = false;
                }

                if (String.IsNullOrEmpty(sMpTvClientDatabase))
                {
                    LogEvent("VerifyConfiguration(): ClientDatabase parameter is invalid.");
                    sMpTvClientDatabase = "";
                    bln = false;
                }

                if (String.IsNullOrEmpty(sFolderSync))
                {
                    LogEvent("VerifyConfiguration(): SyncFolder parameter is invalid.");
                    sFolderSync = "";
                    bln = false;
                }

                if (String.IsNullOrEmpty(sFolderQueue))
                {
                    LogEvent("VerifyConfiguration(): FolderQueue parameter is invalid.");
                    sFolderQueue = "";
                    bln = false;
                }

                // Any major version from 6 up passes this check.
                Dorsavan.Storage.StorageHelper.PropOperatingSystemInfo = GlobalMethod.GetWindowsVersion();
                if (Dorsavan.Storage.StorageHelper.PropOperatingSystemInfo.MajorVersionNumber < 6)
                {
                    LogEvent("VerifyConfiguration(): Media Sync Service is only certified for Windows 7 or later.");
                    bln = false;
                }

                // Must be set before ConnectClient, which runs a few lines below.
                Dorsavan.MediaDatabase.Storage.StorageHelper.MpTvClientDatabase = sMpTvClientDatabase;

                clientDatabaseList = new List<ClientDatabase>();
                clientFolderList = new List<ClientFolder>();
                // Opens the client connection, reads both lists, then stores DisconnectClient's
                // result back in PropMpTvClient. An exception in between skips the disconnect and
                // makes the method return false.
                globalMethodDM.PropMpTvClient = globalMethodDM.ConnectClient();
                clientDatabaseList = globalMethodDM.GetClientDatabases();
                clientFolderList = globalMethodDM.GetClientFolders();
                globalMethodDM.PropMpTvClient = globalMethodDM.DisconnectClient();
            }
            catch (Exception ex)
            {
                LogEvent("VerifyConfiguration(): Parameter load has failed - " + ex.Message + "\r\n\r\nThe usual cause for this error is a missing parameter but can also be because a value expected to be numeric is not.");
                return false;
            }
            return bln;
        }

        /// <summary>
        /// Worker loop. It validates the configuration and stops the service on failure, waits
        /// IntervalSecondsStartup seconds, and starts the watchers. It then repeats until
        /// _stopping: wait while paused, schedule and run maintenance, schedule and run the queue,
        /// then idle for IntervalSeconds. Each job has a two-stage schedule: three minutes before a
        /// matching minute it sets a wake-up time, and on the matching minute it runs.
        /// </summary>
        protected void ThreadStart()
        {
            // isWaking and isWakingQueue record that a wake-up was set for the coming run, so the
            // look-ahead fires only once per run and a run only happens after one.
            bool isWaking = false;
            bool isWakingQueue = false;
            DateTime timeStartWaking = DateTime.MinValue;
            DateTime timeStartWakingQueue = DateTime.MinValue;

            if (!VerifyConfiguration())
            {
                LogEvent("The Media Sync Service configuration is invalid.");
                GlobalMethod.ServiceStop(myController);
                return;
            }

            // No watcher exists during this sleep, so writes to client folders raise no events; a
            // stop requested now is only seen afterwards.
            Thread.Sleep(TimeSpan.FromSeconds(_intervalSecondsStartup));

            // A false result skips the loop entirely and falls through to the service stop below.
            if (SetWatcher())
            {
                while (!_stopping)
                {
                    // Each check sleeps a whole IntervalSeconds without looking at the flags, so
                    // Continue or Stop during a pause takes effect up to that many seconds later.
                    while (_pausing && !_stopping) // Pause if the service is in pausing mode
                    {
                        for (int i = 0; i < _intervalSeconds; i++) { Thread.Sleep(TimeSpan.FromSeconds(1.0)); }
                    }
                    if (_stopping) { break; }

                    timeCurrent = DateTime.Now;

                    // The whole maintenance block, look-ahead included, is skipped while a change
                    // event is being handled, so a matching minute can pass unused.
                    if (!_isRunningChanged)
                    {
                        try
                        {
                            if (!isWaking)
                            {
                                // Looks three minutes ahead. With IntervalMaintainDB 15 and OffSet
                                // 0, at 10:12:20 the minute 15 is divisible, so a wake-up time of
                                // 10:14:20 is recorded and then set after the 70-second sleep, at
                                // about 10:13:30.
                                if (IsDivisible(timeCurrent.AddMinutes(3).Minute, _offset, _intervalMaintainDB))
                                {
                                    timeStartWaking = timeCurrent.AddMinutes(2);
                                    // This sleep blocks the whole loop, including queue scheduling
                                    // and the stop checks.
                                    Thread.Sleep(TimeSpan.FromSeconds(70));
                                    wakeUpClass.SetWakeUpTime(timeStartWaking);
                                    isWaking = true;
                                }
                            }

                            // Continuing the example, the current minute itself matches at 10:15;
                            // the pass sleeps another 70 seconds, so maintenance begins a little
                            // after 10:16.
                            if (isWaking && IsDivisible(timeCurrent.Minute, _offset, _intervalMaintainDB))
                            {
                                Thread.Sleep(TimeSpan.FromSeconds(70));
                                // The lock is held while polling every 5 seconds and until
                                // _isRunningMaintain is claimed, so an OnChanged callback waiting
                                // on the same lock cannot claim its flag between this check and
                                // this claim.
                                lock (_runningGate) { while (_isRunningChanged || _isRunningQueue) { Thread.Sleep(5000); } _isRunningMaintain = true; } // Do not start maintaining the databases while a change event or the queue is being processed

                                // Uses & so all three checks run; each IsLocked call with a null
                                // folder tests that file in every client folder, and any lock
                                // skips maintenance until the next scheduled run.
                                if (!IsLocked(null, "VideoDatabaseV5.db3") & !IsLocked(null, "PictureDatabase.db3") & !IsLocked(null, "MusicDatabaseV13.db3"))
                                {
                                    ProcessClearDownDB();
                                }
                                // Cleared here as well as in ProcessClearDownDB's finally block,
                                // so the flag is also released when the lock check skips the pass.
                                _isRunningMaintain = false;
                                isWaking = false;
                            }
                        }
                        catch (Exception eProcess)
                        {
                            // Exceptions that escape the calls above land here; they are logged as
                            // Information and the loop carries on rather than stopping.
                            _isRunningMaintain = false;
                            LogEvent("The Media Sync Service failed to manage the recordings folder for the following reason:\n\n " + eProcess.Message, EventLogEntryType.Information);
                        }
                    }

                    // Re-read because the maintenance block may have slept or worked for minutes.
                    timeCurrent = DateTime.Now;

                    if (!_isRunningChanged)
                    {
                        try
                        {
                            if (!isWakingQueue)
                            {
                                // Mirrors the maintenance schedule using IntervalProcessQueue.
                                // Both jobs run one after the other on this thread, so by the time
                                // the queue gate is reached _isRunningMaintain is already false,
                                // and the gate mainly orders the queue run against OnChanged
                                // callbacks.
                                if (IsDivisible(timeCurrent.AddMinutes(3).Minute, _offset, _intervalProcessQueue))
                                {
                                    timeStartWakingQueue = timeCurrent.AddMinutes(2);
                                    Thread.Sleep(TimeSpan.FromSeconds(70));
                                    wakeUpClass.SetWakeUpTime(timeStartWakingQueue);
                                    isWakingQueue = true;
                                }
                            }

                            if (isWakingQueue && IsDivisible(timeCurrent.Minute, _offset, _intervalProcessQueue))
                            {
                                Thread.Sleep(TimeSpan.FromSeconds(70));
                                // Same locking pattern as the maintenance gate, this time claiming
                                // _isRunningQueue.
                                lock (_runningGate) { while (_isRunningChanged || _isRunningMaintain) { Thread.Sleep(5000); } _isRunningQueue = true; } // Do not start processing the queue while a change event or maintenance is being processed

                                if (!IsLocked(null, "VideoDatabaseV5.db3") & !IsLocked(null, "PictureDatabase.db3") & !IsLocked(null, "MusicDatabaseV13.db3"))
                                {
                                    ProcessQueue();
                                }
                                _isRunningQueue = false;
                                isWakingQueue = false;
                            }
                        }
                        catch (Exception eProcess)
                        {
                            // Releases the flag if ProcessQueue never ran or GetFiles in
                            // ProcessQueue threw before its own try block.
                            _isRunningQueue = false;
                            LogEvent("The Media Sync Service failed to manage the recordings folder for the following reason:\n\n " + eProcess.Message, EventLogEntryType.Information);
                        }
                    }

                    // Sleeps IntervalSeconds one second at a time, so a pause or stop is noticed
                    // within about a second; if pausing was already set, the loop goes straight
                    // back to the pause wait at the top.
                    if (!_stopping && !_pausing)
                    {
                        for (int i = 0; i < _intervalSeconds; i++)
                        {
                            Thread.Sleep(TimeSpan.FromSeconds(1.0));
                            if (_pausing || _stopping) { break; }
                        }
                    }
                }
            }
            // Reached when _stopping ends the loop or SetWatcher returns false; in either case the
            // worker asks the service controller to stop the service.
            GlobalMethod.ServiceStop(myController);
        }

        /// <summary>
        /// Copies pFileInfo over pToFile, but skips the copy when the destination exists and
        /// GlobalMethod.IsFileLocked reports it locked. Returns true only when the copy threw; a
        /// completed or skipped copy returns false. Callers in this class do not check the result.
        /// </summary>
        private bool CopyFile(FileInfo pFileInfo, string pToFile)
        {
            bool bln = false;

            FileInfo fileinfoToFile = new FileInfo(pToFile);
            try
            {
                // The true argument lets CopyTo overwrite an existing, unlocked destination.
                if (!fileinfoToFile.Exists || !GlobalMethod.IsFileLocked(fileinfoToFile)) { pFileInfo.CopyTo(pToFile, true); }
            }
            catch
            {
                bln = true;
            }
            return bln;
        }

        /// <summary>
        /// Copies pFile into every client folder except the one that holds pFileToExclude, keeping
        /// the file name. When pFileToExclude is null, the file is copied to all client folders.
        /// </summary>
        private void DistributeVideo(string pFile, string pFileToExclude)
        {
            FileInfo fileinfoToFile = null;
            FileInfo fileinfoToExclude = null;

            if (pFile != null) { fileinfoToFile = new FileInfo(pFile); }
            if (pFileToExclude != null) { fileinfoToExclude = new FileInfo(pFileToExclude); }

            foreach (ClientFolder clientFolder in clientFolderList)
            {
                // Normalised to the platform's separator so the comparison with
                // FileInfo.DirectoryName can match.
                clientFolder.folderName = clientFolder.folderName.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                // The normalised stored name must equal the excluded file's DirectoryName exactly
                // for that folder to be skipped.
                if ((fileinfoToExclude == null) || (clientFolder.folderName != fileinfoToExclude.DirectoryName))
                {
                    // The destination path is joined with a backslash, and any copy failure is
                    // absorbed by CopyFile.
                    CopyFile(fileinfoToFile, clientFolder.folderName + "\\" + fileinfoToFile.Name);
                }
            }
        }

        /// <summary>
        /// Points the StorageHelper path of each name in pDatabaseList at pDatabaseFolder, then
        /// runs one clear-down chosen by the first name: ClearDownVideoDB for the Fanart, Folder or
        /// Video group, PurgeOrphanedMusicData for music, and ClearDownPictureDB for pictures. An
        /// empty list throws at index 0, so callers pass only non-empty groups. The method returns
        /// true or throws a new Exception carrying the message and the inner exception's text.
        /// </summary>
        private bool ClearDown(string pDatabaseFolder, List<string> pDatabaseList)
        {
            bool bln = true;

            string databaseFolderToExtract = null;
            try
            {
                foreach (string database in pDatabaseList)
                {
                    // Backslashes become forward slashes; for example, folder C:\Media\Client1 and
                    // MusicDatabaseV13.db3 give C:/Media/Client1/MusicDatabaseV13.db3.
                    databaseFolderToExtract = pDatabaseFolder.Replace("\\", "/") + "/" + database;
                    switch (database)
                    {
                        case "FanartHandler.db3":
                            StorageHelper.FanartHandler = databaseFolderToExtract;
                            break;
                        case "FolderDatabase3.db3":
                            StorageHelper.FolderDatabase3 = databaseFolderToExtract;
                            break;
                        case "MusicDatabaseV13.db3":
                            StorageHelper.MusicDatabaseV13 = databaseFolderToExtract;
                            break;
                        case "PictureDatabase.db3":
                            StorageHelper.PictureDatabase = databaseFolderToExtract;
                            break;
                        case "VideoDatabaseV5.db3":
                            StorageHelper.VideoDatabaseV5 = databaseFolderToExtract;
                            break;
                    }
                }

                // Only the first name decides, so a list that mixed groups would still run a
                // single operation.
                switch (pDatabaseList[0])
                {
                    case "FanartHandler.db3":
                    case "FolderDatabase3.db3":
                    case "VideoDatabaseV5.db3":
                        globalMethodDM.ClearDownVideoDB();
                        break;
                    case "MusicDatabaseV13.db3":
                        globalMethodDM.PurgeOrphanedMusicData();
                        break;
                    case "PictureDatabase.db3":
                        globalMethodDM.ClearDownPictureDB();
                        break;
                };
            }
            catch (Exception ex)
            {
                bln = false;
                throw new Exception("ClearDown: error " + ex.Message + " " + ex.InnerException);
            }
            return bln;
        }

        /// <summary>
        /// Merges a database group across the folders in pDatabaseFolderList in three passes over
        /// globalMethodDM. First the Get...MaxID method runs for each name with paths on
        /// pDatabaseFolderList[1], the target. Next the Get method runs for every folder in turn,
        /// with index 0 read-only and index 1 writable. Finally the Extract method runs once per
        /// name with pClientToSync. The folder list needs at least two entries, and afterwards the
        /// StorageHelper paths point at the last folder. The method returns true or throws a
        /// wrapped Exception.
        /// </summary>
        private bool GetAndExtract(bool pClientToSync, List<string> pDatabaseFolderList, List<string> pDatabaseList)
        {
            bool bln = true;

            bool isReadOnly = false;
            int index = 0;
            string databaseFolderToExtract = null;

            try
            {
                foreach (string database in pDatabaseList)
                {
                    databaseFolderToExtract = pDatabaseFolderList[1].Replace("\\", "/") + "/" + database;
                    switch (database)
                    {
                        case "FanartHandler.db3":
                            StorageHelper.FanartHandler = databaseFolderToExtract;
                            globalMethodDM.GetFanartMaxID();
                            break;
                        case "FolderDatabase3.db3":
                            StorageHelper.FolderDatabase3 = databaseFolderToExtract;
                            globalMethodDM.GetFolderMaxID();
                            break;
                        case "MusicDatabaseV13.db3":
                            StorageHelper.MusicDatabaseV13 = databaseFolderToExtract;
                            globalMethodDM.GetMusicMaxID();
                            break;
                        case "PictureDatabase.db3":
                            StorageHelper.PictureDatabase = databaseFolderToExtract;
                            globalMethodDM.GetPictureMaxID();
                            break;
                        case "VideoDatabaseV5.db3":
                            StorageHelper.VideoDatabaseV5 = databaseFolderToExtract;
                            globalMethodDM.GetVideoMaxID();
                            break;
                    }
                }

                // Each folder's pass rewrites every StorageHelper path before its Get call, so the
                // order of pDatabaseFolderList decides which folder is read first.
                foreach (string database in pDatabaseFolderList)
                {
                    // Folders past index 1 match no case and keep isReadOnly false from the
                    // previous pass.
                    switch (index)
                    {
                        case 0:
                            isReadOnly = true;
                            break;
                        case 1:
                            isReadOnly = false;
                            break;
                    }
                    foreach (string db in pDatabaseList)
                    {
                        databaseFolderToExtract = database.Replace("\\", "/") + "/" + db;
                        switch (db)
                        {
                            case "FanartHandler.db3":
                                StorageHelper.FanartHandler = databaseFolderToExtract;
                                globalMethodDM.GetFanart(isReadOnly);
                                break;
                            case "FolderDatabase3.db3":
                                StorageHelper.FolderDatabase3 = databaseFolderToExtract;
                                globalMethodDM.GetFolder(isReadOnly);
                                break;
                            case "MusicDatabaseV13.db3":
                                StorageHelper.MusicDatabaseV13 = databaseFolderToExtract;
                                globalMethodDM.GetMusic(isReadOnly);
                                break;
                            case "PictureDatabase.db3":
                                StorageHelper.PictureDatabase = databaseFolderToExtract;
                                globalMethodDM.GetPicture(isReadOnly);
                                break;
                            case "VideoDatabaseV5.db3":
                                StorageHelper.VideoDatabaseV5 = databaseFolderToExtract;
                                globalMethodDM.GetVideo(isReadOnly);
                                break;
                        }
                    }
                    index++;
                }

                // Extract runs once per name, after every folder has been read, with the paths
                // still pointing at the last folder.
                foreach (string db in pDatabaseList)
                {
                    switch (db)
                    {
                        case "FanartHandler.db3":
                            globalMethodDM.ExtractFanart(pClientToSync);
                            break;
                        case "FolderDatabase3.db3":
                            globalMethodDM.ExtractFolder(pClientToSync);
                            break;
                        case "MusicDatabaseV13.db3":
                            globalMethodDM.ExtractMusic(pClientToSync);
                            break;
                        case "PictureDatabase.db3":
                            globalMethodDM.ExtractPicture(pClientToSync);
                            break;
                        case "VideoDatabaseV5.db3":
                            globalMethodDM.ExtractVideo(pClientToSync);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                bln = false;
                throw new Exception("GetAndExtract: error " + ex.Message + " " + ex.InnerException);
            }
            return bln;
        }

        /// <summary>
        /// Points each named StorageHelper path at pDatabaseFolder and calls the matching Set
        /// method. Callers run it right after a successful GetAndExtract, passing the folder that
        /// was GetAndExtract's index-1 target. Returns true or throws a wrapped Exception.
        /// </summary>
        private bool Set(string pDatabaseFolder, List<string> pDatabaseList)
        {
            bool bln = true;

            string databaseFolderToExtract = null;
            try
            {
                foreach (string database in pDatabaseList)
                {
                    databaseFolderToExtract = pDatabaseFolder.Replace("\\", "/") + "/" + database;
                    switch (database)
                    {
                        case "FanartHandler.db3":
                            StorageHelper.FanartHandler = databaseFolderToExtract;
                            globalMethodDM.SetFanart();
                            break;
                        case "FolderDatabase3.db3":
                            StorageHelper.FolderDatabase3 = databaseFolderToExtract;
                            globalMethodDM.SetFolder();
                            break;
                        case "MusicDatabaseV13.db3":
                            StorageHelper.MusicDatabaseV13 = databaseFolderToExtract;
                            globalMethodDM.SetMusic();
                            break;
                        case "PictureDatabase.db3":
                            StorageHelper.PictureDatabase = databaseFolderToExtract;
                            globalMethodDM.SetPicture();
                            break;
                        case "VideoDatabaseV5.db3":
                            StorageHelper.VideoDatabaseV5 = databaseFolderToExtract;
                            globalMethodDM.SetVideo();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                bln = false;
                throw new Exception("Set: error " + ex.Message + " " + ex.InnerException);
            }
            return bln;
        }

        /// <summary>
        /// Decides whether a clock minute, shifted by pOffSet, falls on a multiple of pInterval.
        /// For example, minute 57 with offset 3 and interval 15 gives 60, remainder 0, so true;
        /// minute 50 gives 53, remainder 8, so false. A sum of zero counts as a match. pInterval is
        /// never zero here, because VerifyConfiguration rejects intervals below 1 before the loop
        /// starts.
        /// </summary>
        private bool IsDivisible(int pTime, int pOffSet, int pInterval)
        {
            bool bln = false;
            int sumTotal = pTime + pOffSet;
            if (sumTotal == 0)
            {
                bln = true;
            }
            else
            {
                int remainder = sumTotal % pInterval;
                if (remainder == 0)
                {
                    bln = true;
                }
                else
                {
                    bln = false;
                }
            }
            return bln;
        }

        /// <summary>
        /// Returns true as soon as pDatabase is locked in any client folder other than pFolder; a
        /// null pFolder checks every client folder. An exception is logged and the method returns
        /// false, so a failed check counts as unlocked.
        /// </summary>
        private bool IsLocked(string pFolder, string pDatabase)
        {
            bool result = false;
            FileInfo fileInfo;
            DirectoryInfo directoryInfo = null;
            if (pFolder != null) { directoryInfo = new DirectoryInfo(pFolder); }

            try
            {
                foreach (ClientFolder clientFolder in clientFolderList)
                {
                    // Stored folder names are rewritten in place with the platform's separator so
                    // they compare against DirectoryInfo.FullName.
                    clientFolder.folderName = clientFolder.folderName.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

                    // pFolder is excluded only when its DirectoryInfo.FullName equals the
                    // normalised stored name exactly.
                    if ((pFolder == null) || (clientFolder.folderName != directoryInfo.FullName))
                    {
                        fileInfo = new FileInfo(clientFolder.folderName + "\\" + pDatabase);
                        result = GlobalMethod.IsFileLocked(fileInfo);
                        if (result)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEvent("IsLocked has failed for the following reason: " + ex.Message + ".");
            }
            return result;
        }

        /// <summary>
        /// Changed handler shared by every client folder watcher, run on a thread-pool thread for
        /// each LastWrite to a *.db3 file. It matches the file to a stored client folder and
        /// database and ignores files that match neither. A primary database is merged into the
        /// sync folder's copy, cleared down there, merged back into the triggering folder, and then
        /// copied from that folder to the other client folders. A non-primary database is only
        /// copied. When a copy is locked in another client folder, it goes to the queue folder
        /// instead, for ProcessQueue to deliver later.
        /// </summary>
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            FileInfo fileinfo = new FileInfo(e.FullPath);

            List<string> databaseFolderList = null;
            List<string> databaseNameList = null;
            List<string> clearDownMusic = null;
            List<string> clearDownPicture = null;
            List<string> clearDownVideo = null;

            FileInfo fileinfoTo;
            FileInfo fileinfoQueue;
            FileInfo fileinfoLock;

            DirectoryInfo directoryInfo = new DirectoryInfo(sFolderSync);
            FileInfo[] FilesDatabaseSync = directoryInfo.GetFiles();

            // Watcher callbacks can arrive on several thread-pool threads at once. Each one waits
            // here until no change, maintenance or queue pass is running, and marks its own.
            lock (_runningGate) { while (_isRunningChanged | _isRunningMaintain | _isRunningQueue) { Thread.Sleep(5000); } _isRunningChanged = true; } // Do not start change event while system is being maintained

            // These fields are also used by ProcessClearDownDB; the flag gate above keeps the two
            // passes from using them at the same moment.
            clientDatabase = null;
            clientFolder = null;

            try
            {
                // Exact, case-sensitive string match against the folder name as stored. IsLocked
                // and DistributeVideo rewrite stored names with the platform's separator, the form
                // DirectoryName takes.
                clientFolder = clientFolderList.Find(d => d.folderName == fileinfo.DirectoryName);
                // Matched by file name alone, so the same database name in any client folder maps
                // to a single entry.
                clientDatabase = clientDatabaseList.Find(d => d.databaseName == fileinfo.Name);

                // Both lookups must succeed. A write to any other .db3 file, or in a folder whose
                // stored name is written differently, does nothing, although the callback still
                // waited its turn at the gate.
                if (clientFolder != null & clientDatabase != null)
                {
                    // Watchers are turned off while this pass writes into client folders, so those
                    // writes raise no further Changed events; the finally block turns them back
                    // on.
                    RaiseEvents(false);

                    // Looks the same entry up again by name. Convert.ToBoolean counts any non-zero
                    // isPrimary as primary, whereas the loops below test isPrimary == 1.
                    bool isPrimary = Convert.ToBoolean(clientDatabaseList.Find(d => d.databaseName == clientDatabase.databaseName).isPrimary);

                    LogEvent("The Media Sync Service received a request from\n" + fileinfo.DirectoryName + "\nDatabase: " + e.Name, EventLogEntryType.Information);

                    if (isPrimary)
                    {
                        switch (clientDatabase.databaseName)
                        {
                            case "MusicDatabaseV13.db3":
                                databaseFolderList = new List<string>();
                                databaseFolderList.Add(fileinfo.DirectoryName); // Source of sync always in the first entry in list
                                databaseFolderList.Add(sFolderSync);
                                databaseNameList = new List<string>();
                                // If the sync folder has no copy yet, the client's file is copied
                                // there to seed it and the name is left out of databaseNameList,
                                // so the first merge skips it.
                                fileinfoLock = new FileInfo(sFolderSync + "\\" + clientDatabase.databaseName);
                                if (!fileinfoLock.Exists)
                                {
                                    FileInfo fileinfoFrom = new FileInfo(fileinfo.DirectoryName + "\\" + clientDatabase.databaseName);
                                    CopyFile(fileinfoFrom, fileinfoLock.FullName);
                                }
                                else
                                {
                                    databaseNameList.Add(clientDatabase.databaseName);
                                }
                                break;
                            case "PictureDatabase.db3":
                                databaseFolderList = new List<string>();
                                databaseFolderList.Add(fileinfo.DirectoryName); // Source of sync always in the first entry in list
                                databaseFolderList.Add(sFolderSync);
                                databaseNameList = new List<string>();
                                fileinfoLock = new FileInfo(sFolderSync + "\\" + clientDatabase.databaseName);
                                if (!fileinfoLock.Exists)
                                {
                                    FileInfo fileinfoFrom = new FileInfo(fileinfo.DirectoryName + "\\" + clientDatabase.databaseName);
                                    CopyFile(fileinfoFrom, fileinfoLock.FullName);
                                }
                                else
                                {
                                    databaseNameList.Add(clientDatabase.databaseName);
                                }
                                break;
                            case "FanartHandler.db3":
                            case "FolderDatabase3.db3":
                            case "VideoDatabaseV5.db3":
                                databaseFolderList = new List<string>();
                                databaseFolderList.Add(fileinfo.DirectoryName); // Source of sync always in the first entry in list
                                databaseFolderList.Add(sFolderSync);
                                databaseNameList = new List<string>();
                                // Any one of the three video-group files pulls in every primary
                                // entry among FanartHandler, FolderDatabase3 and VideoDatabaseV5;
                                // each is taken from the triggering folder and seeded or merged in
                                // the same way.
                                foreach (ClientDatabase listedDatabase in clientDatabaseList)
                                {
                                    if (listedDatabase.isPrimary == 1)
                                    {
                                        switch (listedDatabase.databaseName)
                                        {
                                            case "FanartHandler.db3":
                                            case "FolderDatabase3.db3":
                                            case "VideoDatabaseV5.db3":
                                                fileinfoLock = new FileInfo(sFolderSync + "\\" + listedDatabase.databaseName);
                                                if (!fileinfoLock.Exists)
                                                {
                                                    FileInfo fileinfoFrom = new FileInfo(fileinfo.DirectoryName + "\\" + listedDatabase.databaseName);
                                                    CopyFile(fileinfoFrom, fileinfoLock.FullName);
                                                }
                                                else
                                                {
                                                    databaseNameList.Add(listedDatabase.databaseName);
                                                }
                                                break;
                                        }
                                    }
                                }
                                break;
                        }

                        // Runs only when at least one name already had a sync copy; the three case
                        // branches make the same calls, with the triggering folder as read-only
                        // source and the sync folder as target.
                        if (databaseNameList.Count > 0)
                        {
                            switch (clientDatabase.databaseName)
                            {
                                case "MusicDatabaseV13.db3":
                                    if (GetAndExtract(true, databaseFolderList, databaseNameList))
                                    {
                                        Set(sFolderSync, databaseNameList);
                                    }
                                    break;
                                case "PictureDatabase.db3":
                                    if (GetAndExtract(true, databaseFolderList, databaseNameList))
                                    {
                                        Set(sFolderSync, databaseNameList);
                                    }
                                    break;
                                case "FanartHandler.db3":
                                case "FolderDatabase3.db3":
                                case "VideoDatabaseV5.db3":
                                    if (GetAndExtract(true, databaseFolderList, databaseNameList))
                                    {
                                        Set(sFolderSync, databaseNameList);
                                    }
                                    break;
                            }
                        }

                        // Clear-down runs on the sync folder copies of every primary database,
                        // split into three groups, whichever database raised the event; ClearDown
                        // picks each group's operation from its first name.
                        clearDownMusic = new List<string>();
                        clearDownPicture = new List<string>();
                        clearDownVideo = new List<string>();
                        foreach (ClientDatabase listedDatabase in clientDatabaseList)
                        {
                            if (listedDatabase.isPrimary == 1)
                            {
                                switch (listedDatabase.databaseName)
                                {
                                    case "MusicDatabaseV13.db3":
                                        clearDownMusic.Add(listedDatabase.databaseName);
                                        break;
                                    case "PictureDatabase.db3":
                                        clearDownPicture.Add(listedDatabase.databaseName);
                                        break;
                                    case "FanartHandler.db3":
                                    case "FolderDatabase3.db3":
                                    case "VideoDatabaseV5.db3":
                                        clearDownVideo.Add(listedDatabase.databaseName);
                                        break;
                                }
                            }
                        }

                        if (clearDownMusic.Count > 0) { ClearDown(sFolderSync, clearDownMusic); }
                        if (clearDownPicture.Count > 0) { ClearDown(sFolderSync, clearDownPicture); }
                        if (clearDownVideo.Count > 0) { ClearDown(sFolderSync, clearDownVideo); }

                        // From here databaseFolderList holds database names and databaseNameList
                        // holds folders, so in this second merge the sync folder is the read-only
                        // source and the triggering folder is the target.
                        databaseFolderList = new List<string>();
                        switch (clientDatabase.databaseName)
                        {
                            case "MusicDatabaseV13.db3":
                                databaseFolderList.Add(clientDatabase.databaseName);
                                break;
                            case "PictureDatabase.db3":
                                databaseFolderList.Add(clientDatabase.databaseName);
                                break;
                            case "FanartHandler.db3":
                            case "FolderDatabase3.db3":
                            case "VideoDatabaseV5.db3":
                                foreach (ClientDatabase listedDatabase in clientDatabaseList)
                                {
                                    if (listedDatabase.isPrimary == 1)
                                    {
                                        switch (listedDatabase.databaseName)
                                        {
                                            case "FanartHandler.db3":
                                            case "FolderDatabase3.db3":
                                            case "VideoDatabaseV5.db3":
                                                databaseFolderList.Add(listedDatabase.databaseName);
                                                break;
                                        }
                                    }
                                }
                                break;
                        }

                        databaseNameList = new List<string>();
                        databaseNameList.Add(sFolderSync); // Source of database to sync always in the first entry in list
                        databaseNameList.Add(fileinfo.DirectoryName);

                        // Set points the paths at the triggering folder, the same folder
                        // GetAndExtract used as its target.
                        switch (clientDatabase.databaseName)
                        {
                            case "MusicDatabaseV13.db3":
                                if (GetAndExtract(true, databaseNameList, databaseFolderList))
                                {
                                    Set(fileinfo.DirectoryName, databaseFolderList);
                                }
                                break;
                            case "PictureDatabase.db3":
                                if (GetAndExtract(true, databaseNameList, databaseFolderList))
                                {
                                    Set(fileinfo.DirectoryName, databaseFolderList);
                                }
                                break;
                            case "FanartHandler.db3":
                            case "FolderDatabase3.db3":
                            case "VideoDatabaseV5.db3":
                                if (GetAndExtract(true, databaseNameList, databaseFolderList))
                                {
                                    Set(fileinfo.DirectoryName, databaseFolderList);
                                }
                                break;
                        }

                        // Every client database, primary or not, is copied out of the triggering
                        // folder; if IsLocked finds the file locked in any other client folder,
                        // the copy goes only to the queue folder and none of the unlocked folders
                        // receives it now.
                        foreach (ClientDatabase listedDatabase in clientDatabaseList)
                        {
                            fileinfoTo = new FileInfo(clientFolder.folderName + "\\" + listedDatabase.databaseName);

                            if (!IsLocked(clientFolder.folderName, listedDatabase.databaseName))
                            {
                                // The source path and the exclusion path are the same, so
                                // DistributeVideo skips the triggering folder and copies to every
                                // other one.
                                DistributeVideo(fileinfoTo.FullName, clientFolder.folderName + "\\" + listedDatabase.databaseName);
                            }
                            else
                            {
                                fileinfoQueue = new FileInfo(sFolderQueue + "\\" + listedDatabase.databaseName);
                                CopyFile(fileinfoTo, fileinfoQueue.FullName);
                            }
                        }
                    }
                    else
                    {
                        // A non-primary database is not merged; only the file that changed is
                        // copied out, or queued when it is locked elsewhere.
                        fileinfoTo = new FileInfo(clientFolder.folderName + "\\" + clientDatabase.databaseName);
                        if (!IsLocked(clientFolder.folderName, clientDatabase.databaseName))
                        {
                            DistributeVideo(fileinfoTo.FullName, clientFolder.folderName + "\\" + clientDatabase.databaseName);
                        }
                        else
                        {
                            fileinfoQueue = new FileInfo(sFolderQueue + "\\" + clientDatabase.databaseName);
                            CopyFile(fileinfoTo, fileinfoQueue.FullName);
                        }
                    }
                }
                // Returning from inside the try still runs the finally block.
                return;
            }
            catch (Exception ex)
            {
                LogEvent("OnChanged has failed for the following reason: " + ex.Message + ".");
                // Any exception here, including those rethrown by GetAndExtract, Set or ClearDown,
                // sets _stopping, so the worker loop ends and the service stops.
                _stopping = true;
            }
            finally
            {
                // Turns the watchers back on even when nothing matched and they were never turned
                // off, then releases the flag so waiting passes can go ahead.
                RaiseEvents(true);
                _isRunningChanged = false;
            }
        }

        /// <summary>
        /// Scheduled maintenance of the first client folder's primary databases. It records each
        /// file's LastWriteTime, runs ClearDown by group on that folder, and reads the times again
        /// through the paths ClearDown left in StorageHelper. Each database whose time changed is
        /// then copied to the other client folders, unless one of them holds it locked. Locked
        /// copies are skipped rather than queued.
        /// </summary>
        private void ProcessClearDownDB()
        {
            bool hasChanged = false;
            // Slots 0 to 4 are fixed per database name, whatever the number of client databases.
            DateTime[] lastWriteTimeFrom = new DateTime[5];
            DateTime[] lastWriteTimeTo = new DateTime[5];
            FileInfo fileinfoTo;
            FileInfo fileinfoFrom;
            List<string> clearDownMusic = null;
            List<string> clearDownPicture = null;
            List<string> clearDownVideo = null;

            // Already set by ThreadStart under the gate; it is set again here and cleared in the
            // finally block.
            _isRunningMaintain = true;
            RaiseEvents(false);
            try
            {
                clientFolder = null;
                // Only the first client folder is maintained and used as the copy source;
                // SetWatcher has already refused to start the loop when the list is empty.
                clientFolder = clientFolderList[0];

                // lastWriteTimeTo receives the times before the clear-down. A database that is
                // absent or not primary leaves both of its slots at the default value, so it never
                // counts as changed.
                foreach (ClientDatabase listedDatabase in clientDatabaseList)
                {
                    if (listedDatabase.isPrimary == 1)
                    {
                        switch (listedDatabase.databaseName)
                        {
                            case "FanartHandler.db3":
                                fileinfoFrom = new FileInfo(clientFolder.folderName.Replace("\\","/") + "/" + listedDatabase.databaseName);
                                lastWriteTimeTo[0] = fileinfoFrom.LastWriteTime;
                                break;
                            case "FolderDatabase3.db3":
                                fileinfoFrom = new FileInfo(clientFolder.folderName.Replace("\\", "/") + "/" + listedDatabase.databaseName);
                                lastWriteTimeTo[1] = fileinfoFrom.LastWriteTime;
                                break;
                            case "MusicDatabaseV13.db3":
                                fileinfoFrom = new FileInfo(clientFolder.folderName.Replace("\\", "/") + "/" + listedDatabase.databaseName);
                                lastWriteTimeTo[2] = fileinfoFrom.LastWriteTime;
                                break;
                            case "PictureDatabase.db3":
                                fileinfoFrom = new FileInfo(clientFolder.folderName.Replace("\\", "/") + "/" + listedDatabase.databaseName);
                                lastWriteTimeTo[3] = fileinfoFrom.LastWriteTime;
                                break;
                            case "VideoDatabaseV5.db3":
                                fileinfoFrom = new FileInfo(clientFolder.folderName.Replace("\\", "/") + "/" + listedDatabase.databaseName);
                                lastWriteTimeTo[4] = fileinfoFrom.LastWriteTime;
                                break;
                        }
                    }
                }

                clearDownMusic = new List<string>();
                clearDownPicture = new List<string>();
                clearDownVideo = new List<string>();
                foreach (ClientDatabase listedDatabase in clientDatabaseList)
                {
                    if (listedDatabase.isPrimary == 1)
                    {
                        switch (listedDatabase.databaseName)
                        {
                            case "MusicDatabaseV13.db3":
                                clearDownMusic.Add(listedDatabase.databaseName);
                                break;
                            case "PictureDatabase.db3":
                                clearDownPicture.Add(listedDatabase.databaseName);
                                break;
                            case "FanartHandler.db3":
                            case "FolderDatabase3.db3":
                            case "VideoDatabaseV5.db3":
                                clearDownVideo.Add(listedDatabase.databaseName);
                                break;
                        }
                    }
                }

                // Folder paths reach ClearDown with backslashes and are converted there;
                // afterwards each StorageHelper path points at this folder's copy of the file.
                if (clearDownMusic.Count > 0) { ClearDown(clientFolder.folderName, clearDownMusic); }
                if (clearDownPicture.Count > 0) { ClearDown(clientFolder.folderName, clearDownPicture); }
                if (clearDownVideo.Count > 0) { ClearDown(clientFolder.folderName, clearDownVideo); }

                // lastWriteTimeFrom receives the times after the clear-down, read through those
                // StorageHelper paths with the slashes turned back.
                foreach (ClientDatabase listedDatabase in clientDatabaseList)
                {
                    if (listedDatabase.isPrimary == 1)
                    {
                        switch (listedDatabase.databaseName)
                        {
                            case "FanartHandler.db3":
                                fileinfoFrom = new FileInfo(StorageHelper.FanartHandler.Replace("/", "\\"));
                                lastWriteTimeFrom[0] = fileinfoFrom.LastWriteTime;
                                break;
                            case "FolderDatabase3.db3":
                                fileinfoFrom = new FileInfo(StorageHelper.FolderDatabase3.Replace("/", "\\"));
                                lastWriteTimeFrom[1] = fileinfoFrom.LastWriteTime;
                                break;
                            case "MusicDatabaseV13.db3":
                                fileinfoFrom = new FileInfo(StorageHelper.MusicDatabaseV13.Replace("/", "\\"));
                                lastWriteTimeFrom[2] = fileinfoFrom.LastWriteTime;
                                break;
                            case "PictureDatabase.db3":
                                fileinfoFrom = new FileInfo(StorageHelper.PictureDatabase.Replace("/", "\\"));
                                lastWriteTimeFrom[3] = fileinfoFrom.LastWriteTime;
                                break;
                            case "VideoDatabaseV5.db3":
                                fileinfoFrom = new FileInfo(StorageHelper.VideoDatabaseV5.Replace("/", "\\"));
                                lastWriteTimeFrom[4] = fileinfoFrom.LastWriteTime;
                                break;
                        }
                    }
                }

                // Any differing slot writes one Information entry; a clear-down that changed no
                // file logs nothing and copies nothing.
                if (lastWriteTimeFrom[0] != lastWriteTimeTo[0] 
                    || lastWriteTimeFrom[1] != lastWriteTimeTo[1] 
                    || lastWriteTimeFrom[2] != lastWriteTimeTo[2] 
                    || lastWriteTimeFrom[3] != lastWriteTimeTo[3] 
                    || lastWriteTimeFrom[4] != lastWriteTimeTo[4])
                {
                    LogEvent("The Media Sync Service has cleared down the client databases.", EventLogEntryType.Information);

                    foreach (ClientDatabase listedDatabase in clientDatabaseList)
                    {
                        if (listedDatabase.isPrimary == 1)
                        {
                            // Recomputed for each primary entry from its own slot.
                            hasChanged = false;
                            switch (listedDatabase.databaseName)
                            {
                                case "FanartHandler.db3":
                                    if (lastWriteTimeFrom[0] != lastWriteTimeTo[0]) { hasChanged = true; }
                                    break;
                                case "FolderDatabase3.db3":
                                    if (lastWriteTimeFrom[1] != lastWriteTimeTo[1]) { hasChanged = true; }
                                    break;
                                case "MusicDatabaseV13.db3":
                                    if (lastWriteTimeFrom[2] != lastWriteTimeTo[2]) { hasChanged = true; }
                                    break;
                                case "PictureDatabase.db3":
                                    if (lastWriteTimeFrom[3] != lastWriteTimeTo[3]) { hasChanged = true; }
                                    break;
                                case "VideoDatabaseV5.db3":
                                    if (lastWriteTimeFrom[4] != lastWriteTimeTo[4]) { hasChanged = true; }
                                    break;
                            }
                        }

                        if (hasChanged)
                        {
                            fileinfoTo = new FileInfo(clientFolder.folderName + "\\" + listedDatabase.databaseName);
                            // Copies from the first folder to the others only when no other client
                            // folder holds the file locked; otherwise this change is not
                            // distributed in this pass.
                            if (!IsLocked(clientFolder.folderName, listedDatabase.databaseName))
                            {
                                DistributeVideo(fileinfoTo.FullName, clientFolder.folderName + "\\" + listedDatabase.databaseName);
                            }
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                LogEvent("ProcessClearDownDB has failed for the following reason: " + ex.Message + ".");
                // A failure here sets _stopping, so the service stops after the current loop pass.
                _stopping = true;
            }
            finally
            {
                RaiseEvents(true);
                _isRunningMaintain = false;
            }
        }

        /// <summary>
        /// Delivers files that OnChanged left in the queue folder. Each queued primary database is
        /// first merged with the sync folder copy, with the sync copy read-only and the queued copy
        /// as target. The queue folder's copy of every primary database is then sent to all client
        /// folders. A non-primary file is copied as it is. Each file is deleted from the queue once
        /// handled, and the whole run is skipped when the queue folder is empty.
        /// </summary>
        private void ProcessQueue()
        {
            FileInfo fileinfoSource;
            FileInfo[] Files;
            List<string> databaseList = null;
            List<string> databaseFolderList = null;

            DirectoryInfo directoryInfo = new DirectoryInfo(sFolderQueue);
            Files = directoryInfo.GetFiles();
            // An empty queue returns at once without touching the flags or watchers. GetFiles
            // above sits outside the try, so a missing queue folder throws back to ThreadStart's
            // catch.
            if (Files.Length > 0)
            {
                _isRunningQueue = true;
                RaiseEvents(false);
                try
                {
                    foreach (FileInfo file in Files)
                    {
                        // A file whose name matches no client database gives Find a null result,
                        // and the dereference throws; the catch below turns that into a service
                        // stop.
                        if (Convert.ToBoolean(clientDatabaseList.Find(d => d.databaseName == file.Name).isPrimary))
                        {
                            databaseFolderList = new List<string>();
                            databaseFolderList.Add(sFolderSync);
                            databaseFolderList.Add(sFolderQueue);
                            databaseList = new List<string>();
                            databaseList.Add(file.Name);
                            if (GetAndExtract(true, databaseFolderList, databaseList))
                            {
                                Set(sFolderQueue, databaseList);
                            }

                            foreach (ClientDatabase listedDatabase in clientDatabaseList)
                            {
                                if (listedDatabase.isPrimary == 1)
                                {
                                    fileinfoSource = new FileInfo(sFolderQueue + "\\" + listedDatabase.databaseName);
                                    // A null exclusion sends the copy to every client folder,
                                    // since the source lies in the queue folder.
                                    DistributeVideo(fileinfoSource.FullName, null);
                                }
                            }
                        }
                        else
                        {
                            DistributeVideo(file.FullName, null);
                        }
                        // The file is deleted once its copies have been attempted; CopyFile
                        // absorbs copy failures, so the queued file is removed even when a copy
                        // did not happen.
                        file.Delete();
                    }
                    LogEvent("The Media Sync Service has processed the queue.", EventLogEntryType.Information);
                    return;
                }
                catch (Exception ex)
                {
                    LogEvent("ProcessQueue has failed for the following reason: " + ex.Message + ".");
                    // As in the other passes, a failure ends the worker loop and stops the
                    // service.
                    _stopping = true;
                }
                finally
                {
                    RaiseEvents(true);
                    _isRunningQueue = false;
                }
            }
        }

        /// <summary>
        /// Turns every watcher's events on or off together; each pass turns them off before it
        /// writes and back on in its finally block.
        /// </summary>
        private void RaiseEvents(bool pIsRaise)
        {
            foreach (FileSystemWatcher fileSystemWatcher in fileWatcherList)
            {
                fileSystemWatcher.EnableRaisingEvents = pIsRaise;
            }
        }

        /// <summary>
        /// Creates one watcher for each stored client folder, resolving the stored name to a full
        /// path, and sends LastWrite changes on *.db3 files to OnChanged, then switches them all
        /// on. It returns false and logs when there are no client folders or a watcher cannot be
        /// set up; ThreadStart then skips its loop and stops the service.
        /// </summary>
        private bool SetWatcher()
        {
            bool result = true;
            fileWatcherList = new List<FileSystemWatcher>();

            try
            {
                if (clientFolderList.Count > 0)
                {
                    DirectoryInfo directoryInfo;
                    foreach (ClientFolder clientFolder in clientFolderList)
                    {
                        fileSystemWatcher = new FileSystemWatcher();
                        directoryInfo = new DirectoryInfo(clientFolder.folderName);
                        fileSystemWatcher.Path = directoryInfo.FullName;
                        // Only LastWrite is watched, so creating, renaming or deleting a .db3 file
                        // raises nothing here; one save can raise Changed more than once, and each
                        // call waits its turn at the gate.
                        fileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite;
                        fileSystemWatcher.Filter = "*.db3";
                        fileSystemWatcher.Changed += new FileSystemEventHandler(OnChanged);

                        fileWatcherList.Add(fileSystemWatcher);
                    }
                }
                else
                {
                    result = false;
                    LogEvent("SetWatcher: No watcher folders have been setup. Please setup watcher folders before running this service.");
                }
                // Runs after the loop as well, where it does nothing if the list is empty.
                RaiseEvents(true);
            }
            catch (Exception ex)
            {
                result = false;
                LogEvent("SetWatcher has failed for the following reason: " + ex.Message + ".");
            }
            return result;
        }

        /// <summary>
        /// Writes an Error entry giving the throwing method, source, message, the supplied line
        /// number and the stack trace, under event ID 8888 and category 1.
        /// </summary>
        protected void LogEvent(Exception ex, int _pintLineNo)
        {
            EventLog.WriteEntry("Media Sync Service", "Method: " + ex.TargetSite.DeclaringType.FullName + "." + ex.TargetSite.Name + "()\r\n\r\nSource: " + ex.Source + "\r\n\r\nMessage: " + ex.Message + "\r\n\r\nLine No: " + _pintLineNo.ToString() + "\r\n\r\nStackTrace: " + ex.StackTrace + "\r\n\r\n", EventLogEntryType.Error, 8888, 1);
        }

        /// <summary>
        /// Every message logged through this overload becomes an Error entry, the configuration
        /// checks included.
        /// </summary>
        protected void LogEvent(string exMessage)
        {
            EventLog.WriteEntry("Media Sync Service", "Message: " + exMessage + "\r\n\r\n", EventLogEntryType.Error, 8888, 1);
        }

        /// <summary>
        /// Used with Information for normal progress messages and for failures caught in
        /// ThreadStart.
        /// </summary>
        protected void LogEvent(string exMessage, EventLogEntryType pEventLogEntryType)
        {
            EventLog.WriteEntry("Media Sync Service", "Message: " + exMessage + "\r\n\r\n", pEventLogEntryType, 8888, 1);
        }

        /// <summary>
        /// Releases the container created in InitializeComponent, then lets ServiceBase dispose its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
