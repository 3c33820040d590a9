/*
 * Keeps one process-wide copy of configuration values in private static fields, each exposed
 * through a public static property whose getter returns the field and whose setter overwrites it
 * with no checks or conversion. Every field starts at its type default (0, false, null or
 * DateTime.MinValue), so a reader sees that default until some caller assigns a value. Because the
 * state is static, all callers in the process share it and the last assignment wins. The enum
 * helpers build name/value pairs from an enum type and map between enum members and their
 * DescriptionAttribute text, with GetEnumValue calling GetDescription for each comparison.
 */
#region Using Directives
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
#endregion

namespace Dorsavan.MediaServicesConfiguration.Storage
{
	/// <summary>
	/// Helper methods to work with properties.
	/// </summary>
	public static class StorageHelper
	{
		#region Property Definitions
		/// <summary>
		/// Property definitions.
		/// </summary>
		private static int isEnabledLibraryService = 0;
		/// <summary>
		/// The service-enabled settings are ints rather than bools, and this class attaches no
		/// meaning to particular values, so any number a caller stores is kept and returned as is.
		/// </summary>
		private static int isEnabledSyncService = 0;
		private static int isEnabledTVService = 0;
		/// <summary>
		/// Status flags such as this one and isServiceRunning sit beside the stored settings as
		/// plain static fields, so a write from any thread replaces the value that every later read
		/// sees.
		/// </summary>
		private static bool processRunning = false;
		private static bool isWmisBroadbandDisable = false;
		private static bool isAlwaysAllowInitialSetup = false;
		private static bool isRegistrySet = false;
		private static bool isBackgroundScanning = false;
		private static bool isOpportunisticScanning = false;
		private static bool isRunInitialSetup = false;
		private static bool isServiceRunning = false;
		/// <summary>
		/// The record intervals, like the other int intervals below, carry no unit in this class
		/// and stay 0 until assigned.
		/// </summary>
		private static int preRecordInterval = 0;
		private static int postRecordInterval = 0;
		private static int duplicateChannelNumber = 0;
		/// <summary>
		/// Path and text fields start as null, not as an empty string, so code that reads them
		/// before they are assigned gets null.
		/// </summary>
		private static String sDatabasePath = null;
		private static String sLibraryDatabasePath = null;
		private static String sClientDatabasePath = null;
		private static String sSyncDatabasePath = null;
		private static String sTitle = null;
		private static String sPrintFilePath = null;
		private static String sRecordingsPathPrint = null;
		private static String sCachePath = null;
		private static String sCopyPath = null;
		private static String sRecordedTVFolder = null;
		private static String sLibraryFolderFilm = null;
		private static String sLibraryFolderTV = null;
		private static String sDrivesToWakeUp = null;
		private static String sFileShares = null;
		private static String sScheduleExclusions = null;
		private static String sProgramNameFilter = null;
		private static String sFromEmailAddress = null;
		private static String sToEmailAddress = null;
		private static String sBccEmailAddress = null;
		private static String sSmtpServer = null;
		private static String sCredentials = null;
		/// <summary>
		/// These interval and day-count values are stored independently and none is derived from
		/// another.
		/// </summary>
		private static int nIntervalSeconds = 0;
		private static int nIntervalPurgeXMLs = 0;
		private static int nIntervalManageRecordings = 0;
		private static int nIntervalSecondsStartup = 0;
		private static int nIntervalWakeUpDisks = 0;
		private static int nRecordingPurgeDays = 0;
		private static bool isTVServer = false;
		private static bool isManageRecordedTVFolder = false;
		private static bool isMaintainRecordings = false;
		private static bool isSynchronizeLibraryRecordings = false;
		private static bool isManageHistory = false;
		private static bool isWakeUpDisks = false;
		private static bool isRebootMachine = false;
		/// <summary>
		/// The seven day flags are independent of each other and of isRebootMachine; setting a day
		/// does not turn rebooting on, and clearing isRebootMachine leaves the day flags as they
		/// were.
		/// </summary>
		private static bool isRebootSunday = false;
		private static bool isRebootMonday = false;
		private static bool isRebootTuesday = false;
		private static bool isRebootWednesday = false;
		private static bool isRebootThursday = false;
		private static bool isRebootFriday = false;
		private static bool isRebootSaturday = false;
		/// <summary>
		/// DateTime.MinValue is the value until a reboot time is assigned.
		/// </summary>
		private static DateTime dtRebootMachineTime = DateTime.MinValue;
		private static int restoreFavouritesInterval = 0;
		/// <summary>
		/// Low and high are separate fields and nothing here keeps low at or below high.
		/// </summary>
		private static int channelNumberLow = 0;
		private static int channelNumberHigh = 0;
		private static bool isRestoreFavourites = false;
		private static String sFavouriteBackupPath = null;
		private static String sFavouriteFilename = null;
		/// <summary>
		/// sSyncDatabase is a separate field from sSyncDatabasePath, so assigning one leaves the
		/// other unchanged.
		/// </summary>
		private static String sSyncDatabase = null;
		private static String sVideoDatabase = null;
		private static String sChannelExclusion = null;
		/// <summary>
		/// Held by reference and null until a caller assigns it, so readers must handle the
		/// unassigned case.
		/// </summary>
		private static Global.TypeWindowsVersion operatingSystemInfo = null;
	    #endregion

