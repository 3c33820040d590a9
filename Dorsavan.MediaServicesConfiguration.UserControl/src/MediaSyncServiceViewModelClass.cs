/*
 * Edits the media sync Windows service's settings from a WPF view. It reads the service's
 * executable configuration into dependency properties, lets the user pick or create the client
 * database, sync, queue and video database locations, and writes the settings back around a
 * service stop and restart. The constructor must run first on the UI thread: it finds the service
 * controller and install folder, and captures the dispatcher that every worker marshals through.
 * The loaded handler then reads the settings, connects the client database and fills the folder
 * list in a worker. All three workers share the single backGroundWorker field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using Dorsavan.Global;
using Dorsavan.MediaDatabase.DataManager;
using Dorsavan.MediaServicesConfiguration.Common;
using Dorsavan.MediaServicesConfiguration.Storage;
using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.Framework;
using Dorsavan.Xaml.Global;

namespace Dorsavan.MediaServicesConfiguration.UserControl
{
    /// <summary>
    /// The base class supplies the members used here but not declared: _currentDispatcher,
    /// gridList, StatusText, SetFocus, DependencySimpleDetailBaseClass_Loaded and the overridden
    /// ValidateForm. The class is not partial, so those names can only come from there.
    /// </summary>
    public class MediaSyncServiceViewModelClass : DependencySimpleDetailClass
    {
        #region "Declaration Section"

        #region "Private Fields"

        /// <summary>
        /// Three helper instances from three namespaces. globalMethod serves file and service work
        /// (IsFileLocked, CopyFile, IsServiceRunning, ServiceStart, ServiceStop, ServiceSearch).
        /// globalMethodMedia only looks up the service install folder. globalMethodDM reads and
        /// writes the client database.
        /// </summary>
        private Global.GlobalMethodClass globalMethod = new Global.GlobalMethodClass();
        private MediaServicesConfiguration.Common.GlobalMethodClass globalMethodMedia = new MediaServicesConfiguration.Common.GlobalMethodClass();
        private MediaDatabase.DataManager.GlobalMethodClass globalMethodDM = new MediaDatabase.DataManager.GlobalMethodClass();

        /// <summary>
        /// Backing fields for the bound commands. Each is created on the first read of its matching
        /// command property and then reused, so a binding always gets the same instance.
        /// </summary>
        private System.Windows.Input.ICommand relayCommandWPFAdd;
        private System.Windows.Input.ICommand relayCommandWPFFind;
        private System.Windows.Input.ICommand relayCommandWPFCreateClientDatabase;
        private System.Windows.Input.ICommand relayCommandWPFCreateSyncDatabase;
        private System.Windows.Input.ICommand relayCommandWPFCreateVideoDatabase;
        private System.Windows.Input.ICommand relayCommandWPFFindClientDatabase;
        private System.Windows.Input.ICommand relayCommandWPFFindSyncDatabase;
        private System.Windows.Input.ICommand relayCommandWPFFindFolderQueue;
        private System.Windows.Input.ICommand relayCommandWPFRemove;
        private System.Windows.Input.ICommand relayCommandWPFSave;
        private System.Windows.Input.ICommand relayCommandWPFService;

        /// <summary>
        /// Both dialogs are built afresh on every use. folderBrowser is set back to null at the end
        /// of each method that opens one.
        /// </summary>
        private FolderBrowserDialog folderBrowser;
        private OpenFileDialog openFileDialog;
        /// <summary>
        /// Null when the constructor's lookup threw. ServiceStart, ServiceStop, IsServiceRunning
        /// and CreateVideoDatabase test for null before touching it.
        /// </summary>
        private System.ServiceProcess.ServiceController MediaSyncController;
        /// <summary>
        /// A snapshot of the installed services taken once in the constructor. SaveSettings
        /// searches it to decide whether a stop and restart is attempted.
        /// </summary>
        private System.ServiceProcess.ServiceController[] services;

        /// <summary>
        /// The one worker slot shared by PopulateClientVideoDatabases, ProcessVideoDatabase and
        /// SaveSettings. It is non-null from the start of a run until that run's RunWorkerCompleted
        /// handler disposes it and clears it. Save returns at once while it is set.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backGroundWorker;
        /// <summary>
        /// Opened from the service executable both when the view loads and again at the start of
        /// each save, so a save writes through a freshly read copy.
        /// </summary>
        private System.Configuration.Configuration configurationFile;

        /// <summary>
        /// The owning user control, used for status text, focus and layout refreshes.
        /// </summary>
        private readonly MediaSyncServiceClass _mediaSyncServiceClass;
        /// <summary>
        /// The folder holding the service executable. The executable's file name is appended after
        /// a backslash to open its configuration.
        /// </summary>
        private string sMediaSyncServicePath;

        #endregion

        #region "Privare Properties"

        /// <summary>
        /// Working copy of the client folders. GetClientFolders replaces it on the worker thread.
        /// Add and Remove edit it, DistributeVideo walks it, and CreateVideoDatabase checks its
        /// count. Its contents are copied into ClientVideoDatabaseList for display.
        /// </summary>
        public List<ClientFolder> clientVideoDatabaseList { get; set; }

        #endregion

        #region "Public Properties"

        /// <summary>
        /// The collection the view binds to. Present swaps in a new instance on every refresh
        /// instead of editing this one, so bindings see a replacement, not item changes.
        /// </summary>
        public ObservableCollection<ClientFolder> ClientVideoDatabaseList
        {
            get => (ObservableCollection<ClientFolder>)GetValue(TypeVideoDatabaseListProperty);
            set => SetValue(TypeVideoDatabaseListProperty, value);
        }

        /// <summary>
        /// Read from and saved to the "FolderQueue" app setting.
        /// </summary>
        public string FolderQueue
        {
            get => (string)GetValue(FolderQueueProperty);
            set => SetValue(FolderQueueProperty, value);
        }

        /// <summary>
        /// The row picked in the list. Remove acts on it by reference.
        /// </summary>
        public ClientFolder SelectedDatabase
        {
            get => (ClientFolder)GetValue(SelectedDatabaseProperty);
            set => SetValue(SelectedDatabaseProperty, value);
        }

        /// <summary>
        /// Set by Add to the folder found or created for the entered database. A null result from
        /// the lookup is what lets Add proceed.
        /// </summary>
        public ClientFolder ClientVideoDatabase
        {
            get => (ClientFolder)GetValue(ClientVideoDatabaseProperty);
            set => SetValue(ClientVideoDatabaseProperty, value);
        }

        /// <summary>
        /// Path typed or picked for a video database file. Add checks that it exists, and Add
        /// clears it after a successful add.
        /// </summary>
        public string VideoDatabase
        {
            get => (string)GetValue(VideoDatabaseProperty);
            set => SetValue(VideoDatabaseProperty, value);
        }

        /// <summary>
        /// ToolTip, ServiceAction and ServiceStatus are always set together by IsServiceRunning,
        /// from the same running flag.
        /// </summary>
        public string ToolTip
        {
            get => (string)GetValue(ToolTipProperty);
            set => SetValue(ToolTipProperty, value);
        }

        public string ServiceAction
        {
            get => (string)GetValue(ServiceActionProperty);
            set => SetValue(ServiceActionProperty, value);
        }

        public string ServiceStatus
        {
            get => (string)GetValue(ServiceStatusProperty);
            set => SetValue(ServiceStatusProperty, value);
        }

        public string ServerFolder
        {
            get => (string)GetValue(ServerFolderProperty);
            set => SetValue(ServerFolderProperty, value);
        }

        /// <summary>
        /// Registered like the other text properties, but this file never reads or writes it.
        /// </summary>
        public string ClientFolders
        {
            get => (string)GetValue(ClientFoldersProperty);
            set => SetValue(ClientFoldersProperty, value);
        }

        public string Databases
        {
            get => (string)GetValue(DatabasesProperty);
            set => SetValue(DatabasesProperty, value);
        }

        /// <summary>
        /// Path of the client database file. After a connect it is held with forward slashes, and
        /// each file check converts it back to backslashes first. Example:
        /// D:\Clients\MpTvClient.db3 is stored as D:/Clients/MpTvClient.db3.
        /// </summary>
        public string ClientDatabase
        {
            get => (string)GetValue(ClientDatabaseProperty);
            set => SetValue(ClientDatabaseProperty, value);
        }

        /// <summary>
        /// Despite the name this holds a folder, not a file. It round-trips through the
        /// "FolderSync" app setting, and only Directory.Exists is applied to it.
        /// </summary>
        public string SyncDatabase
        {
            get => (string)GetValue(SyncDatabaseProperty);
            set => SetValue(SyncDatabaseProperty, value);
        }

        public string SyncUsername
        {
            get => (string)GetValue(SyncUsernameProperty);
            set => SetValue(SyncUsernameProperty, value);
        }

        /// <summary>
        /// The integer settings are parsed with Convert.ToInt32 on load and written back with
        /// ToString on save. Nothing here checks their range or sign.
        /// </summary>
        public int IntervalSeconds
        {
            get => (int)GetValue(IntervalSecondsProperty);
            set => SetValue(IntervalSecondsProperty, value);
        }

        public int IntervalSecondsStartup
        {
            get => (int)GetValue(IntervalSecondsStartupProperty);
            set => SetValue(IntervalSecondsStartupProperty, value);
        }

        public int IntervalMaintainDB
        {
            get => (int)GetValue(IntervalMaintainDBProperty);
            set => SetValue(IntervalMaintainDBProperty, value);
        }

        public int IntervalProcessQueue
        {
            get => (int)GetValue(IntervalProcessQueueProperty);
            set => SetValue(IntervalProcessQueueProperty, value);
        }

        public int OffSet
        {
            get => (int)GetValue(OffSetProperty);
            set => SetValue(OffSetProperty, value);
        }

        /// <summary>
        /// Used as the "service is running" flag. IsServiceRunning sets it, and ControlService
        /// reads it to choose between stopping and starting.
        /// </summary>
        public bool IsIndeterminate
        {
            get => (bool)GetValue(IsIndeterminateProperty);
            set => SetValue(IsIndeterminateProperty, value);
        }

        /// <summary>
        /// Set to false while a populate or video fill runs, and back to true when that run
        /// finishes.
        /// </summary>
        public bool IsInputsEnabled
        {
            get => (bool)GetValue(IsInputsEnabledProperty);
            set => SetValue(IsInputsEnabledProperty, value);
        }

        public bool IsConfigured
        {
            get => (bool)GetValue(IsConfiguredProperty);
            set => SetValue(IsConfiguredProperty, value);
        }

        /// <summary>
        /// True only when the client database file exists and the sync folder exists as a
        /// directory. Every path or save change recomputes it in that two-step order.
        /// </summary>
        public bool IsDatabaseEntered
        {
            get => (bool)GetValue(IsDatabaseEnteredProperty);
            set => SetValue(IsDatabaseEnteredProperty, value);
        }

        #endregion

        #region "Dependency Properties"

        /// <summary>
        /// The register name of each dependency property matches its CLR wrapper.
        /// TypeVideoDatabaseListProperty backs ClientVideoDatabaseList, so XAML binds by that name.
        /// Defaults are null for reference types, 0 for ints and false for bools.
        /// </summary>
        public static readonly DependencyProperty TypeVideoDatabaseListProperty = System.Windows.DependencyProperty.Register("ClientVideoDatabaseList", typeof(ObservableCollection<ClientFolder>), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty FolderQueueProperty = DependencyProperty.Register("FolderQueue", typeof(string), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SelectedDatabaseProperty = System.Windows.DependencyProperty.Register("SelectedDatabase", typeof(ClientFolder), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ClientVideoDatabaseProperty = System.Windows.DependencyProperty.Register("ClientVideoDatabase", typeof(ClientFolder), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty VideoDatabaseProperty = System.Windows.DependencyProperty.Register("VideoDatabase", typeof(string), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ToolTipProperty = System.Windows.DependencyProperty.Register("ToolTip", typeof(string), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ServiceActionProperty = System.Windows.DependencyProperty.Register("ServiceAction", typeof(string), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ServiceStatusProperty = System.Windows.DependencyProperty.Register("ServiceStatus", typeof(string), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ServerFolderProperty = System.Windows.DependencyProperty.Register("ServerFolder", typeof(string), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ClientFoldersProperty = System.Windows.DependencyProperty.Register("ClientFolders", typeof(string), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty DatabasesProperty = System.Windows.DependencyProperty.Register("Databases", typeof(string), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ClientDatabaseProperty = System.Windows.DependencyProperty.Register("ClientDatabase", typeof(string), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SyncDatabaseProperty = System.Windows.DependencyProperty.Register("SyncDatabase", typeof(string), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SyncUsernameProperty = System.Windows.DependencyProperty.Register("SyncUsername", typeof(string), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(null));
        public static readonly DependencyProperty IntervalSecondsProperty = System.Windows.DependencyProperty.Register("IntervalSeconds", typeof(int), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(0));
        public static readonly DependencyProperty IntervalSecondsStartupProperty = System.Windows.DependencyProperty.Register("IntervalSecondsStartup", typeof(int), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(0));
        public static readonly DependencyProperty IntervalMaintainDBProperty = System.Windows.DependencyProperty.Register("IntervalMaintainDB", typeof(int), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(0));
        public static readonly DependencyProperty IntervalProcessQueueProperty = System.Windows.DependencyProperty.Register("IntervalProcessQueue", typeof(int), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(0));
        public static readonly DependencyProperty OffSetProperty = System.Windows.DependencyProperty.Register("OffSet", typeof(int), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(0));
        public static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsInputsEnabledProperty = DependencyProperty.Register("IsInputsEnabled", typeof(bool), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsConfiguredProperty = DependencyProperty.Register("IsConfigured", typeof(bool), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsDatabaseEnteredProperty = DependencyProperty.Register("IsDatabaseEntered", typeof(bool), typeof(MediaSyncServiceViewModelClass), new UIPropertyMetadata(false));

        #endregion

        #region "Command Properties"

        /// <summary>
        /// Every command uses a can-execute predicate that always returns true, so no command ever
        /// reports itself disabled.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                if (relayCommandWPFAdd == null)
                {
                    relayCommandWPFAdd = new RelayCommandClass(param => Add(),
                        param => true);
                }
                return relayCommandWPFAdd;
            }
        }

        public ICommand FindCommand
        {
            get
            {
                if (relayCommandWPFFind == null)
                {
                    relayCommandWPFFind = new RelayCommandClass(param => FindDatabases(),
                        param => true);
                }
                return relayCommandWPFFind;
            }
        }

        public ICommand CreateClientDatabaseCommand
        {
            get
            {
                if (relayCommandWPFCreateClientDatabase == null)
                {
                    relayCommandWPFCreateClientDatabase = new RelayCommandClass(param => CreateClientDatabase(),
                        param => true);
                }
                return relayCommandWPFCreateClientDatabase;
            }
        }

        public ICommand CreateSyncDatabaseCommand
        {
            get
            {
                if (relayCommandWPFCreateSyncDatabase == null)
                {
                    relayCommandWPFCreateSyncDatabase = new RelayCommandClass(param => CreateSyncDatabase(),
                        param => true);
                }
                return relayCommandWPFCreateSyncDatabase;
            }
        }

        public ICommand CreateVideoDatabaseCommand
        {
            get
            {
                if (relayCommandWPFCreateVideoDatabase == null)
                {
                    relayCommandWPFCreateVideoDatabase = new RelayCommandClass(param => CreateVideoDatabase(),
                        param => true);
                }
                return relayCommandWPFCreateVideoDatabase;
            }
        }

        public ICommand FindFolderQueueCommand
        {
            get
            {
                if (relayCommandWPFFindFolderQueue == null)
                {
                    relayCommandWPFFindFolderQueue = new RelayCommandClass(param => FindFolderQueue(),
                        param => true);
                }
                return relayCommandWPFFindFolderQueue;
            }
        }

        public ICommand FindClientDatabaseCommand
        {
            get
            {
                if (relayCommandWPFFindClientDatabase == null)
                {
                    relayCommandWPFFindClientDatabase = new RelayCommandClass(param => FindClientDatabase(),
                        param => true);
                }
                return relayCommandWPFFindClientDatabase;
            }
        }

        public ICommand FindSyncDatabaseCommand
        {
            get
            {
                if (relayCommandWPFFindSyncDatabase == null)
                {
                    relayCommandWPFFindSyncDatabase = new RelayCommandClass(param => FindSyncDatabase(),
                        param => true);
                }
                return relayCommandWPFFindSyncDatabase;
            }
        }

        public ICommand RemoveCommand
        {
            get
            {
                if (relayCommandWPFRemove == null)
                {
                    relayCommandWPFRemove = new RelayCommandClass(param => Remove(),
                        param => true);
                }
                return relayCommandWPFRemove;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                if (relayCommandWPFSave == null)
                {
                    relayCommandWPFSave = new RelayCommandClass(param => Save(),
                        param => true);
                }
                return relayCommandWPFSave;
            }
        }

        public ICommand ServiceCommand
        {
            get
            {
                if (relayCommandWPFService == null)
                {
                    relayCommandWPFService = new RelayCommandClass(param => ControlService(),
                        param => true);
                }
                return relayCommandWPFService;
            }
        }

        #endregion

        #endregion

        #region "Constructor Section"

        /// <summary>
        /// Must be constructed on the UI thread. Dispatcher.CurrentDispatcher is captured here, and
        /// every worker later marshals its UI updates through it.
        /// </summary>
        public MediaSyncServiceViewModelClass(MediaSyncServiceClass pMediaSyncServiceClass)
        {
            //Assign class
            _mediaSyncServiceClass = pMediaSyncServiceClass;

            //Initialize UI
            _currentDispatcher = Dispatcher.CurrentDispatcher;
            IsInputsEnabled = true;
            ClientVideoDatabaseList = new ObservableCollection<ClientFolder>();
            // gridList is an inherited field. It starts empty here and nothing else in this class
            // adds to it.
            gridList = new List<Grid>();

            //Global windows service
            try
            {
                // Every failure from here on is swallowed by the catch below. Then
                // MediaSyncController ends up null and sMediaSyncServicePath may stay unset, so
                // the service buttons do nothing.
                services = ServiceController.GetServices();
                // The service name is the description attached to MediaServices.MediaSyncService,
                // obtained through StorageHelper.GetDescription. SaveSettings searches the
                // services snapshot by that same text.
                MediaSyncController = new System.ServiceProcess.ServiceController(StorageHelper.GetDescription(MediaServices.MediaSyncService)); //Media Sync Services

                // Set the machine name of where the windows service is running
                MediaSyncController.MachineName = Environment.MachineName;

                // Get the windows service full path
                sMediaSyncServicePath = this.globalMethodMedia.GetWindowsServicePath(MediaSyncController.ServiceName);
            }
            catch
            {
                // A null controller is how the rest of the class learns the service is
                // unavailable.
                MediaSyncController = null;
            }
        }

        #endregion

        #region "Destructor Section"

        /// <summary>
        /// Only the controller reference is cleared. The worker, dialogs and configuration objects
        /// are left as they are.
        /// </summary>
        public void Dispose()
        {
            if (MediaSyncController != null)
            {
                MediaSyncController = null;
            }
        }
        #endregion

        #region "Event Part"

        #region "Load"
        /// <summary>
        /// Must run after the constructor, because it builds the configuration path from
        /// sMediaSyncServicePath. Each of the eight app setting keys must exist: a missing key
        /// gives a null entry, and reading .Value on it throws. Convert.ToInt32 turns a null value
        /// into 0 but throws on non-numeric text.
        /// </summary>
        public void MediaSyncServiceViewModel_Loaded()
        {
            //Call base class method
            DependencySimpleDetailBaseClass_Loaded();

            // Create current windows service configuration file
            configurationFile = ConfigurationManager.OpenExeConfiguration(sMediaSyncServicePath + @"\Dorsavan.MediaSyncService.exe");

            //Manage Media Sync Service
            IntervalSeconds = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalSeconds"].Value);
            IntervalSecondsStartup = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalSecondsStartup"].Value);
            IntervalMaintainDB = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalMaintainDB"].Value);
            IntervalProcessQueue = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalProcessQueue"].Value);
            OffSet = Convert.ToInt32(configurationFile.AppSettings.Settings["OffSet"].Value);
            // Two keys feed properties with other names: ClientDatabase keeps its name, while
            // SyncDatabase comes from "FolderSync".
            ClientDatabase = configurationFile.AppSettings.Settings["ClientDatabase"].Value;
            SyncDatabase = configurationFile.AppSettings.Settings["FolderSync"].Value;
            FolderQueue = configurationFile.AppSettings.Settings["FolderQueue"].Value;

            //Set focus
            SetFocus(_mediaSyncServiceClass);

            //Manage client sync databases
            IsDatabaseEntered = IsDatabasePresent(ClientDatabase);
            // The second check runs only if the first passed. Example: the client file exists but
            // the sync folder does not, so the flag ends false.
            if (IsDatabaseEntered)
            {
                IsDatabaseEntered = Directory.Exists(SyncDatabase);
            }

            //Connect to client database
            if (!string.IsNullOrEmpty(ClientDatabase))
            {
                // The static client path is set before ConnectClient, which follows it. It is set
                // even when the file turns out not to exist.
                MediaDatabase.Storage.StorageHelper.MpTvClientDatabase = ClientDatabase;
                if (IsValidLocation(MediaDatabase.Storage.StorageHelper.MpTvClientDatabase))
                {
                    //Get the a collection of client video databases
                    ClientVideoDatabaseList.Clear();
                    // The bound list is emptied before the worker starts, so the old rows
                    // disappear while the new ones load.
                    globalMethodDM.ConnectClient();
                    PopulateClientVideoDatabases();
                }
            }

            //Sync folder: the service keeps the merged copy of each database there
            MediaDatabase.Storage.StorageHelper.FolderSync = SyncDatabase;

            //Check if media sync service is running
            IsServiceRunning();
        }
        #endregion

        #endregion

        #region "Methods"

        #region "Database"

        #region "PopulateClientVideoDatabases"

        /// <summary>
        /// Reloads the client folders off the UI thread. The GetClientFolders call runs on the
        /// worker thread. Every cursor, input, status and list change goes back through
        /// _currentDispatcher.Invoke, which is synchronous, so the UI steps happen in the order
        /// written. RunWorkerCompleted runs on the thread that started the worker, here the UI
        /// thread, so focus can be set directly.
        /// </summary>
        private void PopulateClientVideoDatabases()
        {
            backGroundWorker = new System.ComponentModel.BackgroundWorker();
            backGroundWorker.WorkerSupportsCancellation = true;
            backGroundWorker.DoWork += (s, args) =>
            {
                // Cancellation is checked once, before any work. A request that arrives after this
                // point does not stop the run.
                if ((s as System.ComponentModel.BackgroundWorker).CancellationPending)
                {
                    args.Cancel = true;
                    return;
                }
                // Shared static flags. PropProcessRunning stays true for the whole run and is
                // cleared on the worker thread at the end.
                StorageHelper.PropProcessRunning = true;
                StorageHelper.IsRunInitialSetup = false;
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    //Use an hour glass
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                }));
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    IsInputsEnabled = false;
                }));
                // StatusText is set on the owning control, not on this view model.
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    //Feedback
                    _mediaSyncServiceClass.StatusText = "Populating databases...";
                }));

                //Populate client video databases
                clientVideoDatabaseList = globalMethodDM.GetClientFolders();
                // The list refresh must go through the dispatcher, because ClientVideoDatabaseList
                // is a dependency property owned by the UI thread.
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    PresentClientVideoDatabases(clientVideoDatabaseList);
                }));

                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    IsInputsEnabled = true;
                }));
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    Mouse.OverrideCursor = null;
                }));
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    //Feedback
                    _mediaSyncServiceClass.StatusText = "";
                }));

                StorageHelper.PropProcessRunning = false;
            };
            // Disposing and clearing the field here is what lets Save run again, since Save
            // refuses while the field is set.
            backGroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler((s, args) =>
            {
                backGroundWorker.Dispose();
                backGroundWorker = null;

                //Set focus
                SetFocus(_mediaSyncServiceClass);
            });
            backGroundWorker.RunWorkerAsync();
        }
        #endregion

        #region "ProcessVideoDatabase"
        /// <summary>
        /// Fills the newly created video database and copies it into every client folder except
        /// the one that already holds it.
        /// </summary>
        private void ProcessVideoDatabase(FileInfo pFileInfo, List<ClientFolder> pClientVideoDatabaseList)
        {
            // Like the populate worker, it holds the shared worker slot and marshals each UI step
            // through the dispatcher.
            backGroundWorker = new System.ComponentModel.BackgroundWorker();
            backGroundWorker.WorkerSupportsCancellation = true;
            // The database write and the distribution are wrapped in one dispatcher call, so the
            // wait cursor and disabled inputs stay on until both finish.
            backGroundWorker.DoWork += delegate (object s, DoWorkEventArgs args)
            {
                if ((s as System.ComponentModel.BackgroundWorker).CancellationPending)
                {
                    args.Cancel = true;
                    return;
                }
                // PropProcessRunning is set here on the worker thread but cleared at the end
                // through the dispatcher.
                StorageHelper.PropProcessRunning = true;
                StorageHelper.IsRunInitialSetup = false;
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    //Use an hour glass
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                }));
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    IsInputsEnabled = false;
                }));
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    //Feedback
                    _mediaSyncServiceClass.StatusText = "Creating video database...";
                }));

                // Both the video write and the file copies run inside one dispatcher call, so
                // this work actually happens on the UI thread while the worker waits.
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    //Write the extracted video rows to the new video database
                    globalMethodDM.SetVideo();

                    //Distribute to the client folders, except the folder holding the new file
                    DistributeVideo(pFileInfo.FullName, pFileInfo.FullName);
                }));

                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    IsInputsEnabled = true;
                }));
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    Mouse.OverrideCursor = null;
                }));
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    //Feedback
                    _mediaSyncServiceClass.StatusText = "";
                }));
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    StorageHelper.PropProcessRunning = false;
                }));
            };
            // The success message is shown from the UI thread once the worker ends, after focus
            // has gone back to the control.
            backGroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler((s, args) =>
            {
                backGroundWorker.Dispose();
                backGroundWorker = null;

                //Set focus
                SetFocus(_mediaSyncServiceClass);

                //Feedback
                System.Windows.MessageBox.Show("A new Video database has been setup successfully.\n\nYou may now start the Media Sync Service.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
            });
            backGroundWorker.RunWorkerAsync();
        }
        #endregion

        #region "PresentClientVideoDatabases"

        /// <summary>
        /// Refreshes the bound collection through Present, from the clientVideoDatabaseList field.
        /// </summary>
        private void PresentClientVideoDatabases(List<ClientFolder> pClientVideoDatabases)
        {
            //Present client video databjases
            Present(clientVideoDatabaseList);
        }
        #endregion

        #region "Present"

        /// <summary>
        /// Builds a new collection and copies entries in list order. An empty list leaves the view
        /// with an empty but non-null collection.
        /// </summary>
        private void Present(List<ClientFolder> pClientVideoDatabases)
        {
            //Initialize
            ClientVideoDatabaseList = new ObservableCollection<ClientFolder>();

            //Reload client video databases
            foreach (var clientVideoDatabase in pClientVideoDatabases)
            {
                ClientVideoDatabaseList.Add(clientVideoDatabase);
            }
        }
        #endregion

        #endregion

        #region "Add"

        /// <summary>
        /// Adds the folder of the entered video database to the client folders, and its file name,
        /// FanartHandler.db3 and FolderDatabase3.db3 (the service syncs and clears down the three as
        /// one group) to the client databases (as primary, so the service merges them). This happens only if the
        /// file exists and the client database does not already hold the folder.
        /// </summary>
        private void Add()
        {
            //Validate entered client database
            if (IsDatabasePresent(VideoDatabase))
            {
                //Check the database's folder has not already been added
                var videoDatabaseInfo = new FileInfo(VideoDatabase);
                // The folder is looked up by the file's directory. Two databases in the same
                // folder therefore count as a duplicate, whatever their file names.
                ClientVideoDatabase = globalMethodDM.GetClientFolder(videoDatabaseInfo.DirectoryName);

                if (ClientVideoDatabase == null)
                {
                    //Setup the client folder and the database names of the video group the service syncs there
                    ClientVideoDatabase = globalMethodDM.SetClientFolder(videoDatabaseInfo.DirectoryName);
                    globalMethodDM.SetClientDatabase(videoDatabaseInfo.Name, 1);
                    globalMethodDM.SetClientDatabase("FanartHandler.db3", 1);
                    globalMethodDM.SetClientDatabase("FolderDatabase3.db3", 1);

                    //Add the client database to client database list
                    clientVideoDatabaseList.Add(ClientVideoDatabase);
                    // The local list is extended first and then re-presented, so the new row
                    // appears without a reload from the database.
                    PresentClientVideoDatabases(clientVideoDatabaseList);

                    // Reset the Edit control
                    VideoDatabase = null;
                }
                else
                {
                    //Feedback
                    System.Windows.MessageBox.Show("The entered database is already in the video database list. \n\nPlease select another database.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
        #endregion

        #region "ControlService"

        /// <summary>
        /// A one-click toggle: a running service is stopped, anything else is started. The
        /// one-second sleep blocks the UI thread. A service that needs longer to change state may
        /// still read as its old state in the status refresh below.
        /// </summary>
        private void ControlService()
        {
            if (IsIndeterminate)
            {
                ServiceStop();
            }
            else
            {
                ServiceStart();
            }

            // Add time for service to start
            Thread.Sleep(1000);

            // Determine if the service is running
            IsServiceRunning();
        }

        #endregion

        #region "CopyFile"

        /// <summary>
        /// Overwrites the destination unless it exists and is locked. A locked destination is
        /// skipped, and the method still returns true. Only an exception from the copy returns
        /// false.
        /// </summary>
        private bool CopyFile(FileInfo pFileInfo, string pToFile)
        {
            var isSuccessful = true;

            var toFileInfo = new FileInfo(pToFile);
            try
            {
                //Ensure the to destination exists and is not locked
                // Otherwise just copy
                if (!toFileInfo.Exists || !globalMethod.IsFileLocked(toFileInfo))
                {
                    pFileInfo.CopyTo(pToFile, true);
                }
            }
            catch
            {
                isSuccessful = false;
            }
            return isSuccessful;
        }
        #endregion

        #region "DistributeVideo"

        /// <summary>
        /// Copies the given file into every client folder in the list, except the folder of
        /// pFileToExclude.
        /// </summary>
        private void DistributeVideo(string pFile, string pFileToExclude)
        {
            // Both FileInfo objects stay null when their path is null. A null exclusion means
            // every folder in the list receives the copy.
            FileInfo tmpFileInfo = null;
            FileInfo tmpFileInfoToExclude = null;

            // Get file information for the file to copy
            if (pFile != null)
            {
                tmpFileInfo = new FileInfo(pFile);
            }

            // Get file information for the file to exclude
            if (pFileToExclude != null)
            {
                tmpFileInfoToExclude = new FileInfo(pFileToExclude);
            }

            //Distribute to client sync databases - excluding the file to exclude
            foreach (var clientVideoDatabase in clientVideoDatabaseList)
            {
                //Replace forward slashes with backward slashes
                clientVideoDatabase.folderName = clientVideoDatabase.folderName.Replace("/", @"\");

                // Exclude file
                if (tmpFileInfoToExclude == null || clientVideoDatabase.folderName != tmpFileInfoToExclude.DirectoryName)
                {
                    // Distribute file to the client video database
                    CopyFile(tmpFileInfo, clientVideoDatabase.folderName + @"\" + tmpFileInfo.Name);
                }
            }
        }
        #endregion

        #region "FindDatabases"

        /// <summary>
        /// The filter only offers files with that exact name. CheckFileExists is false, so a typed
        /// name that does not exist is still accepted and left for Add to reject.
        /// </summary>
        private void FindDatabases()
        {
            openFileDialog = new OpenFileDialog();
            openFileDialog.Title = @"Select a Video SQLite database file.";
            openFileDialog.DefaultExt = "db3";
            openFileDialog.Filter = "Database files (VideoDatabaseV5.db3)|VideoDatabaseV5.db3";
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = false;
            openFileDialog.InitialDirectory = VideoDatabase;
            openFileDialog.FileName = null;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                VideoDatabase = openFileDialog.FileName;
            }
        }
        #endregion

        #region "CreateClientDatabase"

        /// <summary>
        /// Copies the bundled MpTvClient.db3 from the application folder into a chosen folder, then
        /// connects to the copy and reloads the folder list. isResult carries failure through every
        /// step. A cancelled dialog, an empty selection, the application folder itself, a declined
        /// overwrite or a failed copy all end in the failure message.
        /// </summary>
        private void CreateClientDatabase()
        {
            var isFound = false;
            var isResult = true;

            FileInfo fileInfo;

            // Find default client database and folders
            string databaseFileName = "MpTvClient.db3";
            string sFolderPath = null;
            string sFile = null;
            string sFolder = null;
            folderBrowser = new FolderBrowserDialog();
            // AppDomain.BaseDirectory normally ends in a backslash, so sFile can contain a doubled
            // separator, which Windows file APIs accept.
            sFolderPath = AppDomain.CurrentDomain.BaseDirectory;
            sFile = sFolderPath + @"\" + databaseFileName;

            // Default folder
            if (!string.IsNullOrEmpty(ClientDatabase))
            {
                // Ensure all forward slashes are replaced with backward slashes 
                ClientDatabase = ClientDatabase.Replace("/", @"\");
                // Opens the browser at the folder of the current client database. With no database
                // set, SelectedPath stays null and the dialog starts at its root.
                fileInfo = new FileInfo(ClientDatabase);
                sFolder = fileInfo.DirectoryName;
            }

            //Select folder for database creation
            folderBrowser.Description = "Select the folder to contain the default Client Database.";
            folderBrowser.ShowNewFolderButton = false;
            folderBrowser.RootFolder = System.Environment.SpecialFolder.Desktop;
            folderBrowser.SelectedPath = sFolder;

            // Show selection window
            if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //Copy new client database to selected database creation folder
                if (!string.IsNullOrEmpty(folderBrowser.SelectedPath))
                {
                    sFolder = folderBrowser.SelectedPath;
                }
                else
                {
                    isResult = false;
                }
            }
            else
            {
                isResult = false;
            }

            if (isResult)
            {
                // The template folder is refused as a target, so the bundled template is never
                // copied onto itself. The comparison ignores case and a trailing backslash.
                if (sFolder.TrimEnd('\\').ToUpper() == sFolderPath.TrimEnd('\\').ToUpper())
                {
                    // Feedback
                    System.Windows.MessageBox.Show("Please select a folder other than the folder containing the default client database.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    isResult = false;
                }

                if (isResult)
                {
                    // Find any current client database in the selected folder
                    var directoryInfo = new DirectoryInfo(sFolder);
                    // Only the top level of the chosen folder is listed. The name match is exact
                    // and case-sensitive.
                    foreach (FileInfo file in directoryInfo.GetFiles())
                    {
                        if (file.Name == databaseFileName)
                        {
                            isFound = true;
                            break;
                        }
                    }
                    if (isFound)
                    {
                        // Provide final warning of client database creation if file already exists
                        if (System.Windows.MessageBox.Show("The folder you have selected already contains a Client database?\n\nPlease ensure you have a backup before you proceed.\n\nPress Ok to continue or cancel to abandon the setup process.", "Information", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                        {
                            isResult = false;
                        }
                    }
                }

                if (isResult)
                {
                    // Copy client database from current folder
                    fileInfo = new FileInfo(sFile);
                    // Uses the helper's CopyFile, not this class's private one. Its boolean result
                    // decides whether the new path is adopted.
                    isResult = globalMethod.CopyFile(fileInfo, sFolder + @"\" + databaseFileName);

                    if (isResult)
                    {
                        // Update client database reference
                        ClientDatabase = sFolder + @"\" + databaseFileName;

                        // Replace "\\" with "/" for connection sting
                        ClientDatabase = ClientDatabase.Replace(@"\", @"/");

                        // Recomputed with the new path, since the entry flag depends on both the
                        // client file and the sync folder.
                        IsDatabaseEntered = IsDatabasePresent(ClientDatabase);
                        if (IsDatabaseEntered)
                        {
                            IsDatabaseEntered = Directory.Exists(SyncDatabase);
                        }

                        // Connect to new database
                        if (!string.IsNullOrEmpty(ClientDatabase))
                        {
                            //Replace "\\" with "/" for connection sting
                            ClientDatabase = ClientDatabase.Replace(@"\", @"/");

                            MediaDatabase.Storage.StorageHelper.MpTvClientDatabase = ClientDatabase;
                            // IsValidLocation converts the slashes back before testing whether the
                            // file exists.
                            if (IsValidLocation(ClientDatabase))
                            {
                                //Get the a collection of client video databases
                                ClientVideoDatabaseList.Clear();
                                globalMethodDM.ConnectClient();
                                // The reload runs in a worker. The success message below can
                                // appear while the list is still loading.
                                PopulateClientVideoDatabases();
                            }
                        }
                    }
                }
            }

            if (isResult)
            {
                //Feedback
                System.Windows.MessageBox.Show("A new client database has been setup successfully.\n\nPlease set up your video databases now.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                //Feedback
                System.Windows.MessageBox.Show("A new client database has not been created.\n\nPlease try again.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            // Release folder browser
            folderBrowser = null;
        }

        #endregion

        #region "CreateSyncDatabase"

        /// <summary>
        /// Sets up the sync folder (FolderSync, where the service keeps the merged copy of each
        /// database) with a video database copied from the bundled template, in the same way as the
        /// client database. Only the stored folder changes; no connection is opened here.
        /// </summary>
        private void CreateSyncDatabase()
        {
            // Follows the same steps as CreateClientDatabase with VideoDatabaseV5.db3 as the
            // template. SyncDatabase is then set to the folder, not to the file path.
            var isFound = false;
            var isResult = true;

            FileInfo fileInfo;

            // Find default sync database and folders
            string databaseFileName = "VideoDatabaseV5.db3";
            string sFolderPath = null;
            string sFile = null;
            string sFolder = null;
            folderBrowser = new FolderBrowserDialog();
            sFolderPath = AppDomain.CurrentDomain.BaseDirectory;
            sFile = sFolderPath + @"\" + databaseFileName;

            // Default folder
            if (!string.IsNullOrEmpty(SyncDatabase))
            {
                sFolder = SyncDatabase;
            }

            //Select folder for database creation
            folderBrowser.Description = "Select the folder to contain the default Sync Database.";
            folderBrowser.ShowNewFolderButton = false;
            folderBrowser.RootFolder = System.Environment.SpecialFolder.Desktop;
            folderBrowser.SelectedPath = sFolder;

            // Show selection window
            if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //Copy new sync database to selected database creation folder
                if (!string.IsNullOrEmpty(folderBrowser.SelectedPath))
                {
                    sFolder = folderBrowser.SelectedPath;
                }
                else
                {
                    isResult = false;
                }
            }
            else
            {
                isResult = false;
            }

            if (isResult)
            {
                // Same application-folder refusal as for the client database, ignoring case and a
                // trailing backslash.
                if (sFolder.TrimEnd('\\').ToUpper() == sFolderPath.TrimEnd('\\').ToUpper())
                {
                    // Feedback
                    System.Windows.MessageBox.Show("Please select a folder other than the folder containing the default sync database.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    isResult = false;
                }

                if (isResult)
                {
                    // Find any current sync database in the selected folder
                    var directoryInfo = new DirectoryInfo(sFolder);
                    // Only the top-level files of the folder are checked, by exact name.
                    foreach (FileInfo file in directoryInfo.GetFiles())
                    {
                        if (file.Name == databaseFileName)
                        {
                            isFound = true;
                            break;
                        }
                    }

                    if (isFound)
                    {
                        // Provide final warning of sync database creation if file already exists
                        if (System.Windows.MessageBox.Show("The folder you have selected already contains a Sync database?\n\nPlease ensure you have a backup before you proceed.\n\nPress Ok to continue or cancel to abandon the setup process.", "Information", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                        {
                            isResult = false;
                        }
                    }
                }

                if (isResult)
                {
                    // Copy sync database from current folder
                    fileInfo = new FileInfo(sFile);
                    isResult = globalMethod.CopyFile(fileInfo, sFolder + @"\" + databaseFileName);

                    if (isResult)
                    {
                        // Update sync folder reference
                        SyncDatabase = sFolder;
                    }
                }
            }

            if (isResult)
            {
                //Feedback
                System.Windows.MessageBox.Show("A new sync database has been setup successfully.\n\nPlease set up your video databases now.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                //Feedback
                System.Windows.MessageBox.Show("A new sync database has not been created.\n\nPlease try again.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            // Release folder browser
            folderBrowser = null;
        }
        #endregion

        #region "CreateVideoDatabase"
        /// <summary>
        /// Copies the bundled video database into a chosen folder, then hands off to
        /// ProcessVideoDatabase to fill it and copy it to the other client folders. It proceeds
        /// only if the service is not running (when the controller exists) and the folder list has
        /// at least one entry. The success message comes from the worker; this method only reports
        /// failure.
        /// </summary>
        private void CreateVideoDatabase()
        {
            bool isFound = false;
            bool isResult = true;

            FileInfo fileInfo;

            // Check the service is stopped
            if (MediaSyncController != null)
            {
                if (globalMethod.IsServiceRunning(MediaSyncController))
                {
                    //Feedback
                    System.Windows.MessageBox.Show("Please stop the Media Sync Service before trying to create a new default video database.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    isResult = false;
                }
            }

            // Check that there is a client database configured
            if (isResult && (clientVideoDatabaseList == null || clientVideoDatabaseList.Count <= 0))
            {
                //Feedback
                System.Windows.MessageBox.Show("Please setup the video databases before trying to create a new default video database.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                isResult = false;
            }

            if (!isResult)
            {
                return;
            }

            // Find default video database and folders
            string databaseFileName = "VideoDatabaseV5.db3";
            string sFolderPath = null;
            string sFile = null;
            string sFolder = null;
            folderBrowser = new FolderBrowserDialog();
            sFolderPath = AppDomain.CurrentDomain.BaseDirectory;
            sFile = sFolderPath + @"\" + databaseFileName;

            // Default folder
            if (!string.IsNullOrEmpty(clientVideoDatabaseList[0].folderName))
            {
                sFolder = clientVideoDatabaseList[0].folderName;
            }

            //Select folder for database creation
            folderBrowser.Description = "Select the folder to contain the default Video Database.";
            folderBrowser.ShowNewFolderButton = false;
            folderBrowser.RootFolder = System.Environment.SpecialFolder.Desktop;
            folderBrowser.SelectedPath = sFolder;

            // Select default video database location
            if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //Copy new video database to selected database creation folder
                if (!string.IsNullOrEmpty(folderBrowser.SelectedPath))
                {
                    sFolder = folderBrowser.SelectedPath;
                }
                else
                {
                    isResult = false;
                }
            }
            else
            {
                isResult = false;
            }

            if (isResult)
            {
                // Refuses the application folder, so the template is never copied onto itself.
                if (sFolder.TrimEnd('\\').ToUpper() == sFolderPath.TrimEnd('\\').ToUpper())
                {
                    //Feedback
                    System.Windows.MessageBox.Show("Please select a folder other than the folder containing the default video database.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    isResult = false;
                }

                if (isResult)
                {
                    // Find any current video database in the selected folder
                    var directoryInfo = new DirectoryInfo(sFolder);
                    foreach (FileInfo file in directoryInfo.GetFiles())
                    {
                        if (file.Name == databaseFileName)
                        {
                            isFound = true;
                            break;
                        }
                    }

                    if (isFound)
                    {
                        // Provide final warning of video database creation if file already exists
                        if (System.Windows.MessageBox.Show("The folder you have selected already contains a Video database?\n\nPlease ensure you have a backup before you proceed.\n\nPress Ok to continue or cancel to abandon the setup process.", "Information", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                        {
                            isResult = false;
                        }
                    }
                }

                if (isResult)
                {
                    fileInfo = new FileInfo(sFile);
                    isResult = globalMethod.CopyFile(fileInfo, sFolder + @"\" + databaseFileName);
                    if (isResult)
                    {
                        // Set up current sync database
                        MediaDatabase.Storage.StorageHelper.FolderSync = SyncDatabase;

                        // Set up current video database
                        //Replace "\\" with "/" for connection sting
                        MediaDatabase.Storage.StorageHelper.VideoDatabaseV5 = sFolder + @"\" + databaseFileName.Replace(@"\", "/");

                        // The FileInfo of the new copy: its folder is left out of the
                        // distribution, and its name is used for the other copies.
                        fileInfo = new FileInfo(sFolder + @"\" + databaseFileName);
                        // Returns at once; the fill and distribution finish in the background.
                        ProcessVideoDatabase(fileInfo, clientVideoDatabaseList);
                    }
                }
            }

            if (!isResult)
            {
                //Feedback
                System.Windows.MessageBox.Show("A new Video database has not been created.\n\nPlease try again.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            // Release folder browser
            folderBrowser = null;
        }
        #endregion

        #region "FindFolderQueue"

        /// <summary>
        /// Unlike the create dialogs this one shows the new-folder button. Cancel leaves
        /// FolderQueue unchanged.
        /// </summary>
        private void FindFolderQueue()
        {
            folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowser.Description = @"Select the queue folder.";
            folderBrowser.ShowNewFolderButton = true;
            folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;
            folderBrowser.SelectedPath = FolderQueue;
            if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FolderQueue = folderBrowser.SelectedPath;
            }
            folderBrowser = null;
        }
        #endregion

        #region "FindClientDatabase"

        /// <summary>
        /// Lets the user pick the client database file. The presence check and connection then run
        /// even if the dialog was cancelled, so the current file is reconnected and the list
        /// reloaded.
        /// </summary>
        private void FindClientDatabase()
        {
            openFileDialog = new OpenFileDialog();
            openFileDialog.Title = @"Select the Client SQLite database file.";
            openFileDialog.DefaultExt = "db3";
            openFileDialog.Filter = "Database files (MpTvClient.db3)|MpTvClient.db3";
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = false;
            // The initial directory needs backslashes, so the stored form is converted before its
            // folder is taken.
            if (!string.IsNullOrEmpty(ClientDatabase))
            {
                // Ensure all forward slashes are replaced with backward slashes 
                ClientDatabase = ClientDatabase.Replace("/", @"\");

                FileInfo fileInfo = new FileInfo(ClientDatabase);
                openFileDialog.InitialDirectory = fileInfo.DirectoryName;
            }
            openFileDialog.FileName = null;
            // Only a confirmed, non-empty pick replaces the current path.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK &&
                    !string.IsNullOrEmpty(openFileDialog.FileName))
            {
                ClientDatabase = openFileDialog.FileName;
            }

            // Manage client sync databases present
            IsDatabaseEntered = IsDatabasePresent(ClientDatabase);
            if (IsDatabaseEntered)
            {
                IsDatabaseEntered = Directory.Exists(SyncDatabase);
            }

            // Connect to new database
            if (!string.IsNullOrEmpty(ClientDatabase))
            {
                //Replace "\\" with "/" for connection sting
                ClientDatabase = ClientDatabase.Replace(@"\", @"/");

                MediaDatabase.Storage.StorageHelper.MpTvClientDatabase = ClientDatabase;
                if (IsValidLocation(ClientDatabase))
                {
                    //Get the a collection of client video databases
                    ClientVideoDatabaseList.Clear();
                    globalMethodDM.ConnectClient();
                    PopulateClientVideoDatabases();
                }
            }
        }
        #endregion

        #region "FindSyncDatabase"

        /// <summary>
        /// Lets the user pick the sync folder. Unlike the client pick, this only updates the
        /// presence flag and does not connect.
        /// </summary>
        private void FindSyncDatabase()
        {
            folderBrowser = new FolderBrowserDialog();
            folderBrowser.Description = @"Select the sync folder.";
            folderBrowser.ShowNewFolderButton = true;
            folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;
            // The current sync folder is the starting point. A cancelled dialog keeps it.
            folderBrowser.SelectedPath = SyncDatabase;
            if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SyncDatabase = folderBrowser.SelectedPath;
            }
            folderBrowser = null;

            // Manage sync databases present
            IsDatabaseEntered = IsDatabasePresent(ClientDatabase);
            if (IsDatabaseEntered)
            {
                IsDatabaseEntered = Directory.Exists(SyncDatabase);
            }
        }
        #endregion

        #region "IsDatabasePresent"

        /// <summary>
        /// False for null or empty input. Otherwise true only if a file exists at the path once its
        /// slashes are made backslashes. Example: "C:/Data/MpTvClient.db3" tests
        /// C:\Data\MpTvClient.db3.
        /// </summary>
        private bool IsDatabasePresent(string pPath)
        {
            var present = true;
            if (string.IsNullOrEmpty(pPath))
            {
                present = false;
            }
            else
            {
                if (!IsValidLocation(pPath))
                {
                    present = false;
                }
            }
            return present;
        }
        #endregion

        #region "IsServiceRunning"
        /// <summary>
        /// Asks the helper whether the service runs and sets the running flag, the button caption,
        /// the tooltip and the status line together, then refreshes the control's layout. With no
        /// controller nothing changes, so the strings keep their null defaults.
        /// </summary>
        public void IsServiceRunning()
        {
            if (MediaSyncController != null)
            {
                if (globalMethod.IsServiceRunning(MediaSyncController))
                {
                    IsIndeterminate = true;
                }
                else
                {
                    IsIndeterminate = false;
                }
                if (IsIndeterminate)
                {
                    ServiceStatus = "Media Sync Service: Running...";
                    ServiceAction = "Stop";
                    ToolTip = "Press Stop to stop the Media Sync Service";
                }
                else
                {
                    ServiceStatus = "Media Sync Service: Stopped...";
                    ServiceAction = "Start";
                    ToolTip = "Press Start to start the Media Sync Service";
                }
                _mediaSyncServiceClass.UpdateLayout();
            }
        }
        #endregion

        #region "IsValidLocation"
        /// <summary>
        /// Despite the parameter name this tests for a file, not a folder. Every caller checks for
        /// null or empty first, since Replace on null would throw.
        /// </summary>
        private bool IsValidLocation(string pSyncDatabase)
        {
            bool isFound = true;

            // Ensure all forward slashes are replaced with backward slashes 
            pSyncDatabase = pSyncDatabase.Replace("/", @"\");
            if (!new System.IO.FileInfo(pSyncDatabase).Exists)
            {
                isFound = false;
            }
            return isFound;
        }

        #endregion

        #region "Remove"
        /// <summary>
        /// The row leaves the local list only if the data manager reports the folder was removed.
        /// Removal is by reference to the selected object.
        /// </summary>
        private void Remove()
        {
            if (SelectedDatabase != null && globalMethodDM.RemoveClientFolder(SelectedDatabase.folderName))
            {
                //Remove the client database from client database list
                clientVideoDatabaseList.Remove(SelectedDatabase);
                PresentClientVideoDatabases(clientVideoDatabaseList);
            }
        }
        #endregion

        #region "Save"
        /// <summary>
        /// Ignored while any worker is running, with no message to the user.
        /// </summary>
        private void Save()
        {
            if (backGroundWorker != null)
            {
                return;
            }

            //Clear previous messages
            Xaml.Storage.StorageHelper.PropMessage = new StringBuilder();

            //Validation
            if (ValidateForm())
            {
                //Save the form
                SaveSettings();
            }
            else
            {
                //Feedback
                System.Windows.MessageBox.Show("Your attempt to save media synchronization service settings failed with the following errors:\n\n" + Xaml.Storage.StorageHelper.PropMessage.ToString(), "Information", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Saves in a worker. It shows status and a wait cursor, pauses, reopens the configuration,
        /// stops the service if it was running and records that, writes the eight settings, then
        /// restarts the service only when it had been running. The message boxes here are shown
        /// from the worker thread. The finally block always restores the cursor and status and
        /// clears the process flag.
        /// </summary>
        private void SaveSettings()
        {
            string sServiceName = null;
            string sStatus = null;

            backGroundWorker = new System.ComponentModel.BackgroundWorker();
            backGroundWorker.WorkerSupportsCancellation = true;
            backGroundWorker.DoWork += delegate (object s, DoWorkEventArgs args)
            {
                if ((s as System.ComponentModel.BackgroundWorker).CancellationPending)
                {
                    args.Cancel = true;
                    return;
                }
                // Unlike the other workers, this one leaves IsRunInitialSetup and IsInputsEnabled
                // as they are.
                StorageHelper.PropProcessRunning = true;

                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    //Feedback
                    StatusText = "Running save settings...";
                }));
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    //Feedback
                    _mediaSyncServiceClass.OnStatusTextChanged(new StatusTextChangedEventArgs("Running save settings..."));
                }));

                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    //Use an hour glass
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                }));

                // Pause
                Thread.Sleep(2000);

                try
                {
                    // Create current windows service configuration file
                    configurationFile = ConfigurationManager.OpenExeConfiguration(sMediaSyncServicePath + @"\Dorsavan.MediaSyncService.exe");

                    _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        //Feedback
                        StatusText = "Stopping the " + StorageHelper.GetDescription(MediaServices.MediaSyncService) + "...";
                    }));

                    // Searches the constructor's snapshot, so a service installed after
                    // construction is not found and no stop is attempted.
                    if (globalMethod.ServiceSearch(services, StorageHelper.GetDescription(MediaServices.MediaSyncService)))
                    {
                        // Refresh updates the controller's cached status; otherwise Status could
                        // report the value from an earlier query.
                        MediaSyncController.Refresh();
                        if (MediaSyncController.Status == ServiceControllerStatus.Running)
                        {
                            MediaSyncController.Stop();
                            // Waits with no timeout, so the worker blocks until the service
                            // reports Stopped.
                            MediaSyncController.WaitForStatus(ServiceControllerStatus.Stopped);
                            sStatus = "Running";
                        }
                    }

                    // Pause
                    Thread.Sleep(1000);

                    // The dependency properties can only be read on their owning UI thread, so the
                    // values are read and saved inside a dispatcher call. ToString on a null path
                    // throws here; the catch then shows the error and still restarts a service it
                    // had stopped.
                    _currentDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                    {
                        //Save Media Sync Settings
                        configurationFile.AppSettings.Settings["IntervalSeconds"].Value = IntervalSeconds.ToString();
                        configurationFile.AppSettings.Settings["IntervalSecondsStartup"].Value = IntervalSecondsStartup.ToString();
                        configurationFile.AppSettings.Settings["IntervalMaintainDB"].Value = IntervalMaintainDB.ToString();
                        configurationFile.AppSettings.Settings["IntervalProcessQueue"].Value = IntervalProcessQueue.ToString();
                        configurationFile.AppSettings.Settings["OffSet"].Value = OffSet.ToString();
                        configurationFile.AppSettings.Settings["ClientDatabase"].Value = ClientDatabase.ToString();
                        configurationFile.AppSettings.Settings["FolderSync"].Value = SyncDatabase.ToString();
                        configurationFile.AppSettings.Settings["FolderQueue"].Value = FolderQueue.ToString();
                        // Modified mode writes only the settings whose values differ from what was
                        // loaded.
                        configurationFile.Save(ConfigurationSaveMode.Modified);
                    }));

                    _currentDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                    {
                        //Feedback
                        StatusText = "Starting the " + StorageHelper.GetDescription(MediaServices.MediaSyncService) + "...";
                    }));

                    // Pause
                    Thread.Sleep(1000);

                    // Only restart service if it was previously running
                    if (sStatus == "Running")
                    {
                        // Start is issued without waiting for the Running state.
                        MediaSyncController.Start();
                    }

                    //Feedback
                    sServiceName = "Media Sync Service";
                    if (!string.IsNullOrEmpty(sServiceName))
                    {
                        System.Windows.MessageBox.Show("Change settings has synchronized with " + sServiceName + " successfully.", "Information", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                catch (Exception e)
                {
                    //Feedback
                    System.Windows.MessageBox.Show("Change settings failed for the following reasons:\n\n" + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Information);

                    // A failure after the stop still starts the service again.
                    if (sStatus == "Running")
                    {
                        MediaSyncController.Start();
                    }
                }
                finally
                {
                    // Each reset is its own synchronous dispatcher call, so the cursor, view model
                    // status and control status clear in that order.
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        Mouse.OverrideCursor = null;
                    }));
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        //Feedback
                        StatusText = "";
                    }));
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        //Feedback
                        _mediaSyncServiceClass.OnStatusTextChanged(new StatusTextChangedEventArgs(""));
                    }));

                    StorageHelper.PropProcessRunning = false;
                }
            };
            // Runs on the UI thread. It frees the worker slot for the next save and recomputes the
            // entry flag from the saved paths.
            backGroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler((s, args) =>
            {
                backGroundWorker.Dispose();
                backGroundWorker = null;

                // manage client sync databases present
                IsDatabaseEntered = IsDatabasePresent(ClientDatabase);
                if (IsDatabaseEntered)
                {
                    IsDatabaseEntered = Directory.Exists(SyncDatabase);
                }
            });
            backGroundWorker.RunWorkerAsync();
        }

        #endregion

        #region "ServiceStart"

        /// <summary>
        /// Does nothing when the controller is null; otherwise the helper issues the start.
        /// </summary>
        private void ServiceStart()
        {
            // Determine if the windows service exists
            if (MediaSyncController != null)
            {
                // Start the windows service
                globalMethod.ServiceStart(MediaSyncController);
            }
        }
        #endregion

        #region "ServiceStop"

        /// <summary>
        /// Does nothing when the controller is null; otherwise the helper issues the stop.
        /// </summary>
        private void ServiceStop()
        {
            // Determine if the windows service exists
            if (MediaSyncController != null)
            {
                // Stop the windows service
                globalMethod.ServiceStop(MediaSyncController);
            }
        }
        #endregion

        #region "ValidateForm"

        /// <summary>
        /// The base method runs for its side effect of adding messages. The result is then decided
        /// only by whether PropMessage is empty, which is why Save resets it first.
        /// </summary>
        public override bool ValidateForm()
        {
            var pass = true;

            //Call base ValdiateForm()
            pass = base.ValidateForm();

            if (Xaml.Storage.StorageHelper.PropMessage.Length == 0)
            {
                pass = true;
            }
            else
            {
                pass = false;
            }
            return pass;
        }
        #endregion

        #endregion
    }
}
