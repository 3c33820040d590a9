/*
 * Edits the settings of the media Windows service and can start or stop it. The constructor finds
 * the service and its install folder, MediaServiceViewModel_Loaded reads that service's executable
 * config into bindable dependency properties, and Save writes them back. Save validates on the UI
 * thread and collects errors in the shared XStorage PropMessage buffer; SaveSettings then runs a
 * BackgroundWorker that stops a running service, writes the config through the UI dispatcher, and
 * restarts the service. The shared MSStorage PropProcessRunning flag stays true for the length of
 * that worker, and the backGroundWorker field keeps a second save from starting. Loaded must run
 * before Save, because a save edits the connection string and reuses the service path read
 * earlier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

using XFramework = Dorsavan.Xaml.Framework;
using XGlobal = Dorsavan.Xaml.Global;
using XStorage = Dorsavan.Xaml.Storage;

using MDataManager = Dorsavan.MediaDatabase.DataManager;
using MSCommon = Dorsavan.MediaServicesConfiguration.Common;
using MSStorage = Dorsavan.MediaServicesConfiguration.Storage;
using MSUserControl = Dorsavan.MediaServicesConfiguration.UserControl;

using MDStorage = Dorsavan.MediaDatabase.Storage;

using WinForms = System.Windows.Forms;

namespace Dorsavan.MediaServicesConfiguration.UserControl
{
   /// <summary>
   /// Each editable setting is a dependency property so the view can bind to it directly. The relay
   /// commands below connect the view's buttons to the private methods that run the dialogs, the
   /// save and the service control.
   /// </summary>
   public class MediaServiceViewModelClass : XFramework.DependencySimpleDetailClass
   {

   #region Properties

      /// <summary>
      /// Nullable so an unset time can be told apart from midnight. ValidateForm rejects null while
      /// IsRebootMachine is set, and SaveSettings keeps only the hour and minute of whatever date
      /// the value carries.
      /// </summary>
      public static readonly DependencyProperty RebootMachineTimeProperty = DependencyProperty.Register(
         "RebootMachineTime", typeof(DateTime?), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public DateTime? RebootMachineTime
      {
         get { return (DateTime?)GetValue(RebootMachineTimeProperty); }
         set { SetValue(RebootMachineTimeProperty, value); }
      }

      /// <summary>
      /// Hover text for the start and stop button. IsServiceRunning rewrites it together with
      /// ServiceStatus and ServiceAction, so all three describe the same state.
      /// </summary>
      public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register(
         "ToolTip", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string ToolTip
      {
         get { return (string)GetValue(ToolTipProperty); }
         set { SetValue(ToolTipProperty, value); }
      }

      /// <summary>
      /// Caption for the single start and stop button: "Stop" while the service runs and "Start"
      /// while it is stopped. ControlService never reads this text; it decides from
      /// IsIndeterminate.
      /// </summary>
      public static readonly DependencyProperty ServiceActionProperty = DependencyProperty.Register(
         "ServiceAction", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string ServiceAction
      {
         get { return (string)GetValue(ServiceActionProperty); }
         set { SetValue(ServiceActionProperty, value); }
      }

      /// <summary>
      /// Status line text. It stays null until IsServiceRunning finds a controller, so it is never
      /// filled when the constructor could not reach the service.
      /// </summary>
      public static readonly DependencyProperty ServiceStatusProperty = DependencyProperty.Register(
         "ServiceStatus", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string ServiceStatus
      {
         get { return (string)GetValue(ServiceStatusProperty); }
         set { SetValue(ServiceStatusProperty, value); }
      }

      /// <summary>
      /// Folder of recorded TV files, loaded from the RecordedTVFolder key and set by
      /// FindRecordings. SaveSettings writes it back only while IsPurgeXMLs is set, and
      /// ValidateForm requires it only on a TV server with purging on.
      /// </summary>
      public static readonly DependencyProperty RecordedTVFolderProperty = DependencyProperty.Register(
         "RecordedTVFolder", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string RecordedTVFolder
      {
         get { return (string)GetValue(RecordedTVFolderProperty); }
         set { SetValue(RecordedTVFolderProperty, value); }
      }

      /// <summary>
      /// Loaded from the FileShares key and written back only while IsMaintainRecordings is set, so
      /// an edit made with that option off is not saved.
      /// </summary>
      public static readonly DependencyProperty FileSharesProperty = DependencyProperty.Register(
         "FileShares", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string FileShares
      {
         get { return (string)GetValue(FileSharesProperty); }
         set { SetValue(FileSharesProperty, value); }
      }

      /// <summary>
      /// Full path of the consolidated schedule database file. After either dialog sets it, it
      /// holds forward slashes, for example "D:/Data/MpConsolidatedSchedule.db3"; the dialogs and
      /// IsValidLocation turn them back into backslashes before they build a FileInfo.
      /// </summary>
      public static readonly DependencyProperty ConsolidatedScheduleDatabaseProperty = DependencyProperty.Register(
         "ConsolidatedScheduleDatabase", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string ConsolidatedScheduleDatabase
      {
         get { return (string)GetValue(ConsolidatedScheduleDatabaseProperty); }
         set { SetValue(ConsolidatedScheduleDatabaseProperty, value); }
      }

      /// <summary>
      /// Bound to the MaintainRecordingsParameters key, not a key of its own name, on both load and
      /// save. It is saved only while IsMaintainRecordings is set.
      /// </summary>
      public static readonly DependencyProperty ProgramNameFilterProperty = DependencyProperty.Register(
         "ProgramNameFilter", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string ProgramNameFilter
      {
         get { return (string)GetValue(ProgramNameFilterProperty); }
         set { SetValue(ProgramNameFilterProperty, value); }
      }

      /// <summary>
      /// Inside this class the simple name Regex resolves to this string property, not to the type
      /// from System.Text.RegularExpressions, so any use of that type here has to be written with
      /// its namespace. The value is saved on every save, whatever the other flags are.
      /// </summary>
      public static readonly DependencyProperty RegexProperty = DependencyProperty.Register(
         "Regex", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string Regex
      {
         get { return (string)GetValue(RegexProperty); }
         set { SetValue(RegexProperty, value); }
      }

      /// <summary>
      /// The from, to, bcc, server and credential fields are checked only when IsTVServer is set,
      /// and they are written to the file only when the shared PropIsEnabledTVService flag is true.
      /// </summary>
      public static readonly DependencyProperty FromEmailAddressProperty = DependencyProperty.Register(
         "FromEmailAddress", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string FromEmailAddress
      {
         get { return (string)GetValue(FromEmailAddressProperty); }
         set { SetValue(FromEmailAddressProperty, value); }
      }

      public static readonly DependencyProperty ToEmailAddressProperty = DependencyProperty.Register(
         "ToEmailAddress", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string ToEmailAddress
      {
         get { return (string)GetValue(ToEmailAddressProperty); }
         set { SetValue(ToEmailAddressProperty, value); }
      }

      /// <summary>
      /// May hold several addresses separated by ';'. ValidateForm checks each part on its own, but
      /// checks a single address as a whole.
      /// </summary>
      public static readonly DependencyProperty BccEmailAddressProperty = DependencyProperty.Register(
         "BccEmailAddress", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string BccEmailAddress
      {
         get { return (string)GetValue(BccEmailAddressProperty); }
         set { SetValue(BccEmailAddressProperty, value); }
      }

      public static readonly DependencyProperty SmtpServerProperty = DependencyProperty.Register(
         "SmtpServer", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string SmtpServer
      {
         get { return (string)GetValue(SmtpServerProperty); }
         set { SetValue(SmtpServerProperty, value); }
      }

      /// <summary>
      /// Held and saved as one plain string. ValidateForm only requires it to be non-empty on a TV
      /// server and does not check its format.
      /// </summary>
      public static readonly DependencyProperty CredentialsProperty = DependencyProperty.Register(
         "Credentials", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string Credentials
      {
         get { return (string)GetValue(CredentialsProperty); }
         set { SetValue(CredentialsProperty, value); }
      }

      /// <summary>
      /// MPServer, MPDatabase, MPUsername and MPPassword are cut out of the MpTvDbEntities
      /// connection string on load and substituted back into that same string on save, so the rest
      /// of the string carries over unchanged.
      /// </summary>
      public static readonly DependencyProperty MPServerProperty = DependencyProperty.Register(
         "MPServer", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string MPServer
      {
         get { return (string)GetValue(MPServerProperty); }
         set { SetValue(MPServerProperty, value); }
      }

      public static readonly DependencyProperty MPDatabaseProperty = DependencyProperty.Register(
         "MPDatabase", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string MPDatabase
      {
         get { return (string)GetValue(MPDatabaseProperty); }
         set { SetValue(MPDatabaseProperty, value); }
      }

      public static readonly DependencyProperty MPUsernameProperty = DependencyProperty.Register(
         "MPUsername", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string MPUsername
      {
         get { return (string)GetValue(MPUsernameProperty); }
         set { SetValue(MPUsernameProperty, value); }
      }

      /// <summary>
      /// ValidateForm combines this with the other three MP fields into a connection string and
      /// tests a live connection on every validation.
      /// </summary>
      public static readonly DependencyProperty MPPasswordProperty = DependencyProperty.Register(
         "MPPassword", typeof(string), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata((PropertyChangedCallback)null)
      );

      public string MPPassword
      {
         get { return (string)GetValue(MPPasswordProperty); }
         set { SetValue(MPPasswordProperty, value); }
      }

      /// <summary>
      /// The interval settings default to 0 and are read with Convert.ToInt32, so a non-numeric
      /// value in the file makes loading throw a FormatException. Every save writes them back with
      /// ToString, and no range is enforced in this class.
      /// </summary>
      public static readonly DependencyProperty IntervalSecondsProperty = DependencyProperty.Register(
         "IntervalSeconds", typeof(int), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(0)
      );

      public int IntervalSeconds
      {
         get { return (int)GetValue(IntervalSecondsProperty); }
         set { SetValue(IntervalSecondsProperty, value); }
      }

      public static readonly DependencyProperty IntervalSecondsStartupProperty = DependencyProperty.Register(
         "IntervalSecondsStartup", typeof(int), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(0)
      );

      public int IntervalSecondsStartup
      {
         get { return (int)GetValue(IntervalSecondsStartupProperty); }
         set { SetValue(IntervalSecondsStartupProperty, value); }
      }

      public static readonly DependencyProperty IntervalMaintainRecordingsProperty = DependencyProperty.Register(
         "IntervalMaintainRecordings", typeof(int), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(0)
      );

      public int IntervalMaintainRecordings
      {
         get { return (int)GetValue(IntervalMaintainRecordingsProperty); }
         set { SetValue(IntervalMaintainRecordingsProperty, value); }
      }

      public static readonly DependencyProperty IntervalPurgeXMLsProperty = DependencyProperty.Register(
         "IntervalPurgeXMLs", typeof(int), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(0)
      );

      public int IntervalPurgeXMLs
      {
         get { return (int)GetValue(IntervalPurgeXMLsProperty); }
         set { SetValue(IntervalPurgeXMLsProperty, value); }
      }

      /// <summary>
      /// Loaded and saved like the interval settings, as a plain integer string.
      /// </summary>
      public static readonly DependencyProperty OffSetProperty = DependencyProperty.Register(
         "OffSet", typeof(int), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(0)
      );

      public int OffSet
      {
         get { return (int)GetValue(OffSetProperty); }
         set { SetValue(OffSetProperty, value); }
      }

      /// <summary>
      /// True while the service was last seen running. IsServiceRunning sets it, and ControlService
      /// reads it to choose between stopping and starting.
      /// </summary>
      public static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.Register(
         "IsIndeterminate", typeof(bool), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(false)
      );

      public bool IsIndeterminate
      {
         get { return (bool)GetValue(IsIndeterminateProperty); }
         set { SetValue(IsIndeterminateProperty, value); }
      }

      /// <summary>
      /// The constructor sets it to true, and nothing in this class changes it afterwards.
      /// </summary>
      public static readonly DependencyProperty IsInputsEnabledProperty = DependencyProperty.Register(
         "IsInputsEnabled", typeof(bool), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(false)
      );

      public bool IsInputsEnabled
      {
         get { return (bool)GetValue(IsInputsEnabledProperty); }
         set { SetValue(IsInputsEnabledProperty, value); }
      }

      /// <summary>
      /// Controls two things: ValidateForm requires a RebootMachineTime only while it is set, and
      /// SaveSettings writes the seven day flags and the time only while it is set.
      /// </summary>
      public static readonly DependencyProperty IsRebootMachineProperty = DependencyProperty.Register(
         "IsRebootMachine", typeof(bool), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(false)
      );

      public bool IsRebootMachine
      {
         get { return (bool)GetValue(IsRebootMachineProperty); }
         set { SetValue(IsRebootMachineProperty, value); }
      }

      /// <summary>
      /// Each day flag is stored in the file as "0" or "1" and goes through an int on both load and
      /// save.
      /// </summary>
      public static readonly DependencyProperty IsRebootSundayProperty = DependencyProperty.Register(
          "IsRebootSunday", typeof(bool), typeof(MediaServiceViewModelClass)
          , new UIPropertyMetadata(false)
       );

      public bool IsRebootSunday
      {
         get { return (bool)GetValue(IsRebootSundayProperty); }
         set { SetValue(IsRebootSundayProperty, value); }
      }

      public static readonly DependencyProperty IsRebootMondayProperty = DependencyProperty.Register(
          "IsRebootMonday", typeof(bool), typeof(MediaServiceViewModelClass)
          , new UIPropertyMetadata(false)
       );

      public bool IsRebootMonday
      {
         get { return (bool)GetValue(IsRebootMondayProperty); }
         set { SetValue(IsRebootMondayProperty, value); }
      }

      public static readonly DependencyProperty IsRebootTuesdayProperty = DependencyProperty.Register(
          "IsRebootTuesday", typeof(bool), typeof(MediaServiceViewModelClass)
          , new UIPropertyMetadata(false)
       );

      public bool IsRebootTuesday
      {
         get { return (bool)GetValue(IsRebootTuesdayProperty); }
         set { SetValue(IsRebootTuesdayProperty, value); }
      }

      public static readonly DependencyProperty IsRebootWednesdayProperty = DependencyProperty.Register(
          "IsRebootWednesday", typeof(bool), typeof(MediaServiceViewModelClass)
          , new UIPropertyMetadata(false)
       );

      public bool IsRebootWednesday
      {
         get { return (bool)GetValue(IsRebootWednesdayProperty); }
         set { SetValue(IsRebootWednesdayProperty, value); }
      }

      public static readonly DependencyProperty IsRebootThursdayProperty = DependencyProperty.Register(
          "IsRebootThursday", typeof(bool), typeof(MediaServiceViewModelClass)
          , new UIPropertyMetadata(false)
       );

      public bool IsRebootThursday
      {
         get { return (bool)GetValue(IsRebootThursdayProperty); }
         set { SetValue(IsRebootThursdayProperty, value); }
      }

      public static readonly DependencyProperty IsRebootFridayProperty = DependencyProperty.Register(
          "IsRebootFriday", typeof(bool), typeof(MediaServiceViewModelClass)
          , new UIPropertyMetadata(false)
       );

      public bool IsRebootFriday
      {
         get { return (bool)GetValue(IsRebootFridayProperty); }
         set { SetValue(IsRebootFridayProperty, value); }
      }

      /// <summary>
      /// Saved as "0" or "1" on every save. When it is true, RecordedTVFolder is saved as well and,
      /// on a TV server, must not be empty.
      /// </summary>
      public static readonly DependencyProperty IsPurgeXMLsProperty = DependencyProperty.Register(
          "IsPurgeXMLs", typeof(bool), typeof(MediaServiceViewModelClass)
          , new UIPropertyMetadata(false)
       );

      public bool IsPurgeXMLs
      {
         get { return (bool)GetValue(IsPurgeXMLsProperty); }
         set { SetValue(IsPurgeXMLsProperty, value); }
      }

      public static readonly DependencyProperty IsRebootSaturdayProperty = DependencyProperty.Register(
          "IsRebootSaturday", typeof(bool), typeof(MediaServiceViewModelClass)
          , new UIPropertyMetadata(false)
       );

      public bool IsRebootSaturday
      {
         get { return (bool)GetValue(IsRebootSaturdayProperty); }
         set { SetValue(IsRebootSaturdayProperty, value); }
      }

      /// <summary>
      /// Saved as "0" or "1" on every save. When it is true, FileShares and the program name filter
      /// are saved as well.
      /// </summary>
      public static readonly DependencyProperty IsMaintainRecordingsProperty = DependencyProperty.Register(
         "IsMaintainRecordings", typeof(bool), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(false)
      );

      public bool IsMaintainRecordings
      {
         get { return (bool)GetValue(IsMaintainRecordingsProperty); }
         set { SetValue(IsMaintainRecordingsProperty, value); }
      }

      /// <summary>
      /// Only FindConsolidatedScheduleDatabase sets it, through IsDatabasePresent, so it is true
      /// just when the current path named an existing file when that dialog last ran.
      /// </summary>
      public static readonly DependencyProperty IsDatabaseEnteredProperty = DependencyProperty.Register(
         "IsDatabaseEntered", typeof(bool), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(false)
      );

      public bool IsDatabaseEntered
      {
         get { return (bool)GetValue(IsDatabaseEnteredProperty); }
         set { SetValue(IsDatabaseEnteredProperty, value); }
      }

      /// <summary>
      /// Loaded from the shared PropIsEnabledTVService value. ValidateForm reads this property,
      /// while SaveSettings reads the shared value, so changing one without the other lets
      /// validation and saving follow different modes.
      /// </summary>
      public static readonly DependencyProperty IsTVServerProperty = DependencyProperty.Register(
         "IsTVServer", typeof(bool), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(false)
      );

      public bool IsTVServer
      {
         get { return (bool)GetValue(IsTVServerProperty); }
         set { SetValue(IsTVServerProperty, value); }
      }

      /// <summary>
      /// The IsEnabled flags start as true, and nothing in this class assigns them, so any change
      /// comes from outside.
      /// </summary>
      public static readonly DependencyProperty IsEnabledConsolidateScheduleWithProgramsProperty = DependencyProperty.Register(
         "IsEnabledConsolidateScheduleWithPrograms", typeof(bool), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(true)
      );

      public bool IsEnabledConsolidateScheduleWithPrograms
      {
         get { return (bool)GetValue(IsEnabledConsolidateScheduleWithProgramsProperty); }
         set { SetValue(IsEnabledConsolidateScheduleWithProgramsProperty, value); }
      }

      public static readonly DependencyProperty IsEnabledRecordingPurgeDaysProperty = DependencyProperty.Register(
         "IsEnabledRecordingPurgeDays", typeof(bool), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(true)
      );

      public bool IsEnabledRecordingPurgeDays
      {
         get { return (bool)GetValue(IsEnabledRecordingPurgeDaysProperty); }
         set { SetValue(IsEnabledRecordingPurgeDaysProperty, value); }
      }

      public static readonly DependencyProperty IsEnabledProgramNameFilterProperty = DependencyProperty.Register(
         "IsEnabledProgramNameFilter", typeof(bool), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(true)
      );

      public bool IsEnabledProgramNameFilter
      {
         get { return (bool)GetValue(IsEnabledProgramNameFilterProperty); }
         set { SetValue(IsEnabledProgramNameFilterProperty, value); }
      }

      public static readonly DependencyProperty IsEnabledFileSharesProperty = DependencyProperty.Register(
         "IsEnabledFileShares", typeof(bool), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(true)
      );

      public bool IsEnabledFileShares
      {
         get { return (bool)GetValue(IsEnabledFileSharesProperty); }
         set { SetValue(IsEnabledFileSharesProperty, value); }
      }

      public static readonly DependencyProperty IsEnabledPurgeXMLsProperty = DependencyProperty.Register(
         "IsEnabledPurgeXMLs", typeof(bool), typeof(MediaServiceViewModelClass)
         , new UIPropertyMetadata(true)
      );

      public bool IsEnabledPurgeXMLs
      {
         get { return (bool)GetValue(IsEnabledPurgeXMLsProperty); }
         set { SetValue(IsEnabledPurgeXMLsProperty, value); }
      }

   #endregion

   #region Delegates

      /// <summary>
      /// Each command field is created the first time its property is read and reused after that.
      /// Every can-execute predicate returns true, so the bound buttons stay enabled and each
      /// target method has to guard itself.
      /// </summary>
      private ICommand relayCommandWPFSave;

      /// <summary>
      /// Opens the folder picker for the recordings folder.
      /// </summary>
      public ICommand FindCommand
      {
         get
         {
            if (relayCommandWPFFind == null)
            {
               relayCommandWPFFind = new XGlobal.RelayCommandClass(param => this.FindRecordings(),
                  param => true);
            }
            return relayCommandWPFFind;
         }
      }

      private ICommand relayCommandWPFService;

      private ICommand relayCommandWPFFind;

      private ICommand relayCommandWPFCreateConsolidatedScheduleDatabase;

      /// <summary>
      /// Copies the template database into a folder the user picks.
      /// </summary>
      public ICommand CreateConsolidatedScheduleDatabaseCommand
      {
         get
         {
            if (relayCommandWPFCreateConsolidatedScheduleDatabase == null)
            {
               relayCommandWPFCreateConsolidatedScheduleDatabase = new XGlobal.RelayCommandClass(param => this.CreateConsolidatedScheduleDatabase(),
                  param => true);
            }
            return relayCommandWPFCreateConsolidatedScheduleDatabase;
         }
      }

      private ICommand relayCommandWPFFindConsolidatedScheduleDatabase;

      /// <summary>
      /// Lets the user point at an existing database file and connects to it.
      /// </summary>
      public ICommand FindConsolidatedScheduleDatabaseCommand
      {
         get
         {
            if (relayCommandWPFFindConsolidatedScheduleDatabase == null)
            {
               relayCommandWPFFindConsolidatedScheduleDatabase = new XGlobal.RelayCommandClass(param => this.FindConsolidatedScheduleDatabase(),
                  param => true);
            }
            return relayCommandWPFFindConsolidatedScheduleDatabase;
         }
      }

      /// <summary>
      /// Save itself refuses to start while a worker from an earlier save still exists.
      /// </summary>
      public ICommand SaveCommand
      {
         get
         {
            if (relayCommandWPFSave == null)
            {
               relayCommandWPFSave = new XGlobal.RelayCommandClass(param => this.Save(),
                  param => true);
            }
            return relayCommandWPFSave;
         }
      }

      /// <summary>
      /// Toggles the service between running and stopped, then refreshes the status texts.
      /// </summary>
      public ICommand ServiceCommand
      {
         get
         {
            if (relayCommandWPFService == null)
            {
               relayCommandWPFService = new XGlobal.RelayCommandClass(param => this.ControlService(),
                  param => true);
            }
            return relayCommandWPFService;
         }
      }

   #endregion

   #region Variables

      // Main Methods
      Global.GlobalMethodClass globalMethod = new Global.GlobalMethodClass();
      /// <summary>
      /// Three helper objects from different namespaces: globalMethodMedia supplies the service
      /// path and e-mail checks, globalMethodDM opens the consolidated schedule connection, and
      /// globalMethod handles the string, file, service and connection work.
      /// </summary>
      MSCommon.GlobalMethodClass globalMethodMedia = new MSCommon.GlobalMethodClass();
      MDataManager.GlobalMethodClass globalMethodDM = new MDataManager.GlobalMethodClass();

      /// <summary>
      /// Both dialogs are created fresh inside each dialog method and set back to null when it
      /// ends, so no dialog state carries over between calls.
      /// </summary>
      WinForms.FolderBrowserDialog folderBrowser;
      WinForms.OpenFileDialog openFileDialog;

      /// <summary>
      /// Null when the constructor failed or after Dispose. ServiceStart, ServiceStop and
      /// IsServiceRunning then skip their work.
      /// </summary>
      private ServiceController MediaController;

      /// <summary>
      /// Captured once by the constructor and never refreshed, so SaveSettings searches the
      /// services as they were when this object was built.
      /// </summary>
      private ServiceController[] services;

      /// <summary>
      /// Non-null from the start of SaveSettings until its completion handler runs, which is how
      /// Save detects a save already in progress.
      /// </summary>
      private BackgroundWorker backGroundWorker;

      /// <summary>
      /// Opened from the service executable's path on load, and opened again at the start of every
      /// save.
      /// </summary>
      private Configuration configurationFile;

      private readonly MediaServiceClass _mediaServiceClass;

      /// <summary>
      /// The media service's install folder as returned by GetWindowsServicePath. Both config opens
      /// append the executable name to it.
      /// </summary>
      private string sMediaServicePath;
      /// <summary>
      /// The whole MpTvDbEntities connection string. It is read on load and edited in place by each
      /// save, so a save made without a prior load has no string to edit.
      /// </summary>
      private string sConnectionStringMP;

   #endregion

   #region Constructors

      /// <summary>
      /// Captures the dispatcher of the creating thread, which SaveSettings later uses to run work
      /// back on it, so the object must be built on the UI thread. The services, controller and
      /// path are looked up in that order. If any step throws, MediaController is set to null,
      /// while fields already assigned, such as services, keep their values.
      /// </summary>
      public MediaServiceViewModelClass(MediaServiceClass pMediaServiceClass)
      {
         this._mediaServiceClass = pMediaServiceClass;
         _currentDispatcher = Dispatcher.CurrentDispatcher;
         this.IsInputsEnabled = true;
         this.gridList = new List<Grid>();

         try
         {
            services = ServiceController.GetServices();
            // The service name comes from the description of the MediaService enum value, the same
            // text SaveSettings searches for in the services snapshot.
            MediaController = new ServiceController(MSStorage.StorageHelper.GetDescription(MSCommon.MediaServices.MediaService));
            MediaController.MachineName = Environment.MachineName;
            sMediaServicePath = globalMethodMedia.GetWindowsServicePath(MediaController.ServiceName);
         }
         catch 
         {
            // The failure is swallowed so the screen can still open. The service buttons then
            // change nothing but still pause for the one-second wait in ControlService.
            MediaController = null;
         }
      }

      /// <summary>
      /// Only drops the controller reference. After this, ServiceStart, ServiceStop and
      /// IsServiceRunning skip their work.
      /// </summary>
      public void Dispose()
      {
         if (this.MediaController != null)
         {
            MediaController = null;
         }
      }

  #endregion

   #region Methods (Class)

      /// <summary>
      /// Runs the base loaded handler first, then fills every bound property from the service's
      /// config, then reads the service state. Each AppSettings key read here must exist in the
      /// file: the indexer returns null for a missing key, reading Value then throws, and the load
      /// stops part-way with only the earlier properties filled.
      /// </summary>
      public void MediaServiceViewModel_Loaded()
      {
         DependencySimpleDetailBaseClass_Loaded();

         // The config read is that of the service executable, found through the service's install
         // path, not this application's own config. If the constructor failed, sMediaServicePath
         // is null and the path becomes just "\Dorsavan.MediaService.exe".
         configurationFile = ConfigurationManager.OpenExeConfiguration(sMediaServicePath + @"\Dorsavan.MediaService.exe");

         // The connection string entry must exist; if it is missing, ToString is called on null
         // and loading throws.
         sConnectionStringMP = configurationFile.ConnectionStrings.ConnectionStrings["MpTvDbEntities"].ToString();

         // Each field is read with its key text and ';' as the delimiters. SaveSettings writes it
         // back with StringSubstituteDelimited using the same key and delimiter, so the two sets
         // of calls must keep matching key texts.
         MPServer = globalMethod.StringQueryDelimited(sConnectionStringMP, "data source=", @";");
         MPDatabase = globalMethod.StringQueryDelimited(sConnectionStringMP, "initial catalog=", @";");
         MPUsername = globalMethod.StringQueryDelimited(sConnectionStringMP, "user id=", @";");
         MPPassword = globalMethod.StringQueryDelimited(sConnectionStringMP, "password=", @";");

         // A key such as "IntervalSeconds" holding "300" loads as the int 300; an empty or
         // non-numeric value throws here.
         IntervalSeconds = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalSeconds"].Value);
         IntervalSecondsStartup = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalSecondsStartup"].Value);
         IntervalMaintainRecordings = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalMaintainRecordings"].Value);
         IntervalPurgeXMLs = Convert.ToInt32(configurationFile.AppSettings.Settings["IntervalPurgeXMLs"].Value);
         OffSet = Convert.ToInt32(configurationFile.AppSettings.Settings["OffSet"].Value);
         // Boolean flags are stored as "0" or "1", so they go through an int first;
         // Convert.ToBoolean would throw on "1" given as a string.
         IsRebootMachine = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["RebootMachine"].Value));
         IsRebootSunday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["RebootSunday"].Value));
         IsRebootMonday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["RebootMonday"].Value));
         IsRebootTuesday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["RebootTuesday"].Value));
         IsRebootWednesday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["RebootWednesday"].Value));
         IsRebootThursday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["RebootThursday"].Value));
         IsRebootFriday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["RebootFriday"].Value));
         IsRebootSaturday = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["RebootSaturday"].Value));
         // An empty stored value, which is what Save writes when no time is set, makes
         // Convert.ToDateTime throw here. A time like "14:05" loads with today's date attached.
         RebootMachineTime = Convert.ToDateTime(configurationFile.AppSettings.Settings["RebootMachineTime"].Value);
         IsPurgeXMLs = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["PurgeXMLs"].Value));
         // Text settings are copied as stored, with no conversion, so an empty value loads as an
         // empty string.
         RecordedTVFolder = configurationFile.AppSettings.Settings["RecordedTVFolder"].Value;
         FileShares = configurationFile.AppSettings.Settings["FileShares"].Value;
         ConsolidatedScheduleDatabase = configurationFile.AppSettings.Settings["ConsolidatedScheduleDatabase"].Value;
         Regex = configurationFile.AppSettings.Settings["Regex"].Value;
         IsMaintainRecordings = Convert.ToBoolean(Convert.ToInt32(configurationFile.AppSettings.Settings["MaintainRecordings"].Value));
         ProgramNameFilter = configurationFile.AppSettings.Settings["MaintainRecordingsParameters"].Value;
         FromEmailAddress = configurationFile.AppSettings.Settings["FromEmailAddress"].Value;
         ToEmailAddress = configurationFile.AppSettings.Settings["ToEmailAddress"].Value;
         BccEmailAddress = configurationFile.AppSettings.Settings["BccEmailAddress"].Value;
         SmtpServer = configurationFile.AppSettings.Settings["SmtpServer"].Value;
         Credentials = configurationFile.AppSettings.Settings["Credentials"].Value;
         // The TV-server mode comes from shared storage, not from the "IsTVServer" key that Save
         // writes to the file.
         IsTVServer = Convert.ToBoolean(MSStorage.StorageHelper.PropIsEnabledTVService);

         SetFocus(_mediaServiceClass);

         // Read last, so the status text and button caption match the service as it is when the
         // screen opens.
         this.IsServiceRunning();
      }

      /// <summary>
      /// Runs the base handling first, then passes the same event on to the owning
      /// MediaServiceClass so the host sees every status change.
      /// </summary>
      public override void OnStatusTextChanged(object sender, XGlobal.StatusTextChangedEventArgs e)
      {
         base.OnStatusTextChanged(sender, e);
         _mediaServiceClass.OnStatusTextChanged(e);
      }

      /// <summary>
      /// A save is refused while any process has PropProcessRunning set or the form does not
      /// validate. Validation appends to the shared PropMessage, so the caller must reset it first.
      /// </summary>
      private bool CanSave()
      {
         bool bSwitch = true;

         if (MSStorage.StorageHelper.PropProcessRunning == true || ValidateForm() == false)
         {
            bSwitch = false;
         }

         return bSwitch;
      }

      /// <summary>
      /// IsIndeterminate is true while the service is running, so the same button stops a running
      /// service and starts a stopped one.
      /// </summary>
      private void ControlService()
      {
         if (IsIndeterminate == true)
         {
            // Waits for nothing beyond what the helper does; the pause below gives the service
            // time to change state.
            this.ServiceStop();
         }
         else
         {
            this.ServiceStart();
         }

         // A short wait so the status read next is more likely to show the new state. A service
         // that starts or stops slowly can still show the old state.
         System.Threading.Thread.Sleep(1000);
         this.IsServiceRunning();
      }

      /// <summary>
      /// Copies the template database from the application folder into a folder the user picks,
      /// then stores the new file's path. bSelected carries success through every step: a cancelled
      /// dialog, the application folder, a refused overwrite or a failed copy each set it to false,
      /// and the single message at the end reports the outcome. bSwitch only records that the
      /// target folder already has a file with the default name.
      /// </summary>
      private void CreateConsolidatedScheduleDatabase()
      {
         bool bSwitch = false;
         bool bSelected = true;
         String sDefaultSQLiteDatabase = @"MpConsolidatedSchedule.db3";
         String sCurrentLocation = null;
         String sFile = null;
         String sPath = null;
         String sFilePath = null;

         folderBrowser = new WinForms.FolderBrowserDialog();

         // The template is looked for in the application base directory, the same folder that is
         // refused as a target further down.
         sCurrentLocation = System.AppDomain.CurrentDomain.BaseDirectory;
         sFile = sCurrentLocation + @"\" + sDefaultSQLiteDatabase;

         if (!String.IsNullOrEmpty(ConsolidatedScheduleDatabase))
         {
            // Writing back to the bound property here changes the text shown to the user, even if
            // the dialog is then cancelled.
            ConsolidatedScheduleDatabase = ConsolidatedScheduleDatabase.Replace("/", @"\");
            // For example "D:/Data/MpConsolidatedSchedule.db3" becomes
            // "D:\Data\MpConsolidatedSchedule.db3", and DirectoryName gives "D:\Data", the folder
            // where the dialog opens.
            System.IO.FileInfo fi = new System.IO.FileInfo(ConsolidatedScheduleDatabase);
            sPath = fi.DirectoryName;
         }

         folderBrowser.Description = "Select the folder to contain the Consolidated Schedule Database.";
         // The folder must already exist, since the new-folder button is hidden.
         folderBrowser.ShowNewFolderButton = false;
         folderBrowser.RootFolder = System.Environment.SpecialFolder.Desktop;
         // A null SelectedPath, when no database has been set yet, lets the dialog open at its
         // Desktop root.
         folderBrowser.SelectedPath = sPath;
         
         // An OK with an empty path is treated the same as a cancel.
         if (folderBrowser.ShowDialog() == WinForms.DialogResult.OK)
         {
            if (!String.IsNullOrEmpty(folderBrowser.SelectedPath))
            {
               sPath = folderBrowser.SelectedPath;
            }
            else
            {
               bSelected = false;
            }
         }
         else
         {
            bSelected = false;
         }

         if (bSelected == true)
         {
            // Picking the application's own folder is refused because the template database is
            // copied from there, and the copy would overwrite its own source.
            if (sPath.TrimEnd('\\').ToUpper() == sCurrentLocation.TrimEnd('\\').ToUpper())
            {
               // The comparison ignores case and trailing backslashes, so picking "c:\app" matches
               // a base directory of "C:\App\".
               MessageBox.Show("Please select a folder other than the folder containing the default database.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
               bSelected = false;
            }

            if (bSelected == true)
            {
               // Lists the files of the chosen folder to look for one with the default name.
               System.IO.DirectoryInfo dinfo = new System.IO.DirectoryInfo(sPath);
               // Only an exact, case-sensitive match on the default file name counts as an
               // existing database. A file that differs in case alone is not detected, and
               // CopyFile's behavior in that case is not shown here.
               foreach (System.IO.FileInfo file in dinfo.GetFiles())
               {
                  if (file.Name == sDefaultSQLiteDatabase)
                  {
                     bSwitch = true;
                     break;
                  }
               }
               
               // Choosing Cancel abandons the setup, and choosing OK goes on to the copy.
               if (bSwitch == true)
               {
                  if (MessageBox.Show("The folder you have selected already contains a Consolidated Schedule database?" + "\n\n" +
                     "Please ensure you have a backup before you proceed." + "\n\n" +
                     "Press Ok to continue or cancel to abandon the setup process.", "Information", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation)
                     == MessageBoxResult.Cancel)
                  {
                     bSelected = false;
                  }
               }

               if (bSelected == true)
               {
                  System.IO.FileInfo fil = new System.IO.FileInfo(sFile);
                  // The copy's result becomes bSelected, so a failed copy leaves
                  // ConsolidatedScheduleDatabase unchanged and ends with the failure message.
                  bSelected = globalMethod.CopyFile(fil, sPath + @"\" + sDefaultSQLiteDatabase);
                  if (bSelected == true)
                  {
                     // The path is saved with forward slashes, the form the service config uses.
                     // Every dialog converts it back to backslashes before it builds a FileInfo
                     // from it.
                     ConsolidatedScheduleDatabase = sPath + @"\" + sDefaultSQLiteDatabase;
                     ConsolidatedScheduleDatabase = ConsolidatedScheduleDatabase.Replace(@"\", @"/");
                  }
               }
            }
         }

         // Every path reaches this point, so a cancelled dialog or a refused folder also shows the
         // failure message.
         if (bSelected == true)
         {
            MessageBox.Show("A new consolidated schedule database has been setup successfully.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
         }
         else
         {
            MessageBox.Show("A new consolidated schedule database has not been created." + "\n\n" +
            "Please try again.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
         }

         // Drops the dialog so the next call builds a new one.
         folderBrowser = null;
      }

      /// <summary>
      /// Lets the user pick a database file, records the path both in this property and in the
      /// MediaDatabase shared storage, and connects when the file exists. The path leaves the
      /// method with forward slashes.
      /// </summary>
      private void FindConsolidatedScheduleDatabase()
      {
         openFileDialog = new WinForms.OpenFileDialog();
         openFileDialog.Title = "Select the Consolidated Schedule SQLite database file.";
         openFileDialog.DefaultExt = "db3";
         // The filter matches only the exact default file name, so files with other names are not
         // listed.
         openFileDialog.Filter = "Database files (MpConsolidatedSchedule.db3)|MpConsolidatedSchedule.db3";
         openFileDialog.AddExtension = true;
         openFileDialog.CheckFileExists = false;

         // Opens the dialog in the current database's folder when one is set; the bound text shows
         // backslashes until the conversion back further down.
         if (!String.IsNullOrEmpty(ConsolidatedScheduleDatabase))
         {
            ConsolidatedScheduleDatabase = ConsolidatedScheduleDatabase.Replace(@"/", @"\");
            System.IO.FileInfo fi = new System.IO.FileInfo(ConsolidatedScheduleDatabase);
            openFileDialog.InitialDirectory = fi.DirectoryName;
         }

         // Cleared so the dialog does not preselect a file name.
         openFileDialog.FileName = null;

         // Only an OK with a name replaces the current path; otherwise the earlier value is kept
         // and processed below in the same way.
         if (openFileDialog.ShowDialog() == WinForms.DialogResult.OK && !String.IsNullOrEmpty(openFileDialog.FileName))
         {
            ConsolidatedScheduleDatabase = openFileDialog.FileName;
         }

         // Validated after the dialog, so a cancelled dialog still updates IsDatabaseEntered for
         // the current path. CheckFileExists is off, so a typed name that does not exist yet is
         // accepted and just reports as not present.
         IsDatabaseEntered = IsDatabasePresent(ConsolidatedScheduleDatabase);

         // An empty path skips both the shared storage update and the connection attempt.
         if (!String.IsNullOrEmpty(ConsolidatedScheduleDatabase))
         {
            ConsolidatedScheduleDatabase = ConsolidatedScheduleDatabase.Replace(@"\", @"/");
            // The shared storage path is updated even when the file does not exist, but a
            // connection is only attempted for an existing file.
            MDStorage.StorageHelper.ConsolidatedScheduleDatabase = ConsolidatedScheduleDatabase;
            // The shared storage path is assigned just before the connect call, which takes no
            // path argument of its own.
            if (IsValidLocation(ConsolidatedScheduleDatabase))
            {
               globalMethodDM.ConnectConsolidatedSchedule();
            }
         }
      }

      /// <summary>
      /// Lets the user pick the recordings folder, and a cancel keeps RecordedTVFolder as it was.
      /// The value is stored with backslashes, as the dialog returns it, unlike the database path.
      /// </summary>
      private void FindRecordings()
      {
         folderBrowser = new WinForms.FolderBrowserDialog();

         folderBrowser.Description = "Select the folder containing your recordings.";
         folderBrowser.ShowNewFolderButton = false;
         folderBrowser.RootFolder = System.Environment.SpecialFolder.Desktop;
         folderBrowser.SelectedPath = RecordedTVFolder;

         if (folderBrowser.ShowDialog() == WinForms.DialogResult.OK)
         {
            RecordedTVFolder = folderBrowser.SelectedPath;
         }

         folderBrowser = null;
      }

      /// <summary>
      /// True only for a non-empty path that names an existing file.
      /// </summary>
      private Boolean IsDatabasePresent(String pPath)
      {
         Boolean bSwitch = true;

         // IsValidLocation would throw on a null path, so the empty check must come first; the ||
         // short-circuits before the call.
         if (String.IsNullOrEmpty(pPath) || !IsValidLocation(pPath))
         {
            bSwitch = false;
         }

         return bSwitch;
      }

      /// <summary>
      /// Checks only that a file exists at the path. A folder path gives false because
      /// FileInfo.Exists is false for directories, and nothing here checks that the file is a
      /// database.
      /// </summary>
      private bool IsValidLocation(String pConsolidatedScheduleDatabase)
      {
         bool bSwitch = true;

         // The stored path uses forward slashes, so they are turned back into backslashes before
         // checking. Exists returns false rather than throwing when the file is missing.
         System.IO.FileInfo fil = new System.IO.FileInfo(pConsolidatedScheduleDatabase.Replace(@"/", @"\"));
         if (!fil.Exists)
         {
            bSwitch = false;
         }

         return bSwitch;
      }

      /// <summary>
      /// Nothing changes when the controller could not be created, so the status and button text
      /// stay as they were.
      /// </summary>
      public void IsServiceRunning()
      {
         if (this.MediaController != null)
         {
            // The helper's answer sets IsIndeterminate first, and the three texts below are then
            // chosen from that flag.
            if (globalMethod.IsServiceRunning(MediaController))
            {
               this.IsIndeterminate = true;
            }
            else
            {
               this.IsIndeterminate = false;
            }

            if (IsIndeterminate == true)
            {
               ServiceStatus = "Media Service: Running...";
               ServiceAction = "Stop";
               ToolTip = "Press Stop to stop the Media Service";
            }
            else
            {
               ServiceStatus = "Media Service: Stopped...";
               ServiceAction = "Start";
               ToolTip = "Press Start to start the Media Service";
            }
         }
      }

      /// <summary>
      /// Validation runs here on the UI thread, including the live database test in ValidateForm,
      /// so the window waits for it. Only the file write and the service stop and start run on the
      /// worker.
      /// </summary>
      private void Save()
      {
         // A second press while a save is running returns silently, with no message.
         if (backGroundWorker != null)
         {
            return;
         }

         // A fresh message buffer for every save, so errors from an earlier attempt are not shown
         // again and do not fail this validation.
         XStorage.StorageHelper.PropMessage = new StringBuilder();

         // The worker is created only after every check passes, so a failed validation leaves the
         // service and the file untouched.
         if (ValidateForm() == true)
         {
            SaveSettings();
         }
         else
         {
            // Every collected error line is shown in one box, in the order ValidateForm added
            // them.
            MessageBox.Show("Your attempt to save media service settings failed with the following errors:" + "\n\n" +
               XStorage.StorageHelper.PropMessage.ToString(), "Information", MessageBoxButton.OK, MessageBoxImage.Exclamation);
         }
      }

      /// <summary>
      /// Runs the save on a BackgroundWorker. sStatus becomes "Running" only when this save stopped
      /// a running service, and both the success path and the catch use it to decide whether to
      /// start the service again. The finally block resets the UI and the shared flag whatever
      /// happened.
      /// </summary>
      private void SaveSettings()
      {
         String sServiceName = null;
         String sStatus = null;

         backGroundWorker = new BackgroundWorker();
         backGroundWorker.WorkerSupportsCancellation = true;

         backGroundWorker.DoWork += new DoWorkEventHandler((s, args) =>
         {
            // Cancellation is checked only once, before any work, and nothing in this class calls
            // CancelAsync.
            if ((s as BackgroundWorker).CancellationPending == true)
            {
               args.Cancel = true;
               return;
            }
            
            // Set on the worker thread before any work, so CanSave refuses a second save while
            // this one runs.
            MSStorage.StorageHelper.PropProcessRunning = true;
            // Dispatcher.Invoke is synchronous, so the worker waits until the UI thread has
            // applied each change before it moves on.
            _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { StatusText = "Running save settings..."; }));
            _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { _mediaServiceClass.OnStatusTextChanged(new XGlobal.StatusTextChangedEventArgs("Running save settings...")); }));
            _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { Mouse.OverrideCursor = Cursors.Wait; }));
            
            // A fixed pause before the config is reopened and the service is stopped; the status
            // text and wait cursor set above are visible on screen during it.
            System.Threading.Thread.Sleep(2000);
            
            try
            {
               // The config is opened again here so the save builds on the file as it is now, not
               // on the copy read when the screen loaded.
               configurationFile = ConfigurationManager.OpenExeConfiguration(sMediaServicePath + @"\Dorsavan.MediaService.exe");

               // Only the local status text changes for the stop and start steps; the owning
               // control received just the earlier "Running save settings..." event.
               _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { 
                  StatusText = "Stopping the "
                  + MSStorage.StorageHelper.GetDescription(MSCommon.MediaServices.MediaService)
                  + "...";
               }));
               
               // The service list was captured once in the constructor, so the search runs against
               // that snapshot. MediaController is refreshed first so the status check reads the
               // current state and not a cached one.
               if (globalMethod.ServiceSearch(services, MSStorage.StorageHelper.GetDescription(MSCommon.MediaServices.MediaService)))
               {
                  MediaController.Refresh();
                  // A service found in the snapshot but not running is left alone, and sStatus
                  // stays null, so it is not started afterwards.
                  if (MediaController.Status == ServiceControllerStatus.Running)
                  {
                     // Stop is followed by WaitForStatus with no timeout, so the worker blocks
                     // until the service reports Stopped, and PropProcessRunning stays true all
                     // that time.
                     MediaController.Stop();
                     MediaController.WaitForStatus(ServiceControllerStatus.Stopped);
                     sStatus = "Running";
                  }
               }
               
               // Another fixed pause after the stop, before the file is written.
               System.Threading.Thread.Sleep(1000);
               
               // All reads of the bound properties and the write to the config file run on the UI
               // thread, because dependency properties may only be read on the thread that owns
               // them. The worker thread itself only sleeps and controls the service.
               _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { 
                  // Update database connection
                  sConnectionStringMP = globalMethod.StringSubstituteDelimited(sConnectionStringMP, MPServer, @"data source=", @";");
                  sConnectionStringMP = globalMethod.StringSubstituteDelimited(sConnectionStringMP, MPDatabase, @"initial catalog=", @";");
                  sConnectionStringMP = globalMethod.StringSubstituteDelimited(sConnectionStringMP, MPUsername, @"user id=", @";");
                  sConnectionStringMP = globalMethod.StringSubstituteDelimited(sConnectionStringMP, MPPassword, @"password=", @";");
                  // The section is looked up by name. The MpTvDbEntities entry must exist in it,
                  // since the indexer returns null for an unknown name and the assignment then
                  // throws into the catch.
                  ConnectionStringsSection csect = configurationFile.GetSection("connectionStrings") as ConnectionStringsSection;
                  if (csect != null)
                  {
                     csect.ConnectionStrings["MpTvDbEntities"].ConnectionString = sConnectionStringMP;
                  }
                  
                  // Numbers are written with ToString and read back with Convert.ToInt32, so the
                  // two match on the same machine.
                  configurationFile.AppSettings.Settings["IntervalSeconds"].Value = IntervalSeconds.ToString();
                  configurationFile.AppSettings.Settings["IntervalSecondsStartup"].Value = IntervalSecondsStartup.ToString();
                  configurationFile.AppSettings.Settings["IntervalMaintainRecordings"].Value = IntervalMaintainRecordings.ToString();
                  configurationFile.AppSettings.Settings["IntervalPurgeXMLs"].Value = IntervalPurgeXMLs.ToString();
                  configurationFile.AppSettings.Settings["OffSet"].Value = OffSet.ToString();
                  // Convert.ToInt32 of a bool gives 1 or 0, the form Loaded expects when it reads
                  // the flag back.
                  configurationFile.AppSettings.Settings["RebootMachine"].Value = Convert.ToInt32(IsRebootMachine).ToString();
                  
                  // The day flags and time are written only while rebooting is enabled. When it is
                  // off, the file keeps its earlier day and time values and only RebootMachine
                  // drops to 0.
                  if (IsRebootMachine)
                  {
                     // Each day flag is written as "1" or "0", for example a ticked Sunday gives
                     // RebootSunday "1".
                     configurationFile.AppSettings.Settings["RebootSunday"].Value = Convert.ToInt32(IsRebootSunday).ToString();
                     configurationFile.AppSettings.Settings["RebootMonday"].Value = Convert.ToInt32(IsRebootMonday).ToString();
                     configurationFile.AppSettings.Settings["RebootTuesday"].Value = Convert.ToInt32(IsRebootTuesday).ToString();
                     configurationFile.AppSettings.Settings["RebootWednesday"].Value = Convert.ToInt32(IsRebootWednesday).ToString();
                     configurationFile.AppSettings.Settings["RebootThursday"].Value = Convert.ToInt32(IsRebootThursday).ToString();
                     configurationFile.AppSettings.Settings["RebootFriday"].Value = Convert.ToInt32(IsRebootFriday).ToString();
                     configurationFile.AppSettings.Settings["RebootSaturday"].Value = Convert.ToInt32(IsRebootSaturday).ToString();
                     if (RebootMachineTime.HasValue)
                     {
                        // Only the time of day is stored, as 24-hour "HH:mm"; the date part of
                        // RebootMachineTime is dropped, so 2:05 PM is written as "14:05".
                        configurationFile.AppSettings.Settings["RebootMachineTime"].Value = Convert.ToDateTime(RebootMachineTime).ToString("HH:mm");
                     }
                     else
                     {
                        // An empty time is written when no time is set, though ValidateForm
                        // already refuses a save with rebooting on and no time.
                        configurationFile.AppSettings.Settings["RebootMachineTime"].Value = "";
                     }
                  }
                  
                  // The e-mail fields are saved according to the shared PropIsEnabledTVService
                  // flag, not the IsTVServer property bound on this screen, though both start from
                  // the same value on load.
                  configurationFile.AppSettings.Settings["IsTVServer"].Value = MSStorage.StorageHelper.PropIsEnabledTVService.ToString();
                  // The e-mail fields follow the same shared flag just written to the IsTVServer
                  // key, so with it off the file keeps its earlier addresses.
                  if (Convert.ToBoolean(MSStorage.StorageHelper.PropIsEnabledTVService))
                  {
                     configurationFile.AppSettings.Settings["FromEmailAddress"].Value = FromEmailAddress;
                     configurationFile.AppSettings.Settings["ToEmailAddress"].Value = ToEmailAddress;
                     configurationFile.AppSettings.Settings["BccEmailAddress"].Value = BccEmailAddress;
                     configurationFile.AppSettings.Settings["SmtpServer"].Value = SmtpServer;
                     configurationFile.AppSettings.Settings["Credentials"].Value = Credentials;
                  }

                  // The PurgeXMLs and MaintainRecordings flags are written on every save, but the
                  // fields they guard are written only while the flag is on, so those fields
                  // otherwise keep their old file values.
                  configurationFile.AppSettings.Settings["PurgeXMLs"].Value = Convert.ToInt32(IsPurgeXMLs).ToString();
                  if (IsPurgeXMLs)
                  {
                     configurationFile.AppSettings.Settings["RecordedTVFolder"].Value = RecordedTVFolder.ToString();
                  }

                  // These two are written on every save, whatever the flags are.
                  configurationFile.AppSettings.Settings["ConsolidatedScheduleDatabase"].Value = ConsolidatedScheduleDatabase.ToString();
                  configurationFile.AppSettings.Settings["Regex"].Value = Regex.ToString();

                  configurationFile.AppSettings.Settings["MaintainRecordings"].Value = Convert.ToInt32(IsMaintainRecordings).ToString();
                  if (IsMaintainRecordings)
                  {
                     configurationFile.AppSettings.Settings["FileShares"].Value = FileShares.ToString();
                     configurationFile.AppSettings.Settings["MaintainRecordingsParameters"].Value = ProgramNameFilter;
                  }

                  // Modified mode writes only the settings that changed. Every key indexed above
                  // must already exist in the file, because a missing key makes the indexer return
                  // null and the assignment throw into the catch below.
                  configurationFile.Save(ConfigurationSaveMode.Modified);
               }));
               
               _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { 
                  StatusText = "Starting the "
                  + MSStorage.StorageHelper.GetDescription(MSCommon.MediaServices.MediaService)
                  + "...";
               }));

               System.Threading.Thread.Sleep(1000);
               
               // The service is restarted only if this save stopped it. A service that was already
               // stopped stays stopped after the new settings are written.
               if (sStatus == "Running")
               {
                  // Start is not followed by a wait, so the success message can appear before the
                  // service reports Running.
                  MediaController.Start();
               }
               
               // The success message uses this fixed name rather than the description shown in the
               // status lines.
               sServiceName = "Media Service";

               if (!String.IsNullOrEmpty(sServiceName))
               {
                  MessageBox.Show("Change settings has synchronized with " + sServiceName + " successfully.", "Information", MessageBoxButton.OK, MessageBoxImage.Exclamation);
               }
            }
            catch (Exception ex)
            {
               // Any failure, including one thrown from a UI-thread Invoke, ends up here. If it
               // happens after the service was stopped, the service is started again.
               MessageBox.Show(@"Change settings failed for the following reasons:" + "\n\n" +
               ex.Message,
               "Error", MessageBoxButton.OK, MessageBoxImage.Information);
               if (sStatus == "Running")
               {
                  MediaController.Start();
               }
            }
            finally 
            {
               // The finally block always restores the cursor and status text and clears
               // PropProcessRunning, even when the save failed, so CanSave can allow another save.
               _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { Mouse.OverrideCursor = null; }));
               // The status text is cleared both locally and in the owning control, undoing the
               // two updates made at the start.
               _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { StatusText = ""; }));
               _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { _mediaServiceClass.OnStatusTextChanged(new XGlobal.StatusTextChangedEventArgs("")); }));
               
               // Cleared on the worker thread after the UI resets, as the last step of the worker.
               MSStorage.StorageHelper.PropProcessRunning = false;
            }
         });
         
         // The worker disposes of itself when it finishes, so a later save always creates a new
         // one.
         backGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
         {
            // BackgroundWorker raises this on the thread that started it, here the UI thread, so
            // clearing the field is ordered with Save's check on that same thread.
            backGroundWorker.Dispose();
            backGroundWorker = null;
         });
         
         // Returns at once, so Save finishes before any setting is written, and the outcome is
         // reported by the message boxes the worker shows.
         backGroundWorker.RunWorkerAsync();
      }

      private void ServiceStart()
      {
         if (this.MediaController != null)
         {
            // Starts the service through the helper; ControlService reads the state again
            // afterwards.
            globalMethod.ServiceStart(MediaController);
         }
      }

      private void ServiceStop()
      {
         if (this.MediaController != null)
         {
            // Stops the service through the helper; ControlService reads the state again
            // afterwards.
            globalMethod.ServiceStop(MediaController);
         }
      }

      /// <summary>
      /// Adds one line to the shared PropMessage buffer for each failed check instead of stopping
      /// at the first one, so the user sees every problem at once. The reboot time check runs every
      /// time, the e-mail, folder and MP field checks only on a TV server, and the live connection
      /// test runs last on every call.
      /// </summary>
      public override Boolean ValidateForm()
      {
         Boolean bSwitch = true;
         String[] sEmail;

         String sConnectionString;

         bSwitch = base.ValidateForm();

         if (IsRebootMachine)
         {
            // Only a missing value is caught here; any time of day is accepted.
            if (RebootMachineTime == null)
            {
               XStorage.StorageHelper.PropMessage.AppendLine("Please enter a value for reboot machine time");
               bSwitch = false;
            }
         }

         // Reads the bound IsTVServer property, which the user can change on this screen, not the
         // shared flag SaveSettings uses.
         if (IsTVServer)
         {
            // Bcc is optional, while from, to, SMTP server and credentials are all required
            // together; the format checks in the else branch run only when all four are present.
            if (String.IsNullOrEmpty(Credentials) || String.IsNullOrEmpty(FromEmailAddress) ||
               String.IsNullOrEmpty(ToEmailAddress) || String.IsNullOrEmpty(SmtpServer))
            {
               XStorage.StorageHelper.PropMessage.AppendLine("Please enter email details when this service is running on the MediaPortal server");
               bSwitch = false;
            }
            else
            {
               if (!String.IsNullOrEmpty(FromEmailAddress))
               {
                  if (!globalMethodMedia.EmailValidate(FromEmailAddress))
                  {
                     XStorage.StorageHelper.PropMessage.AppendLine("Please enter a valid from address format");
                     bSwitch = false;
                  }
               }

               if (!String.IsNullOrEmpty(ToEmailAddress))
               {
                  if (!globalMethodMedia.EmailValidate(ToEmailAddress))
                  {
                     XStorage.StorageHelper.PropMessage.AppendLine("Please enter a valid to address format");
                     bSwitch = false;
                  }
               }

               if (!String.IsNullOrEmpty(BccEmailAddress))
               {
                  sEmail = BccEmailAddress.Split(';');

                  if (sEmail.Length <= 1)
                  {
                     if (globalMethodMedia.EmailValidate(BccEmailAddress) == false)
                     {
                        XStorage.StorageHelper.PropMessage.AppendLine("Please enter a valid bcc address format");
                        bSwitch = false;
                     }
                  }
                  else
                  {
                     // Stops at the first bad part so the bcc message is added only once, however
                     // many parts fail.
                     for (int x = 0; x < sEmail.Length; x++)
                     {
                        if (globalMethodMedia.EmailValidate(sEmail[x]) == false)
                        {
                           XStorage.StorageHelper.PropMessage.AppendLine("Please enter a valid bcc address format");
                           bSwitch = false;
                           break;
                        }
                     }
                  }
               }
            }

            // The folder and MP connection checks sit inside the IsTVServer block, so on a non-TV
            // machine an empty RecordedTVFolder passes validation, even though SaveSettings still
            // writes it when IsPurgeXMLs is set.
            if (IsPurgeXMLs)
            {
               // Requires a folder name only; whether the folder exists is not checked here.
               if (String.IsNullOrEmpty(RecordedTVFolder))
               {
                  XStorage.StorageHelper.PropMessage.AppendLine("Please enter the location where your TV programs are recorded when managing recordings on the MediaPortal server");
                  bSwitch = false;
               }
            }

            // The four MP fields are each required on a TV server and reported one by one, so
            // several lines can be added by a single validation.
            if (String.IsNullOrEmpty(MPServer))
            {
               XStorage.StorageHelper.PropMessage.AppendLine("Please enter the MP server on the MediaPortal server");
               bSwitch = false;
            }

            if (String.IsNullOrEmpty(MPDatabase))
            {
               XStorage.StorageHelper.PropMessage.AppendLine("Please enter the MP database on the MediaPortal server");
               bSwitch = false;
            }

            if (String.IsNullOrEmpty(MPUsername))
            {
               XStorage.StorageHelper.PropMessage.AppendLine("Please enter the MP user name on the MediaPortal server");
               bSwitch = false;
            }

            if (String.IsNullOrEmpty(MPPassword))
            {
               XStorage.StorageHelper.PropMessage.AppendLine("Please enter the MP password on the MediaPortal server");
               bSwitch = false;
            }
         }

         // The database connection is tested on every validation, not only when IsTVServer is set,
         // so the empty-field checks above are skipped on a non-TV machine but the credentials
         // must still connect.
         sConnectionString = globalMethod.ConnectionStringBuild(MPServer, MPDatabase, MPUsername, MPPassword, "1");
         // The test uses the values as typed, not those in the file, so the credentials must
         // connect before anything is saved, and it runs even when the MP fields are empty.
         if (globalMethod.IsServerConnected(sConnectionString) == false)
         {
            XStorage.StorageHelper.PropMessage.AppendLine("Please enter valid MediaPortal database credentials");
            bSwitch = false;
         }

         // The final result depends only on whether any message was collected, so it overrides the
         // value from base.ValidateForm and the individual checks. PropMessage must be a fresh
         // StringBuilder before this runs, which Save does; a message left over from an earlier
         // call would fail validation on its own.
         if (XStorage.StorageHelper.PropMessage.Length == 0)
         {
            bSwitch = true;
         }
         else
         {
            bSwitch = false;
         }

         return bSwitch;
      }

      #endregion

  }
}
