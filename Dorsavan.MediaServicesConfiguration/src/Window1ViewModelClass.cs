/*
 * View model for the main window. It finds the local Windows services, enables the menu items for
 * them, and loads one service screen at a time into a grid. The constructor opens a
 * ServiceController for each of five services and records their install paths.
 * Window1ViewModelClass_Loaded turns each controller that is missing into a disabled flag and
 * copies three of these flags into StorageHelper. The service commands call RunLoadProcess. Its
 * BackgroundWorker sets the shared StorageHelper.PropProcessRunning flag, which every Can* check
 * reads, and sends LoadProcess back to the UI thread through the saved dispatcher. LoadProcess and
 * CloseFunction add and remove the screen, and PropOption tells Help which topic to open.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Input;
using System.Threading;
using System.ServiceProcess;
using Dorsavan.MediaServicesConfiguration.Common;
using Dorsavan.MediaServicesConfiguration.Storage;
using Dorsavan.MediaServicesConfiguration.UserControl;
using Dorsavan.MediaDatabase.DataManager;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Framework;
using Dorsavan.Xaml.ScreenObject;
using Dorsavan.Global;


namespace Dorsavan.MediaServicesConfiguration
{
    public partial class Window1ViewModelClass : DependencyObjectClass
    {
        #region Variable Declaration

        /// <summary>
        /// Grid that holds the open service screen. frmMain assigns it after construction, and
        /// LoadProcess and CloseFunction need it set.
        /// </summary>
        public Grid PlaceHolder { get; set; }

        /// <summary>
        /// Holds the MediaFunction value of the open screen as an int. LoadProcess sets it and
        /// CloseFunction resets it to 0. Help reads it to choose a topic.
        /// </summary>
        public int PropOption { get; set; }

        private Dorsavan.Global.GlobalMethodClass globalMethod = new Dorsavan.Global.GlobalMethodClass();
        /// <summary>
        /// The same class name exists in three namespaces, hence the full names. globalMethodMedia
        /// supplies the service paths and SetEnableLinkedConnections.
        /// </summary>
        private Dorsavan.MediaServicesConfiguration.Common.GlobalMethodClass globalMethodMedia = new Dorsavan.MediaServicesConfiguration.Common.GlobalMethodClass();
        private Dorsavan.MediaDatabase.DataManager.GlobalMethodClass globalMethodSync = new Dorsavan.MediaDatabase.DataManager.GlobalMethodClass();

        /// <summary>
        /// True while a screen sits in PlaceHolder. LoadProcess sets it, CloseFunction clears it,
        /// and CanCloseFunction and LoadProcess read it.
        /// </summary>
        private bool isFunctionExists = false;

        /// <summary>
        /// Each controller stays null when its service could not be opened in the constructor.
        /// Window1ViewModelClass_Loaded turns a null controller into a disabled menu item.
        /// </summary>
        private ServiceController MediaController;
        private ServiceController MediaLibraryController;
        private ServiceController MediaDatabaseBackupController;
        private ServiceController MediaSyncController;
        private ServiceController TVServiceController;
        private ServiceController[] services;

        /// <summary>
        /// Install paths from GetWindowsServicePath. A path stays null when opening its service
        /// failed before the path was read.
        /// </summary>
        private string sMediaServicePath = null;
        private string sMediaLibraryServicePath = null;
        private string sMediaDatabaseBackupServicePath = null;
        private string sMediaSyncServicePath = null;
        private string sTVServicePath = null;

        #endregion
        #region Dependency Properties

        public static readonly DependencyProperty IsIndeterminateProperty =
          DependencyProperty.Register("IsIndeterminate", typeof(Boolean), typeof(Window1ViewModelClass),
          new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsIgnoreChangesProperty =
          DependencyProperty.Register("IsIgnoreChanges", typeof(Boolean), typeof(Window1ViewModelClass),
          new UIPropertyMetadata(false));

        /// <summary>
        /// Every IsEnabled property defaults to true until Window1ViewModelClass_Loaded overwrites
        /// it from its controller.
        /// </summary>
        public static readonly DependencyProperty IsEnabledMediaServiceProperty =
          DependencyProperty.Register("IsEnabledMediaService", typeof(Boolean), typeof(Window1ViewModelClass),
          new UIPropertyMetadata(true));

        public static readonly DependencyProperty IsEnabledMediaLibraryServiceProperty =
          DependencyProperty.Register("IsEnabledMediaLibraryService", typeof(Boolean), typeof(Window1ViewModelClass),
          new UIPropertyMetadata(true));

        public static readonly DependencyProperty IsEnabledMediaDatabaseBackupServiceProperty =
          DependencyProperty.Register("IsEnabledMediaDatabaseBackupService", typeof(Boolean), typeof(Window1ViewModelClass),
          new UIPropertyMetadata(true));

        public static readonly DependencyProperty IsEnabledMediaSyncServiceProperty =
          DependencyProperty.Register("IsEnabledMediaSyncService", typeof(Boolean), typeof(Window1ViewModelClass),
          new UIPropertyMetadata(true));

        public static readonly DependencyProperty IsEnabledTVServiceProperty =
          DependencyProperty.Register("IsEnabledTVService", typeof(Boolean), typeof(Window1ViewModelClass),
          new UIPropertyMetadata(true));

        /// <summary>
        /// Follows isFunctionExists: LoadProcess sets it to Visible and CloseFunction sets it back
        /// to Collapsed.
        /// </summary>
        public static readonly DependencyProperty IsVisibleFunctionProperty =
          DependencyProperty.Register("IsVisibleFunction", typeof(Visibility), typeof(Window1ViewModelClass),
          new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty IsVisibleProgressBarProperty =
          DependencyProperty.Register("IsVisibleProgressBar", typeof(Visibility), typeof(Window1ViewModelClass),
          new PropertyMetadata(Visibility.Collapsed));

        #endregion
        #region public var

        /// <summary>
        /// The CLR wrappers store values in the dependency properties above, so bindings see
        /// changes made from code.
        /// </summary>
        public bool IsIndeterminate 
        {
            get { return (bool)GetValue(IsIndeterminateProperty); }
            set { SetValue(IsIndeterminateProperty, value); }
        }
        public bool IsIgnoreChanges
        {
            get { return (bool)GetValue(IsIgnoreChangesProperty); }
            set { SetValue(IsIgnoreChangesProperty, value); }
        }
        public bool IsEnabledMediaService
        {
            get { return (bool)GetValue(IsEnabledMediaServiceProperty); }
            set { SetValue(IsEnabledMediaServiceProperty, value); }
        }
        public bool IsEnabledMediaLibraryService
        {
            get { return (bool)GetValue(IsEnabledMediaLibraryServiceProperty); }
            set { SetValue(IsEnabledMediaLibraryServiceProperty, value); }
        }
        public bool IsEnabledMediaDatabaseBackupService
        {
            get { return (bool)GetValue(IsEnabledMediaDatabaseBackupServiceProperty); }
            set { SetValue(IsEnabledMediaDatabaseBackupServiceProperty, value); }
        }
        public bool IsEnabledMediaSyncService
        {
            get { return (bool)GetValue(IsEnabledMediaSyncServiceProperty); }
            set { SetValue(IsEnabledMediaSyncServiceProperty, value); }
        }
        public bool IsEnabledTVService
        {
            get { return (bool)GetValue(IsEnabledTVServiceProperty); }
            set { SetValue(IsEnabledTVServiceProperty, value); }
        }
        public Visibility IsVisibleFunction
        {
            get { return (Visibility)GetValue(IsVisibleFunctionProperty); }
            set { SetValue(IsVisibleFunctionProperty, value); }
        }
        public Visibility IsVisibleProgressBar
        {
            get { return (Visibility)GetValue(IsVisibleProgressBarProperty); }
            set { SetValue(IsVisibleProgressBarProperty, value); }
        }
        #endregion
        #region Private Fields
        /// <summary>
        /// Each command is created on the first get and then cached, so every binding shares one
        /// instance.
        /// </summary>
        private RelayCommandClass relayCommandWPFClose = null;
        private RelayCommandClass relayCommandWPFExit = null;
        private RelayCommandClass relayCommandWPFHelp = null;
        private RelayCommandClass relayCommandWPFHelpAbout = null;
        private RelayCommandClass relayCommandWPFHelpMediaServicesConfiguration = null;
        private RelayCommandClass relayCommandWPFMediaService = null;
        private RelayCommandClass relayCommandWPFMediaLibraryService = null;
        private RelayCommandClass relayCommandWPFMediaDatabaseBackupService = null;
        private RelayCommandClass relayCommandWPFMediaSyncService = null;
        #endregion
        #region Command

        public ICommand CloseCommand
        {
            get
            {
                if (relayCommandWPFClose == null)
                    relayCommandWPFClose = new RelayCommandClass((param) => this.CloseFunction(), (param) => this.CanCloseFunction());
                return relayCommandWPFClose;
            }
        }

        public ICommand ExitCommand
        {
            get
            {
                // Closes the window that frmMain stored in StorageHelperNotify.PropWin.
                // frmMain.OnClosed then calls Application.Current.Shutdown.
                if (relayCommandWPFExit == null)
                    relayCommandWPFExit = new RelayCommandClass((param) => StorageHelperNotify.PropWin.Close(), (param) => this.CanExit());
                return relayCommandWPFExit;
            }
        }

        public ICommand HelpCommand
        {
            get
            {
                if (relayCommandWPFHelp == null)
                    relayCommandWPFHelp = new RelayCommandClass((param) => this.Help(), (param) => this.CanHelp());
                return relayCommandWPFHelp;
            }
        }

        public ICommand HelpAboutCommand
        {
            get
            {
                if (relayCommandWPFHelpAbout == null)
                    relayCommandWPFHelpAbout = new RelayCommandClass((param) => this.HelpAbout(), (param) => this.CanHelpAbout());
                return relayCommandWPFHelpAbout;
            }
        }

        public ICommand HelpMediaServicesConfigurationCommand
        {
            get
            {
                // CanExecute is always true here, so this command stays available even while a
                // load is running.
                if (relayCommandWPFHelpMediaServicesConfiguration == null)
                    relayCommandWPFHelpMediaServicesConfiguration = new RelayCommandClass((param) => this.HelpMediaServicesConfiguration(), (param) => true);
                return relayCommandWPFHelpMediaServicesConfiguration;
            }
        }

        public ICommand MediaServiceCommand
        {
            get
            {
                // Passes the description text of the enum value. LoadProcess maps it back with
                // GetEnumValue, so the two must agree.
                if (relayCommandWPFMediaService == null)
                    relayCommandWPFMediaService = new RelayCommandClass((param) => this.RunLoadProcess(StorageHelper.GetDescription(MediaFunction.MediaService)), (param) => this.CanMediaService());
                return relayCommandWPFMediaService;
            }
        }

        public ICommand MediaLibraryServiceCommand
        {
            get
            {
                if (relayCommandWPFMediaLibraryService == null)
                    relayCommandWPFMediaLibraryService = new RelayCommandClass((param) => this.RunLoadProcess(StorageHelper.GetDescription(MediaFunction.MediaLibraryService)), (param) => this.CanMediaLibraryService());
                return relayCommandWPFMediaLibraryService;
            }
        }

        public ICommand MediaDatabaseBackupServiceCommand
        {
            get
            {
                if (relayCommandWPFMediaDatabaseBackupService == null)
                    relayCommandWPFMediaDatabaseBackupService = new RelayCommandClass((param) => this.RunLoadProcess(StorageHelper.GetDescription(MediaFunction.MediaDatabaseBackupService)), (param) => this.CanMediaDatabaseBackupService());
                return relayCommandWPFMediaDatabaseBackupService;
            }
        }

        public ICommand MediaSyncServiceCommand
        {
            get
            {
                if (relayCommandWPFMediaSyncService == null)
                    relayCommandWPFMediaSyncService = new RelayCommandClass((param) => this.RunLoadProcess(StorageHelper.GetDescription(MediaFunction.MediaSyncService)), (param) => this.CanMediaSyncService());
                return relayCommandWPFMediaSyncService;
            }
        }
        #endregion
        #region Class

        private BackgroundWorker backGroundWorker;

        private MediaServiceClass mediaService = null;
        private MediaLibraryServiceClass mediaLibraryService = null;
        private MediaDatabaseBackupServiceClass mediaDatabaseBackupService = null;
        private MediaSyncServiceClass mediaSyncService = null;

        private frmMain Main = null;
        private HelpAbout helpAbout = null;

        #endregion
        #region Help

        readonly HelpClass help = new HelpClass();

        #endregion

        /// <summary>
        /// Keeps the main window and captures the current dispatcher for RunLoadProcess. It points
        /// help at the .chm file in the program folder, then opens each service.
        /// </summary>
        public Window1ViewModelClass(frmMain pMain)      //constructor
        {
            string path = null;

            Main = pMain;
            try
            {
                // Must run on the UI thread: the worker in RunLoadProcess reaches the UI only
                // through this dispatcher.
                _currentDispatcher = Dispatcher.CurrentDispatcher;
            }
            catch
            {
            }
            path = AppDomain.CurrentDomain.BaseDirectory;
            // BaseDirectory normally ends with a separator, so plain concatenation gives a file
            // path in the program folder.
            help.DefaultHelpFile = path + "MediaServicesConfiguration.chm";

            try
            {
                // If GetServices throws, the outer catch nulls all five controllers, and every
                // service item ends up disabled.
                services = ServiceController.GetServices();
                try
                {
                    // Each service has its own try, so one missing service does not disable the
                    // others. Reading ServiceName looks the service up and throws when the service
                    // is not installed, which sends control to the catch.
                    MediaController = new ServiceController(StorageHelper.GetDescription(MediaServices.MediaService));
                    MediaController.MachineName = Environment.MachineName;
                    sMediaServicePath = globalMethodMedia.GetWindowsServicePath(MediaController.ServiceName);
                }
                catch
                {
                    MediaController = null;
                }
                try
                {
                    MediaLibraryController = new ServiceController(StorageHelper.GetDescription(MediaServices.MediaLibraryService));
                    MediaLibraryController.MachineName = Environment.MachineName;
                    sMediaLibraryServicePath = globalMethodMedia.GetWindowsServicePath(MediaLibraryController.ServiceName);
                }
                catch
                {
                    MediaLibraryController = null;
                }
                try
                {
                    MediaDatabaseBackupController = new ServiceController(StorageHelper.GetDescription(MediaServices.MediaDatabaseBackupService));
                    MediaDatabaseBackupController.MachineName = Environment.MachineName;
                    sMediaDatabaseBackupServicePath = globalMethodMedia.GetWindowsServicePath(MediaDatabaseBackupController.ServiceName);
                }
                catch
                {
                    MediaDatabaseBackupController = null;
                }
                try
                {
                    MediaSyncController = new ServiceController(StorageHelper.GetDescription(MediaServices.MediaSyncService));
                    MediaSyncController.MachineName = Environment.MachineName;
                    sMediaSyncServicePath = globalMethodMedia.GetWindowsServicePath(MediaSyncController.ServiceName);
                }
                catch
                {
                    MediaSyncController = null;
                }
                try
                {
                    TVServiceController = new ServiceController(StorageHelper.GetDescription(MediaServices.TVService));
                    TVServiceController.MachineName = Environment.MachineName;
                    sTVServicePath = globalMethodMedia.GetWindowsServicePath(TVServiceController.ServiceName);
                }
                catch
                {
                    TVServiceController = null;
                }
            }
            catch
            {
                MediaController = null;
                MediaLibraryController = null;
                MediaDatabaseBackupController = null;
                MediaSyncController = null;
                TVServiceController = null;
            }
        }
        public bool VerifyConfiguration()
        {
            bool bFunction = true;

            try
            {
            }
            catch (Exception e)
            {
                MessageBox.Show("VerifyConfiguration(): Parameter load has failed - " + e.Message, "Information", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return bFunction;
        }

        /// <summary>
        /// LoadProcess subscribes this handler to each screen's StatusTextChanged, so the screen's
        /// messages reach the status bar through StatusText.
        /// </summary>
        public override void OnStatusTextChanged(Object sender, StatusTextChangedEventArgs e)
        {
            StatusText = e.PropText.ToString();
        }

        /// <summary>
        /// Close is allowed only when no load is running and a screen is open (isFunctionExists,
        /// set by LoadProcess and cleared by CloseFunction).
        /// </summary>
        private bool CanCloseFunction()
        {
            bool bFunction = true;

            if (StorageHelper.PropProcessRunning || !isFunctionExists)
            {
                bFunction = false;
            }
            return bFunction;
        }

        private bool CanExit()
        {
            // Exit is refused while a load runs, so the window is not closed while the worker
            // still calls into it.
            bool bFunction = true;

            if (StorageHelper.PropProcessRunning)
            {
                bFunction = false;
            }
            return bFunction;
        }

        private bool CanHelp()
        {
            bool bFunction = true;

            if (StorageHelper.PropProcessRunning)
            {
                bFunction = false;
            }
            return bFunction;
        }

        private bool CanHelpAbout()
        {
            bool bFunction = true;

            // helpAbout is non-null only while the modal about window is open, so a second one
            // cannot be opened.
            if (StorageHelper.PropProcessRunning || helpAbout != null)
            {
                bFunction = false;
            }
            return bFunction;
        }

        private bool CanMediaService()
        {
            bool bFunction = true;

            // Each service screen can be opened only once. The field stays null until LoadProcess
            // assigns it, and no new load may start while another is running.
            if (StorageHelper.PropProcessRunning || mediaService != null)
            {
                bFunction = false;
            }
            return bFunction;
        }

        private bool CanMediaLibraryService()
        {
            bool bFunction = true;

            if (StorageHelper.PropProcessRunning || mediaLibraryService != null)
            {
                bFunction = false;
            }
            return bFunction;
        }

        private bool CanMediaDatabaseBackupService()
        {
            bool bFunction = true;

            if (StorageHelper.PropProcessRunning || mediaDatabaseBackupService != null)
            {
                bFunction = false;
            }
            return bFunction;
        }

        private bool CanMediaSyncService()
        {
            bool bFunction = true;

            if (StorageHelper.PropProcessRunning || mediaSyncService != null)
            {
                bFunction = false;
            }
            return bFunction;
        }

        public override void RemoveElement(Grid pGrid, UIElement pElement)
        {
            if (pGrid.Children.Contains(pElement))
            {
                pGrid.Children.Remove(pElement);
            }
        }

        public void Window1ViewModelClass_Loaded()
        {
            globalMethodMedia.SetEnableLinkedConnections();

            // Each flag mirrors whether the constructor managed to open that service's controller.
            if (MediaController == null)
            {
                IsEnabledMediaService = false;
            }
            else
            {
                IsEnabledMediaService = true;
            }
            if (MediaLibraryController == null)
            {
                IsEnabledMediaLibraryService = false;
            }
            else
            {
                IsEnabledMediaLibraryService = true;
            }
            if (MediaDatabaseBackupController == null)
            {
                IsEnabledMediaDatabaseBackupService = false;
            }
            else
            {
                IsEnabledMediaDatabaseBackupService = true;
            }
            if (MediaSyncController == null)
            {
                IsEnabledMediaSyncService = false;
            }
            else
            {
                IsEnabledMediaSyncService = true;
            }
            if (TVServiceController == null)
            {
                IsEnabledTVService = false;
            }
            else
            {
                IsEnabledTVService = true;
            }
            // Convert.ToInt32(bool) gives 1 for true and 0 for false. Only the library, sync and
            // TV flags are copied into the shared StorageHelper fields.
            StorageHelper.PropIsEnabledLibraryService = Convert.ToInt32(IsEnabledMediaLibraryService);
            StorageHelper.PropIsEnabledSyncService = Convert.ToInt32(IsEnabledMediaSyncService);
            StorageHelper.PropIsEnabledTVService = Convert.ToInt32(IsEnabledTVService);
        }

        /// <summary>
        /// Runs one screen load on a new BackgroundWorker. Each UI step goes through
        /// _currentDispatcher.Invoke, which blocks the worker until the step finishes on the UI
        /// thread.
        /// </summary>
        private void RunLoadProcess(string pProcess)
        {
            backGroundWorker = new BackgroundWorker();
            backGroundWorker.WorkerSupportsCancellation = true;

            backGroundWorker.DoWork += new DoWorkEventHandler(
              delegate(object s, DoWorkEventArgs args)
              {
                  BackgroundWorker b = s as BackgroundWorker;

                  if (b.CancellationPending == true)
                  {
                      args.Cancel = true;
                      return;
                  }
                  // Set from the worker thread. Every Can* check returns false while it is true,
                  // so no other load, close or exit starts during this one.
                  StorageHelper.PropProcessRunning = true;

                  _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        StatusText = "Loading " + pProcess + "...";
                    }));

                  _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    }));

                  // The pause gives the UI thread time to draw the status text and wait cursor
                  // before LoadProcess keeps it busy.
                  Thread.Sleep(500);

                  try
                  {
                      // LoadProcess creates controls, so it must run on the UI thread. An
                      // exception thrown inside it comes back out of Invoke into the catch below.
                      _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(
                        delegate()
                        {
                            LoadProcess(pProcess);
                        }));
                  }
                  catch (Exception e)
                  {
                      MessageBox.Show("Load process failed for the following reasons:\n\n" + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Information);
                  }
                  finally
                  {
                      // The cursor and status text are reset in finally, so the UI returns to idle
                      // whether the load succeeded or failed.
                      _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(
                        delegate()
                        {
                            System.Windows.Input.Mouse.OverrideCursor = null;
                        }));

                      _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(
                        delegate()
                        {
                            StatusText = "";
                        }));
                  }
                  // Cleared only after the UI reset, so commands stay disabled until the cursor
                  // and status are idle again.
                  StorageHelper.PropProcessRunning = false;
              });
            backGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
              (s, args) =>
              {
                  // RunWorkerCompleted is raised on the thread that called RunWorkerAsync, which
                  // is the UI thread here, so the field is cleared there.
                  backGroundWorker.Dispose();
                  backGroundWorker = null;
              });

            backGroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Opens the screen named by a MediaFunction description in PlaceHolder, closing the screen
        /// open before it, and selects its help topic.
        /// </summary>
        private void LoadProcess(string pProcess)
        {
            Dorsavan.Xaml.Framework.SimpleDetailClass screen = null;

            // Only one screen is shown at a time: an open screen is removed and disposed before
            // the new one is created.
            if (isFunctionExists)
            {
                CloseFunction();
            }
            // Maps the description back to the enum. For example, the text from
            // GetDescription(MediaFunction.MediaSyncService) gives
            // (int)MediaFunction.MediaSyncService and selects the last case.
            PropOption = StorageHelper.GetEnumValue<MediaFunction>(pProcess);
            switch (PropOption)
            {
                case (int)MediaFunction.MediaService:
                    // Assigning the field as well as screen is what makes CanMediaService false
                    // until CloseFunction clears it.
                    screen = mediaService = new MediaServiceClass();
                    break;
                case (int)MediaFunction.MediaLibraryService:
                    screen = mediaLibraryService = new MediaLibraryServiceClass();
                    break;
                case (int)MediaFunction.MediaDatabaseBackupService:
                    screen = mediaDatabaseBackupService = new MediaDatabaseBackupServiceClass();
                    break;
                case (int)MediaFunction.MediaSyncService:
                    screen = mediaSyncService = new MediaSyncServiceClass();
                    break;
            }
            // Routes the screen's status messages to the status bar. CloseFunction unsubscribes
            // before disposing the screen.
            screen.StatusTextChanged += OnStatusTextChanged;
            PlaceHolder.Children.Add(screen);
            isFunctionExists = true;
            IsVisibleFunction = Visibility.Visible;
        }

        /// <summary>
        /// Removes the open screen from PlaceHolder and disposes of it.
        /// </summary>
        private void CloseFunction()
        {
            // Checks all four fields, although LoadProcess keeps at most one of them set at a
            // time.
            foreach (Dorsavan.Xaml.Framework.SimpleDetailClass screen in new Dorsavan.Xaml.Framework.SimpleDetailClass[] { mediaService, mediaLibraryService, mediaDatabaseBackupService, mediaSyncService })
            {
                if (screen != null)
                {
                    screen.StatusTextChanged -= OnStatusTextChanged;
                    RemoveElement(PlaceHolder, screen);
                    ((IDisposable)screen).Dispose();
                }
            }
            // Nulling the fields makes each service's Can* check return true again.
            mediaService = null;
            mediaLibraryService = null;
            mediaDatabaseBackupService = null;
            mediaSyncService = null;
            // PropOption 0 and isFunctionExists false mark that no screen is open, so
            // CanCloseFunction now returns false.
            PropOption = 0;
            isFunctionExists = false;
            IsVisibleFunction = Visibility.Collapsed;
        }

        private void Help()
        {
            // Opens the topic of the open screen. Any value that matches no service case falls to
            // the general topic.
            int intCondition = PropOption;

            try
            {
                switch (intCondition)
                {
                    case (int)MediaFunction.MediaDatabaseBackupService:
                        help.ShowHelpTopic("Learn_about_Media_Database_Backup_Service.htm");
                        break;
                    case (int)MediaFunction.MediaLibraryService:
                        help.ShowHelpTopic("Learn_about_Media_Library_Service_Configuration.htm");
                        break;
                    case (int)MediaFunction.MediaService:
                        help.ShowHelpTopic("Learn_about_Media_Service_Configuration.htm");
                        break;
                    case (int)MediaFunction.MediaSyncService:
                        help.ShowHelpTopic("Learn_about_Media_Sync_Service.htm");
                        break;
                    default:
                        help.ShowHelpTopic("Learn_about_Media_Services_Configuration.htm");
                        break;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Help failed to run for the following reason: " + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        private void HelpAbout()
        {
            // ShowDialog blocks until the about window closes, and helpAbout is non-null only
            // during that time, which CanHelpAbout checks.
            helpAbout = new HelpAbout();
            helpAbout.ShowDialog();
            helpAbout = null;
        }

        private void HelpMediaServicesConfiguration()
        {
            // Always opens the general topic, whichever screen is open.
            help.ShowHelpTopic("Learn_about_Media_Services_Configuration.htm");
        }
    }
}
