/*
 * Holds application-wide state in static properties that any caller can read or replace. That
 * state covers update and login counters, change and busy flags, paging values, command slots for
 * window actions, a connection string and title texts. Values persist until a caller sets them
 * again, and the last write wins. The methods map enum members to names, descriptions and integer
 * values by reflection. GetEnumValue combines EnumHelper.GetValues and GetDescription to find a
 * member by its description.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.Storage
{
    public static class StorageHelper
    {
        #region Fields

        private static Boolean isUpdateAvailable = false;
        private static String applicationName = null;
        private static int loginCount = 0;
        private static int loginCountThreshold = 0;
        /// <summary>
        /// One builder is shared by every caller; the setter swaps the instance, so a reference
        /// taken earlier keeps pointing to the old builder.
        /// </summary>
        private static StringBuilder sMessage = new StringBuilder();
        private static Boolean isChanged = false;
        private static Boolean isNew = false;
        private static Boolean isProcessRunning = false;

        /// <summary>
        /// Selection, page size and row total start at -1, the value they hold until a caller
        /// assigns them.
        /// </summary>
        private static int nSelectedIndex = -1;
        private static int nPageSize = -1;
        private static int nPageSizeDefault = -1;
        private static int nRowTotal = -1;

        /// <summary>
        /// Command slots stay null until a caller assigns them.
        /// </summary>
        private static RelayCommandClass relayCommandWPFClose;
        private static RelayCommandClass relayCommandWPFNew;
        private static RelayCommandClass relayCommandWPFSave;
        private static RelayCommandClass relayCommandWPFDelete;
        private static RelayCommandClass relayCommandWPFUndo;
        private static RelayCommandClass relayCommandWPFPrint;
        private static RelayCommandClass relayCommandWPFReport;
        private static RelayCommandClass relayCommandWPFSearch;

        private static String sConnectionString = null;
        private static String sOptionText = null;
        private static String sOptionTextShort = null;
        private static String sTitle = null;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Every property below passes straight through to its field, with no validation and no
        /// change notification.
        /// </summary>
        public static Boolean IsUpdateAvailable
        {
            get { return isUpdateAvailable; }
            set { isUpdateAvailable = value; }
        }

        public static String ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }

        public static int LoginCount
        {
            get { return loginCount; }
            set { loginCount = value; }
        }

        public static int LoginCountThreshold
        {
            get { return loginCountThreshold; }
            set { loginCountThreshold = value; }
        }



        public static StringBuilder PropMessage
        {
            get { return sMessage; }
            set { sMessage = value; }
        }

        public static Boolean IsChanged
        {
            get { return isChanged; }
            set { isChanged = value; }
        }

        public static Boolean IsNew
        {
            get { return isNew; }
            set { isNew = value; }
        }

        public static Boolean IsProcessRunning
        {
            get { return isProcessRunning; }
            set { isProcessRunning = value; }
        }

        public static int SelectedIndex
        {
            get { return nSelectedIndex; }
            set { nSelectedIndex = value; }
        }

        public static int PageSize
        {
            get { return nPageSize; }
            set { nPageSize = value; }
        }

        public static int PageSizeDefault
        {
            get { return nPageSizeDefault; }
            set { nPageSizeDefault = value; }
        }

        public static int RowTotal
        {
            get { return nRowTotal; }
            set { nRowTotal = value; }
        }

        public static RelayCommandClass PropCommandWPFClose
        {
            get { return relayCommandWPFClose; }
            set { relayCommandWPFClose = value; }
        }

        public static RelayCommandClass PropCommandWPFNew
        {
            get { return relayCommandWPFNew; }
            set { relayCommandWPFNew = value; }
        }

        public static RelayCommandClass PropCommandWPFSave
        {
            get { return relayCommandWPFSave; }
            set { relayCommandWPFSave = value; }
        }

        public static RelayCommandClass PropCommandWPFDelete
        {
            get { return relayCommandWPFDelete; }
            set { relayCommandWPFDelete = value; }
        }

        public static RelayCommandClass PropCommandWPFUndo
        {
            get { return relayCommandWPFUndo; }
            set { relayCommandWPFUndo = value; }
        }

        public static RelayCommandClass PropCommandWPFPrint
        {
            get { return relayCommandWPFPrint; }
            set { relayCommandWPFPrint = value; }
        }

        public static RelayCommandClass PropCommandWPFReport
        {
            get { return relayCommandWPFReport; }
            set { relayCommandWPFReport = value; }
        }

        public static RelayCommandClass PropCommandWPFSearch
        {
            get { return relayCommandWPFSearch; }
            set { relayCommandWPFSearch = value; }
        }

        public static String PropConnectionString
        {
            get { return sConnectionString; }
            set { sConnectionString = value; }
        }

        public static String OptionText
        {
            get { return sOptionText; }
            set { sOptionText = value; }
        }

        public static String OptionTextShort
        {
            get { return sOptionTextShort; }
            set { sOptionTextShort = value; }
        }

        public static String TitleText
        {
            get { return sTitle; }
            set { sTitle = value; }
        }

        #endregion Properties

        /// <summary>
        /// Returns member names in the order reflection lists the public static literal fields.
        /// Non-enum T throws ArgumentException.
        /// </summary>
        public static string[] GetEnumStrings<T>()
        {
            var type = typeof(T);
            if (!type.IsEnum) { throw new ArgumentException(String.Format("Type '{0}' is not an enum", type.Name)); }

            var fields = from field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                         where field.IsLiteral
                         select field.Name;

            return fields.ToArray();
        }

        /// <summary>
        /// Casting each value to int fails for enums whose underlying type is not int.
        /// Members sharing one value appear once per member, and GetName may give the same name for
        /// each of them.
        /// </summary>
        public static Collection<System.Collections.Generic.KeyValuePair<string, int>> ToCollection<T>()
        {
            Collection<System.Collections.Generic.KeyValuePair<string, int>> collection =
                new Collection<System.Collections.Generic.KeyValuePair<string, int>>();
            foreach (int i in System.Enum.GetValues(typeof(T)))
            {
                collection.Add(new System.Collections.Generic.KeyValuePair<string, int>(System.Enum.GetName(typeof(T), i), i));
            }
            return collection;
        }

        /// <summary>
        /// Finds the member whose name equals en.ToString() and returns the text of its first
        /// DescriptionAttribute, or else that ToString text. A value with no single member name,
        /// such as a combined flags value or an undefined 7, matches no member, so the fallback
        /// text (for example "7") comes back.
        /// </summary>
        public static string GetDescription(Enum en)
        {
            var type = en.GetType();

            var memInfo = type.GetMember(en.ToString());

            if (memInfo != null && memInfo.Length > 0)
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                    return ((System.ComponentModel.DescriptionAttribute)attrs[0]).Description;
            }
            return en.ToString();

        }

        /// <summary>
        /// Returns the value of the first member whose description equals pDescription under
        /// ordinal, case-sensitive comparison. It returns 0 when none matches, the same result as a
        /// member valued 0. Example: for Maroon = 3 marked [Description("Dark red")], "Dark red"
        /// gives 3 while "Maroon" gives 0. The name fails because GetDescription returns the
        /// attribute text rather than the name.
        /// </summary>
        public static int GetEnumValue<T>(String pDescription)
        {
            int nEnumValue = 0;
            // EnumHelper.GetValues throws ArgumentException when T is not an enum; each boxed
            // member is typed as Enum so GetDescription can take it.
            foreach (Enum _Enum in EnumHelper.GetValues(typeof(T)))
            {
                if (GetDescription(_Enum) == pDescription)
                {
                    // For an int-backed enum the hash code equals the member's value; other
                    // underlying types need not give the value.
                    nEnumValue = _Enum.GetHashCode();
                    break;
                }

            }
            return nEnumValue;
        }

        /// <summary>
        /// Follows the same reflection steps as EnumHelper.GetValues&lt;T&gt;: a non-enum T throws,
        /// literal fields give the members, and each boxed value is unboxed to T.
        /// </summary>
        public static T[] GetValues<T>()
        {
            var type = typeof(T);
            if (!type.IsEnum) { throw new ArgumentException(String.Format("Type '{0}' is not an enum", type.Name)); }

            List<T> list = new List<T>();

            var fields = from field in type.GetFields()
                         where field.IsLiteral
                         select field;

            foreach (var field in fields)
            {
                var value = field.GetValue(type);
                list.Add((T)value);
            }

            return list.ToArray();
        }
    }
}
