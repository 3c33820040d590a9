/*
 * Holds process-wide settings as static properties and supplies helpers that turn enum values into
 * names, descriptions and numbers. Each property reads or writes its own backing field with no
 * checks or locking, so every caller in the process sees the same values. ToCollection lists an
 * enum's names with their numbers. GetDescription gives a value's Description attribute text, or
 * its name if it has none. GetEnumValue searches an enum for a given description through
 * GetDescription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;


namespace Dorsavan.MediaDatabase.Storage
{
    public static class StorageHelper
    {
        #region Variables

        /// <summary>
        /// Starts false; the other fields start null or 0 until some caller assigns them.
        /// </summary>
        private static bool isBatchProcess = false;
        private static string sClientDatabase;
        private static string sClientFolder;
        private static string sDatabase;
        private static string sFolder;
        private static string sConsolidatedScheduleDatabase;
        private static string sTvServiceLogDatabase;
        /// <summary>
        /// Both data source types are plain ints with no range check here.
        /// </summary>
        private static int nDataSourceType;
        private static int nExecutingDataSourceType;
        private static string sLibraryDatabase;
        private static string sMpTvClientDatabase;
        private static string sFolderSync;
        private static string sFanartHandler;
        private static string sFolderDatabase3;
        private static string sMusicDatabaseV13;
        private static string sPictureDatabase;
        private static string sVideoDatabaseV5;
        

        #endregion

        #region Properties

        /// <summary>
        /// Every property below passes straight through to its field, so setting one changes it for
        /// all later readers in the process.
        /// </summary>
        public static bool IsBatchProcess
        {
            get { return isBatchProcess; }
            set { isBatchProcess = value; }
        }
        public static string ClientDatabase
        {
            get { return sClientDatabase; }
            set { sClientDatabase = value; }
        }
        public static string ClientFolder
        {
            get { return sClientFolder; }
            set { sClientFolder = value; }
        }
        public static string Database
        {
            get { return sDatabase; }
            set { sDatabase = value; }
        }
        public static string Folder
        {
            get { return sFolder; }
            set { sFolder = value; }
        }
        public static string ConsolidatedScheduleDatabase
        {
            get { return sConsolidatedScheduleDatabase; }
            set { sConsolidatedScheduleDatabase = value; }
        }
        public static string TvServiceLogDatabase
        {
            get { return sTvServiceLogDatabase; }
            set { sTvServiceLogDatabase = value; }
        }
        public static int DataSourceType
        {
            get { return nDataSourceType; }
            set { nDataSourceType = value; }
        }
        public static int ExecutingDataSourceType
        {
            get { return nExecutingDataSourceType; }
            set { nExecutingDataSourceType = value; }
        }
        public static string LibraryDatabase
        {
            get { return sLibraryDatabase; }
            set { sLibraryDatabase = value; }
        }
        public static string MpTvClientDatabase
        {
            get { return sMpTvClientDatabase; }
            set { sMpTvClientDatabase = value; }
        }
        public static string FolderSync
        {
            get { return sFolderSync; }
            set { sFolderSync = value; }
        }
        public static string FanartHandler
        {
            get { return sFanartHandler; }
            set { sFanartHandler = value; }
        }
        public static string FolderDatabase3
        {
            get { return sFolderDatabase3; }
            set { sFolderDatabase3 = value; }
        }
        public static string MusicDatabaseV13
        {
            get { return sMusicDatabaseV13; }
            set { sMusicDatabaseV13 = value; }
        }
        public static string PictureDatabase
        {
            get { return sPictureDatabase; }
            set { sPictureDatabase = value; }
        }
        public static string VideoDatabaseV5
        {
            get { return sVideoDatabaseV5; }
            set { sVideoDatabaseV5 = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Generates a Collection of name-value pairs that represent all enumeration values
        /// for the T type.
        /// </summary>
        /// <typeparam name="T">The Enum type.</typeparam>
        /// <returns>A Collection of name-value pairs representing the enumeration values for T.</returns>
        public static Collection<KeyValuePair<String, int>> ToCollection<T>()
        {
            Collection<KeyValuePair<String, int>> oReturn = new Collection<KeyValuePair<String, int>>();

            // Unboxing each value to int needs T to be an enum whose underlying type is int. A
            // non-enum T makes Enum.GetValues throw, and another underlying type fails the cast.
            foreach (int oItem in Enum.GetValues(typeof(T)))
            {
                // For comboYN the pairs come out as ("isNo", 0) then ("isYes", 1), because
                // GetValues orders values by magnitude.
                String sName = Enum.GetName(typeof(T), oItem);

                oReturn.Add(new KeyValuePair<String, int>(sName, oItem));
            }

            return oReturn;
        }
        //Описание вытащить
        public static string GetDescription(Enum en)
        {
            Type type = en.GetType();

            // A value with no declared name, such as (comboYN)5, has ToString "5"; GetMember then
            // finds no member and the method returns "5".
            MemberInfo[] memInfo = type.GetMember(en.ToString());

            if (memInfo != null && memInfo.Length > 0)
            {
                // Only the first DescriptionAttribute on the member is used, and inherited ones
                // are ignored.
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                    return ((DescriptionAttribute)attrs[0]).Description;
            }

            // Neither enum in this class has Description attributes, so
            // GetDescription(comboYN.isYes) returns "isYes".
            return en.ToString();
        }
        //Значение по описанию найти
        public static int GetEnumValue<T>(string pDescription)
        {
            // Zero is returned when no description matches, so a miss looks the same as a real
            // value of 0 such as comboYN.isNo.
            int nResult = 0;
 
            foreach (Enum oItem in Enum.GetValues(typeof(T)))
            {
                // The match is an exact, case-sensitive string comparison, and the first match in
                // GetValues order wins.
                if (GetDescription(oItem) == pDescription)
                {
                    // For an int-backed enum GetHashCode returns the underlying number, so
                    // GetEnumValue<eRecordingType>("isFilm") yields 2.
                    nResult = oItem.GetHashCode();
                    break;
                }
            }

            return nResult;

        }


        #endregion

        #region Enums

        /// <summary>
        /// The recordingType ids of the recording library (MpTvLibrary).
        /// </summary>
        public enum eRecordingType
        {
            /// <summary>
            /// Because these members carry no Description, GetEnumValue matches them by their
            /// names, such as "isTV".
            /// </summary>
            isTV = 1,
            isFilm = 2
        }

        /// <summary>
        /// The values of a yes/no flag stored as a number, such as libraryRecording.isSynchronized.
        /// </summary>
        public enum comboYN
        {
            /// <summary>
            /// The yes/no numbers map to 1 and 0, so GetEnumValue&lt;comboYN&gt; returns 0 both for
            /// "isNo" and for any unknown text.
            /// </summary>
            isYes = 1,
            isNo = 0
        }

        #endregion
    }
}