		#region Public Properties
		/// <summary>
		/// Is library task enabled.
		/// </summary>
		public static int PropIsEnabledLibraryService
		{
				get
				{
					// Returns the stored int exactly; 0 is what callers get before any assignment.
					return isEnabledLibraryService;
				}
				set
				{
					// Any int is accepted, including negative values.
					isEnabledLibraryService = value;
				}
		}
		/// <summary>
		/// Is sync task enabled.
		/// </summary>
		public static int PropIsEnabledSyncService
		{
				get
				{
					return isEnabledSyncService;
				}
				set
				{
					isEnabledSyncService = value;
				}
		}
		/// <summary>
		/// Is TV task enabled.
		/// </summary>
		public static int PropIsEnabledTVService
		{
				get
				{
					return isEnabledTVService;
				}
				set
				{
					isEnabledTVService = value;
				}
		}
		/// <summary>
		/// Is process running.
		/// </summary>
		public static bool PropProcessRunning
		{
				get
				{
					return processRunning;
				}
				set
				{
					// The flag only records what callers report; setting it does not start or stop
					// anything in this class.
					processRunning = value;
				}
		}
		/// <summary>
		/// Is WMI Broadband disabled.
		/// </summary>
		public static bool IsWmisBroadbandDisable
		{
				get
				{
					return isWmisBroadbandDisable;
				}
				set
				{
					isWmisBroadbandDisable = value;
				}
		}
		/// <summary>
		/// Always allow initial setup.
		/// </summary>
		public static bool IsAlwaysAllowInitialSetup
		{
				get
				{
					return isAlwaysAllowInitialSetup;
				}
				set
				{
					isAlwaysAllowInitialSetup = value;
				}
		}
		/// <summary>
		/// Is registry key set.
		/// </summary>
		public static bool IsRegistrySet
		{
				get
				{
					return isRegistrySet;
				}
				set
				{
					isRegistrySet = value;
				}
		}
		/// <summary>
		/// Is background scanning enabled.
		/// </summary>
		public static bool IsBackgroundScanning
		{
				get
				{
					return isBackgroundScanning;
				}
				set
				{
					isBackgroundScanning = value;
				}
		}
		/// <summary>
		/// Is opportunistic scanning enabled.
		/// </summary>
		public static bool IsOpportunisticScanning
		{
				get
				{
					return isOpportunisticScanning;
				}
				set
				{
					isOpportunisticScanning = value;
				}
		}
		/// <summary>
		/// Is run initial setup enabled.
		/// </summary>
		public static bool IsRunInitialSetup
		{
				get
				{
					return isRunInitialSetup;
				}
				set
				{
					isRunInitialSetup = value;
				}
		}
		/// <summary>
		/// Is service running.
		/// </summary>
		public static bool IsServiceRunning
		{
				get
				{
					return isServiceRunning;
				}
				set
				{
					isServiceRunning = value;
				}
		}
		/// <summary>
		/// Pre record event interval.
		/// </summary>
		public static int PreRecordInterval
		{
				get
				{
					return preRecordInterval;
				}
				// Negative or zero intervals are stored without complaint.
				set
				{
					preRecordInterval = value;
				}
		}
		/// <summary>
		/// Post record event interval.
		/// </summary>
		public static int PostRecordInterval
		{
				get
				{
					return postRecordInterval;
				}
				set
				{
					postRecordInterval = value;
				}
		}
		/// <summary>
		/// Duplicate Channel Number.
		/// </summary>
		public static int DuplicateChannelNumber
		{
				get
				{
					return duplicateChannelNumber;
				}
				set
				{
					duplicateChannelNumber = value;
				}
		}
		/// <summary>
		/// Database path.
		/// </summary>
		public static String DatabasePath
		{
				get
				{
					return sDatabasePath;
				}
				set
				{
					// Null or empty strings are stored as given; no path normalisation or
					// existence check happens here.
					sDatabasePath = value;
				}
		}
		/// <summary>
		/// Library database path.
		/// </summary>
		public static String LibraryDatabasePath
		{
				get
				{
					return sLibraryDatabasePath;
				}
				set
				{
					// Independent of DatabasePath; changing one path does not derive or update the
					// other.
					sLibraryDatabasePath = value;
				}
		}
		/// <summary>
		/// Client database path.
		/// </summary>
		public static String ClientDatabasePath
		{
				get
				{
					return sClientDatabasePath;
				}
				set
				{
					sClientDatabasePath = value;
				}
		}
		/// <summary>
		/// Sync database path.
		/// </summary>
		public static String SyncDatabasePath
		{
				get
				{
					return sSyncDatabasePath;
				}
				set
				{
					sSyncDatabasePath = value;
				}
		}
		/// <summary>
		/// Page title.
		/// </summary>
		public static String TitleText
		{
				get
				{
					return sTitle;
				}
				set
				{
					sTitle = value;
				}
		}
		/// <summary>
		/// Print file path.
		/// </summary>
		public static String PrintOutputPath
		{
				get
				{
					return sPrintFilePath;
				}
				set
				{
					sPrintFilePath = value;
				}
		}
		/// <summary>
		/// Recordings path.
		/// </summary>
		public static String RecordingsPathPrint
		{
				get
				{
					return sRecordingsPathPrint;
				}
				set
				{
					sRecordingsPathPrint = value;
				}
		}
		/// <summary>
		/// Cache path.
		/// </summary>
		public static String CachePath
		{
				get
				{
					return sCachePath;
				}
				set
				{
					sCachePath = value;
				}
		}
		/// <summary>
		/// Copy path.
		/// </summary>
		public static String CopyPath
		{
				get
				{
					return sCopyPath;
				}
				set
				{
					sCopyPath = value;
				}
		}
		/// <summary>
		/// Recorded TV Folder.
		/// </summary>
		public static String RecordedTVFolder
		{
				get
				{
					return sRecordedTVFolder;
				}
				set
				{
					sRecordedTVFolder = value;
				}
		}
		/// <summary>
		/// Library folder Film.
		/// </summary>
		public static String LibraryFolderFilm
		{
				get
				{
					return sLibraryFolderFilm;
				}
				set
				{
					sLibraryFolderFilm = value;
				}
		}
		/// <summary>
		/// Library folder TV.
		/// </summary>
		public static String LibraryFolderTV
		{
				get
				{
					return sLibraryFolderTV;
				}
				set
				{
					sLibraryFolderTV = value;
				}
		}
		/// <summary>
		/// Drives to Wake Up.
		/// </summary>
		public static String DrivesToWakeUp
		{
				get
				{
					return sDrivesToWakeUp;
				}
				set
				{
					sDrivesToWakeUp = value;
				}
		}
		/// <summary>
		/// FileShares.
		/// </summary>
		public static String FileShares
		{
				get
				{
					return sFileShares;
				}
				set
				{
					sFileShares = value;
				}
		}
		/// <summary>
		/// Scheduling exclusions.
		/// </summary>
		public static String ScheduleExclusions
		{
				get
				{
					return sScheduleExclusions;
				}
				set
				{
					sScheduleExclusions = value;
				}
		}
		/// <summary>
		/// Program Name Filter.
		/// </summary>
		public static String ProgramNameFilter
		{
				get
				{
					return sProgramNameFilter;
				}
				set
				{
					sProgramNameFilter = value;
				}
		}
		/// <summary>
		/// FromEmailAddress.
		/// </summary>
		public static String FromEmailAddress
		{
				get
				{
					return sFromEmailAddress;
				}
				set
				{
					sFromEmailAddress = value;
				}
		}
		/// <summary>
		/// ToEmailAddress.
		/// </summary>
		public static String ToEmailAddress
		{
				get
				{
					return sToEmailAddress;
				}
				set
				{
					sToEmailAddress = value;
				}
		}
		/// <summary>
		/// BccEmailAddress.
		/// </summary>
		public static String BccEmailAddress
		{
				get
				{
					return sBccEmailAddress;
				}
				set
				{
					sBccEmailAddress = value;
				}
		}
		/// <summary>
		/// Server.
		/// </summary>
		public static String SmtpServer
		{
				get
				{
					return sSmtpServer;
				}
				set
				{
					sSmtpServer = value;
				}
		}
		/// <summary>
		/// Credentials.
		/// </summary>
		public static String Credentials
		{
				get
				{
					return sCredentials;
				}
				set
				{
					// The string is stored and returned unchanged, in whatever format the caller
					// supplied.
					sCredentials = value;
				}
		}
		/// <summary>
		/// Interval Seconds.
		/// </summary>
		public static int IntervalSeconds
		{
				get
				{
					return nIntervalSeconds;
				}
				set
				{
					nIntervalSeconds = value;
				}
		}
		/// <summary>
		/// Interval Purge XMLs.
		/// </summary>
		public static int IntervalPurgeXMLs
		{
				get
				{
					return nIntervalPurgeXMLs;
				}
				set
				{
					nIntervalPurgeXMLs = value;
				}
		}
		/// <summary>
		/// Interval Manage Recordings.
		/// </summary>
		public static int IntervalManageRecordings
		{
				get
				{
					return nIntervalManageRecordings;
				}
				set
				{
					nIntervalManageRecordings = value;
				}
		}
		/// <summary>
		/// Interval seconds startup.
		/// </summary>
		public static int IntervalSecondsStartup
		{
				get
				{
					return nIntervalSecondsStartup;
				}
				set
				{
					nIntervalSecondsStartup = value;
				}
		}
		/// <summary>
		/// Interval Wake up Disks.
		/// </summary>
		public static int IntervalWakeUpDisks
		{
				get
				{
					return nIntervalWakeUpDisks;
				}
				set
				{
					nIntervalWakeUpDisks = value;
				}
		}
		/// <summary>
		/// Purge deleted recordings interval.
		/// </summary>
		public static int RecordingPurgeDays
		{
				get
				{
					return nRecordingPurgeDays;
				}
				set
				{
					nRecordingPurgeDays = value;
				}
		}
		/// <summary>
		/// TV Server.
		/// </summary>
		public static bool IsTVServer
		{
				get
				{
					return isTVServer;
				}
				set
				{
					isTVServer = value;
				}
		}
		/// <summary>
		/// Manage recoreded tv folder.
		/// </summary>
		public static bool IsManageRecordedTVFolder
		{
				get
				{
					return isManageRecordedTVFolder;
				}
				set
				{
					isManageRecordedTVFolder = value;
				}
		}
		/// <summary>
		/// Maintain Recordings.
		/// </summary>
		public static bool IsMaintainRecordings
		{
				get
				{
					return isMaintainRecordings;
				}
				set
				{
					isMaintainRecordings = value;
				}
		}
		/// <summary>
		/// Refresh library task.
		/// </summary>
		public static bool IsSynchronizeLibraryRecordings
		{
				get
				{
					return isSynchronizeLibraryRecordings;
				}
				set
				{
					isSynchronizeLibraryRecordings = value;
				}
		}
		/// <summary>
		/// Manage History.
		/// </summary> 
		public static bool IsManageHistory
		{
				get
				{
					return isManageHistory;
				}
				set
				{
					isManageHistory = value;
				}
		}
		/// <summary>
		/// Wake up disks.
		/// </summary>
		public static bool IsWakeUpDisks
		{
				get
				{
					return isWakeUpDisks;
				}
				set
				{
					isWakeUpDisks = value;
				}
		}
		/// <summary>
		/// Reboot machine.
		/// </summary> 
		public static bool IsRebootMachine
		{
				get
				{
					return isRebootMachine;
				}
				set
				{
					isRebootMachine = value;
				}
		}
		/// <summary>
		/// Sunday.
		/// </summary>
		public static bool IsRebootSunday
		{
				get
				{
					return isRebootSunday;
				}
				set
				{
					isRebootSunday = value;
				}
		}
		/// <summary>
		/// Monday.
		/// </summary>
		public static bool IsRebootMonday
		{
				get
				{
					return isRebootMonday;
				}
				set
				{
					isRebootMonday = value;
				}
		}
		/// <summary>
		/// Tuesday.
		/// </summary>
		public static bool IsRebootTuesday
		{
				get
				{
					return isRebootTuesday;
				}
				set
				{
					isRebootTuesday = value;
				}
		}
		/// <summary>
		/// Wednesday.
		/// </summary>
		public static bool IsRebootWednesday
		{
				get
				{
					return isRebootWednesday;
				}
				set
				{
					isRebootWednesday = value;
				}
		}
		/// <summary>
		/// Thursday.
		/// </summary>
		public static bool IsRebootThursday
		{
				get
				{
					return isRebootThursday;
				}
				set
				{
					isRebootThursday = value;
				}
		}
		/// <summary>
		/// Friday.
		/// </summary>
		public static bool IsRebootFriday
		{
				get
				{
					return isRebootFriday;
				}
				set
				{
					isRebootFriday = value;
				}
		}
		/// <summary>
		/// Saturday.
		/// </summary>
		public static bool IsRebootSaturday
		{
				get
				{
					return isRebootSaturday;
				}
				set
				{
					isRebootSaturday = value;
				}
		}
		/// <summary>
		/// Reboot machine time.
		/// </summary>
		public static DateTime RebootMachineTime
		{
				get
				{
					return dtRebootMachineTime;
				}
				set
				{
					// The full DateTime is stored, date part included, exactly as assigned.
					dtRebootMachineTime = value;
				}
		}
		/// <summary>
		/// Restore favourites interval.
		/// </summary>
		public static int RestoreFavouritesInterval
		{
				get
				{
					return restoreFavouritesInterval;
				}
				set
				{
					restoreFavouritesInterval = value;
				}
		}
		/// <summary>
		/// Channel Number low.
		/// </summary>
		public static int ChannelNumberLow
		{
				get
				{
					return channelNumberLow;
				}
				set
				{
					// Stored even when it exceeds ChannelNumberHigh.
					channelNumberLow = value;
				}
		}
		/// <summary>
		/// Channel Number high.
		/// </summary>
		public static int ChannelNumberHigh
		{
				get
				{
					return channelNumberHigh;
				}
				set
				{
					// Stored even when it is below ChannelNumberLow.
					channelNumberHigh = value;
				}
		}
		/// <summary>
		/// Is restore favourites.
		/// </summary>
		public static bool IsRestoreFavourites
		{
				get
				{
					return isRestoreFavourites;
				}
				set
				{
					isRestoreFavourites = value;
				}
		}
		/// <summary>
		/// Favourites backup path.
		/// </summary>
		public static string FavouriteBackupPath
		{
				get
				{
					return sFavouriteBackupPath;
				}
				set
				{
					sFavouriteBackupPath = value;
				}
		}
		/// <summary>
		/// Favourites filename.
		/// </summary>
		public static string FavouriteFilename
		{
				get
				{
					return sFavouriteFilename;
				}
				set
				{
					sFavouriteFilename = value;
				}
		}
		/// <summary>
		/// Sync database.
		/// </summary>
		public static string SyncDatabase
		{
				get
				{
					return sSyncDatabase;
				}
				set
				{
					// Separate from SyncDatabasePath; the two can hold different values.
					sSyncDatabase = value;
				}
		}
		/// <summary>
		/// Video database.
		/// </summary>
		public static string VideoDatabase
		{
				get
				{
					return sVideoDatabase;
				}
				set
				{
					sVideoDatabase = value;
				}
		}
		/// <summary>
		/// Channel Exclusion.
		/// </summary>
		public static String ChannelExclusion
		{
				get
				{
					return sChannelExclusion;
				}
				set
				{
					sChannelExclusion = value;
				}
		}
		/// <summary>
		/// Operation system information.
		/// </summary>
		public static Global.TypeWindowsVersion PropOperatingSystemInfo
		{
				get
				{
					return operatingSystemInfo;
				}
				set
				{
					// Replaces the shared reference, so every later reader sees the new object.
					operatingSystemInfo = value;
				}
		}
		#endregion

