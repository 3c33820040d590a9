/*
 * A WPF view model edits the settings of a Windows backup service by reading and rewriting that
 * service's executable configuration file, and it starts or stops the service itself. On load it
 * opens the config file that sits beside the service executable. It splits one connection string
 * into server, database, user and password fields, and copies the app settings into dependency
 * properties bound to the view. Saving validates every field and tries a live database connection.
 * A background worker then stops the service if it is running, writes the fields back on the UI
 * thread, saves the file, and restarts the service only if it had been running. The worker field
 * stops a second save from starting while one runs, and a shared process-running flag stays raised
 * for as long as the save lasts.
 */
namespace Dorsavan.MediaServicesConfiguration.UserControl
{
    #region References

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.ServiceProcess;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Dorsavan.MediaServicesConfiguration.Common;
    using Dorsavan.MediaServicesConfiguration.Storage;
    
    using Dorsavan.Xaml.Framework;
    using Dorsavan.Xaml.Global;
    using Dorsavan.Xaml.Storage;
    using GlobalMethodClass = Dorsavan.Global.GlobalMethodClass;
    using StorageHelper = Dorsavan.MediaServicesConfiguration.Storage.StorageHelper;
    using Grid = System.Windows.Controls.Grid;
    using MessageBox = System.Windows.MessageBox;
    
    #endregion

    /// <summary>
    /// The base class supplies StatusText, the base ValidateForm, SetFocus, the load hook, and the
    /// dispatcher and grid list fields used below. The constructor captures the current dispatcher
    /// for the save worker, so it must run on the UI thread.
    /// </summary>
    public class MediaDatabaseBackupServiceViewModelClass : DependencySimpleDetailClass
    {
        #region Fields

        // Global Objects
        private RelayCommandClass relayCommandWPFSave = null;
        /// <summary>
        /// Each command field stays null until its property getter first runs. After that it holds
        /// the one cached RelayCommandClass for the life of the view model.
        /// </summary>
        private RelayCommandClass relayCommandWPFService = null;
        private RelayCommandClass relayCommandWPFFind = null;
        private RelayCommandClass relayCommandWPFFindConsolidatedScheduleDatabase = null;
        private RelayCommandClass relayCommandWPFFindConfigurationBackup = null;
        private RelayCommandClass relayCommandWPFFindDatabaseBackup = null;
        private RelayCommandClass relayCommandWPFFindLibraryDatabase = null;
        private RelayCommandClass relayCommandWPFFindSyncDatabase = null;
        private RelayCommandClass relayCommandWPFFindClientDatabase = null;

        // Folder Miscellaneous
        private FolderBrowserDialog folderBrowser = null;
        /// <summary>
        /// Each Find method creates a new dialog. The folder browser is set back to null after use,
        /// while the open-file dialog reference stays in place until the next call replaces it.
        /// </summary>
        private OpenFileDialog openFileDialog = null;
        
        // Other Objects
        private ServiceController MediaDatabaseBackupController = null;
        /// <summary>
        /// The constructor takes this snapshot of installed services once, and SaveSettings
        /// searches it, so a service installed after the view model was built is not found there.
        /// </summary>
        private ServiceController[] services = null;

        // Miscellaneous Objects
        private BackgroundWorker backGroundWorker = null;
        /// <summary>
        /// Loaded and SaveSettings each reopen this from disk. A save therefore starts from the
        /// file as it stands at that moment, not from the copy read at load.
        /// </summary>
        private Configuration configurationFile = null;
        /// <summary>
        /// There are two helper classes with the same name. This one does the string, connection
        /// and service-control work; globalMethodMedia supplies the service path lookup and email
        /// validation.
        /// </summary>
        private readonly GlobalMethodClass globalMethod = new GlobalMethodClass();
        private readonly Dorsavan.MediaServicesConfiguration.Common.GlobalMethodClass globalMethodMedia = new Dorsavan.MediaServicesConfiguration.Common.GlobalMethodClass();
        /// <summary>
        /// This is the owning control. It is the focus target on load, and it raises status-text
        /// change events during a save.
        /// </summary>
        private readonly Dorsavan.MediaServicesConfiguration.UserControl.MediaDatabaseBackupServiceClass _mediaDatabaseBackupServiceClass;

        // Strings
        private string sMediaDatabaseBackupServicePath = null;
        /// <summary>
        /// sMediaDatabaseBackupServicePath holds the folder of the service executable, found in the
        /// constructor. This field holds the full connection string read at load, which
        /// SaveSettings rewrites with the edited server, database, user and password before storing
        /// it.
        /// </summary>
        private string sConnectionStringMP = null;
        
        #endregion

        #region Properties

