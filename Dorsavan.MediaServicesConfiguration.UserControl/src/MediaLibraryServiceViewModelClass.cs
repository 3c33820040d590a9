/*
 * Backs a WPF settings panel for the Windows media library service. On load it reads the service
 * executable's appSettings into dependency properties and queries whether the service is running.
 * The user can then pick library folders or a database file, copy a template database into place,
 * or start and stop the service, all through cached relay commands. Saving validates the form,
 * then runs a background worker that stops a running service, writes the settings back through the
 * UI dispatcher, and starts the service again. The worker shares a process-running flag and a
 * message buffer with the validation code.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.ServiceProcess;
using System.Text;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using Dorsavan.Global;
using Dorsavan.MediaServicesConfiguration.Common;
using Dorsavan.MediaServicesConfiguration.Storage;
using Dorsavan.Xaml.Framework;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.MediaServicesConfiguration.UserControl
{
    /// <summary>
    /// Relies on base-class members (_currentDispatcher, gridList, StatusText, SetFocus, the base
    /// Loaded and ValidateForm), so the constructor must run on the UI thread before
    /// MediaLibraryServiceViewModel_Loaded is called.
    /// </summary>
    public class MediaLibraryServiceViewModelClass : DependencySimpleDetailClass
    {
        /// <summary>
        /// Holds a folder dialog only while FindLibraryFolderFilm, FindLibraryFolderTV or
        /// CreateLibraryDatabase runs; each of them sets it back to null afterwards.
        /// </summary>
        private FolderBrowserDialog folderBrowser;
        /// <summary>
        /// Created anew on every FindLibraryDatabase call and left assigned afterwards.
        /// </summary>
        private OpenFileDialog openFileDialog;
        /// <summary>
        /// Each relay command is built on first access by its ICommand property and reused after
        /// that.
        /// </summary>
        private RelayCommandClass relayCommandWPFFindLibraryFolderFilm;
        private RelayCommandClass relayCommandWPFFindLibraryFolderTV;
        private RelayCommandClass relayCommandWPFCreateLibraryDatabase;
        private RelayCommandClass relayCommandWPFFindLibraryDatabase;
        private RelayCommandClass relayCommandWPFSave;
        private RelayCommandClass relayCommandWPFService;
        /// <summary>
        /// Null when anything in the constructor's try block threw; ServiceStart, ServiceStop and
        /// IsServiceRunning then do nothing.
        /// </summary>
        private ServiceController MediaController;
        /// <summary>
        /// Snapshot of installed services taken once in the constructor; SaveSettings searches it,
        /// so a service installed later is not seen until the view model is recreated.
        /// </summary>
        private ServiceController[] services;
        /// <summary>
        /// Non-null while a save is in progress, which makes Save return at once; the
        /// RunWorkerCompleted handler sets it back to null.
        /// </summary>
        private BackgroundWorker backGroundWorker;
        /// <summary>
        /// Opened in the Loaded handler and opened again by the save worker, so the save writes to
        /// a freshly read copy of the file.
        /// </summary>
        private Configuration configurationFile;
        private readonly MediaLibraryServiceClass _mediaLibraryServiceClass;
        /// <summary>
        /// Folder of the service executable, joined with the exe name to locate its configuration
        /// file; it stays null if the lookup in the constructor failed.
        /// </summary>
        private string sMediaLibraryServicePath;
        /// <summary>
        /// Two helper classes share the name GlobalMethodClass, so both are fully qualified: this
        /// one supplies service and file-copy helpers, the next one the service path lookup.
        /// </summary>
        private readonly Dorsavan.Global.GlobalMethodClass globalMethod = new Dorsavan.Global.GlobalMethodClass();
        private readonly Dorsavan.MediaServicesConfiguration.Common.GlobalMethodClass globalMethodMedia = new Dorsavan.MediaServicesConfiguration.Common.GlobalMethodClass();

        /// <summary>
        /// Button tooltip text, set by IsServiceRunning to match the Start or Stop action.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty =
            DependencyProperty.Register(nameof(ToolTip),
                typeof(string), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(null));

        public string ToolTip
        {
            get { return (string) GetValue(ToolTipProperty); }
            set { SetValue(ToolTipProperty, value); }
        }

        /// <summary>
        /// Caption for the service button, either "Start" or "Stop", chosen by IsServiceRunning.
        /// </summary>
        public static readonly DependencyProperty ServiceActionProperty =
            DependencyProperty.Register(nameof(ServiceAction),
                typeof(string), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(null));

        public string ServiceAction
        {
            get { return (string) GetValue(ServiceActionProperty); }
            set { SetValue(ServiceActionProperty, value); }
        }

        /// <summary>
        /// Running or stopped text shown for the service, set by IsServiceRunning.
        /// </summary>
        public static readonly DependencyProperty ServiceStatusProperty =
            DependencyProperty.Register(nameof(ServiceStatus),
                typeof(string), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(null));

        public string ServiceStatus
        {
            get { return (string) GetValue(ServiceStatusProperty); }
            set { SetValue(ServiceStatusProperty, value); }
        }

        /// <summary>
        /// Film library folder; read from and written to the "LibraryFolderFilm" appSettings key,
        /// though the save writes it only when synchronization is on.
        /// </summary>
        public static readonly DependencyProperty LibraryFolderFilmProperty =
            DependencyProperty.Register(nameof(LibraryFolderFilm),
                typeof(string), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(null));

        public string LibraryFolderFilm
        {
            get { return (string) GetValue(LibraryFolderFilmProperty); }
            set { SetValue(LibraryFolderFilmProperty, value); }
        }

        /// <summary>
        /// TV library folder, handled like the film folder under the "LibraryFolderTV" key.
        /// </summary>
        public static readonly DependencyProperty LibraryFolderTVProperty =
            DependencyProperty.Register(nameof(LibraryFolderTV),
                typeof(string), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(null));

        public string LibraryFolderTV
        {
            get { return (string) GetValue(LibraryFolderTVProperty); }
            set { SetValue(LibraryFolderTVProperty, value); }
        }

        public static readonly DependencyProperty LibraryServerProperty =
            DependencyProperty.Register(nameof(LibraryServer),
                typeof(string), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(null));

        public string LibraryServer
        {
            get { return (string) GetValue(LibraryServerProperty); }
            set { SetValue(LibraryServerProperty, value); }
        }

        /// <summary>
        /// Path of the library database, kept with forward slashes after the create or find dialogs
        /// set it.
        /// </summary>
        public static readonly DependencyProperty LibraryDatabaseProperty =
            DependencyProperty.Register(nameof(LibraryDatabase),
                typeof(string), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(null));

        public string LibraryDatabase
        {
            get { return (string) GetValue(LibraryDatabaseProperty); }
            set { SetValue(LibraryDatabaseProperty, value); }
        }

        public static readonly DependencyProperty LibraryUsernameProperty =
            DependencyProperty.Register(nameof(LibraryUsername),
                typeof(string), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(null));

        public string LibraryUsername
        {
            get { return (string) GetValue(LibraryUsernameProperty); }
            set { SetValue(LibraryUsernameProperty, value); }
        }

        public static readonly DependencyProperty LibraryPasswordProperty =
            DependencyProperty.Register(nameof(LibraryPassword),
                typeof(string), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(null));

        public string LibraryPassword
        {
            get { return (string) GetValue(LibraryPasswordProperty); }
            set { SetValue(LibraryPasswordProperty, value); }
        }

        /// <summary>
        /// Integer settings default to 0 until the Loaded handler reads them from appSettings keys
        /// of the same name.
        /// </summary>
        public static readonly DependencyProperty IntervalSecondsProperty =
            DependencyProperty.Register(nameof(IntervalSeconds),
                typeof(int), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(0));

        public int IntervalSeconds
        {
            get { return (int) GetValue(IntervalSecondsProperty); }
            set { SetValue(IntervalSecondsProperty, value); }
        }

        public static readonly DependencyProperty IntervalSecondsStartupProperty =
            DependencyProperty.Register(nameof(IntervalSecondsStartup),
                typeof(int), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(0));

        public int IntervalSecondsStartup
        {
            get { return (int) GetValue(IntervalSecondsStartupProperty); }
            set { SetValue(IntervalSecondsStartupProperty, value); }
        }

        public static readonly DependencyProperty IntervalSynchronizeLibraryRecordingsProperty =
            DependencyProperty.Register(nameof(IntervalSynchronizeLibraryRecordings),
                typeof(int), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(0));

        public int IntervalSynchronizeLibraryRecordings
        {
            get { return (int) GetValue(IntervalSynchronizeLibraryRecordingsProperty); }
            set { SetValue(IntervalSynchronizeLibraryRecordingsProperty, value); }
        }

        /// <summary>
        /// Stored under the "OffSet" key as a plain integer string.
        /// </summary>
        public static readonly DependencyProperty OffSetProperty =
            DependencyProperty.Register(nameof(OffSet),
                typeof(int), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(0));

        public int OffSet
        {
            get { return (int) GetValue(OffSetProperty); }
            set { SetValue(OffSetProperty, value); }
        }

        /// <summary>
        /// True when the last check found the service running; ControlService uses it to choose
        /// between stopping and starting.
        /// </summary>
        public static readonly DependencyProperty IsIndeterminateProperty =
            DependencyProperty.Register(nameof(IsIndeterminate),
                typeof(bool), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(false));

        public bool IsIndeterminate
        {
            get { return (bool) GetValue(IsIndeterminateProperty); }
            set { SetValue(IsIndeterminateProperty, value); }
        }

        /// <summary>
        /// Set to true in the constructor and not changed anywhere else in this class.
        /// </summary>
        public static readonly DependencyProperty IsInputsEnabledProperty =
            DependencyProperty.Register(nameof(IsInputsEnabled),
                typeof(bool), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(false));

        public bool IsInputsEnabled
        {
            get { return (bool) GetValue(IsInputsEnabledProperty); }
            set { SetValue(IsInputsEnabledProperty, value); }
        }

        /// <summary>
        /// Persisted under the "UseLibraryCategories" key as "1" or "0", not under a key of its own
        /// name.
        /// </summary>
        public static readonly DependencyProperty IsUseFilmCategoriesProperty =
            DependencyProperty.Register(nameof(IsUseFilmCategories),
                typeof(bool), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(false));

        public bool IsUseFilmCategories
        {
            get { return (bool) GetValue(IsUseFilmCategoriesProperty); }
            set { SetValue(IsUseFilmCategoriesProperty, value); }
        }

        /// <summary>
        /// When true, ValidateForm requires both folders and the database, and SaveSettings writes
        /// those three keys; when false they are neither checked nor saved.
        /// </summary>
        public static readonly DependencyProperty IsSynchronizeLibraryRecordingsProperty =
            DependencyProperty.Register(nameof(IsSynchronizeLibraryRecordings),
                typeof(bool), typeof(MediaLibraryServiceViewModelClass),
                new UIPropertyMetadata(false));

        public bool IsSynchronizeLibraryRecordings
        {
            get { return (bool) GetValue(IsSynchronizeLibraryRecordingsProperty); }
            set { SetValue(IsSynchronizeLibraryRecordingsProperty, value); }
        }

        /// <summary>
        /// The can-execute predicate always returns true, so this command never disables its
        /// button; the other commands below follow the same pattern.
        /// </summary>
        public ICommand FindLibraryFolderFilmCommand
        {
            get
            {
                return relayCommandWPFFindLibraryFolderFilm ??
                       (relayCommandWPFFindLibraryFolderFilm = new RelayCommandClass(param => FindLibraryFolderFilm(),
                           param => true));
            }
        }

        public ICommand FindLibraryFolderTVCommand
        {
            get
            {
                return relayCommandWPFFindLibraryFolderTV ??
                       (relayCommandWPFFindLibraryFolderTV = new RelayCommandClass(param => FindLibraryFolderTV(),
                           param => true));
            }
        }

        public ICommand CreateLibraryDatabaseCommand
        {
            get
            {
                return relayCommandWPFCreateLibraryDatabase ??
                       (relayCommandWPFCreateLibraryDatabase = new RelayCommandClass(param => CreateLibraryDatabase(),
                           param => true));
            }
        }

        public ICommand FindLibraryDatabaseCommand
        {
            get
            {
                return relayCommandWPFFindLibraryDatabase ??
                       (relayCommandWPFFindLibraryDatabase = new RelayCommandClass(param => FindLibraryDatabase(),
                           param => true));
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return relayCommandWPFSave ?? (relayCommandWPFSave = new RelayCommandClass(param => Save(),
                    param => true));
            }
        }

        public ICommand ServiceCommand
        {
            get
            {
                return relayCommandWPFService ?? (relayCommandWPFService = new RelayCommandClass(param => ControlService(),
                           param => true));
            }
        }

        /// <summary>
        /// Captures the dispatcher of the creating thread so the background save can send property
        /// reads and writes back to it.
        /// </summary>
        public MediaLibraryServiceViewModelClass(MediaLibraryServiceClass pMediaLibraryServiceClass)
        {
            _mediaLibraryServiceClass = pMediaLibraryServiceClass;
            _currentDispatcher = Dispatcher.CurrentDispatcher;
            IsInputsEnabled = true;
            gridList = new List<Grid>();

            //  Create service controller.
            try
            {
                // An exception anywhere in this block sets MediaController to null, but services
                // may already hold the snapshot and the service path may stay null.
                services = ServiceController.GetServices();
                // The service name comes from the description of the MediaLibraryService enum
                // value, and the controller targets the local machine.
                MediaController = new ServiceController(Dorsavan.MediaServicesConfiguration.Storage.StorageHelper.GetDescription(MediaServices.MediaLibraryService)) {MachineName = Environment.MachineName};
                sMediaLibraryServicePath = globalMethodMedia.GetWindowsServicePath(MediaController.ServiceName);
            }
            catch
            {
                MediaController = null;
            }
        }

        /// <summary>
        /// Only drops the reference to the service controller; no other field is cleared.
        /// </summary>
        public void Dispose()
        {
            if (MediaController != null)
            {
                MediaController = null;
            }
        }

        /// <summary>
        /// Loads every setting from the service's exe configuration. A missing key makes the
        /// Settings indexer return null, and the .Value access then throws. Flags are stored as
        /// integers, so "1" becomes true, "0" false, any other nonzero number true, and text such
        /// as "true" makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        public void MediaLibraryServiceViewModel_Loaded()
        {
            DependencySimpleDetailBaseClass_Loaded();

            //  Open the service configuration file.
            configurationFile = ConfigurationManager.OpenExeConfiguration(sMediaLibraryServicePath + "\\Dorsavan.MediaLibraryService.exe");

            // Convert.ToInt32 parses the setting string, so "30" becomes 30, a null value becomes
            // 0, and non-numeric text throws.
            IntervalSeconds = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalSeconds"].Value);
            IntervalSecondsStartup = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalSecondsStartup"].Value);
            IntervalSynchronizeLibraryRecordings = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalSynchronizeLibraryRecordings"].Value);
            OffSet = Convert.ToInt32(configurationFile.AppSettings.Settings["OffSet"].Value);
            IsSynchronizeLibraryRecordings = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["SynchronizeLibraryRecordings"].Value));
            IsUseFilmCategories = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["UseLibraryCategories"].Value));
            LibraryFolderFilm = configurationFile.AppSettings.Settings["LibraryFolderFilm"].Value;
            LibraryFolderTV = configurationFile.AppSettings.Settings["LibraryFolderTV"].Value;
            LibraryDatabase = configurationFile.AppSettings.Settings["LibraryDatabase"].Value;

            SetFocus(_mediaLibraryServiceClass);

            //  Determine if the Dorsavan Media Library Service is running.
            IsServiceRunning();
        }

        /// <summary>
        /// Lets the base class handle the change first, then passes the same event arguments on to
        /// the owning control.
        /// </summary>
        public override void OnStatusTextChanged(object sender, StatusTextChangedEventArgs e)
        {
            base.OnStatusTextChanged(sender, e);

            _mediaLibraryServiceClass.OnStatusTextChanged(e);
        }

        /// <summary>
        /// Both checks always run, so ValidateForm still appends its messages to the shared buffer
        /// while a save is in progress.
        /// </summary>
        private bool CanSave()
        {
            bool bReturn = true;

            if (Dorsavan.MediaServicesConfiguration.Storage.StorageHelper.PropProcessRunning)
            {
                bReturn = false;
            }

            if (!ValidateForm())
            {
                bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// Toggles the service: a running service (IsIndeterminate true) is stopped, a stopped one
        /// is started.
        /// </summary>
        private void ControlService()
        {
            if (IsIndeterminate)
            {
                // Stop Service
                ServiceStop();
            }
            else
            {
                // Start service
                ServiceStart();
            }

            // The one-second pause blocks the UI thread and gives the service time to change state
            // before the status is read again.
            System.Threading.Thread.Sleep(1000);

            //  Check to see if service running.
            IsServiceRunning();
        }

        /// <summary>
        /// The dialog opens on the current value; cancelling leaves LibraryFolderFilm unchanged.
        /// </summary>
        private void FindLibraryFolderFilm()
        {
            folderBrowser = new FolderBrowserDialog
            {
                Description = "Select the folder containing your library film files.",
                ShowNewFolderButton = false,
                RootFolder = Environment.SpecialFolder.Desktop,
                SelectedPath = LibraryFolderFilm
            };

            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                LibraryFolderFilm = folderBrowser.SelectedPath;
            }
            folderBrowser = null;
        }

        /// <summary>
        /// Same flow as the film folder picker, but for LibraryFolderTV.
        /// </summary>
        private void FindLibraryFolderTV()
        {
            folderBrowser = new FolderBrowserDialog
            {
                Description = "Select the folder containing your library TV files.",
                ShowNewFolderButton = false,
                RootFolder = Environment.SpecialFolder.Desktop,
                SelectedPath = LibraryFolderTV
            };

            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                LibraryFolderTV = folderBrowser.SelectedPath;
            }
            folderBrowser = null;
        }

        /// <summary>
        /// Copies the template MpTvLibrary.db3 from the application's base directory into a folder
        /// the user picks, then points LibraryDatabase at the copy. Each failed or cancelled step
        /// clears bOk, which skips the later steps and leads to the "not created" message at the
        /// end.
        /// </summary>
        private void CreateLibraryDatabase()
        {
            bool DBFound = false;
            bool bOk = true;
            FileInfo fi;
            string sDatabase = "MpTvLibrary.db3";
            string sAppPath = null;
            string sSourceDatabase = null;
            string sNewFolder = null;

            folderBrowser = new FolderBrowserDialog();

            sAppPath = AppDomain.CurrentDomain.BaseDirectory;
            sSourceDatabase = sAppPath + "\\" + sDatabase;

            // Used only to preselect the folder: "C:/Data/MpTvLibrary.db3" becomes
            // "C:\Data\MpTvLibrary.db3" and the dialog opens on "C:\Data". The property keeps the
            // backslash form even if the user cancels afterwards.
            if (!string.IsNullOrEmpty(LibraryDatabase))
            {
                LibraryDatabase = LibraryDatabase.Replace("/", "\\");

                fi = new FileInfo(LibraryDatabase);
                sNewFolder = fi.DirectoryName;
            }

            folderBrowser.Description = "Select the folder to contain the Library Database.";
            folderBrowser.ShowNewFolderButton = false;
            folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;
            folderBrowser.SelectedPath = sNewFolder;

            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(folderBrowser.SelectedPath))
                {
                    sNewFolder = folderBrowser.SelectedPath;
                }
                else
                {
                    bOk = false;
                }
            }
            else
            {
                bOk = false;
            }

            if (bOk)
            {
                //  Check to see if the selected folder is the folder containing the default database.
                if (sNewFolder.TrimEnd('\\').ToUpper() == sAppPath.TrimEnd('\\').ToUpper())
                {
                    System.Windows.MessageBox.Show("Please select a folder other than the folder containing the default database.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    bOk = false;
                }

                if (bOk)
                {
                    //  Check to see if Library database already within selected folder.
                    DirectoryInfo DirInfo = new DirectoryInfo(sNewFolder);

                    // The name test is case-sensitive, so a file named "mptvlibrary.db3" is not
                    // treated as an existing database.
                    foreach (FileInfo file in DirInfo.GetFiles())
                    {
                        if (file.Name == sDatabase)
                        {
                            DBFound = true;
                            break;
                        }
                    }

                    if (DBFound)
                    {
                        // Cancel abandons the setup; OK goes on to the copy over the existing
                        // file.
                        if (System.Windows.MessageBox.Show("The folder you have selected already contains a Library database?\n\nPlease ensure you have a backup before you proceed.\n\nPress Ok to continue or cancel to abandon the setup process.", "Information", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                        {
                            bOk = false;
                        }
                    }

                    if (bOk)
                    {
                        fi = new FileInfo(sSourceDatabase);
                        // The copy helper's boolean result decides whether LibraryDatabase is
                        // updated and which final message is shown.
                        bOk = globalMethod.CopyFile(fi, sNewFolder + "\\" + sDatabase);

                        if (bOk)
                        {
                            LibraryDatabase = sNewFolder + "\\" + sDatabase;
                            // Stored with forward slashes, the same form FindLibraryDatabase
                            // produces.
                            LibraryDatabase = LibraryDatabase.Replace("\\", "/");
                        }
                    }
                }
            }

            // Exactly one message is shown on every path, so cancelling the folder dialog also
            // reports that no database was created.
            if (bOk)
            {
                System.Windows.MessageBox.Show("A new library database has been setup successfully.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                System.Windows.MessageBox.Show("A new library database has not been created.\n\nPlease try again.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            folderBrowser = null;
        }

        /// <summary>
        /// The filter allows only the exact file name MpTvLibrary.db3, and CheckFileExists is
        /// false, so the user may also name a file that does not exist yet.
        /// </summary>
        private void FindLibraryDatabase()
        {
            openFileDialog = new OpenFileDialog
            {
                Title = "Select the Library SQLite database file.",
                DefaultExt = "db3",
                Filter = "Database files (MpTvLibrary.db3)|MpTvLibrary.db3",
                AddExtension = true,
                CheckFileExists = false
            };

            if (!string.IsNullOrEmpty(LibraryDatabase))
            {
                // Converted to backslashes only so FileInfo can supply the starting directory; on
                // cancel the property keeps this backslash form.
                LibraryDatabase = LibraryDatabase.Replace("/", "\\");

                var fi = new FileInfo(LibraryDatabase);
                openFileDialog.InitialDirectory = fi.DirectoryName;
            }

            // Clearing FileName makes the dialog open without a preselected file.
            openFileDialog.FileName = null;
            if ((openFileDialog.ShowDialog() == DialogResult.OK) && (!string.IsNullOrEmpty(openFileDialog.FileName)))
            {
                LibraryDatabase = openFileDialog.FileName;
                LibraryDatabase = LibraryDatabase.Replace("\\", "/");
            }
        }

        /// <summary>
        /// Refreshes IsIndeterminate and the three display strings from the live service state;
        /// with no controller, none of them change.
        /// </summary>
        public void IsServiceRunning()
        {
            if (MediaController != null)
            {
                if (globalMethod.IsServiceRunning(MediaController))
                {
                    IsIndeterminate = true;
                }
                else
                {
                    IsIndeterminate = false;
                }

                if (IsIndeterminate)
                {
                    ServiceStatus = "Media Library Service: Running...";
                    ServiceAction = "Stop";
                    ToolTip = "Press Stop to stop the Media Library Service";
                }
                else
                {
                    ServiceStatus = "Media Library Service: Stopped...";
                    ServiceAction = "Start";
                    ToolTip = "Press Start to start the Media Library Service";
                }
            }
        }

        /// <summary>
        /// Clears the shared message buffer before validating, because ValidateForm decides its
        /// result from the buffer's length and the warning dialog shows its contents.
        /// </summary>
        private void Save()
        {
            if (backGroundWorker != null)
            {
                return;
            }

            Dorsavan.Xaml.Storage.StorageHelper.PropMessage = new StringBuilder();

            if (ValidateForm())
            {
                SaveSettings();
            }
            else
            {
                System.Windows.MessageBox.Show("Your attempt to save media service settings failed with the following errors:\n\n" + Dorsavan.Xaml.Storage.StorageHelper.PropMessage, "Information", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Performs the save on a background worker. Dependency properties belong to the UI thread,
        /// so every read and write of them, and every cursor change, goes through
        /// _currentDispatcher.Invoke; reading IntervalSeconds directly on the worker thread would
        /// throw InvalidOperationException. PropProcessRunning stays true from the start of the
        /// work until the finally block, which blocks CanSave.
        /// </summary>
        private void SaveSettings()
        {
            string sServiceName = null;
            string sStatus = null;

            backGroundWorker = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };

            backGroundWorker.DoWork += delegate (object s, DoWorkEventArgs args)
            {
                // Returns before any state is touched if cancellation was requested.
                if ((s as BackgroundWorker).CancellationPending)
                {
                    args.Cancel = true;
                    return;
                }

                Dorsavan.MediaServicesConfiguration.Storage.StorageHelper.PropProcessRunning = true;

                // Update the status bar.
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    StatusText = "Running save settings..."
                ));

                // Update the status bar.
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    _mediaLibraryServiceClass.OnStatusTextChanged(new StatusTextChangedEventArgs("Running save settings..."))
                ));

                // Set the cursor to wait.
                _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait
                ));

                // Pauses the worker for two seconds before the configuration file is opened.
                System.Threading.Thread.Sleep(2000);

                try
                {
                    //  open the service configuration file.
                    configurationFile = ConfigurationManager.OpenExeConfiguration(sMediaLibraryServicePath + "\\Dorsavan.MediaLibraryService.exe");

                    _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        StatusText = "Stopping the " + Dorsavan.MediaServicesConfiguration.Storage.StorageHelper.GetDescription(MediaServices.MediaLibraryService) + "..."
                    ));

                    //  Check to see if the media library service is running.
                    if (globalMethod.ServiceSearch(services, Dorsavan.MediaServicesConfiguration.Storage.StorageHelper.GetDescription(MediaServices.MediaLibraryService)))
                    {
                        // Refresh is needed because ServiceController caches Status; without it a
                        // stale value could skip the stop.
                        MediaController.Refresh();

                        //  If running, stop the media library service before setting the configuration values.
                        if (MediaController.Status == ServiceControllerStatus.Running)
                        {
                            MediaController.Stop();
                            // Without a timeout, WaitForStatus blocks the worker until the service
                            // reports Stopped.
                            MediaController.WaitForStatus(ServiceControllerStatus.Stopped);
                            // Records that the service was running, so only a service this save
                            // stopped is started again.
                            sStatus = "Running";
                        }
                    }

                    System.Threading.Thread.Sleep(1000);

                    // Save the configuration values.
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            configurationFile.AppSettings.Settings["IntervalSeconds"].Value = IntervalSeconds.ToString();
                            configurationFile.AppSettings.Settings["IntervalSecondsStartup"].Value = IntervalSecondsStartup.ToString();
                            configurationFile.AppSettings.Settings["IntervalSynchronizeLibraryRecordings"].Value = IntervalSynchronizeLibraryRecordings.ToString();
                            configurationFile.AppSettings.Settings["OffSet"].Value = OffSet.ToString();
                            configurationFile.AppSettings.Settings["UseLibraryCategories"].Value = Convert.ToInt32(IsUseFilmCategories).ToString();
                            configurationFile.AppSettings.Settings["SynchronizeLibraryRecordings"].Value = Convert.ToInt32(IsSynchronizeLibraryRecordings).ToString();
                            // With synchronization off, the file keeps its previous folder and
                            // database values.
                            if (IsSynchronizeLibraryRecordings)
                            {
                                configurationFile.AppSettings.Settings["LibraryFolderFilm"].Value = LibraryFolderFilm.ToString();
                                configurationFile.AppSettings.Settings["LibraryFolderTV"].Value = LibraryFolderTV.ToString();
                                configurationFile.AppSettings.Settings["LibraryDatabase"].Value = LibraryDatabase.ToString();
                            }
                            // ConfigurationSaveMode.Modified writes back only the settings whose
                            // values changed.
                            configurationFile.Save(ConfigurationSaveMode.Modified);
                        }
                    ));

                    // Restart the service.
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        StatusText = "Starting the " + Dorsavan.MediaServicesConfiguration.Storage.StorageHelper.GetDescription(MediaServices.MediaLibraryService) + "..."
                    ));

                    System.Threading.Thread.Sleep(1000);

                    if (sStatus == "Running")
                    {
                        // Start is not waited on, so the service may still be starting when the
                        // success message appears.
                        MediaController.Start();
                    }

                    sServiceName = "Media Library Service";

                    // Update the user.
                    if (!string.IsNullOrEmpty(sServiceName))
                    {
                        System.Windows.MessageBox.Show("Change settings has synchronized with " + sServiceName + " successfully.", "Information", MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                    }
                }
                catch(Exception e)
                {
                    System.Windows.MessageBox.Show("Change settings failed for the following reasons:\n\n" + e.Message, "Error", MessageBoxButton.OK,
                        MessageBoxImage.Information);

                    // A failure after the stop still starts the service again.
                    if (sStatus == "Running")
                    {
                        MediaController.Start();
                    }
                }
                finally
                {
                    // Set the cursor back to normal.
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        System.Windows.Input.Mouse.OverrideCursor = null
                    ));

                    // Clear the status text.
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => StatusText = ""));

                    // Clear the status bar.
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        _mediaLibraryServiceClass.OnStatusTextChanged(new StatusTextChangedEventArgs(""))
                    ));

                    // Clearing the flag lets CanSave return true again.
                    Dorsavan.MediaServicesConfiguration.Storage.StorageHelper.PropProcessRunning = false;
                }
            };

            //  Clean-up
            backGroundWorker.RunWorkerCompleted += delegate
            {
                backGroundWorker.Dispose();
                backGroundWorker = null;
            };

            // Returns immediately; the work continues on a thread-pool thread.
            backGroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Delegates to the shared helper, doing nothing without a controller.
        /// </summary>
        private void ServiceStart()
        {
            if (MediaController != null)
            {
                globalMethod.ServiceStart(MediaController);
            }
        }

        private void ServiceStop()
        {
            if (MediaController != null)
            {
                globalMethod.ServiceStop(MediaController);
            }
        }

        /// <summary>
        /// The base result is overwritten: the return value depends only on whether the shared
        /// message buffer is empty. Any message from the base or from the check below gives false,
        /// and a base failure that appended nothing still gives true. PropMessage must be non-null
        /// before the call, which Save ensures. Example: with synchronization on and
        /// LibraryFolderTV empty, one line is appended, Length is greater than 0, and the method
        /// returns false.
        /// </summary>
        public override bool ValidateForm()
        {
            bool bReturn = true;

            bReturn = base.ValidateForm();

            if (IsSynchronizeLibraryRecordings)
            {
                if (string.IsNullOrEmpty(LibraryFolderFilm) || string.IsNullOrEmpty(LibraryFolderTV) || string.IsNullOrEmpty(LibraryDatabase))
                {
                    Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter both library folder locations, and the library database, when synchronizing library folders");
                    bReturn = false;
                }
            }

            if (Dorsavan.Xaml.Storage.StorageHelper.PropMessage.Length == 0)
            {
                bReturn = true;
            }
            else
            {
                bReturn = false;
            }

            return bReturn;
        }
    }
}