		#region EnumData
		/// <summary>
		/// Collection to data source.
		/// </summary>
		public static Collection<KeyValuePair<string, int>> ToCollection<T>()
		{
				// Builds a fresh collection on each call, one entry per value that Enum.GetValues
				// returns for T.
				Collection<KeyValuePair<string,int>> result = new Collection<KeyValuePair<string,int>>();
				// T must be an enum type or Enum.GetValues throws; each boxed member is unboxed to
				// int, which works only when the enum's underlying type is int, and any other
				// underlying type makes the cast throw InvalidCastException.
				foreach (int enumValue in Enum.GetValues(typeof(T)))
				{
					// Pairs the member name with its number; for enum Colour { Red = 1, Green = 2
					// } the result is ("Red", 1) then ("Green", 2). When two members share a
					// value, Enum.GetName returns one name for that value, so such aliases can
					// give entries with the same name.
					result.Add(new KeyValuePair<string,int>(Enum.GetName(typeof(T), enumValue), enumValue));
				}
				// Entries come out in the order Enum.GetValues produces, which is by the members'
				// unsigned magnitude rather than declaration order.
				return result;
		}

		/// <summary>
		/// Get the enum description.
		/// </summary>
		public static String GetDescription(Enum en)
		{
				// Looks up the member whose name is en.ToString(); en must not be null, since
				// GetType is called on it.
				var memberInfo = en.GetType().GetMember(en.ToString());
				// A value that is not a single named member, such as an undefined number or a
				// combined flags value like "Read, Write", matches no member and falls through to
				// the ToString result.
				if (memberInfo != null && memberInfo.Length > 0)
				{
					// Only attributes declared directly on the member are read; the false argument
					// turns off inherited lookup.
					object[] descriptions = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
					if (descriptions != null && descriptions.Length > 0)
					{
						// When several DescriptionAttribute instances are present, the first one
						// returned is used.
						return ((DescriptionAttribute)descriptions[0]).Description;
					}
				}
				// Without a description the member name is returned, so Status.Active with no
				// attribute yields "Active".
				return en.ToString();
		}

		/// <summary>
		/// Get the enum value from the description.
		/// </summary>
		/// <param name="pDescription">description.</param>
		/// <returns>value.</returns>
		public static int GetEnumValue<T>(string pDescription)
		{
			// 0 is the result when nothing matches, which a caller cannot tell apart from a match
			// on a member whose value is 0.
			int ret = 0;
			// Members are tried in Enum.GetValues order, so the first member whose description
			// matches wins.
			foreach (var enumValue in Enum.GetValues(typeof(T)))
			{
				// Compares with string ==, which is ordinal and case-sensitive; because
				// GetDescription falls back to the name, a member with no description matches its
				// own name, while a member with a description matches only that text.
				if (GetDescription((Enum)enumValue) == pDescription)
				{
					// Enum.GetHashCode is used as the number; for an int-backed enum it equals the
					// member's value, so a match on [Description("On")] On = 3 returns 3.
					ret = (((Enum)enumValue).GetHashCode());
					break;
				}
			}
			// Returns the matched value, or 0 from the initial assignment when no description
			// matched.
			return ret;
		}
		#endregion

	}
}