        // Global
        public static readonly DependencyProperty DatabaseBackupTimeProperty = DependencyProperty.Register("DatabaseBackupTime", typeof(DateTime?), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        /// <summary>
        /// The value is nullable so an empty time box reads as null. ValidateForm rejects null only
        /// when IsDatabaseBackup is set. SaveSettings stores the value as 24-hour HH:mm, so five
        /// past two in the afternoon becomes 14:05.
        /// </summary>
        public DateTime? DatabaseBackupTime
        {
            get
            {
                return (DateTime?)GetValue(DatabaseBackupTimeProperty);
            }    
            set 
            {
                SetValue(DatabaseBackupTimeProperty, value);
            }
        }
    
        /// <summary>
        /// ConsolidatedScheduleDatabase, LibraryDatabase, SyncDatabase and ClientDatabase hold file
        /// paths with forward slashes. Their Find methods switch them to backslashes only while the
        /// dialog is open.
        /// </summary>
        public static readonly DependencyProperty ConsolidatedScheduleDatabaseProperty = DependencyProperty.Register("ConsolidatedScheduleDatabase", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string ConsolidatedScheduleDatabase
        {
            get
            {
                return (string)GetValue(ConsolidatedScheduleDatabaseProperty);
            }    
            set 
            {
                SetValue(ConsolidatedScheduleDatabaseProperty, value);
            }
        }

        public static readonly DependencyProperty LibraryDatabaseProperty = DependencyProperty.Register("LibraryDatabase", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string LibraryDatabase
        {
            get
            {
                return (string)GetValue(LibraryDatabaseProperty);
            }    
            set 
            {
                SetValue(LibraryDatabaseProperty, value);
            }
        }

        public static readonly DependencyProperty SyncDatabaseProperty = DependencyProperty.Register("SyncDatabase", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string SyncDatabase
        {
            get
            {
                return (string)GetValue(SyncDatabaseProperty);
            }    
            set 
            {
                SetValue(SyncDatabaseProperty, value);
            }
        }

        public static readonly DependencyProperty ClientDatabaseProperty = DependencyProperty.Register("ClientDatabase", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string ClientDatabase
        {
            get
            {
                return (string)GetValue(ClientDatabaseProperty);
            }    
            set 
            {
                SetValue(ClientDatabaseProperty, value);
            }
        }

        /// <summary>
        /// Only IsServiceRunning writes ToolTip, ServiceAction and ServiceStatus. Until it has run
        /// with a live controller, they keep their null defaults.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string ToolTip
        {
            get
            {
                return (string)GetValue(ToolTipProperty);
            }
            set 
            {
                SetValue(ToolTipProperty, value);
            }
        }

        public static readonly DependencyProperty ServiceActionProperty = DependencyProperty.Register("ServiceAction", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string ServiceAction
        {
            get
            {
                return (string)GetValue(ServiceActionProperty);
            }
            set 
            {
                SetValue(ServiceActionProperty, value);
            }
        }
        
        public static readonly DependencyProperty ServiceStatusProperty = DependencyProperty.Register("ServiceStatus", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string ServiceStatus
        {
            get
            {
                return (string)GetValue(ServiceStatusProperty);
            }
            set 
            {
                SetValue(ServiceStatusProperty, value);
            }
        }

        /// <summary>
        /// DatabaseServer, DatabaseMP, DatabaseUsername and DatabasePassword are the four pieces
        /// taken from the loaded connection string. SaveSettings puts them back using the same key
        /// prefixes.
        /// </summary>
        public static readonly DependencyProperty DatabaseServerProperty = DependencyProperty.Register("DatabaseServer", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string DatabaseServer
        {
            get
            {
                return (string)GetValue(DatabaseServerProperty);
            }    
            set 
            {
                SetValue(DatabaseServerProperty, value);
            }
        }

        public static readonly DependencyProperty DatabaseMPProperty = DependencyProperty.Register("DatabaseMP", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string DatabaseMP
        {
            get
            {
                return (string)GetValue(DatabaseMPProperty);
            }    
            set 
            {
                SetValue(DatabaseMPProperty, value);
            }
        }

        public static readonly DependencyProperty DatabaseLibraryProperty = DependencyProperty.Register("DatabaseLibrary", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string DatabaseLibrary
        {
            get
            {
                return (string)GetValue(DatabaseLibraryProperty);
            }    
            set 
            {
                SetValue(DatabaseLibraryProperty, value);
            }
        }

        public static readonly DependencyProperty DatabaseSyncProperty = DependencyProperty.Register("DatabaseSync", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string DatabaseSync
        {
            get
            {
                return (string)GetValue(DatabaseSyncProperty);
            }    
            set 
            {
                SetValue(DatabaseSyncProperty, value);
            }
        }

        public static readonly DependencyProperty DatabaseClientProperty = DependencyProperty.Register("DatabaseClient", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string DatabaseClient
        {
            get
            {
                return (string)GetValue(DatabaseClientProperty);
            }    
            set 
            {
                SetValue(DatabaseClientProperty, value);
            }
        }

        public static readonly DependencyProperty DatabaseUsernameProperty = DependencyProperty.Register("DatabaseUsername", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string DatabaseUsername
        {
            get
            {
                return (string)GetValue(DatabaseUsernameProperty);
            }    
            set 
            {
                SetValue(DatabaseUsernameProperty, value);
            }
        }

        public static readonly DependencyProperty DatabasePasswordProperty = DependencyProperty.Register("DatabasePassword", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string DatabasePassword
        {
            get
            {
                return (string)GetValue(DatabasePasswordProperty);
            }    
            set 
            {
                SetValue(DatabasePasswordProperty, value);
            }
        }

        public static readonly DependencyProperty ConfigurationFolderProperty = DependencyProperty.Register("ConfigurationFolder", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string ConfigurationFolder
        {
            get
            {
                return (string)GetValue(ConfigurationFolderProperty);
            }    
            set 
            {
                SetValue(ConfigurationFolderProperty, value);
            }
        }

        public static readonly DependencyProperty DatabaseBackupFolderProperty = DependencyProperty.Register("DatabaseBackupFolder", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string DatabaseBackupFolder
        {
            get
            {
                return (string)GetValue(DatabaseBackupFolderProperty);
            }    
            set 
            {
                SetValue(DatabaseBackupFolderProperty, value);
            }
        }

        public static readonly DependencyProperty DatabaseBackupFolderSQLProperty = DependencyProperty.Register("DatabaseBackupFolderSQL", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string DatabaseBackupFolderSQL
        {
            get
            {
                return (string)GetValue(DatabaseBackupFolderSQLProperty);
            }    
            set 
            {
                SetValue(DatabaseBackupFolderSQLProperty, value);
            }
        }

        public static readonly DependencyProperty MediaDatabasesProperty = DependencyProperty.Register("MediaDatabases", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string MediaDatabases
        {
            get
            {
                return (string)GetValue(MediaDatabasesProperty);
            }    
            set 
            {
                SetValue(MediaDatabasesProperty, value);
            }
        }
        
        public static readonly DependencyProperty MediaFolderProperty = DependencyProperty.Register("MediaFolder", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string MediaFolder
        {
            get
            {
                return (string)GetValue(MediaFolderProperty);
            }    
            set 
            {
                SetValue(MediaFolderProperty, value);
            }
        }

        public static readonly DependencyProperty FromEmailAddressProperty = DependencyProperty.Register("FromEmailAddress", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string FromEmailAddress
        {
            get
            {
                return (string)GetValue(FromEmailAddressProperty);
            }    
            set 
            {
                SetValue(FromEmailAddressProperty, value);
            }
        }

        public static readonly DependencyProperty ToEmailAddressProperty = DependencyProperty.Register("ToEmailAddress", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string ToEmailAddress
        {
            get
            {
                return (string)GetValue(ToEmailAddressProperty);
            }    
            set 
            {
                SetValue(ToEmailAddressProperty, value);
            }
        }

        public static readonly DependencyProperty BccEmailAddressProperty = DependencyProperty.Register("BccEmailAddress", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string BccEmailAddress
        {
            get
            {
                return (string)GetValue(BccEmailAddressProperty);
            }    
            set 
            {
                SetValue(BccEmailAddressProperty, value);
            }
        }

        public static readonly DependencyProperty SmtpServerProperty = DependencyProperty.Register("SmtpServer", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string SmtpServer
        {
            get
            {
                return (string)GetValue(SmtpServerProperty);
            }    
            set 
            {
                SetValue(SmtpServerProperty, value);
            }
        }

        /// <summary>
        /// Credentials is checked only for being non-empty, and it is written back to the file as
        /// typed.
        /// </summary>
        public static readonly DependencyProperty CredentialsProperty = DependencyProperty.Register("Credentials", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        public string Credentials
        {
            get
            {
                return (string)GetValue(CredentialsProperty);
            }    
            set 
            {
                SetValue(CredentialsProperty, value);
            }
        }

        public static readonly DependencyProperty SyncPasswordProperty = DependencyProperty.Register("SyncPassword", typeof(string), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(null));
        /// <summary>
        /// Both interval values are parsed with Convert.ToInt32 on load, so a non-numeric value in
        /// the file throws there. Until then each holds the default 0.
        /// </summary>
        public static readonly DependencyProperty IntervalSecondsProperty = DependencyProperty.Register("IntervalSeconds", typeof(int), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(0));
        public int IntervalSeconds
        {
            get
            {
                return (int)GetValue(IntervalSecondsProperty);
            }    
            set 
            {
                SetValue(IntervalSecondsProperty, value);
            }
        }


        public static readonly DependencyProperty IntervalSecondsStartupProperty = DependencyProperty.Register("IntervalSecondsStartup", typeof(int), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(0));
        public int IntervalSecondsStartup
        {
            get
            {
                return (int)GetValue(IntervalSecondsStartupProperty);
            }    
            set 
            {
                SetValue(IntervalSecondsStartupProperty, value);
            }
        }

        /// <summary>
        /// No range check is made on this value. Any int, including zero or a negative number, is
        /// written back as typed.
        /// </summary>
        public static readonly DependencyProperty DaysToKeepProperty = DependencyProperty.Register("DaysToKeep", typeof(int), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(0));
        public int DaysToKeep
        {
            get
            {
                return (int)GetValue(DaysToKeepProperty);
            }
            set
            {
                SetValue(DaysToKeepProperty, value);
            }
        }

        /// <summary>
        /// This doubles as the running flag. IsServiceRunning sets it true when the service runs,
        /// and ControlService reads it to choose between stop and start, so it is only as current
        /// as the last IsServiceRunning call.
        /// </summary>
        public static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsIndeterminate
        {
            get
            {
                return (bool)GetValue(IsIndeterminateProperty);
            }    
            set 
            {
                SetValue(IsIndeterminateProperty, value);
            }
        }

        /// <summary>
        /// The constructor sets this true, and no code in this class changes it afterwards.
        /// </summary>
        public static readonly DependencyProperty IsInputsEnabledProperty = DependencyProperty.Register("IsInputsEnabled", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsInputsEnabled
        {
            get
            {
                return (bool)GetValue(IsInputsEnabledProperty);
            }    
            set 
            {
                SetValue(IsInputsEnabledProperty, value);
            }
        }

        /// <summary>
        /// When this is false, SaveSettings leaves the seven day flags and the backup time
        /// untouched in the file, so their earlier values stay there.
        /// </summary>
        public static readonly DependencyProperty IsDatabaseBackupProperty = DependencyProperty.Register("IsDatabaseBackup", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsDatabaseBackup
        {
            get
            {
                return (bool)GetValue(IsDatabaseBackupProperty);
            }    
            set 
            {
                SetValue(IsDatabaseBackupProperty, value);
            }
        }

        /// <summary>
        /// Each day flag is stored in the file as 0 or 1. On load, "1" becomes 1 through
        /// Convert.ToInt32 and then true through Convert.ToBoolean. On save, true becomes 1 and
        /// then "1".
        /// </summary>
        public static readonly DependencyProperty IsDatabaseBackupSundayProperty = DependencyProperty.Register("IsDatabaseBackupSunday", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsDatabaseBackupSunday
        {
            get
            {
                return (bool)GetValue(IsDatabaseBackupSundayProperty);
            }    
            set 
            {
                SetValue(IsDatabaseBackupSundayProperty, value);
            }
        }

        public static readonly DependencyProperty IsDatabaseBackupMondayProperty = DependencyProperty.Register("IsDatabaseBackupMonday", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsDatabaseBackupMonday
        {
            get
            {
                return (bool)GetValue(IsDatabaseBackupMondayProperty);
            }    
            set 
            {
                SetValue(IsDatabaseBackupMondayProperty, value);
            }
        }

        public static readonly DependencyProperty IsDatabaseBackupTuesdayProperty = DependencyProperty.Register("IsDatabaseBackupTuesday", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsDatabaseBackupTuesday
        {
            get
            {
                return (bool)GetValue(IsDatabaseBackupTuesdayProperty);
            }    
            set 
            {
                SetValue(IsDatabaseBackupTuesdayProperty, value);
            }
        }

        public static readonly DependencyProperty IsDatabaseBackupWednesdayProperty = DependencyProperty.Register("IsDatabaseBackupWednesday", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsDatabaseBackupWednesday
        {
            get
            {
                return (bool)GetValue(IsDatabaseBackupWednesdayProperty);
            }    
            set 
            {
                SetValue(IsDatabaseBackupWednesdayProperty, value);
            }
        }

        public static readonly DependencyProperty IsDatabaseBackupThursdayProperty = DependencyProperty.Register("IsDatabaseBackupThursday", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsDatabaseBackupThursday
        {
            get
            {
                return (bool)GetValue(IsDatabaseBackupThursdayProperty);
            }    
            set 
            {
                SetValue(IsDatabaseBackupThursdayProperty, value);
            }
        }

        public static readonly DependencyProperty IsDatabaseBackupFridayProperty = DependencyProperty.Register("IsDatabaseBackupFriday", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsDatabaseBackupFriday
        {
            get
            {
                return (bool)GetValue(IsDatabaseBackupFridayProperty);
            }    
            set 
            {
                SetValue(IsDatabaseBackupFridayProperty, value);
            }
        }

        public static readonly DependencyProperty IsDatabaseBackupSaturdayProperty = DependencyProperty.Register("IsDatabaseBackupSaturday", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsDatabaseBackupSaturday
        {
            get
            {
                return (bool)GetValue(IsDatabaseBackupSaturdayProperty);
            }    
            set 
            {
                SetValue(IsDatabaseBackupSaturdayProperty, value);
            }
        }

        /// <summary>
        /// This is loaded from the shared StorageHelper library-service flag, not from the file.
        /// SaveSettings writes that shared flag, not this property, to the IsBackupLibrary key.
        /// </summary>
        public static readonly DependencyProperty IsBackupLibraryProperty = DependencyProperty.Register("IsBackupLibrary", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsBackupLibrary
        {
            get
            {
                return (bool)GetValue(IsBackupLibraryProperty);
            }    
            set 
            {
                SetValue(IsBackupLibraryProperty, value);
            }
        }

        /// <summary>
        /// Like IsBackupLibrary, this comes from a shared StorageHelper flag, and SaveSettings
        /// writes that flag rather than this property to the file.
        /// </summary>
        public static readonly DependencyProperty IsBackupSyncProperty = DependencyProperty.Register("IsBackupSync", typeof(bool), typeof(MediaDatabaseBackupServiceViewModelClass), new UIPropertyMetadata(false));
        public bool IsBackupSync
        {
            get
            {
                return (bool)GetValue(IsBackupSyncProperty);
            }    
            set 
            {
                SetValue(IsBackupSyncProperty, value);
            }
        }

        /// <summary>
        /// The command is built on first read and then cached. Its can-execute delegate always
        /// returns true, so the bound control stays enabled even while a save runs.
        /// </summary>
        public ICommand FindCommand
        {
            get 
            {
                if (relayCommandWPFFind == null)
                {
                    relayCommandWPFFind = new RelayCommandClass(param => Find(), param => true);
                }
                
                return relayCommandWPFFind;
            }
        }

        /// <summary>
        /// Same lazy pattern as FindCommand: one RelayCommandClass per target method, built on
        /// first access and reused after that.
        /// </summary>
        public ICommand FindConfigurationBackupCommand
        {
            get 
            {
                if (relayCommandWPFFindConfigurationBackup == null)
                {
                    relayCommandWPFFindConfigurationBackup = new RelayCommandClass(param => FindConfigurationBackup(), param => true);
                }
                
                return relayCommandWPFFindConfigurationBackup;
            }
        }

        public ICommand FindDatabaseBackupCommand
        {
            get 
            {
                if (relayCommandWPFFindDatabaseBackup == null)
                {
                    relayCommandWPFFindDatabaseBackup = new RelayCommandClass(param => FindDatabaseBackup(), param => true);
                }
                
                return relayCommandWPFFindDatabaseBackup;
            }
        }

        public ICommand FindConsolidatedScheduleDatabaseCommand
        {
            get 
            {
                if (relayCommandWPFFindConsolidatedScheduleDatabase == null)
                {
                    relayCommandWPFFindConsolidatedScheduleDatabase = new RelayCommandClass(param => FindConsolidatedScheduleDatabase(), param => true);
                }
                
                return relayCommandWPFFindConsolidatedScheduleDatabase;
            }
        }

        public ICommand FindLibraryDatabaseCommand
        {
            get 
            {
                if (relayCommandWPFFindLibraryDatabase == null)
                {
                    relayCommandWPFFindLibraryDatabase = new RelayCommandClass(param => FindLibraryDatabase(), param => true);
                }
                
                return relayCommandWPFFindLibraryDatabase;
            }
        }

        public ICommand FindSyncDatabaseCommand
        {
            get 
            {
                if (relayCommandWPFFindSyncDatabase == null)
                {
                    relayCommandWPFFindSyncDatabase = new RelayCommandClass(param => FindSyncDatabase(), param => true);
                }
                
                return relayCommandWPFFindSyncDatabase;
            }
        }

        public ICommand FindClientDatabaseCommand
        {
            get 
            {
                if (relayCommandWPFFindClientDatabase == null)
                {
                    relayCommandWPFFindClientDatabase = new RelayCommandClass(param => FindClientDatabase(), param => true);
                }
                
                return relayCommandWPFFindClientDatabase;
            }
        }

        /// <summary>
        /// The command never reports itself as unavailable. Presses during a save are dropped by
        /// the worker check at the top of Save instead.
        /// </summary>
        public ICommand SaveCommand
        {
            get 
            {
                if (relayCommandWPFSave == null)
                {
                    relayCommandWPFSave = new RelayCommandClass(param => Save(), param => true);
                }
                
                return relayCommandWPFSave;
            }
        }
        
        /// <summary>
        /// This runs ControlService on the UI thread, which blocks for about a second while the
        /// service changes state.
        /// </summary>
        public ICommand ServiceCommand
        {
            get 
            {
                if (relayCommandWPFService == null)
                {
                    relayCommandWPFService = new RelayCommandClass(param => ControlService(), param => true);
                }

                return relayCommandWPFService;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor locates the service and its install folder up front. Loaded and every
        /// service method depend on what this leaves in the controller and path fields.
        /// </summary>
        public MediaDatabaseBackupServiceViewModelClass(MediaDatabaseBackupServiceClass pMediaDatabaseBackupServiceClass)
        {
            this._mediaDatabaseBackupServiceClass = pMediaDatabaseBackupServiceClass;
            // The worker in SaveSettings marshals all bound-property and cursor access through
            // this dispatcher. It must therefore be the UI thread's dispatcher.
            this._currentDispatcher = Dispatcher.CurrentDispatcher;

            IsInputsEnabled = true;

            // Workarounds
            gridList = new List<Grid>();

            // Get services
            try
            {
                // Any exception in this block lands in the catch, which leaves the controller
                // null. IsServiceRunning, ServiceStart and ServiceStop then do nothing. If the
                // failure came before the path was set, the path field stays null as well.
                services = ServiceController.GetServices();
                // ServiceController accepts either the service name or the display name. The
                // description text of the enum member has to match one of them for the installed
                // service.
                MediaDatabaseBackupController = new ServiceController(StorageHelper.GetDescription(MediaServices.MediaDatabaseBackupService));
                MediaDatabaseBackupController.MachineName = Environment.MachineName;

                sMediaDatabaseBackupServicePath = globalMethodMedia.GetWindowsServicePath(MediaDatabaseBackupController.ServiceName);
            }
            catch
            {
                MediaDatabaseBackupController = null;
            }
        }

        #endregion

        #region Methods

        #region Global

        /// <summary>
        /// This only drops the controller reference. After it runs, the service methods see null
        /// and skip their work.
        /// </summary>
        public void Dispose()
        {
            if (MediaDatabaseBackupController != null)
            {
                MediaDatabaseBackupController = null;
            }
        }

        /// <summary>
        /// This must run after construction and before any save. It fills every bound property from
        /// the file and sets sConnectionStringMP, which SaveSettings edits. Every key read here
        /// must exist in the file: a missing entry makes the indexer return null, and the .Value or
        /// ToString call after it throws.
        /// </summary>
        public void MediaDatabaseBackupServiceViewModel_Loaded()
        {
            DependencySimpleDetailBaseClass_Loaded();

            // The path is the service folder plus the executable name. OpenExeConfiguration then
            // loads that executable's .config file, which sits beside it.
            configurationFile = ConfigurationManager.OpenExeConfiguration(sMediaDatabaseBackupServicePath + "\\Dorsavan.MediaDatabaseBackupService.exe");

            // File
            sConnectionStringMP = configurationFile.ConnectionStrings.ConnectionStrings["MpTvDbEntities"].ToString();

            // Miscellaneous
            DatabaseServer = globalMethod.StringQueryDelimited(sConnectionStringMP, "data source=", ";");
            // These reads pass the same key prefixes and semicolon delimiter that SaveSettings
            // later gives StringSubstituteDelimited. Load and save therefore address each value by
            // the same prefix.
            DatabaseMP  = globalMethod.StringQueryDelimited(sConnectionStringMP, "initial catalog=", ";");
            DatabaseUsername = globalMethod.StringQueryDelimited(sConnectionStringMP, "user id=", ";");
            DatabasePassword = globalMethod.StringQueryDelimited(sConnectionStringMP, "password=", ";");

            // Convert.ToInt32 throws FormatException on non-numeric text such as "30s", so these
            // keys must hold plain integers.
            IntervalSeconds = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalSeconds"].Value);
            IntervalSecondsStartup = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalSecondsStartup"].Value);

            // These two flags come from shared StorageHelper state rather than from the
            // configuration file, unlike every other value loaded here.
            IsBackupLibrary = Convert.ToBoolean(StorageHelper.PropIsEnabledLibraryService);
            IsBackupSync = Convert.ToBoolean(StorageHelper.PropIsEnabledSyncService);

            // Each flag goes through Convert.ToInt32 first, so a value such as "true" would throw
            // here. The file must hold an integer, and Convert.ToBoolean maps any non-zero integer
            // to true and zero to false.
            IsDatabaseBackup = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["DatabaseBackup"].Value));
            IsDatabaseBackupSunday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["DatabaseBackupSunday"].Value));
            IsDatabaseBackupMonday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["DatabaseBackupMonday"].Value));
            IsDatabaseBackupTuesday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["DatabaseBackupTuesday"].Value));
            IsDatabaseBackupWednesday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["DatabaseBackupWednesday"].Value));
            IsDatabaseBackupThursday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["DatabaseBackupThursday"].Value));
            IsDatabaseBackupFriday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["DatabaseBackupFriday"].Value));
            IsDatabaseBackupSaturday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["DatabaseBackupSaturday"].Value));

            // Convert.ToDateTime on a time-only value such as "02:30" gives today's date at 02:30.
            // Only the time part matters, because it is saved again as HH:mm. An empty value
            // throws FormatException.
            DatabaseBackupTime = Convert.ToDateTime(configurationFile.AppSettings.Settings["DatabaseBackupTime"].Value);

            DaysToKeep = Convert.ToInt32(configurationFile.AppSettings.Settings["DaysToKeep"].Value);
            // Folder and database paths are copied exactly as stored. Slashes are converted later,
            // and only for the paths a Find method touches.
            DatabaseBackupFolder = configurationFile.AppSettings.Settings["DatabaseBackupFolder"].Value;
            DatabaseBackupFolderSQL = configurationFile.AppSettings.Settings["DatabaseBackupFolderSQL"].Value;
            ConfigurationFolder = configurationFile.AppSettings.Settings["ConfigurationFolder"].Value;

            MediaFolder = configurationFile.AppSettings.Settings["MediaFolder"].Value;
            MediaDatabases = configurationFile.AppSettings.Settings["MediaDatabases"].Value;
            LibraryDatabase = configurationFile.AppSettings.Settings["LibraryDatabase"].Value;
            SyncDatabase = configurationFile.AppSettings.Settings["SyncDatabase"].Value;
            ClientDatabase = configurationFile.AppSettings.Settings["ClientDatabase"].Value;
            ConsolidatedScheduleDatabase = configurationFile.AppSettings.Settings["ConsolidatedScheduleDatabase"].Value;

            // The email settings are loaded without checks. Their format is tested only by
            // ValidateForm when saving.
            FromEmailAddress = configurationFile.AppSettings.Settings["FromEmailAddress"].Value;
            ToEmailAddress = configurationFile.AppSettings.Settings["ToEmailAddress"].Value;
            BccEmailAddress = configurationFile.AppSettings.Settings["BccEmailAddress"].Value;
            SmtpServer = configurationFile.AppSettings.Settings["SmtpServer"].Value;
            Credentials = configurationFile.AppSettings.Settings["Credentials"].Value;

            // Base
            SetFocus(_mediaDatabaseBackupServiceClass);
            
            // Service
            IsServiceRunning();
        }
        #endregion

        #region CanExecute Methods
        /// <summary>
        /// This returns false while the shared process-running flag is raised, which SaveSettings
        /// does for the length of a save.
        /// </summary>
        private bool CanFind()
        {
            bool result = true;

            // This prevents any more queries while this query is running
            if (StorageHelper.PropProcessRunning == true)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Besides checking the running flag, this runs the full ValidateForm. That call appends to
        /// the shared message builder and tries a database connection, so every call has those side
        /// effects and needs the builder to be non-null.
        /// </summary>
        private bool CanSave()
        {
            bool result = true;

            // This prevents any more queries while this query is running
            if (StorageHelper.PropProcessRunning == true || ValidateForm() == false)
            {
                result = false;
            }

            return result;
        }
        
        #endregion

        #region Execute Methods

        /// <summary>
        /// This refreshes the button labels from the controller's current state. With a null
        /// controller it changes nothing, so whatever labels were set before remain.
        /// </summary>
        public void IsServiceRunning()
        {
            if (MediaDatabaseBackupController != null)
            {
                if (globalMethod.IsServiceRunning(MediaDatabaseBackupController))
                {
                    IsIndeterminate = true;
                }
                else
                {
                    IsIndeterminate = false;
                }

                // The labels name the action the button takes next: Stop while the service runs,
                // Start while it is stopped.
                if (IsIndeterminate)
                {
                    ServiceStatus = "Media Database Backup Service: Running...";
                    ServiceAction = "Stop";
                    ToolTip = "Press Stop to stop the Media Database Backup Service";
                }
                else
                {
                    ServiceStatus = "Media Database Backup Service: Stopped...";
                    ServiceAction = "Start";
                    ToolTip = "Press Start to start the Media Database Backup Service";
                }
            }
        }
        
        /// <summary>
        /// Entry point of the Save command. A non-null worker means a save is still in progress, so
        /// the press is ignored. Only the worker's completion handler clears the field.
        /// </summary>
        private void Save()
        {
            if (backGroundWorker != null)
            {
                return;
            }

            // A fresh builder is needed before validation. ValidateForm appends to it and decides
            // its result from the builder's length, so leftover text from an earlier attempt would
            // make a valid form fail.
            Dorsavan.Xaml.Storage.StorageHelper.PropMessage = new StringBuilder();

            if (ValidateForm())
            {
                SaveSettings();
            }
            else
            {
                // The builder holds one line per failed check, in the order ValidateForm runs
                // them.
                MessageBox.Show("Your attempt to save media database backup service settings failed with the following errors:\n\n" + Dorsavan.Xaml.Storage.StorageHelper.PropMessage, "Information", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// This runs the stop, write and restart sequence on a BackgroundWorker so the UI thread
        /// stays free. Each touch of bound properties or the cursor goes back through the captured
        /// dispatcher's synchronous Invoke, so each UI step finishes before the worker moves on.
        /// </summary>
        private void SaveSettings()
        {
            string sServiceName  = null;
            // sStatus is set to "Running" only when this save stopped the service. It decides
            // whether the service is started again, both after success and in the catch.
            string sStatus = null;
            
            // The field is assigned before RunWorkerAsync, so a second Save call already sees a
            // non-null worker.
            backGroundWorker = new BackgroundWorker();

            // Store a flag in my code where I can tell it to cancel - only appropriate for looping operations
            backGroundWorker.WorkerSupportsCancellation = true;

            // The handler runs on a thread-pool thread. Cancellation is enabled, but the pending
            // flag is checked only once, before any work starts.
            backGroundWorker.DoWork += new DoWorkEventHandler((s, args) =>
            {
                // If cancelled - only appropriate for looping operations
                if (((BackgroundWorker)s).CancellationPending)
                {
                    // Returning here happens before the running flag is raised and before the try
                    // is entered. The finally block's cleanup does not run on this path, though
                    // the completion handler still does.
                    args.Cancel = true;
                    return;
                }

                // Process
                StorageHelper.PropProcessRunning = true;

                // Update UI before process
                _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => StatusText = "Running save settings..."));
                // The status is raised on the owning control as well as set locally, so hosts
                // listening for status changes see the same text.
                _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => _mediaDatabaseBackupServiceClass.OnStatusTextChanged(new StatusTextChangedEventArgs("Running save settings..."))));
                // Mouse.OverrideCursor applies the wait cursor to the whole application. The
                // finally block clears it whatever happens.
                _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait));

                // This give time to the UI to update
                Thread.Sleep(2000);

                // Any exception from here on goes to the catch, whether from stopping the service,
                // reading the file or saving it. The catch reports it and restarts the service if
                // this save had stopped it.
                try
                {
                    // Update Dorsavan.MediaDatabaseBackupService.exe.config file
                    configurationFile = ConfigurationManager.OpenExeConfiguration(sMediaDatabaseBackupServicePath + "\\Dorsavan.MediaDatabaseBackupService.exe");
                    
                    // Update UI
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => StatusText = "Stopping the " + StorageHelper.GetDescription(MediaServices.MediaDatabaseBackupService) + "..."));

                    // Stop service
                    if (globalMethod.ServiceSearch(services, StorageHelper.GetDescription(MediaServices.MediaDatabaseBackupService)))
                    {
                        // A ServiceController keeps the status from its last query, so Refresh
                        // rereads it before the running check. The search itself runs against the
                        // array captured in the constructor.
                        MediaDatabaseBackupController.Refresh();

                        if (MediaDatabaseBackupController.Status == ServiceControllerStatus.Running)
                        {
                            // WaitForStatus without a timeout blocks this worker until the service
                            // reports Stopped, however long that takes. The UI stays responsive
                            // because this runs off the UI thread.
                            MediaDatabaseBackupController.Stop();
                            MediaDatabaseBackupController.WaitForStatus(ServiceControllerStatus.Stopped);
                            // The service is recorded as stopped by this save only after it has
                            // actually reached Stopped.
                            sStatus = "Running";
                        }
                    }

                    // Give time for the service to stop
                    Thread.Sleep(1000);

                    // Update on UI
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
                    {
                        // This whole block runs on the UI thread because it reads dependency
                        // properties, which throw when read from another thread. Each substitution
                        // feeds its result into the next, so all four edits build up in
                        // sConnectionStringMP.
                        sConnectionStringMP = globalMethod.StringSubstituteDelimited(sConnectionStringMP, DatabaseServer, "data source=", ";");
                        sConnectionStringMP = globalMethod.StringSubstituteDelimited(sConnectionStringMP, DatabaseMP, "initial catalog=", ";");
                        sConnectionStringMP = globalMethod.StringSubstituteDelimited(sConnectionStringMP, DatabaseUsername, "user id=", ";");
                        sConnectionStringMP = globalMethod.StringSubstituteDelimited(sConnectionStringMP, DatabasePassword, "password=", ";");

                        // If the section lookup or the cast yields null, the connection string is
                        // not written, but the app settings below still are.
                        ConnectionStringsSection connectionStringsSection = configurationFile.GetSection("connectionStrings") as ConnectionStringsSection;

                        if (connectionStringsSection != null)
                        {
                            // The named entry must exist. The indexer returns null for a missing
                            // name, and the assignment then throws into the catch.
                            connectionStringsSection.ConnectionStrings["MpTvDbEntities"].ConnectionString = sConnectionStringMP;
                        }

                        // Every key set below must already exist in the file, because setting
                        // .Value on a missing key's null entry throws. No key is ever added here.
                        configurationFile.AppSettings.Settings["IntervalSeconds"].Value = IntervalSeconds.ToString();
                        configurationFile.AppSettings.Settings["IntervalSecondsStartup"].Value = IntervalSecondsStartup.ToString();
                        // These two keys take the shared StorageHelper flags, not the
                        // IsBackupLibrary and IsBackupSync properties that were loaded from those
                        // flags.
                        configurationFile.AppSettings.Settings["IsBackupLibrary"].Value = StorageHelper.PropIsEnabledLibraryService.ToString();
                        configurationFile.AppSettings.Settings["IsBackupSync"].Value = StorageHelper.PropIsEnabledSyncService.ToString();
                        // This is stored as 0 or 1: Convert.ToInt32(true) is 1, giving "1", which
                        // Loaded turns back into true.
                        configurationFile.AppSettings.Settings["DatabaseBackup"].Value = Convert.ToInt32(IsDatabaseBackup).ToString();

                        // The day flags and time are written only while backups are enabled.
                        // Otherwise the file keeps its earlier values for them.
                        if (IsDatabaseBackup)
                        {
                            configurationFile.AppSettings.Settings["DatabaseBackupSunday"].Value = Convert.ToInt32(IsDatabaseBackupSunday).ToString();
                            configurationFile.AppSettings.Settings["DatabaseBackupMonday"].Value = Convert.ToInt32(IsDatabaseBackupMonday).ToString();
                            configurationFile.AppSettings.Settings["DatabaseBackupTuesday"].Value = Convert.ToInt32(IsDatabaseBackupTuesday).ToString();
                            configurationFile.AppSettings.Settings["DatabaseBackupWednesday"].Value = Convert.ToInt32(IsDatabaseBackupWednesday).ToString();
                            configurationFile.AppSettings.Settings["DatabaseBackupThursday"].Value = Convert.ToInt32(IsDatabaseBackupThursday).ToString();
                            configurationFile.AppSettings.Settings["DatabaseBackupFriday"].Value = Convert.ToInt32(IsDatabaseBackupFriday).ToString();
                            configurationFile.AppSettings.Settings["DatabaseBackupSaturday"].Value = Convert.ToInt32(IsDatabaseBackupSaturday).ToString();

                            if (DatabaseBackupTime != null)
                            {
                                // HH:mm is the 24-hour form, so 2:30 pm is written as 14:30, and
                                // the seconds and the date are dropped.
                                configurationFile.AppSettings.Settings["DatabaseBackupTime"].Value = Convert.ToDateTime(DatabaseBackupTime).ToString("HH:mm");
                            }
                            else
                            {
                                configurationFile.AppSettings.Settings["DatabaseBackupTime"].Value = "";
                            }
                        }
                        
                        // DaysToKeep is written without range checks, exactly as the bound integer
                        // holds it.
                        configurationFile.AppSettings.Settings["DaysToKeep"].Value = DaysToKeep.ToString();
                        // Paths go back as held in the properties. Database files that a Find
                        // method chose are held with forward slashes; the two backup folders keep
                        // the backslashes the folder dialog returns.
                        configurationFile.AppSettings.Settings["LibraryDatabase"].Value = LibraryDatabase;
                        configurationFile.AppSettings.Settings["SyncDatabase"].Value = SyncDatabase;
                        configurationFile.AppSettings.Settings["ClientDatabase"].Value = ClientDatabase;
                        configurationFile.AppSettings.Settings["ConsolidatedScheduleDatabase"].Value = ConsolidatedScheduleDatabase;
                        configurationFile.AppSettings.Settings["DatabaseBackupFolder"].Value = DatabaseBackupFolder;
                        configurationFile.AppSettings.Settings["DatabaseBackupFolderSQL"].Value = DatabaseBackupFolderSQL;
                        configurationFile.AppSettings.Settings["ConfigurationFolder"].Value = ConfigurationFolder;
                        configurationFile.AppSettings.Settings["MediaFolder"].Value = MediaFolder;
                        configurationFile.AppSettings.Settings["MediaDatabases"].Value = MediaDatabases;

                        configurationFile.AppSettings.Settings["FromEmailAddress"].Value = FromEmailAddress;
                        configurationFile.AppSettings.Settings["ToEmailAddress"].Value = ToEmailAddress;
                        configurationFile.AppSettings.Settings["BccEmailAddress"].Value = BccEmailAddress;
                        configurationFile.AppSettings.Settings["SmtpServer"].Value = SmtpServer;
                        configurationFile.AppSettings.Settings["Credentials"].Value = Credentials;

                        // ConfigurationSaveMode.Modified writes only changed settings back to the
                        // file on disk. This happens while the service is stopped if it had been
                        // running.
                        configurationFile.Save(ConfigurationSaveMode.Modified);
                    }));

                    // Update UI
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => StatusText = "Starting the " + StorageHelper.GetDescription(MediaServices.MediaDatabaseBackupService) + "..."));

                    // Give time for the UI to update
                    Thread.Sleep(1000);

                    // Start service
                    if (sStatus == "Running")
                    {
                        // Start is not followed by a wait, so the service may still be starting
                        // when the success message appears.
                        MediaDatabaseBackupController.Start();
                    }
                    
                    sServiceName = "Media Database Backup Service";

                    // Inform
                    if (!string.IsNullOrEmpty(sServiceName))
                    {
                        // The box is shown from the worker thread before the finally block runs.
                        // The wait cursor and status text therefore stay in place until it is
                        // dismissed.
                        MessageBox.Show("Change settings has synchronized with " + sServiceName + " successfully.", "Information", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
                catch (Exception e)
                {
                    // Only the exception message is reported. If the failure came from the
                    // restart, the file has already been saved with the new settings.
                    MessageBox.Show("Change settings failed for the following reasons:\n\n" + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    // A failure after the stop still starts the service again.
                    if (sStatus == "Running")
                    {
                        // The restart runs only if this save stopped the service. If this Start
                        // itself throws, the finally block still runs and the worker records the
                        // exception as its completion error.
                        MediaDatabaseBackupController.Start();
                    }
                }
                finally
                {
                    // Update UI
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => Mouse.OverrideCursor = null));
                    // This cleanup runs on every path through the try, so the cursor, the status
                    // text on both the view model and the control, and the running flag are all
                    // reset even after an error.
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => StatusText = ""));
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => _mediaDatabaseBackupServiceClass.OnStatusTextChanged(new StatusTextChangedEventArgs(""))));
                    // The flag is lowered last, after the UI has been reset, so CanFind and
                    // CanSave report true again only once the screen is back to normal.
                    StorageHelper.PropProcessRunning = false;
                }
            });

            backGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
            {
                // This runs after DoWork ends, on the UI thread that started the worker. Clearing
                // the field here is what lets the next Save through.
                backGroundWorker.Dispose();
                backGroundWorker = null;
            });

            // The call returns at once, so Save and the command handler finish while the work
            // continues in the background.
            backGroundWorker.RunWorkerAsync();
        }
         #endregion

        #region Other Methods
        /// <summary>
        /// To start the service
        /// </summary>
        private void ServiceStart()
        {
            // Skips without any message when the constructor could not set up the controller or
            // Dispose has cleared it.
            if (MediaDatabaseBackupController != null)
            {
                globalMethod.ServiceStart(MediaDatabaseBackupController);
            }
        }

        /// <summary>
        /// To stop the service
        /// </summary>
        private void ServiceStop()
        {
            // Like ServiceStart, this does nothing once the controller is null.
            if (MediaDatabaseBackupController != null)
            {
                globalMethod.ServiceStop(MediaDatabaseBackupController);
            }
        }

        /// <summary>
        /// To control the service
        /// </summary>
        private void ControlService()
        {
            // IsIndeterminate holds the running state last read by IsServiceRunning. A service
            // changed outside this screen may therefore be sent the command that matches its old
            // state.
            if (IsIndeterminate == true)
            {
                ServiceStop();
            }
            else
            {
                ServiceStart();
            }
            
            // This blocks the UI thread for one second so the status read next has a chance to
            // show the new state. A service slower than that still shows its old state until the
            // next refresh.
            Thread.Sleep(1000);
            IsServiceRunning();
        }

        /// <summary>
        /// To select the media folder
        /// </summary>
        private void Find()
        {
            // Lets the user pick the media folder and keeps it in the forward-slash form the file
            // uses. Cancel leaves the folder unchanged.
            folderBrowser = new FolderBrowserDialog();

            folderBrowser.Description = "Select the folder containing your media database backups.";
            folderBrowser.ShowNewFolderButton = false;
            // With the desktop as the root, the user can browse every drive from the top of the
            // tree.
            folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;

            // For the dialog, the forward slashes are switched to backslashes, and they are
            // switched back at the end whether or not a folder was chosen. For example, C:/Media
            // shows as C:\Media and is stored again as C:/Media. MediaFolder must be non-null here
            // because Replace is called on it.
            MediaFolder = MediaFolder.Replace("/", "\\");
            folderBrowser.SelectedPath = MediaFolder;

            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                MediaFolder = folderBrowser.SelectedPath;
            }

            // This runs on both the OK and Cancel paths, so the stored form always ends with
            // forward slashes.
            MediaFolder = MediaFolder.Replace("\\", "/");

            folderBrowser = null;
        }

        private void FindClientDatabase()
        {
            // Same pattern as the other database finders. The dialog gets backslashes and starts
            // in the folder of the current path, the backslash path goes to a shared holder, and
            // the property keeps forward slashes.
            openFileDialog = new OpenFileDialog();

            openFileDialog.Title = "Select the Client SQLite database file.";
            openFileDialog.DefaultExt = "db3";
            openFileDialog.Filter = "Database files (MpTvClient.db3)|MpTvClient.db3";
            openFileDialog.AddExtension = true;
            // With CheckFileExists off, the user can name a file that does not exist yet. The
            // filter offers only the one fixed file name.
            openFileDialog.CheckFileExists = false;

            if (!string.IsNullOrEmpty(ClientDatabase))
            {
                ClientDatabase = ClientDatabase.Replace("/", "\\");
                FileInfo fileInfo = new FileInfo(ClientDatabase);
                // Only the folder is passed on. FileName is cleared next, so the dialog opens
                // without a preselected name.
                openFileDialog.InitialDirectory = fileInfo.DirectoryName;
            }

            openFileDialog.FileName = null;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Cancel or an empty name keeps the previous path.
                if (!string.IsNullOrEmpty(openFileDialog.FileName))
                {
                    ClientDatabase = openFileDialog.FileName;
                }
            }

            // The shared holder gets the backslash form before the property is switched to forward
            // slashes, and it gets a value even when the dialog was cancelled. ClientDatabase must
            // be non-null here because Replace is called on it.
            StorageHelper.ClientDatabasePath = ClientDatabase;
            ClientDatabase = ClientDatabase.Replace("\\", "/");
        }

        private void FindConfigurationBackup()
        {
            folderBrowser = new FolderBrowserDialog();

            folderBrowser.Description = "Select the folder containing your confoguration files.";
            folderBrowser.ShowNewFolderButton = false;
            folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;
            // Unlike MediaFolder, this folder gets no slash conversion. The dialog path is stored
            // with backslashes, as returned.
            folderBrowser.SelectedPath = ConfigurationFolder;

            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                ConfigurationFolder = folderBrowser.SelectedPath;
            }

            folderBrowser = null;
        }

        private void FindDatabaseBackup()
        {
            folderBrowser = new FolderBrowserDialog();

            folderBrowser.Description = "Select the folder containing your database backups.";
            folderBrowser.ShowNewFolderButton = false;
            folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;
            // As with the configuration folder, the chosen path is stored as the dialog returns
            // it, and Cancel keeps the old value.
            folderBrowser.SelectedPath = DatabaseBackupFolder;

            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                DatabaseBackupFolder = folderBrowser.SelectedPath;
            }

            folderBrowser = null;
        }

        private void FindConsolidatedScheduleDatabase()
        {
            openFileDialog = new OpenFileDialog();

            openFileDialog.Title = "Select the Consolidated Schedule SQLite database file.";
            openFileDialog.DefaultExt = "db3";
            openFileDialog.Filter = "Database files (MpConsolidatedSchedule.db3)|MpConsolidatedSchedule.db3";
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = false;

            if (!string.IsNullOrEmpty(ConsolidatedScheduleDatabase))
            {
                ConsolidatedScheduleDatabase = ConsolidatedScheduleDatabase.Replace("/", "\\");
                FileInfo fileInfo = new FileInfo(ConsolidatedScheduleDatabase);
                openFileDialog.InitialDirectory = fileInfo.DirectoryName;
            }

            openFileDialog.FileName = null;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(openFileDialog.FileName))
                {
                    ConsolidatedScheduleDatabase = openFileDialog.FileName;
                }
            }

            // This goes to the StorageHelper in the MediaDatabase.Storage namespace, a different
            // holder from the StorageHelper alias used for the client and sync paths.
            MediaDatabase.Storage.StorageHelper.ConsolidatedScheduleDatabase = ConsolidatedScheduleDatabase;
            ConsolidatedScheduleDatabase = ConsolidatedScheduleDatabase.Replace("\\", "/");
        }

        private void FindLibraryDatabase()
        {
            openFileDialog = new OpenFileDialog();

            openFileDialog.Title = "Select the Library SQLite database file.";
            openFileDialog.DefaultExt = "db3";
            openFileDialog.Filter = "Database files (MpTvLibrary.db3)|MpTvLibrary.db3";
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = false;

            if (!string.IsNullOrEmpty(LibraryDatabase))
            {
                LibraryDatabase = LibraryDatabase.Replace("/", "\\");
                FileInfo fileInfo = new FileInfo(LibraryDatabase);
                openFileDialog.InitialDirectory = fileInfo.DirectoryName;
            }

            openFileDialog.FileName = null;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(openFileDialog.FileName))
                {
                    LibraryDatabase = openFileDialog.FileName;
                }
            }

            // The library path goes to the same MediaDatabase.Storage holder as the consolidated
            // schedule path, in backslash form, even on Cancel.
            MediaDatabase.Storage.StorageHelper.LibraryDatabase = LibraryDatabase;
            LibraryDatabase = LibraryDatabase.Replace("\\", "/");
        }
    
        private void FindSyncDatabase()
        {
            openFileDialog = new OpenFileDialog();

            openFileDialog.Title = "Select the Sync SQLite database file.";
            openFileDialog.DefaultExt = "db3";
            openFileDialog.Filter = "Database files (MpTvSync.db3)|MpTvSync.db3";
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = false;

            if (!string.IsNullOrEmpty(SyncDatabase))
            {
                SyncDatabase = SyncDatabase.Replace("/", "\\");
                FileInfo fileInfo = new FileInfo(SyncDatabase);
                openFileDialog.InitialDirectory = fileInfo.DirectoryName;
            }

            openFileDialog.FileName = null;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(openFileDialog.FileName))
                {
                    SyncDatabase = openFileDialog.FileName;
                }
            }

            // The sync path goes to the aliased StorageHelper, like the client path, in backslash
            // form and before the property is switched to forward slashes.
            StorageHelper.SyncDatabasePath = SyncDatabase;
            SyncDatabase = SyncDatabase.Replace("\\", "/");
        }
    
        /// <summary>
        /// Collects one message per failed check in the shared builder, which Save must reset
        /// first. Every check runs even after one fails, so the user sees all problems at once. It
        /// also tries a real database connection, so each call can take as long as a connection
        /// attempt.
        /// </summary>
        public override bool ValidateForm()
        {
            string sConnectionString = null;
            bool result = true;

            // Call this parent method first
            result = base.ValidateForm();

            // The base result is overwritten at the end, so the base check counts only through any
            // message it appends.
            if (IsDatabaseBackup)
            {
                if (DatabaseBackupTime == null)
                {
                    Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter a value for database backup time");
                    result = false;
                }
            }

            // The four email fields are required together. If any of them is missing, one combined
            // message is added and the format checks are skipped.
            if (string.IsNullOrEmpty(Credentials) || string.IsNullOrEmpty(FromEmailAddress) || string.IsNullOrEmpty(ToEmailAddress) || string.IsNullOrEmpty(SmtpServer))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter email details when this service is running on the MediaPortal server");
                result = false;                
            }
            else
            {
                if (!string.IsNullOrEmpty(FromEmailAddress))
                {
                    if (!globalMethodMedia.EmailValidate(FromEmailAddress))
                    {
                        Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter a valid from address format");
                        result = false;
                    }
                }

                if (!string.IsNullOrEmpty(ToEmailAddress))
                {
                    if (!globalMethodMedia.EmailValidate(ToEmailAddress))
                    {
                        Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter a valid to address format");
                        result = false;
                    }
                }

                if (!string.IsNullOrEmpty(BccEmailAddress))
                {
                    string[] sArray = BccEmailAddress.Split(';');
                    
                    if (sArray.Length <= 1)
                    {
                        if (!globalMethodMedia.EmailValidate(BccEmailAddress))
                        {
                            Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter a valid bcc address format");
                            result = false;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < sArray.Length; i++)
                        {
                            if (!globalMethodMedia.EmailValidate(sArray[i]))
                            {
                                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter a valid bcc address format");
                                result = false;
                                break;
                            }
                        }
                    }
                }
            }

            // Each required field below adds its own message when empty, so several blank fields
            // give several lines.
            if (string.IsNullOrEmpty(DatabaseServer))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter the MP database server name on the MediaPortal server");
                result = false;
            }

            if (string.IsNullOrEmpty(DatabaseUsername))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter the sync user name on the MediaPortal server");
                result = false;
            }

            if (string.IsNullOrEmpty(DatabasePassword))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter the sync password on the MediaPortal server");
                result = false;
            }

            if (string.IsNullOrEmpty(DatabaseMP))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter the MP database name on the MediaPortal server");
                result = false;
            }

            if (string.IsNullOrEmpty(LibraryDatabase))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter the library database name on the MediaPortal server");
                result = false;
            }
            
            if (string.IsNullOrEmpty(ClientDatabase))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter the client database name on the MediaPortal server");
                result = false;
            }
            
            if (string.IsNullOrEmpty(SyncDatabase))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter the sync database name on the MediaPortal server");
                result = false;
            }
            
            if (string.IsNullOrEmpty(DatabaseBackupFolder))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter the database backup folder on the MediaPortal server");
                result = false;
            }
            
            if (string.IsNullOrEmpty(DatabaseBackupFolderSQL))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter the MP database folder name on the MediaPortal server");
                result = false;
            }

            if (string.IsNullOrEmpty(MediaFolder))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter the media folder on the MediaPortal server");
                result = false;
            }

            if (string.IsNullOrEmpty(MediaDatabases))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter the media database names on the MediaPortal server");
                result = false;
            }

            // The connection test runs even when the fields above are empty, using a connection
            // string built from whatever values are present. A failed connection adds one more
            // message.
            sConnectionString = globalMethod.ConnectionStringBuild(DatabaseServer, DatabaseMP, DatabaseUsername, DatabasePassword, "1");

            if (!globalMethod.IsServerConnected(sConnectionString))
            {
                Dorsavan.Xaml.Storage.StorageHelper.PropMessage.AppendLine("Please enter valid sync database credentials");
                result = false;
            }

            // The final verdict depends only on whether the builder holds any text. A check that
            // set result to false without appending would not fail the form, and text appended
            // earlier by another caller would.
            if (Dorsavan.Xaml.Storage.StorageHelper.PropMessage.Length == 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        #endregion

        #endregion
    }
}
