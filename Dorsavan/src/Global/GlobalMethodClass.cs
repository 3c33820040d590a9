/*
 * Bundles general helpers: case-insensitive list lookups, connection strings built from arguments
 * or a profile XML file, DataSet row access by 1-based position, recursive directory walks,
 * Windows service and registry calls, SQL error texts, string formatting and streaming XML
 * rewrites. The XML helpers see a file as three levels (root, category or row, item or column).
 * Most of them copy it node by node through XmlTextReader into a temporary file that then replaces
 * the original. Names and values pass through StringEncode, so they are XML-name encoded on disk
 * and decoded on read. The identity, registry and service fields hold only the last call's values.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Management;
using System.Reflection;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml;
using System.Diagnostics;

namespace Dorsavan.Global
{
    public class GlobalMethodClass
    {
        /// <summary>
        /// Holds the service list that DelayTillLoaded takes once at its start, and each call
        /// replaces it. The polling loop refreshes these same ServiceController objects rather than
        /// fetching a new list, so services added while waiting are not watched.
        /// </summary>
        private ServiceController[] services;
        /// <summary>
        /// Set by SetEnableLinkedConnections to the policy key it opened with write access. The
        /// same object is returned to the caller: already closed when a value was written, still
        /// open otherwise.
        /// </summary>
        private RegistryKey keyEnableLinkedConnections;
        private WindowsIdentity MyIdentity;
        private WindowsPrincipal MyPrincipal;
        /// <summary>
        /// Holds the last registry key opened by GetWindowsServicePath or GetWindowsVersion; each
        /// call overwrites it and neither closes it.
        /// </summary>
        private RegistryKey key;
        private const string SetPageIncludeScriptKey = "SetPageIncludeScript";
        private const string SetPageStartupScript = "\r\n<script language=\"javascript\">\r\n\r\n\twindow.alert( \"{0}\" );\r\n\r\n</script>\r\n\t";
        private const string SetPageIncludeScriptKeyClose = "SetPageIncludeScript";
        private const string SetPageStartupScriptClose = "\r\n<script language=\"javascript\">\r\n\r\n\tself.close();\r\n\r\n</script>\r\n\t";
        /// <summary>
        /// Source of the marker strings compared against in this class: the no-change and no-value
        /// markers, the encode and decode selectors for StringEncode, and the database brand names.
        /// </summary>
        private ConstantClass Constant = new ConstantClass();

        /// <summary>
        /// Returns the 0-based position of the first element whose ToString text equals spValue
        /// once both are upper-cased, or -1 when the list is empty or nothing matches. For
        /// ["Name","Code"] and "code" the loop compares "NAME", then "CODE", and returns 1. A null
        /// spValue or a null element throws NullReferenceException once the list is non-empty.
        /// </summary>
        public int ArrayListIndex(ArrayList spaArrayList, String spValue)
        {
            int intIndex = 0;

            // The empty-list check runs before spValue is used, so an empty list returns -1 even
            // for a null spValue.
            if (spaArrayList.Count <= 0) return -1;

            IEnumerator myEnumerator = spaArrayList.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                if (spValue.ToUpper() == myEnumerator.Current.ToString().ToUpper()) return intIndex;
                intIndex++;
            }
            return -1;
        }

        /// <summary>
        /// Appends one empty string to saArray for each element of saCompare, giving a parallel
        /// list of blanks behind any existing entries. Calling it on a filled list does not reset
        /// it; it only adds more blanks. The result is true whenever it returns.
        /// </summary>
        public bool ArrayListInitialise(ArrayList saArray, ArrayList saCompare)
        {
            for (int i = 0; i < saCompare.Count; i = i + 1)
            {
                saArray.Add("");
            }
            return true;
        }

        /// <summary>
        /// Same as ArrayListInitialise with an explicit count. A count of zero or less adds
        /// nothing, and the result is true.
        /// </summary>
        public bool ArrayListInitialiseCount(ArrayList saArray, int npCount)
        {
            for (int i = 0; i < npCount; i = i + 1)
            {
                saArray.Add("");
            }
            return true;
        }

        /// <summary>
        /// Compares where two values sit in an ordered list and returns a code. -1 means the list
        /// is empty or spValue1 is empty or absent. 0 means spValue2 is empty, and 1 means spValue2
        /// is absent. 2 means spValue1 comes after spValue2, and 3 means it comes before or at the
        /// same position. With [A,B,C], ("C","A") gives positions 2 and 0 and returns 2, while
        /// ("A","C") returns 3. All lookups ignore case.
        /// </summary>
        public int ArrayListQueryPrecedence(ArrayList spaArrayList, String spValue1, String spValue2)
        {
            int npPrecedence1 = -1;
            int npPrecedence2 = -1;
            String spPropValue1 = spValue1;
            String spPropValue2 = spValue2;

            if (spaArrayList.Count <= 0) return -1;
            if (String.IsNullOrEmpty(spPropValue1)) return -1;
            // spValue1 is checked before spValue2, so a missing first value yields -1 even when
            // the second is missing too.
            if (!ArrayListSearch(spaArrayList, spPropValue1)) return -1;

            if (String.IsNullOrEmpty(spPropValue2)) return 0;
            if (!ArrayListSearch(spaArrayList, spPropValue2)) return 1;

            // The positions are those of the first case-insensitive match, so with duplicated
            // entries the earliest occurrence decides the order.
            npPrecedence1 = ArrayListIndex(spaArrayList, spPropValue1);
            npPrecedence2 = ArrayListIndex(spaArrayList, spPropValue2);

            if (npPrecedence1 > npPrecedence2) return 2;
            return 3;
        }

        /// <summary>
        /// Removes the first element equal to spValue and reports whether that worked. IndexOf uses
        /// Equals, which for strings is case-sensitive, unlike the other ArrayList helpers here.
        /// When nothing matches, IndexOf gives -1, RemoveAt(-1) throws ArgumentOutOfRangeException,
        /// and the catch turns that into false.
        /// </summary>
        public bool ArrayListRemovePrecedence(ArrayList spaArrayList, String spValue)
        {
            bool bpSuccessful = true;
            int npIndex = -1;
            String spPropValue = spValue;

            npIndex = spaArrayList.IndexOf(spPropValue);
            try
            {
                spaArrayList.RemoveAt(npIndex);
            }
            catch
            {
                bpSuccessful = false;
            }

            return bpSuccessful;
        }

        /// <summary>
        /// True when any element's ToString text equals spValue ignoring case; false for a null or
        /// empty spValue or an empty list. Elements are compared through ToString, so a boxed
        /// integer 5 matches the text "5".
        /// </summary>
        public bool ArrayListSearch(ArrayList spaArrayList, String spValue)
        {
            if (String.IsNullOrEmpty(spValue)) return false;
            if (spaArrayList.Count <= 0) return false;

            IEnumerator myEnumerator = spaArrayList.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                if (spValue.ToUpper() == myEnumerator.Current.ToString().ToUpper()) return true;
            }

            return false;
        }

        /// <summary>
        /// The array form of ArrayListSearch. An empty array simply ends the loop with false, a
        /// null array throws, and a null element throws when it is reached before a match.
        /// FileDirectoryCopy uses it to test subdirectory names against its exclude list.
        /// </summary>
        public bool ArraySearch(String[] spaArray, String spValue)
        {
            if (String.IsNullOrEmpty(spValue)) return false;

            IEnumerator myEnumerator = spaArray.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                if (spValue.ToUpper() == myEnumerator.Current.ToString().ToUpper()) return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the list as alternating name and value entries. Returns the entry after the first
        /// one equal to spColumn (case-sensitive), or "" when none matches. For
        /// ["Id","5","Name","Bob"] and "Name" it returns "Bob". Every entry is compared, values
        /// included, so a value equal to spColumn returns the name that follows it. When the match
        /// is the final entry, reading Current after the failed MoveNext throws
        /// InvalidOperationException.
        /// </summary>
        public String CacheColumnQueryValue(ArrayList spaArrayList, String spColumn)
        {
            String spPropValue = "";
            
            IEnumerator myEnumerator = spaArrayList.GetEnumerator();

            while (myEnumerator.MoveNext())
            {
                if (spColumn == myEnumerator.Current.ToString())
                {
                    myEnumerator.MoveNext();
                    spPropValue = myEnumerator.Current.ToString();
                    break;
                }
            }

            return spPropValue;
        }

        /// <summary>
        /// Builds a SQL login connection string by concatenating the arguments as given, with no
        /// quoting or checks. spTimeout goes in as text, so "30" becomes connect timeout=30.
        /// </summary>
        public String ConnectionStringBuild(String spServer, String spDatabase, String spUser, String spPassword, String spTimeout)
        {
            string spConnectionString = "data source=" + spServer + ";"
            + "initial catalog=" + spDatabase + ";"
            + "persist security info = True;"
            + ";connect timeout=" + spTimeout + ";"
            + "user id=" + spUser + ";password=" + spPassword + ";";

            return spConnectionString;
        }

        /// <summary>
        /// Builds a SQL Server connection string, taking each null or empty argument from the
        /// "Login" category of the profile XML file instead. Every value read from the file, server
        /// and database included, goes through PasswordDecrypt, so the file must hold them
        /// Base64-encoded. With bpIsTrustedConnection only server and database appear, with
        /// Integrated Security=SSPI. Otherwise user, password, timeout and Persist Security Info
        /// are added. The file is opened once for each missing argument.
        /// </summary>
        public String ConnectionStringBuild(String spConfigurationFile, String spServer, String spDatabase, String spUser, String spPassword, String spTimeout, bool bpIsTrustedConnection)
        {
            String spPropDatabase = "";
            String spPropPassword = "";
            String spPropServer = "";
            String spPropTimeout = "";
            String spPropUser = "";
            String spConnectionString = "";

            if (!String.IsNullOrEmpty(spServer))
            {
                spPropServer = spServer;
            }
            else
            {
                // XmlRetrieveProfileItemValue returns "" for an absent item, which Base64-decodes
                // to "". Text that is not valid Base64 makes PasswordDecrypt return null, and null
                // concatenates as nothing. Either way the setting ends up blank in the result.
                spPropServer = PasswordDecrypt(XmlRetrieveProfileItemValue(spConfigurationFile, "Login", "server"));
            }

            if (!String.IsNullOrEmpty(spDatabase))
            {
                spPropDatabase = spDatabase;
            }
            else
            {
                spPropDatabase = PasswordDecrypt(XmlRetrieveProfileItemValue(spConfigurationFile, "Login", "database"));
            }

            if (!String.IsNullOrEmpty(spUser))
            {
                spPropUser = spUser;
            }
            else
            {
                spPropUser = PasswordDecrypt(XmlRetrieveProfileItemValue(spConfigurationFile, "Login", "username"));
            }

            if (!String.IsNullOrEmpty(spPassword))
            {
                spPropPassword = spPassword;
            }
            else
            {
                spPropPassword = PasswordDecrypt(XmlRetrieveProfileItemValue(spConfigurationFile, "Login", "password"));
            }

            if (!String.IsNullOrEmpty(spTimeout))
            {
                spPropTimeout = spTimeout;
            }
            else
            {
                spPropTimeout = PasswordDecrypt(XmlRetrieveProfileItemValue(spConfigurationFile, "Login", "timeout"));
            }

            // The trusted form leaves out user, password and timeout, even though any of them
            // passed empty have already been read from the file above.
            if (bpIsTrustedConnection)
            {
                spConnectionString = "Server=" + spPropServer + ";Initial Catalog=" + spPropDatabase + ";" + "Integrated Security=SSPI;";
            }
            else
            {
                spConnectionString = "Server=" + spPropServer + ";Initial Catalog=" + spPropDatabase + ";"
                + "Uid=" + spPropUser + ";Pwd=" + spPropPassword + ";"
                + "Connect timeout=" + spPropTimeout + ";" + "Persist Security Info=True;";
            }

            return spConnectionString;
        }

        /// <summary>
        /// Changes a service's start mode through WMI. It binds to the Win32_Service instance of
        /// that name in root\cimv2 on hostname, fills the StartMode input parameter of
        /// ChangeStartMode and invokes it; ServiceSuperfetchDisable passes "Disabled" or
        /// "Automatic". Only ManagementException is caught and dropped, so such a failure ends the
        /// call silently, while exceptions of other types reach the caller. The object returned by
        /// InvokeMethod is not read.
        /// </summary>
        public void ChangeServiceStartMode(string hostname, string serviceName, string startMode)
        {
            try
            {
                //Format: \\MachineName\root\cimv2:Win32_Service.Name='ServiceName
                ManagementObject managementObject = new ManagementObject("\\\\" + hostname + "\\root\\cimv2", "Win32_Service.Name='" + serviceName + "'", null);
                //getting a handle to it's parameters and then setting the startmode to passed in value

                ManagementBaseObject inParams = managementObject.GetMethodParameters("ChangeStartMode");
                inParams["StartMode"] = startMode;

                //Invoking the change function of the handle. Thus setting our startmode in the object.
                managementObject.InvokeMethod("ChangeStartMode", inParams, null);
            }
            catch (ManagementException)
            {
            }
        }

        /// <summary>
        /// Builds a connection string whose layout depends on the database brand. Empty arguments
        /// come from the "Logon" category of the profile file, with capitalised item names unlike
        /// the seven-argument overload, and only Password is Base64-decoded. Brand "OLEDB" gives
        /// lowercase server, database, uid and pwd keys. "SQL" gives the Initial Catalog form,
        /// trusted or not. Any other brand, an empty one included, gives Server, Database, Uid and
        /// Pwd without Persist Security Info and ignores bpIsTrustedConnection.
        /// </summary>
        public String ConnectionStringBuild(String spConfigurationFile, String spDatabaseBrand, String spServer, String spDatabase, String spUser, String spPassword, String spTimeout, bool bpIsTrustedConnection)
        {
            String spPropDatabase = "";
            String spPropDatabaseBrand = "";
            String spPropPassword = "";
            String spPropServer = "";
            String spPropTimeout = "";
            String spPropUser = "";
            String spConnectionString = "";

            if (!String.IsNullOrEmpty(spDatabase))
            {
                spPropDatabase = spDatabase;
            }
            else
            {
                spPropDatabase = XmlRetrieveProfileItemValue(spConfigurationFile, "Logon", "Database");
            }

            // The test is written the other way round from its neighbours but has the same effect:
            // a non-empty argument wins, otherwise the file's DatabaseBrand item is used.
            if (String.IsNullOrEmpty(spDatabaseBrand))
            {
                spPropDatabaseBrand = XmlRetrieveProfileItemValue(spConfigurationFile, "Logon", "DatabaseBrand");
            }
            else
            {
                spPropDatabaseBrand = spDatabaseBrand;
            }

            if (!String.IsNullOrEmpty(spPassword))
            {
                spPropPassword = spPassword;
            }
            else
            {
                // Only the password is decoded, so the other Logon items must be stored as plain
                // text in the file.
                spPropPassword = PasswordDecrypt(XmlRetrieveProfileItemValue(spConfigurationFile, "Logon", "Password"));
            }

            if (!String.IsNullOrEmpty(spServer))
            {
                spPropServer = spServer;
            }
            else
            {
                spPropServer = XmlRetrieveProfileItemValue(spConfigurationFile, "Logon", "DatabaseServerName");
            }

            if (!String.IsNullOrEmpty(spTimeout))
            {
                spPropTimeout = spTimeout;
            }
            else
            {
                spPropTimeout = XmlRetrieveProfileItemValue(spConfigurationFile, "Logon", "Timeout");
            }

            if (!String.IsNullOrEmpty(spUser))
            {
                spPropUser = spUser;
            }
            else
            {
                spPropUser = XmlRetrieveProfileItemValue(spConfigurationFile, "Logon", "Username");
            }

            // Brand comparisons are exact and case-sensitive, so "sql" or "OleDb" in the file
            // falls through to the last, generic layout.
            if (spPropDatabaseBrand == Constant.PropDatabaseBrandOLEDB)
            {
                spConnectionString = "server=" + spPropServer
                    + ";database=" + spPropDatabase + ";"
                    + "uid=" + spPropUser + ";"
                    + "pwd=" + spPropPassword + ";"
                    + "connect timeout=" + spPropTimeout + ";";
            }
            else
            {
                if (spPropDatabaseBrand == Constant.PropDatabaseBrandSQL)
                {
                    if (bpIsTrustedConnection)
                    {
                        spConnectionString = "Server=" + spPropServer + ";Initial Catalog=" + spPropDatabase + ";"
                            + "Integrated Security=SSPI;";
                    }
                    else
                    {
                        spConnectionString = "Server=" + spPropServer + ";Initial Catalog=" + spPropDatabase + ";"
                        + "Uid=" + spPropUser + ";Pwd=" + spPropPassword + ";"
                        + "Connect timeout=" + spPropTimeout + ";" + "Persist Security Info=True;";
                    }
                }
                else
                {
                    spConnectionString = "Server=" + spPropServer + ";Database=" + spPropDatabase + ";"
                        + "Uid=" + spPropUser + ";Pwd=" + spPropPassword + ";"
                        + "Connect timeout=" + spPropTimeout + ";";
                }
            }

            return spConnectionString;
        }

        /// <summary>
        /// Copies the rows a DataView currently exposes into a new DataTable with the same columns,
        /// so the view's sort order and row filter decide which rows appear and in what order. The
        /// schema comes from Table.Clone, which copies columns and constraints but no rows. A null
        /// view throws ArgumentNullException before its table is read.
        /// </summary>
        public DataTable ConvertViewToTable(DataView pDataView)
        {
            DataTable dataTable = new DataTable();

            if (pDataView == null)
            {
                throw new ArgumentNullException(
                   "DataView", "Invalid DataView object specified");
            }

            // clone the structure w/o data
            dataTable = pDataView.Table.Clone();

            // load the columns into a array
            int colNum = 0;
            // Column names are collected once from the cloned schema so each row below is copied
            // column by column by name.
            string[] columns = new string[dataTable.Columns.Count];
            foreach (DataColumn column in dataTable.Columns)
            {
                columns[colNum++] = column.ColumnName;
            }

            IEnumerator viewEnumerator = pDataView.GetEnumerator();
            while (viewEnumerator.MoveNext())
            {
                DataRowView drView = (DataRowView)viewEnumerator.Current;
                DataRow dataRow = dataTable.NewRow();
                // An exception while copying a column is swallowed. That column and the remaining
                // ones of the row stay at their defaults, and the partly filled row is still added
                // below.
                try
                {
                    // copy data from DataView to destination
                    foreach (string columnName in columns)
                    {
                        dataRow[columnName] = drView[columnName];
                    }
                }
                catch (Exception)
                {
                }

                // add the row to the destination...
                dataTable.Rows.Add(dataRow);
            }

            // return datatable created from dataview...
            return dataTable;
        }

        /// <summary>
        /// Copies the file to pToFile, overwriting any existing target, but only when IsFileLocked
        /// reports that the source can be opened exclusively. Returns true when the copy ran, and
        /// false when IsFileLocked reports the file as unavailable or when the check or the copy
        /// throws, for example for a missing target directory or denied access.
        /// </summary>
        public bool CopyFile(FileInfo pFileInfo, String pToFile)
        {
            bool bpCopied = true;

            try
            {
                // IsFileLocked also counts a missing file as locked: nothing is copied then.
                bpCopied = !IsFileLocked(pFileInfo);
                if (bpCopied)
                {
                    pFileInfo.CopyTo(pToFile, true);
                }
            }
            catch (Exception)
            {
                bpCopied = false;
            }

            return bpCopied;
        }

        /// <summary>
        /// Reads one attribute of one result column from the reader's schema table, where each
        /// schema row describes a column and each schema column is an attribute such as ColumnSize.
        /// The loop walks to schema row npColumnNumber (0-based) and returns the value under
        /// spAttribute; a non-empty spPropertyName then reads that property from the value through
        /// reflection. When no row or attribute matches, the result is a new plain Object, not
        /// null.
        /// </summary>
        public Object DataReaderColumnGetAttribute(SqlDataReader pDataReader, String spAttribute, String spPropertyName, int npColumnNumber)
        {
            int npColumn = 0;

            Object objColumnAttribute = new Object();
            Object objColumnValue = new Object();

            DataTable dtbSchema = pDataReader.GetSchemaTable();

            foreach (DataRow myRow in dtbSchema.Rows)
            {
                if (npColumn == npColumnNumber)
                {
                    foreach (DataColumn myColumn in dtbSchema.Columns)
                    {
                        if (myColumn.ColumnName == spAttribute)
                        {
                            // The value comes back boxed in its schema type, for example an Int32
                            // for ColumnSize. A property named in spPropertyName that this type
                            // lacks makes InvokeMember throw MissingMethodException.
                            objColumnValue = myRow[myColumn];

                            if (String.IsNullOrEmpty(spPropertyName)) return objColumnValue;
                            //Used to allocate the returned value with the correct type.
                            //ColumnSize and BaseColumnName are the example attributes 
                            objColumnAttribute = objColumnValue.GetType().InvokeMember(spPropertyName, BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.NonPublic, null, objColumnValue, null);
                            return objColumnAttribute; // return the value immediatly as soon as the pair is found
                        }
                    }
                }
                npColumn++;
            }

            return objColumnAttribute;
        }

        /// <summary>
        /// Same lookup as the numeric overload, but the schema row is chosen by column name,
        /// compared case-sensitively. spPropColumnName is refreshed only when the loop reaches a
        /// row's ColumnName attribute, so the match depends on ColumnName being visited before
        /// spAttribute within a row. Attributes visited earlier in the row are compared against the
        /// previous row's name.
        /// </summary>
        public Object DataReaderColumnGetAttribute(SqlDataReader pDataReader, String spAttribute, String spPropertyName, String spColumnName)
        {
            String spPropColumnName = "";

            Object objColumnAttribute = new Object();
            Object objColumnValue = new Object();

            DataTable dtbSchema = pDataReader.GetSchemaTable();

            foreach (DataRow myRow in dtbSchema.Rows)
            {
                foreach (DataColumn myColumn in dtbSchema.Columns)
                {
                    if (myColumn.ColumnName == "ColumnName")
                    {
                        spPropColumnName = myRow[myColumn].ToString();
                    }

                    if (spPropColumnName == spColumnName)
                    {
                        if (myColumn.ColumnName == spAttribute)
                        {
                            objColumnValue = myRow[myColumn];

                            if (String.IsNullOrEmpty(spPropertyName)) return objColumnValue;
                            //Used to allocate the returned value with the correct type.
                            //ColumnSize and BaseColumnName are the example attributes 
                            objColumnAttribute = objColumnValue.GetType().InvokeMember(spPropertyName, BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.NonPublic, null, objColumnValue, null);
                            return objColumnAttribute; // return the value immediatly as soon as the pair is found
                        }
                    }
                }
            }

            return objColumnAttribute;
        }

        /// <summary>
        /// Reads the current row's value at npColumn with the typed getter that matches its runtime
        /// type, chosen by the type's full name. Booleans come back as the text "True" or "False".
        /// Binary values go into a fixed eight-byte buffer, so at most their first eight bytes
        /// return and shorter values leave zero bytes at the end. Types without a case return a
        /// plain new Object. The reader must already be on a row, and pDataTable's column npColumn
        /// must describe the same column.
        /// </summary>
        public Object DataReaderGetValueByType(SqlDataReader pDataReader, DataTable pDataTable, int npColumn)
        {
            String spPropTypeColumn = "";
            String spPropTypeRecord = "";

            Object objColumnValue = new Object();

            // The declared type from pDataTable matters only for DBNull, because a null value's
            // runtime type says nothing about its column.
            spPropTypeColumn = pDataTable.Columns[npColumn].DataType.FullName;

            spPropTypeRecord = pDataReader[npColumn].GetType().ToString();
            switch (spPropTypeRecord)
            {
                case "System.Boolean":
                    objColumnValue = pDataReader.GetBoolean(npColumn).ToString();
                    break;
                case "System.Byte[]":
                    long lngBuffer = 8;
                    byte[] bytes = new byte[lngBuffer];
                    pDataReader.GetBytes(npColumn, 0, bytes, 0, (int)lngBuffer);
                    objColumnValue = bytes;
                    break;
                case "System.DateTime":
                    objColumnValue = pDataReader.GetDateTime(npColumn);
                    break;
                case "System.Decimal":
                    objColumnValue = pDataReader.GetDecimal(npColumn);
                    break;
                case "System.DBNull":
                    // DBNull becomes the type's minimum value as a null marker for Int16, Int32,
                    // DateTime and Decimal columns; a null Int32 returns -2147483648. Any other
                    // column type gets DBNull.Value.ToString(), which is the empty string.
                    if (spPropTypeColumn == "System.Int16")
                    {
                        objColumnValue = Int16.MinValue;
                    }
                    else if (spPropTypeColumn == "System.Int32")
                    {
                        objColumnValue = Int32.MinValue;
                    }
                    else if (spPropTypeColumn == "System.DateTime")
                    {
                        objColumnValue = DateTime.MinValue;
                    }
                    else if (spPropTypeColumn == "System.Decimal")
                    {
                        objColumnValue = Decimal.MinValue;
                    }
                    else
                    {
                        objColumnValue = DBNull.Value.ToString();
                    }
                    break;
                case "System.Double":
                    objColumnValue = pDataReader.GetDouble(npColumn);
                    break;
                case "System.Float":
                    objColumnValue = pDataReader.GetFloat(npColumn);
                    break;
                case "System.Int16":
                    objColumnValue = pDataReader.GetInt16(npColumn);
                    break;
                case "System.Int32":
                    objColumnValue = pDataReader.GetInt32(npColumn);
                    break;
                case "System.Int64":
                    objColumnValue = pDataReader.GetInt64(npColumn);
                    break;
                case "System.String":
                    objColumnValue = pDataReader.GetString(npColumn);
                    break;
            }

            return objColumnValue;
        }

        /// <summary>
        /// Works as the overload above, but with no table to consult every DBNull becomes the empty
        /// string, whatever the column type.
        /// </summary>
        public Object DataReaderGetValueByType(SqlDataReader pDataReader, int npColumn)
        {
            String spPropTypeRecord = "";

            Object objColumnValue = new Object();

            spPropTypeRecord = pDataReader[npColumn].GetType().ToString();
            switch (spPropTypeRecord)
            {
                case "System.Boolean":
                    objColumnValue = pDataReader.GetBoolean(npColumn).ToString();
                    break;
                case "System.Byte[]":
                    long lngBuffer = 8;
                    byte[] bytes = new byte[lngBuffer];
                    pDataReader.GetBytes(npColumn, 0, bytes, 0, (int)lngBuffer);
                    objColumnValue = bytes;
                    break;
                case "System.DateTime":
                    objColumnValue = pDataReader.GetDateTime(npColumn);
                    break;
                case "System.Decimal":
                    objColumnValue = pDataReader.GetDecimal(npColumn);
                    break;
                case "System.DBNull":
                    objColumnValue = DBNull.Value.ToString();
                    break;
                case "System.Double":
                    objColumnValue = pDataReader.GetDouble(npColumn);
                    break;
                case "System.Float":
                    objColumnValue = pDataReader.GetFloat(npColumn);
                    break;
                case "System.Int16":
                    objColumnValue = pDataReader.GetInt16(npColumn);
                    break;
                case "System.Int32":
                    objColumnValue = pDataReader.GetInt32(npColumn);
                    break;
                case "System.Int64":
                    objColumnValue = pDataReader.GetInt64(npColumn);
                    break;
                case "System.String":
                    objColumnValue = pDataReader.GetString(npColumn);
                    break;
            }

            return objColumnValue;
        }

        /// <summary>
        /// Appends a new row to the first table, assigning list element i to column i as its
        /// ToString text. The DataRow indexer converts that text to the column's type and throws
        /// ArgumentException when it cannot. An element equal to PropNoChange leaves its column at
        /// the default. More elements than columns throw IndexOutOfRangeException before the row is
        /// added; fewer leave the trailing columns at their defaults. The result is true whenever
        /// it returns.
        /// </summary>
        public bool DataSetDataRowAdd(DataSet pDataSet, ArrayList spaArrayList)
        {
            int npColumn = 0;
            DataRow dtrPropDataRow = pDataSet.Tables[0].NewRow();

            IEnumerator myEnumerator = spaArrayList.GetEnumerator();

            while (myEnumerator.MoveNext())
            {
                if (myEnumerator.Current.ToString() != Constant.PropNoChange)
                {
                    dtrPropDataRow[npColumn] = myEnumerator.Current.ToString();
                }
                npColumn++;
            }

            pDataSet.Tables[0].Rows.Add(dtrPropDataRow);

            return true;
        }

        /// <summary>
        /// Deletes the row at a 1-based position in the first table; a position past the last row
        /// changes nothing and still returns true. DataRow.Delete removes a newly added row at once
        /// but only marks an existing one Deleted. Marked rows keep their place in Rows until
        /// AcceptChanges, so they still count towards later row numbers.
        /// </summary>
        public bool DataSetDataRowDelete(DataSet pDataSet, int npRowNumber)
        {
            int npPropStartRow = npRowNumber;
            int npPropRow = 1;

            foreach (DataRow dtrRow in pDataSet.Tables[0].Rows)
            {
                if (npPropRow == npPropStartRow)
                {
                    dtrRow.Delete();
                    break;
                }
                npPropRow++;
            }

            return true;
        }

        /// <summary>
        /// Returns the values of the row at a 1-based position of the first table, in column order,
        /// each as text and XML-name decoded; a stored "First_x0020_Name" comes back as "First
        /// Name". The second loop copies the collected values into the returned list by index. A
        /// position past the last row therefore leaves nothing to copy and throws
        /// ArgumentOutOfRangeException for any table with columns.
        /// </summary>
        public ArrayList DataSetDataRowProcess(DataSet pDataSet, int npRowNumber)
        {
            int npEntryColumn = -1;
            int npRow = -1;
            int npEntryRow = 1;
            int npStartRow = npRowNumber;

            ArrayList spaColumnNameArray = new ArrayList();
            ArrayList spaDataArrayList = new ArrayList();
            ArrayList spaDataRowArrayList = new ArrayList();

            DataView myDataView = new DataView(pDataSet.Tables[0]);

            foreach (DataRow myRow in myDataView.Table.Rows)
            {
                if (npEntryRow == npStartRow)
                {
                    npEntryColumn = 0;
                    while (npEntryColumn < myDataView.Table.Columns.Count)
                    {
                        // DBNull values become "" through ToString, and reading a row marked
                        // Deleted throws DeletedRowInaccessibleException.
                        spaDataRowArrayList.Add(StringEncode(myRow[npEntryColumn].ToString(), Constant.PropEncodingTypeDecode));
                        npEntryColumn++;
                    }
                    break;
                }
                npEntryRow++;
            }

            npRow = 0;
            while (npRow < myDataView.Table.Columns.Count)
            {
                spaDataArrayList.Add(spaDataRowArrayList[npRow].ToString());
                npRow++;
            }

            return spaDataArrayList;
        }

        /// <summary>
        /// Overwrites the row at a 1-based position of the first table with the list's values,
        /// element i into column i. Elements equal to PropNoChange are skipped, so their columns
        /// keep their content. The column counter is never reset, which holds because only one row
        /// can match. A missing position changes nothing, and the result is true.
        /// </summary>
        public bool DataSetDataRowUpdate(DataSet pDataSet, int npRowNumber, ArrayList spaArrayList)
        {
            int npRow = 1;
            int npColumn = 0;
            int npStartRow = npRowNumber;

            foreach (DataRow myRow in pDataSet.Tables[0].Rows)
            {
                if (npRow == npStartRow)
                {
                    IEnumerator myEnumerator = spaArrayList.GetEnumerator();

                    while (myEnumerator.MoveNext())
                    {
                        if (myEnumerator.Current.ToString() != Constant.PropNoChange)
                        {
                            myRow[npColumn] = myEnumerator.Current.ToString();
                        }
                        npColumn++;
                    }
                }
                npRow++;
            }

            return true;
        }

        /// <summary>
        /// Returns the integer in column spIdColumn (matched by case-insensitive name) of the row
        /// at a 1-based position in the first table. With columns [Name, ID], "id" stops the first
        /// loop at index 1, and a third row whose ID is 42 returns 42. -1 means no such column or
        /// no such row. A DBNull or non-numeric value makes Convert.ToInt32 throw.
        /// </summary>
        public int DataSetQueryRowId(DataSet pDataSet, String spIdColumn, int npRowNumber)
        {
            int npColumn = 0;
            int npRow = 1;
            int npId = -1;
            int npStartRow = npRowNumber;

            DataView myDataView = new DataView(pDataSet.Tables[0]);

            foreach (DataColumn myColumn in myDataView.Table.Columns)
            {
                if (myColumn.ColumnName.ToUpper() == spIdColumn.ToUpper()) break;
                npColumn++;
            }

            // When no column name matched, the first loop ran to the end and npColumn equals the
            // column count, so this test separates found from not found.
            if (npColumn < myDataView.Table.Columns.Count)
            {
                foreach (DataRow myRow in myDataView.Table.Rows)
                {
                    if (npRow == npStartRow)
                    {
                        npId = Convert.ToInt32(myRow[npColumn]);
                        break;
                    }
                    npRow++;
                }
            }

            return npId;
        }

        /// <summary>
        /// The inverse of DataSetQueryRowId: returns the 1-based position of the first row whose ID
        /// column text equals npRowId's text, or -1 when the column or the row is missing.
        /// Comparing string forms lets integer and text columns both match: 42 matches "42" but not
        /// "042".
        /// </summary>
        public int DataSetQueryRowNumber(DataSet pDataSet, string spIdColumn, int npRowId)
        {
            int npColumn = 0;
            int npRowNumber = 1;
            int npQueryRowNumber = -1;
            int npId = npRowId;

            DataView myDataView = new DataView(pDataSet.Tables[0]);

            foreach (DataColumn myColumn in myDataView.Table.Columns)
            {
                if (myColumn.ColumnName.ToUpper() == spIdColumn.ToUpper()) break;
                npColumn++;
            }

            if (npColumn < myDataView.Table.Columns.Count)
            {
                foreach (DataRow myRow in myDataView.Table.Rows)
                {
                    if (myRow[npColumn].ToString() == npId.ToString())
                    {
                        npQueryRowNumber = npRowNumber;
                        break;
                    }
                    npRowNumber++;
                }
            }

            return npQueryRowNumber;
        }

        /// <summary>
        /// Replaces the attributes of every file in spDirectory, and of every file below it when
        /// IsRecursive is set, with pFileAttributes. File.SetAttributes sets the whole value rather
        /// than adding flags, so passing ReadOnly also clears Hidden or Archive. The directories'
        /// own attributes are left alone. A missing directory throws ArgumentException, which the
        /// catch passes on like any other failure.
        /// </summary>
        public void FileDirectoryAttributes(String spDirectory, FileAttributes pFileAttributes, bool IsRecursive)
        {
            try
            {
                if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);

                DirectoryInfo dinDirectory = new DirectoryInfo(spDirectory);

                String spPropFilenameFullPath;

                foreach (FileInfo finFile in dinDirectory.GetFiles())
                {
                    spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, finFile.Name);
                    // The existence test skips a file that was removed after GetFiles listed it.
                    if (File.Exists(spPropFilenameFullPath))
                    {
                        File.SetAttributes(spPropFilenameFullPath, pFileAttributes);
                    }
                }

                if (IsRecursive)
                {
                    foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                        FileDirectoryAttributes(spPropFilenameFullPath, pFileAttributes, IsRecursive);
                    }
                    dinDirectory = null;
                }
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Like the overload above, but only files whose extension equals "." + spExtension,
        /// ignoring case, are changed; spExtension is given without the dot. FileInfo.Extension
        /// holds the text from the last dot, so "txt" matches "a.TXT" and "a.tar.gz" is matched
        /// only by "gz". A null spExtension throws once a file is examined.
        /// </summary>
        public void FileDirectoryAttributes(String spDirectory, String spExtension, FileAttributes pFileAttributes, bool IsRecursive)
        {
            try
            {
                if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);

                DirectoryInfo dinDirectory = new DirectoryInfo(spDirectory);

                String spPropFilenameFullPath;

                foreach (FileInfo finFile in dinDirectory.GetFiles())
                {
                    if (finFile.Extension.ToUpper() == "." + spExtension.ToUpper())
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, finFile.Name);
                        if (File.Exists(spPropFilenameFullPath))
                        {
                            File.SetAttributes(spPropFilenameFullPath, pFileAttributes);
                        }
                    }
                }

                if (IsRecursive)
                {
                    foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                        FileDirectoryAttributes(spPropFilenameFullPath, spExtension, pFileAttributes, IsRecursive);
                    }
                    dinDirectory = null;
                }
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Copies files from sSourceDirectory into sDestinationDirectory, optionally one extension
        /// only and optionally through all subdirectories, and gives each copy the current time as
        /// its last write time. The destination is created before the source is checked, so a
        /// missing source leaves an empty destination directory behind before ArgumentException is
        /// thrown.
        /// </summary>
        public void FileDirectoryCopy(String sSourceDirectory, String sDestinationDirectory, String spExtension, bool IsRecursive, bool IsOverwrite)
        {
            try
            {
                if (!Directory.Exists(sDestinationDirectory)) Directory.CreateDirectory(sDestinationDirectory);

                DirectoryInfo dinDirectory = new DirectoryInfo(sSourceDirectory);

                if (!dinDirectory.Exists) throw new ArgumentException("Source directory doesn't exist: " + sSourceDirectory);

                FileInfo[] finfFiles = dinDirectory.GetFiles();

                String spPropFilenameFullPath;

                // Any failure while copying this directory's files is swallowed. It also ends the
                // loop, so the remaining files here are skipped, while recursion into
                // subdirectories still runs. With IsOverwrite false, an existing target file makes
                // CopyTo throw IOException and so ends this directory's copy.
                try
                {
                    foreach (FileInfo tempFile in finfFiles)
                    {
                        // An empty spExtension selects every file; otherwise the comparison is the
                        // same case-insensitive match on the last extension as in
                        // FileDirectoryAttributes.
                        if (string.IsNullOrEmpty(spExtension) || (tempFile.Extension.ToUpper() == "." + spExtension.ToUpper()))
                        {
                            spPropFilenameFullPath = System.IO.Path.Combine(sDestinationDirectory, tempFile.Name);
                            if (File.Exists(spPropFilenameFullPath))
                            {
                                // A target file that already exists gets Normal attributes first,
                                // so a read-only copy can be overwritten when IsOverwrite is set.
                                File.SetAttributes(spPropFilenameFullPath, FileAttributes.Normal);
                            }
                            tempFile.CopyTo(spPropFilenameFullPath, IsOverwrite);
                            File.SetLastWriteTime(spPropFilenameFullPath, System.DateTime.Now);
                        }
                    }
                }
                catch
                {
                }
                finfFiles = null;

                if (IsRecursive)
                {
                    foreach (DirectoryInfo tempSubDirectory in dinDirectory.GetDirectories())
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(sDestinationDirectory, tempSubDirectory.Name);
                        // Each subdirectory keeps its name under the destination, and the same
                        // filters and flags are passed down.
                        FileDirectoryCopy(tempSubDirectory.FullName, spPropFilenameFullPath, spExtension, IsRecursive, IsOverwrite);
                    }
                    dinDirectory = null;
                }
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Works as the five-argument copy, but subdirectories whose names appear in
        /// spDirectoryExclude are skipped at every level. Copy failures are not swallowed here: the
        /// first one ends the whole walk and reaches the caller.
        /// </summary>
        public void FileDirectoryCopy(String sSourceDirectory, String sDestinationDirectory, String spExtension, String spDirectoryExclude, bool IsRecursive, bool IsOverwrite)
        {
            try
            {
                if (!Directory.Exists(sDestinationDirectory)) Directory.CreateDirectory(sDestinationDirectory);

                DirectoryInfo dinDirectory = new DirectoryInfo(sSourceDirectory);

                if (!dinDirectory.Exists) throw new ArgumentException("Source directory doesn't exist: " + sSourceDirectory);

                String spPropFilenameFullPath;

                foreach (FileInfo tempFile in dinDirectory.GetFiles())
                {
                    if (string.IsNullOrEmpty(spExtension) || (tempFile.Extension.ToUpper() == "." + spExtension.ToUpper()))
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(sDestinationDirectory, tempFile.Name);
                        if (File.Exists(spPropFilenameFullPath))
                        {
                            File.SetAttributes(spPropFilenameFullPath, FileAttributes.Normal);
                        }
                        tempFile.CopyTo(spPropFilenameFullPath, IsOverwrite);
                        File.SetLastWriteTime(spPropFilenameFullPath, System.DateTime.Now);
                    }
                }

                if (IsRecursive)
                {
                    String[] spaExcludeList;

                    // spDirectoryExclude is a comma-separated list of bare names, matched ignoring
                    // case against each subdirectory's name, not its path. "bin,obj" skips every
                    // bin and obj directory at any depth. The text after a comma is not trimmed,
                    // so "bin, obj" excludes " obj" and not "obj". A value without a comma becomes
                    // a one-element list.
                    if (!string.IsNullOrEmpty(spDirectoryExclude) && spDirectoryExclude.IndexOf(',') > -1)
                    {
                        spaExcludeList = spDirectoryExclude.Split(',');
                    }
                    else
                    {
                        spaExcludeList = new String[1];
                        spaExcludeList[0] = spDirectoryExclude;
                    }

                    foreach (DirectoryInfo tempSubDirectory in dinDirectory.GetDirectories())
                    {
                        // The null-or-empty test lets every subdirectory through when nothing is
                        // excluded, so ArraySearch never receives a null entry.
                        if (string.IsNullOrEmpty(spDirectoryExclude) || !ArraySearch(spaExcludeList, tempSubDirectory.Name))
                        {
                            spPropFilenameFullPath = System.IO.Path.Combine(sDestinationDirectory, tempSubDirectory.Name);
                            FileDirectoryCopy(tempSubDirectory.FullName, spPropFilenameFullPath, spExtension, spDirectoryExclude, IsRecursive, IsOverwrite);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Works as the copy with exclusions, plus IsPurgeDirectory. When it is set, a destination
        /// file that the source is about to replace is deleted first, so the copy succeeds even
        /// with IsOverwrite false. Only files with a matching source file are affected; other files
        /// in the destination remain.
        /// </summary>
        public void FileDirectoryCopy(String sSourceDirectory, String sDestinationDirectory, String spExtension, String spDirectoryExclude, bool IsPurgeDirectory, bool IsRecursive, bool IsOverwrite)
        {
            try
            {
                if (!Directory.Exists(sDestinationDirectory)) Directory.CreateDirectory(sDestinationDirectory);

                DirectoryInfo dinDirectory = new DirectoryInfo(sSourceDirectory);

                if (!dinDirectory.Exists) throw new ArgumentException("Source directory doesn't exist: " + sSourceDirectory);

                String spPropFilenameFullPath;

                foreach (FileInfo tempFile in dinDirectory.GetFiles())
                {
                    if (string.IsNullOrEmpty(spExtension) || (tempFile.Extension.ToUpper() == "." + spExtension.ToUpper()))
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(sDestinationDirectory, tempFile.Name);
                        if (File.Exists(spPropFilenameFullPath))
                        {
                            // Both branches clear the attributes first, which lets a read-only
                            // target be deleted or overwritten.
                            if (IsPurgeDirectory)
                            {
                                File.SetAttributes(spPropFilenameFullPath, FileAttributes.Normal);
                                File.Delete(spPropFilenameFullPath);
                            }
                            else
                            {
                                File.SetAttributes(spPropFilenameFullPath, FileAttributes.Normal);
                            }
                        }
                        tempFile.CopyTo(spPropFilenameFullPath, IsOverwrite);
                        File.SetLastWriteTime(spPropFilenameFullPath, System.DateTime.Now);
                    }
                }

                if (IsRecursive)
                {
                    String[] spaExcludeList;

                    if (!string.IsNullOrEmpty(spDirectoryExclude) && spDirectoryExclude.IndexOf(',') > -1)
                    {
                        spaExcludeList = spDirectoryExclude.Split(',');
                    }
                    else
                    {
                        spaExcludeList = new String[1];
                        spaExcludeList[0] = spDirectoryExclude;
                    }

                    foreach (DirectoryInfo tempSubDirectory in dinDirectory.GetDirectories())
                    {
                        if (string.IsNullOrEmpty(spDirectoryExclude) || !ArraySearch(spaExcludeList, tempSubDirectory.Name))
                        {
                            spPropFilenameFullPath = System.IO.Path.Combine(sDestinationDirectory, tempSubDirectory.Name);
                            FileDirectoryCopy(tempSubDirectory.FullName, spPropFilenameFullPath, spExtension, spDirectoryExclude, IsPurgeDirectory, IsRecursive, IsOverwrite);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Deletes files whose last extension equals "." + spExtension, ignoring case, in
        /// spDirectory and, with IsRecursive, in every directory below; the directories are kept.
        /// An empty extension throws ArgumentException before anything is deleted. Attributes are
        /// not cleared first, so a read-only file makes FileInfo.Delete throw and ends the walk.
        /// </summary>
        public void FileDirectoryDelete(String spDirectory, String spExtension, bool IsRecursive)
        {
            try
            {
                if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);
                if (string.IsNullOrEmpty(spExtension)) throw new ArgumentException("Please specify an extension for deletion.");

                DirectoryInfo dinDirectory = new DirectoryInfo(spDirectory);

                String spPropFilenameFullPath;

                foreach (FileInfo finFile in dinDirectory.GetFiles())
                {
                    if (finFile.Extension.ToUpper() == "." + spExtension.ToUpper())
                    {
                        finFile.Delete();
                    }
                }

                if (IsRecursive)
                {
                    foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                        FileDirectoryDelete(spPropFilenameFullPath, spExtension, IsRecursive);
                    }
                    dinDirectory = null;
                }
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Deletes every file in spDirectory and, with IsRecursive, every file in the tree below,
        /// while keeping all directories in place. A read-only file throws and stops the walk,
        /// because attributes are not cleared first.
        /// </summary>
        public void FileDirectoryDelete(String spDirectory, bool IsRecursive)
        {
            try
            {
                if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);

                DirectoryInfo dinDirectory = new DirectoryInfo(spDirectory);

                String spPropFilenameFullPath = "";

                foreach (FileInfo finFile in dinDirectory.GetFiles())
                {
                    finFile.Delete();
                }

                if (IsRecursive)
                {
                    foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                        FileDirectoryDelete(spPropFilenameFullPath, IsRecursive);
                    }
                    dinDirectory = null;
                }
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Blocks until every service from GetServices reports Running or Stopped, checking again
        /// every five seconds. A service that stays in any other state, Paused included, keeps the
        /// loop going. Each pass stops at the first unsettled service. Exceptions, such as one for
        /// a service removed while waiting, are caught and end the wait silently.
        /// </summary>
        public void DelayTillLoaded()
        {
            bool bpLoaded = false;

            try
            {
                // The services of the local machine are listed once, and the loop keeps polling
                // these same objects.
                services = System.ServiceProcess.ServiceController.GetServices();

                while (!bpLoaded)
                {
                    bpLoaded = true;
                    foreach (ServiceController service in services)
                    {
                        // ServiceController caches Status, so Refresh is needed on every pass to
                        // see state changes.
                        service.Refresh();
                        if ((service.Status != ServiceControllerStatus.Running) && (service.Status != ServiceControllerStatus.Stopped))
                        {
                            bpLoaded = false;
                            break;
                        }
                    }
                    if (!bpLoaded)
                    {
                        // The pause happens only after a pass that found an unsettled service; a
                        // pass that finds every service settled ends the loop at once.
                        Thread.Sleep(TimeSpan.FromSeconds(5));
                    }
                }
            }
            catch (Exception e)
            {
                String spError = e.Message;
            }
        }

        /// <summary>
        /// Deletes a directory's files after setting each to Normal, so read-only files can go.
        /// Without IsRecursive it stops there and keeps the directory and its subdirectories. With
        /// IsRecursive, a directory without subdirectories is deleted directly. Otherwise each
        /// subdirectory is handled by a recursive call first, and the directory is then removed
        /// with Delete(true) if it still exists. A missing directory throws ArgumentException.
        /// </summary>
        public void DirectoryDelete(String spDirectory, bool IsRecursive)
        {
            try
            {
                if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);

                DirectoryInfo dinDirectory = new DirectoryInfo(spDirectory);

                foreach (FileInfo file in dinDirectory.GetFiles())
                {
                    // Normal attributes are set before each delete so read-only files do not stop
                    // the loop.
                    File.SetAttributes(file.FullName, FileAttributes.Normal);
                    file.Delete();
                }

                if(!IsRecursive)
                {
                    return;
                }

                DirectoryInfo[] directoryInfoArr = dinDirectory.GetDirectories();

                if (directoryInfoArr.Length == 0)
                {
                    dinDirectory.Attributes |= FileAttributes.Normal;
                    dinDirectory.Delete();
                }
                else
                {
                    foreach (DirectoryInfo subdir in directoryInfoArr)
                    {
                        String spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, subdir.Name);
                        File.SetAttributes(spPropFilenameFullPath, FileAttributes.Normal);
                        DirectoryDelete(spPropFilenameFullPath, IsRecursive);
                    }
                }

                directoryInfoArr = null;
                if (dinDirectory.Exists)
                {
                    dinDirectory.Attributes |= FileAttributes.Normal;
                    dinDirectory.Delete(true);
                }

                dinDirectory = null;
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Empties a directory but keeps it: top-level files are deleted one by one and each
        /// subdirectory is deleted with all its contents. The result is true whenever the method
        /// returns, because the catch sets false and then rethrows.
        /// </summary>
        public bool DirectoryDeleteSubdirectory(String spDirectory)
        {
            bool bpSuccessful = true;

            try
            {
                if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);

                DirectoryInfo dinDirectory = new DirectoryInfo(spDirectory);

                foreach (FileInfo file in dinDirectory.GetFiles())
                {
                    file.Delete();
                }

                foreach (DirectoryInfo subdir in dinDirectory.GetDirectories())
                {
                    // Delete(true) removes each subdirectory together with everything inside it.
                    subdir.Delete(true);
                }
            }
            catch (Exception e)
            {
                bpSuccessful = false;
                String spMessage = e.Message;
                throw e;
            }

            return bpSuccessful;
        }

        /// <summary>
        /// Splits a backslash path into segments and returns, in path order, every non-empty
        /// segment not found in pLibraryFolderFilm by exact, case-sensitive comparison. With the
        /// list ["D:","Films"] and "D:\Films\Action\Classics" the result is ["Action","Classics"].
        /// A drive or root segment that the list lacks is returned too. Empty segments from doubled
        /// or trailing backslashes are skipped.
        /// </summary>
        public List<String> DirectoryExtractCategories(List<String> pLibraryFolderFilm, String spDirectory)
        {
            bool bpMember = false;
            string[] spaDirectoryArray;
            List<String> spPropDirectoryCategories = new List<String>();
            List<String> spLibraryFolderFilm = new List<String>();

            spLibraryFolderFilm = pLibraryFolderFilm;
            spPropDirectoryCategories.Clear();

            spaDirectoryArray = spDirectory.Split('\\');

            foreach (String spDirectoryLevel in spaDirectoryArray)
            {
                bpMember = false;
                if (!String.IsNullOrEmpty(spDirectoryLevel))
                {
                    foreach (String spLibraryFolder in spLibraryFolderFilm)
                    {
                        if (spLibraryFolder == spDirectoryLevel)
                        {
                            bpMember = true;
                            break;
                        }
                    }

                    if (!bpMember) // Must be a category !
                    {
                        spPropDirectoryCategories.Add(spDirectoryLevel);
                    }
                }
            }

            return spPropDirectoryCategories;
        }

        /// <summary>
        /// Returns the last segment of an existing directory path, the text after the final
        /// backslash: "C:\Data\Films" gives "Films". A trailing backslash gives "", and a path
        /// without any backslash gives null. A directory that does not exist throws
        /// ArgumentException.
        /// </summary>
        public String DirectoryGetName(String spDirectory)
        {
            String spPropDirectory = null;
            int npIndex = -1;

            try
            {
                if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);

                // Starting the backward search at the last character makes this the same as a
                // plain LastIndexOf over the whole string.
                npIndex = spDirectory.LastIndexOf("\\", spDirectory.Length - 1);
                if (npIndex > -1)
                {
                    spPropDirectory = spDirectory.Substring(npIndex + 1);
                }
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }

            return spPropDirectory;
        }

        /// <summary>
        /// Returns spDirectory when it exists or has just been created, along with any missing
        /// parent directories. Returns "" when the directory is missing and bpCreate is false.
        /// </summary>
        public String DirectoryProcess(String spDirectory, bool bpCreate)
        {
            DirectoryInfo dioDirectory = new DirectoryInfo(spDirectory);

            if (!dioDirectory.Exists)
            {
                if (bpCreate)
                {
                    dioDirectory.Create();
                }
                else
                {
                    return "";
                }
            }

            return spDirectory;
        }

        /// <summary>
        /// True when an entry's Name, the file name without its directory, equals pFilename
        /// exactly, case included.
        /// </summary>
        public bool FileExists(FileInfo[] pFileArray, String pFilename)
        {
            bool bpExists = false;

            for (int i = 0; i < pFileArray.Length; i++)
            {
                if (pFileArray[i].Name == pFilename)
                {
                    bpExists = true;
                    break;
                }
            }

            return bpExists;
        }

        /// <summary>
        /// Counts a file as changed when either its last write time or its length differs between
        /// two snapshots. FileInfo caches these values when first read, so the two arguments must
        /// come from different moments or be refreshed before the call.
        /// </summary>
        public bool FileChanged(FileInfo pFileInfoBefore, FileInfo pFileInfoAfter)
        {
            bool bpChanged = false;

            if ((pFileInfoBefore.LastWriteTime != pFileInfoAfter.LastWriteTime) || (pFileInfoBefore.Length != pFileInfoAfter.Length))
            {
                bpChanged = true;
            }

            return bpChanged;
        }

        /// <summary>
        /// Copies lines from pStreamFrom to pStreamTo, each followed by "\n", until it reads a line
        /// containing pDelimiter. That line is returned without being written. With a null
        /// pDelimiter nothing matches and lines are copied until the end. The loop stops right
        /// after reading the final line, and that line becomes the return value instead of being
        /// written. Any exception returns null. Both streams stay open and positioned where the
        /// copy ended.
        /// </summary>
        public String FileCopyToDelimiter(ref StreamReader pStreamFrom, ref StreamWriter pStreamTo, String pDelimiter)
        {
            bool bpSuccess = false;
            String pLine = null;

            try
            {
                pLine = null;
                pLine = pStreamFrom.ReadLine();
                while (!bpSuccess)
                {
                    if (pDelimiter != null)
                    {
                        // Empty lines are never tested against the delimiter but are still
                        // written, as a bare "\n".
                        if (!String.IsNullOrEmpty(pLine))
                        {
                            if (pLine.Contains(pDelimiter)) bpSuccess = true;
                        }
                    }

                    if (!bpSuccess)
                    {
                        pStreamTo.Write(pLine + "\n");
                        pLine = null;
                        pLine = pStreamFrom.ReadLine();
                        if (pStreamFrom.EndOfStream) break;
                    }
                }
            }
            catch (Exception e)
            {
                pLine = null;
                String spError = e.Message;
            }

            return pLine;
        }

        /// <summary>
        /// Deletes a file after adding an allow rule that grants BUILTIN\Administrators FullControl
        /// to its access list. Returns true only when the delete ran. Every failure returns false,
        /// including a missing file, no right to change the access list, or a read-only file.
        /// </summary>
        public bool FileDelete(String spFilename)
        {
            bool bpDeleted = true;
            FileInfo fiFile = new FileInfo(spFilename);

            try
            {
                if (!fiFile.Exists) throw new ArgumentException("File doesn't exist: " + spFilename);

                FileSecurity fs = fiFile.GetAccessControl();

                fs.AddAccessRule(new FileSystemAccessRule(@"BUILTIN\Administrators", FileSystemRights.FullControl, AccessControlType.Allow));
                fiFile.SetAccessControl(fs);

                fiFile.Delete();
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                bpDeleted = false;
            }

            return bpDeleted;
        }

        /// <summary>
        /// Deletes files whose name, from its first dot onward, equals "." + spExtension ignoring
        /// case, so multi-part extensions can be targeted. "tar.gz" matches "a.tar.gz" while "gz"
        /// does not, and "txt" does not match "a.b.txt", whose suffix is ".b.txt". Files without a
        /// dot are never deleted, directories are kept, and recursion follows IsRecursive.
        /// </summary>
        public void FileDirectoryDeleteExtension(String spDirectory, String spExtension, bool IsRecursive)
        {
            try
            {
                int npPos = -1;

                if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);
                if (string.IsNullOrEmpty(spExtension)) throw new ArgumentException("Please specify an extension for deletion.");

                DirectoryInfo dinDirectory = new DirectoryInfo(spDirectory);

                String spPropFilenameFullPath;

                foreach (FileInfo finFile in dinDirectory.GetFiles())
                {
                    npPos = finFile.Name.IndexOf(".");
                    if ((npPos >= 0) && (finFile.Name.Substring(npPos, finFile.Name.Length - npPos).ToUpper() == "." + spExtension.ToUpper()))
                    {
                        finFile.Delete();
                    }
                }

                if (IsRecursive)
                {
                    foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                        FileDirectoryDeleteExtension(spPropFilenameFullPath, spExtension, IsRecursive);
                    }
                    dinDirectory = null;
                }
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Deletes, with all their contents, the subdirectories named spDirectoryDelete (ignoring
        /// case) and searches inside every other subdirectory for more. When IsRecursive is false,
        /// nothing happens beyond checking the arguments. spDirectory itself is never compared or
        /// deleted, and a deleted directory is not searched further.
        /// </summary>
        public void FileDirectoryDeleteDirectories(String spDirectory, String spDirectoryDelete, bool IsRecursive)
        {
            try
            {
                if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);
                if (string.IsNullOrEmpty(spDirectoryDelete)) throw new ArgumentException("Please specify a directory for deletion.");

                DirectoryInfo dinDirectory = new DirectoryInfo(spDirectory);

                if (IsRecursive)
                {
                    String spPropFilenameFullPath;

                    foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                        if (sinDirectory.Name.ToUpper() == spDirectoryDelete.ToUpper())
                        {
                            sinDirectory.Delete(true);
                        }
                        else
                        {
                            FileDirectoryDeleteDirectories(spPropFilenameFullPath, spDirectoryDelete, IsRecursive);
                        }
                    }
                    dinDirectory = null;
                }
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Returns the first file GetFiles lists in spDirectory. When there is none and IsRecursive
        /// is set, it searches subdirectories depth-first in the order GetDirectories lists them
        /// and returns the first file found. Null means no file anywhere it looked. GetFiles does
        /// not promise an order, so "first" is just the first entry returned.
        /// </summary>
        public FileInfo FileDirectoryFindFile(String spDirectory, bool IsRecursive)
        {
            DirectoryInfo dinDirectory;
            String spPropFilenameFullPath;

            FileInfo file = null;

            try
            {
                if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);

                dinDirectory = new DirectoryInfo(spDirectory);

                FileInfo[] files = dinDirectory.GetFiles();

                int i = 0;
                // The loop runs at most once and only takes the first element; with no files, file
                // stays null.
                while (i < files.Length)
                {
                    file = files[i];
                    break;
                }

                if ((file == null) & IsRecursive)
                {
                    foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                        file = FileDirectoryFindFile(spPropFilenameFullPath, IsRecursive);
                        if (file != null)
                        {
                            break;
                        }
                    }

                    dinDirectory = null;
                }
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }

            return file;
        }

        /// <summary>
        /// Appends one line, name, a tab, then directory, to spFile for each file here whose
        /// extension matches spExtension. With IsRecursive, and when the access check passed, it
        /// repeats for every subdirectory. The check looks for an Allow rule for Everyone or the
        /// current user whose rights text equals one of the listed names; it only gates the
        /// descent. spFile is opened in Append mode for each match, so it accumulates across calls
        /// and must be cleared beforehand for a fresh list.
        /// </summary>
        public void FileDirectoryPrint(String spDirectory, String spExtension, bool IsRecursive, String spFile)
        {
            DirectoryInfo dinDirectory = null;
            String spPropFilenameFullPath;

            bool blnPropAccess = false;
            MyIdentity = WindowsIdentity.GetCurrent();
            MyPrincipal = new WindowsPrincipal(MyIdentity);

            try
            {
                if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);
                if (string.IsNullOrEmpty(spExtension)) throw new ArgumentException("Please specify an extension for printing.");

                dinDirectory = new DirectoryInfo(spDirectory);
                AuthorizationRuleCollection NTFSAccessRuleCollection = dinDirectory.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));
                foreach (FileSystemAccessRule currRule in NTFSAccessRuleCollection)
                {
                    if ((currRule.IdentityReference.ToString() == "Everyone") || (currRule.IdentityReference.ToString() == MyPrincipal.Identity.Name))
                    {
                        AccessControlType accessControlType = currRule.AccessControlType;

                        if (accessControlType.ToString() == "Allow")
                        {
                            FileSystemRights fileSystemRights = currRule.FileSystemRights;
                            if ((fileSystemRights.ToString() == "FullControl") ||
                                (fileSystemRights.ToString() == "Modify") ||
                                (fileSystemRights.ToString() == "Read & Execute") ||
                                (fileSystemRights.ToString() == "Read") ||
                                (fileSystemRights.ToString() == "Write"))
                            {
                                blnPropAccess = true;
                            }
                        }
                    }
                    if (blnPropAccess)
                    {
                        break;
                    }
                }

                // A directory whose attributes are exactly Hidden, System and Directory is not
                // listed and does not take the non-recursive return. Its subdirectories are still
                // visited when access was found, even without IsRecursive.
                if (dinDirectory.Attributes != (FileAttributes.Hidden | FileAttributes.System | FileAttributes.Directory))
                {
                    if (dinDirectory.Attributes == FileAttributes.Compressed)
                    {
                        dinDirectory.Attributes = FileAttributes.Normal;
                    }
                    foreach (FileInfo finFile in dinDirectory.GetFiles())
                    {
                        if (finFile.Extension.ToUpper() == "." + spExtension.ToUpper())
                        {
                            FileStream fs = new FileStream(spFile, FileMode.Append);
                            StreamWriter sw = new StreamWriter(fs);

                            sw.WriteLine(finFile.Name + "\t" + finFile.DirectoryName);
                            sw.Close();
                            fs.Close();
                        }
                    }

                    // Without recursion the method returns here, after listing this directory.
                    if (!IsRecursive) return;
                }

                if (blnPropAccess)
                {
                    foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                    {
                        spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                        FileDirectoryPrint(spPropFilenameFullPath, spExtension, IsRecursive, spFile);
                    }
                }
                dinDirectory = null;
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Adds each matching file below spDirectory to spDictionary. spExtension is a
        /// semicolon-separated list without dots: "txt;doc" becomes [".TXT", ".DOC"], and an empty
        /// value matches every file. With IsMarkDuplicate false, the key is the file name made
        /// unique by FindFilenameUniqueKey and the value is its directory. With it set, the two
        /// swap. The directory is then the key, and a second matching file in the same directory
        /// makes SortedDictionary.Add throw ArgumentException.
        /// </summary>
        public void FileDirectoryPrint(String spDirectory, String spExtension, bool IsRecursive, bool IsMarkDuplicate, ref SortedDictionary<String, String> spDictionary)
        {
            bool bpIsDirectory = false;
            bool bpIsHidden = false;
            bool bpIsSystem = false;
            String[] spaExtensionArray = null;
            DirectoryInfo dinDirectory;
            String spPropFilenameFullPath;
            String spPropKeyUniqueFilename = null;
            bool bpAccess = false;

            MyIdentity = WindowsIdentity.GetCurrent();
            MyPrincipal = new WindowsPrincipal(MyIdentity);

            // The upper-casing happens before the empty test, so a null spExtension throws
            // NullReferenceException here.
            String spExtensionUpper = spExtension.ToUpper();
            ArrayList spaExtensionList = new ArrayList();

            if(!String.IsNullOrEmpty(spExtension))
            {
                spaExtensionArray = spExtensionUpper.Split(';');
                foreach (String spextension in spaExtensionArray)
                {
                    spaExtensionList.Add("." + spextension);
                }
            }

           if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);

           dinDirectory = new DirectoryInfo(spDirectory);
           AuthorizationRuleCollection NTFSAccessRuleCollection = dinDirectory.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));

           // Access comes from an Allow rule for Everyone, BUILTIN\Administrators or the current
           // user. The inner loop tests each FileSystemRights name, skipping those whose value is
           // one of the five composite rights. Read is one of those, so only the name ReadData can
           // set the flag, and the rule must therefore carry the ReadData bit. The flag decides
           // only whether subdirectories are visited.
           foreach (FileSystemAccessRule currRule in NTFSAccessRuleCollection)
           {
                if ((currRule.IdentityReference.ToString() == "Everyone") || (currRule.IdentityReference.ToString() == "BUILTIN\\Administrators") || (currRule.IdentityReference.ToString() == MyPrincipal.Identity.Name))
                {
                    if (currRule.AccessControlType.ToString() == "Allow")
                    {
                        String[] FileSystemRightNames = Enum.GetNames(typeof(FileSystemRights));
                        foreach (String FileSystemRightName in FileSystemRightNames)
                        {
                            int iFileSystemRight = Convert.ToInt32(Enum.Parse(typeof(FileSystemRights), FileSystemRightName));
                            if (
                                (iFileSystemRight != (int)FileSystemRights.FullControl) &&
                                (iFileSystemRight != (int)FileSystemRights.Modify) &&
                                (iFileSystemRight != (int)FileSystemRights.Read) &&
                                (iFileSystemRight != (int)FileSystemRights.ReadAndExecute) &&
                                (iFileSystemRight != (int)FileSystemRights.Write) &&
                                ((int)currRule.FileSystemRights & iFileSystemRight) > 0)
                            {
                                if ((FileSystemRightName == "Read") ||
                                    (FileSystemRightName == "ReadData"))
                                {
                                    bpAccess = true;
                                }
                            }
                            if (bpAccess) break;
                        }
                    }
                }

                if (bpAccess) break;
            }

            // A compressed directory has its attributes set to Normal before the Hidden and System
            // tests read them.
            if ((dinDirectory.Attributes & FileAttributes.Compressed) != 0)
            {
                dinDirectory.Attributes = FileAttributes.Normal;
            }

            if ((dinDirectory.Attributes & FileAttributes.Hidden) != 0)
            {
                bpIsHidden = true;
            }

            if ((dinDirectory.Attributes & FileAttributes.System) != 0)
            {
                bpIsSystem = true;
            }

            if ((dinDirectory.Attributes & FileAttributes.Directory) != 0)
            {
                bpIsDirectory = true;
            }

            // Files are collected only from a directory that is neither Hidden nor System. Such a
            // directory skips the non-recursive return, so its subdirectories are still visited
            // when access was found, even without IsRecursive.
            if ((!bpIsHidden && !bpIsSystem) & bpIsDirectory)
            {
                foreach (FileInfo finFile in dinDirectory.GetFiles())
                {
                    if ((spaExtensionList.Count == 0) || (spaExtensionList.Contains(finFile.Extension.ToUpper())))
                    {
                        // The unique name is computed against the keys already present, which with
                        // IsMarkDuplicate set are directory paths rather than file names.
                        spPropKeyUniqueFilename = FindFilenameUniqueKey(finFile, spDictionary);
                        if (IsMarkDuplicate)
                        {
                            spDictionary.Add(finFile.DirectoryName, spPropKeyUniqueFilename);
                        }
                        else
                        {
                            spDictionary.Add(spPropKeyUniqueFilename, finFile.DirectoryName);
                        }
                    }
                }

                if (!IsRecursive) return;
            }

            if (bpAccess)
            {
                foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                {
                    spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                     FileDirectoryPrint(spPropFilenameFullPath, spExtension, IsRecursive, IsMarkDuplicate, ref spDictionary);
                }
            }
            dinDirectory = null;
        }

        /// <summary>
        /// Works as the dictionary overload, but every matching file is appended to spTypePairList
        /// with PropKey set to its directory and PropDescription to its file name. A list has no
        /// uniqueness rule, so repeated names need no renaming.
        /// </summary>
        public void FileDirectoryPrint(String spDirectory, String spExtension, bool IsRecursive,  ref List<TypePair> spTypePairList)
        {
            bool bpIsDirectory = false;
            bool bpIsHidden = false;
            bool bpIsSystem = false;
            DirectoryInfo dinDirectory;
            String spPropFilenameFullPath;
            bool bpAccess = false;

            MyIdentity = WindowsIdentity.GetCurrent();
            MyPrincipal = new WindowsPrincipal(MyIdentity);

            String spExtensionUpper = spExtension.ToUpper();
            ArrayList spaExtensionList = new ArrayList();

            if (!String.IsNullOrEmpty(spExtension))
            {
                String[] spaExtensionArray = spExtensionUpper.Split(';');
                foreach (String spextension in spaExtensionArray)
                {
                    spaExtensionList.Add("." + spextension);
                }
            }

            if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);

            dinDirectory = new DirectoryInfo(spDirectory);
            AuthorizationRuleCollection NTFSAccessRuleCollection = dinDirectory.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));

            foreach (FileSystemAccessRule currRule in NTFSAccessRuleCollection)
            {
                if ((currRule.IdentityReference.ToString() == "Everyone") || (currRule.IdentityReference.ToString() == "BUILTIN\\Administrators") || (currRule.IdentityReference.ToString() == MyPrincipal.Identity.Name))
                {
                    if (currRule.AccessControlType.ToString() == "Allow")
                    {
                        String[] FileSystemRightNames = Enum.GetNames(typeof(FileSystemRights));
                        foreach (String FileSystemRightName in FileSystemRightNames)
                        {
                            int iFileSystemRight = Convert.ToInt32(Enum.Parse(typeof(FileSystemRights), FileSystemRightName));
                            if (
                                (iFileSystemRight != (int)FileSystemRights.FullControl) &&
                                (iFileSystemRight != (int)FileSystemRights.Modify) &&
                                (iFileSystemRight != (int)FileSystemRights.Read) &&
                                (iFileSystemRight != (int)FileSystemRights.ReadAndExecute) &&
                                (iFileSystemRight != (int)FileSystemRights.Write) &&
                                ((int)currRule.FileSystemRights & iFileSystemRight) > 0)
                            {
                                if ((FileSystemRightName == "Read") ||
                                    (FileSystemRightName == "ReadData"))
                                {
                                    bpAccess = true;
                                }
                            }
                            if (bpAccess) break;
                        }
                    }
                }

                if (bpAccess) break;
            }

            if ((dinDirectory.Attributes & FileAttributes.Compressed) != 0)
            {
                dinDirectory.Attributes = FileAttributes.Normal;
            }

            if ((dinDirectory.Attributes & FileAttributes.Hidden) != 0)
            {
                bpIsHidden = true;
            }

            if ((dinDirectory.Attributes & FileAttributes.System) != 0)
            {
                bpIsSystem = true;
            }

            if ((dinDirectory.Attributes & FileAttributes.Directory) != 0)
            {
                bpIsDirectory = true;
            }

            if ((!bpIsHidden && !bpIsSystem) & bpIsDirectory)
            {
                foreach (FileInfo finFile in dinDirectory.GetFiles())
                {
                    if ((spaExtensionList.Count == 0) || (spaExtensionList.Contains(finFile.Extension.ToUpper())))
                    {
                        TypePair tpAdd = new TypePair();
                        tpAdd.PropKey = finFile.DirectoryName;
                        tpAdd.PropDescription = finFile.Name;

                        spTypePairList.Add(tpAdd);

                    }
                }

                if (!IsRecursive) return;
            }

            if (bpAccess)
            {
                foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                {
                    spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                    FileDirectoryPrint(spPropFilenameFullPath, spExtension, IsRecursive, ref spTypePairList);
                }
            }
            dinDirectory = null;
        }

        /// <summary>
        /// Behaves like DirectoryProcess: returns spPath when it exists or was created, and "" when
        /// it is missing and bpCreate is false.
        /// </summary>
        public String FileDirectoryProcess(String spPath, bool bpCreate)
        {
            DirectoryInfo dioDirectory = new DirectoryInfo(spPath);

            if (!dioDirectory.Exists)
            {
                if (bpCreate)
                {
                    dioDirectory.Create();
                }
                else
                {
                    return "";
                }
            }

            return spPath;
        }

        /// <summary>
        /// Moves a directory to spNewPath after the same kind of access check as the file-writing
        /// FileDirectoryPrint. Unless its attributes equal Hidden and System exactly, they are
        /// first replaced with Normal, which clears ReadOnly and similar flags. The move happens
        /// only when access was found, but either way the original spPath is returned, so the
        /// result does not show whether it moved.
        /// </summary>
        public String FileDirectoryRename(String spPath, String spNewPath)
        {
            DirectoryInfo dinDirectory;

            bool blnPropAccess = false;
            MyIdentity = WindowsIdentity.GetCurrent();
            MyPrincipal = new WindowsPrincipal(MyIdentity);

            try
            {
                if (!Directory.Exists(spPath)) throw new ArgumentException("Directory doesn't exist: " + spPath);

                dinDirectory = new DirectoryInfo(spPath);
                AuthorizationRuleCollection NTFSAccessRuleCollection = dinDirectory.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));
                foreach (FileSystemAccessRule currRule in NTFSAccessRuleCollection)
                {
                    if ((currRule.IdentityReference.ToString() == "Everyone") || (currRule.IdentityReference.ToString() == MyPrincipal.Identity.Name))
                    {
                        if (currRule.AccessControlType.ToString() == "Allow")
                        {
                            FileSystemRights fileSystemRights = currRule.FileSystemRights;
                            if ((fileSystemRights.ToString() == "FullControl") ||
                                (fileSystemRights.ToString() == "Modify") ||
                                (fileSystemRights.ToString() == "Read & Execute") ||
                                (fileSystemRights.ToString() == "Read") ||
                                (fileSystemRights.ToString() == "Write"))
                            {
                                blnPropAccess = true;
                            }
                        }
                    }
                    if (blnPropAccess)
                    {
                        break;
                    }
                }


                if (dinDirectory.Attributes != (FileAttributes.Hidden | FileAttributes.System))
                {
                    dinDirectory.Attributes = FileAttributes.Normal;
                }

                if (blnPropAccess)
                {
                    dinDirectory.MoveTo(spNewPath);
                }

                dinDirectory = null;
            }
            catch (Exception e)
            {
                String spMessage = e.Message;
                throw e;
            }

            return spPath;
        }

        /// <summary>
        /// Adds to spDictionary each file with exactly extension spExtension whose name contains
        /// spSearch, both compared ignoring case. The key is the unique file name and the value is
        /// its directory. An empty spSearch matches every file of that extension, while a null one
        /// throws once a file is tested. Descent follows the same access and attribute rules as
        /// FileDirectoryPrint. With no catch here, the argument checks throw ArgumentException
        /// straight to the caller.
        /// </summary>
        public void FileDirectorySearch(String spDirectory, String spExtension, String spSearch, bool IsRecursive, ref SortedDictionary<String, String> spDictionary)
        {
            bool bpIsDirectory = false;
            bool bpIsHidden = false;
            bool bpIsSystem = false;
            DirectoryInfo dinDirectory;
            String spPropFilenameFullPath;
            String spPropKeyUniqueFilename = null;
            bool bpAccess = false;

            MyIdentity = WindowsIdentity.GetCurrent();
            MyPrincipal = new WindowsPrincipal(MyIdentity);

            if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);
            if (string.IsNullOrEmpty(spExtension)) throw new ArgumentException("Please specify an extension for printing.");

            dinDirectory = new DirectoryInfo(spDirectory);
            AuthorizationRuleCollection NTFSAccessRuleCollection = dinDirectory.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));

            foreach (FileSystemAccessRule currRule in NTFSAccessRuleCollection)
            {
                if ((currRule.IdentityReference.ToString() == "Everyone") || (currRule.IdentityReference.ToString() == "BUILTIN\\Administrators") || (currRule.IdentityReference.ToString() == MyPrincipal.Identity.Name))
                {
                    AccessControlType accessControlType = currRule.AccessControlType;

                    if (accessControlType.ToString() == "Allow")
                    {
                        String[] FileSystemRightNames = Enum.GetNames(typeof(FileSystemRights));
                        foreach (String FileSystemRightName in FileSystemRightNames)
                        {
                            int iFileSystemRight = Convert.ToInt32(Enum.Parse(typeof(FileSystemRights), FileSystemRightName));
                            if (
                                (iFileSystemRight != (int)FileSystemRights.FullControl) &&
                                (iFileSystemRight != (int)FileSystemRights.Modify) &&
                                (iFileSystemRight != (int)FileSystemRights.Read) &&
                                (iFileSystemRight != (int)FileSystemRights.ReadAndExecute) &&
                                (iFileSystemRight != (int)FileSystemRights.Write) &&
                                ((int)currRule.FileSystemRights & iFileSystemRight) > 0)
                            {
                                if ((FileSystemRightName == "Read") ||
                                    (FileSystemRightName == "ReadData"))
                                {
                                    bpAccess = true;
                                }
                            }
                            if (bpAccess) break;
                        }
                    }
                }

                if (bpAccess) break;
            }

            if ((dinDirectory.Attributes & FileAttributes.Compressed) != 0)
            {
                dinDirectory.Attributes = FileAttributes.Normal;
            }

            if ((dinDirectory.Attributes & FileAttributes.Hidden) != 0)
            {
                bpIsHidden = true;
            }

            if ((dinDirectory.Attributes & FileAttributes.System) != 0)
            {
                bpIsSystem = true;
            }

            if ((dinDirectory.Attributes & FileAttributes.Directory) != 0)
            {
                bpIsDirectory = true;
            }

            if ((!bpIsHidden && !bpIsSystem) & bpIsDirectory)
            {
                foreach (FileInfo finFile in dinDirectory.GetFiles())
                {
                    if (finFile.Extension.ToUpper() == "." + spExtension.ToUpper() && finFile.Name.ToUpper().Contains(spSearch.ToUpper()))
                    {
                        // Files with the same name in different directories get distinct keys: the
                        // first a.txt keeps its name and the next becomes "a-.TXT".
                        spPropKeyUniqueFilename = FindFilenameUniqueKey(finFile, spDictionary);
                        spDictionary.Add(spPropKeyUniqueFilename, finFile.DirectoryName);
                    }
                }

                if (!IsRecursive) return;
            }

            if (bpAccess)
            {
                foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                {
                    spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                    FileDirectorySearch(spPropFilenameFullPath, spExtension, spSearch, IsRecursive, ref spDictionary);
                }
            }
            dinDirectory = null;
        }

        /// <summary>
        /// The list form of the search, taking a semicolon-separated extension list. It stores
        /// PropKey as the file name and PropDescription as the directory, the reverse of the list
        /// form of FileDirectoryPrint, so consumers must read the two differently. The extension
        /// list is built before the argument checks, so a null spExtension throws
        /// NullReferenceException rather than the ArgumentException below.
        /// </summary>
        public void FileDirectorySearch(String spDirectory, String spExtension, String spSearch, bool IsRecursive, ref List<TypePair> spTypePairList)
        {
            bool bpIsDirectory = false;
            bool bpIsHidden = false;
            bool bpIsSystem = false;
            DirectoryInfo dinDirectory;
            String spPropFilenameFullPath;
            bool bpAccess = false;

            MyIdentity = WindowsIdentity.GetCurrent();
            MyPrincipal = new WindowsPrincipal(MyIdentity);

            String spExtensionUpper = spExtension.ToUpper();
            String[] spaExtensionArray = spExtensionUpper.Split(';');
            ArrayList spaExtensionList = new ArrayList();

            foreach (String spextension in spaExtensionArray)
            {
                spaExtensionList.Add("." + spextension);
            }

            if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);
            if (string.IsNullOrEmpty(spExtension)) throw new ArgumentException("Please specify an extension for printing.");

            dinDirectory = new DirectoryInfo(spDirectory);
            AuthorizationRuleCollection NTFSAccessRuleCollection = dinDirectory.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));

            foreach (FileSystemAccessRule currRule in NTFSAccessRuleCollection)
            {
                if ((currRule.IdentityReference.ToString() == "Everyone") || (currRule.IdentityReference.ToString() == "BUILTIN\\Administrators") || (currRule.IdentityReference.ToString() == MyPrincipal.Identity.Name))
                {
                    if (currRule.AccessControlType.ToString() == "Allow")
                    {
                        String[] FileSystemRightNames = Enum.GetNames(typeof(FileSystemRights));
                        foreach (String FileSystemRightName in FileSystemRightNames)
                        {
                            int iFileSystemRight = Convert.ToInt32(Enum.Parse(typeof(FileSystemRights), FileSystemRightName));
                            if (
                                (iFileSystemRight != (int)FileSystemRights.FullControl) &&
                                (iFileSystemRight != (int)FileSystemRights.Modify) &&
                                (iFileSystemRight != (int)FileSystemRights.Read) &&
                                (iFileSystemRight != (int)FileSystemRights.ReadAndExecute) &&
                                (iFileSystemRight != (int)FileSystemRights.Write) &&
                                ((int)currRule.FileSystemRights & iFileSystemRight) > 0)
                            {
                                if ((FileSystemRightName == "Read") ||
                                    (FileSystemRightName == "ReadData"))
                                {
                                    bpAccess = true;
                                }
                            }
                            if (bpAccess) break;
                        }
                    }
                }

                if (bpAccess) break;
            }

            if ((dinDirectory.Attributes & FileAttributes.Compressed) != 0)
            {
                dinDirectory.Attributes = FileAttributes.Normal;
            }

            if ((dinDirectory.Attributes & FileAttributes.Hidden) != 0)
            {
                bpIsHidden = true;
            }

            if ((dinDirectory.Attributes & FileAttributes.System) != 0)
            {
                bpIsSystem = true;
            }

            if ((dinDirectory.Attributes & FileAttributes.Directory) != 0)
            {
                bpIsDirectory = true;
            }

            if ((!bpIsHidden && !bpIsSystem) & bpIsDirectory)
            {
                foreach (FileInfo finFile in dinDirectory.GetFiles())
                {
                    if ((spaExtensionList.Contains(finFile.Extension.ToUpper())) && finFile.Name.ToUpper().Contains(spSearch.ToUpper()))
                    {
                        TypePair tpAdd = new TypePair();
                        tpAdd.PropKey = finFile.Name;
                        tpAdd.PropDescription = finFile.DirectoryName;

                        spTypePairList.Add(tpAdd);
                    }
                }

                if (!IsRecursive) return;
            }

            if (bpAccess)
            {
                foreach (DirectoryInfo sinDirectory in dinDirectory.GetDirectories())
                {
                    spPropFilenameFullPath = System.IO.Path.Combine(spDirectory, sinDirectory.Name);
                    FileDirectorySearch(spPropFilenameFullPath, spExtension, spSearch, IsRecursive, ref spTypePairList);
                }
            }
            dinDirectory = null;
        }

        /// <summary>
        /// Adds the full path of spDirectory to spList when that directory holds neither files nor
        /// subdirectories and is not Hidden or System. Only the given directory is tested; no
        /// subdirectory is visited.
        /// </summary>
        public void FileDirectoryEmpty(String spDirectory, ref List<String> spList)
        {
            bool bpIsDirectory = false;
            bool bpIsHidden = false;
            bool bpIsSystem = false;
            DirectoryInfo dinDirectory;
            DirectoryInfo[] dinaSubDirectory;
            bool bpAccess = false;

            MyIdentity = WindowsIdentity.GetCurrent();
            MyPrincipal = new WindowsPrincipal(MyIdentity);

            ArrayList spaExtensionList = new ArrayList();

            if (!Directory.Exists(spDirectory)) throw new ArgumentException("Directory doesn't exist: " + spDirectory);

            dinDirectory = new DirectoryInfo(spDirectory);
            AuthorizationRuleCollection NTFSAccessRuleCollection = dinDirectory.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));

            foreach (FileSystemAccessRule currRule in NTFSAccessRuleCollection)
            {
                if ((currRule.IdentityReference.ToString() == "Everyone") || (currRule.IdentityReference.ToString() == "BUILTIN\\Administrators") || (currRule.IdentityReference.ToString() == MyPrincipal.Identity.Name))
                {
                    if (currRule.AccessControlType.ToString() == "Allow")
                    {
                        String[] FileSystemRightNames = Enum.GetNames(typeof(FileSystemRights));
                        foreach (String FileSystemRightName in FileSystemRightNames)
                        {
                            int iFileSystemRight = Convert.ToInt32(Enum.Parse(typeof(FileSystemRights), FileSystemRightName));
                            if (
                                (iFileSystemRight != (int)FileSystemRights.FullControl) &&
                                (iFileSystemRight != (int)FileSystemRights.Modify) &&
                                (iFileSystemRight != (int)FileSystemRights.Read) &&
                                (iFileSystemRight != (int)FileSystemRights.ReadAndExecute) &&
                                (iFileSystemRight != (int)FileSystemRights.Write) &&
                                ((int)currRule.FileSystemRights & iFileSystemRight) > 0)
                            {
                                if ((FileSystemRightName == "Read") ||
                                    (FileSystemRightName == "ReadData"))
                                {
                                    bpAccess = true;
                                }
                            }
                            if (bpAccess) break;
                        }
                    }
                }

                if (bpAccess) break;
            }

            if ((dinDirectory.Attributes & FileAttributes.Compressed) != 0)
            {
                dinDirectory.Attributes = FileAttributes.Normal;
            }

            if ((dinDirectory.Attributes & FileAttributes.Hidden) != 0)
            {
                bpIsHidden = true;
            }

            if ((dinDirectory.Attributes & FileAttributes.System) != 0)
            {
                bpIsSystem = true;
            }

            if ((dinDirectory.Attributes & FileAttributes.Directory) != 0)
            {
                bpIsDirectory = true;
            }

            if ((!bpIsHidden && !bpIsSystem) & bpIsDirectory)
            {
                FileInfo[] finaFile = dinDirectory.GetFiles();
                dinaSubDirectory = dinDirectory.GetDirectories();

                if (finaFile.Length == 0 && dinaSubDirectory.Length == 0)
                {
                    spList.Add(dinDirectory.FullName);
                }
            }
            dinaSubDirectory = null;
            dinDirectory = null;
        }

        /// <summary>
        /// Reads and discards lines until one contains pDelimiter, returns that line, and leaves
        /// the reader positioned after it. Returns null when the stream runs out first, and for any
        /// exception. A null pDelimiter is one such case, because Contains then throws.
        /// </summary>
        public String FileFindDelimiter(ref StreamReader pStreamFrom, String pDelimiter)
        {
            bool bpSuccess = false;
            String pLine = null;

            try
            {
                pLine = null;
                pLine = pStreamFrom.ReadLine();
                while (!bpSuccess)
                {
                    if (!String.IsNullOrEmpty(pLine))
                    {
                        if (pLine.Contains(pDelimiter)) bpSuccess = true;
                    }

                    if (!bpSuccess)
                    {
                        pLine = null;
                        pLine = pStreamFrom.ReadLine();
                        if (pStreamFrom.EndOfStream)
                        {
                            pLine = null;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                pLine = null;
                String spError = e.Message;
            }

            return pLine;
        }

        /// <summary>
        /// Leaves an empty file at spFilename. An existing file is deleted and recreated with
        /// length zero; a missing one is created only when bpCreate is set. Returns spFilename, or
        /// "" when the file was missing and not created.
        /// </summary>
        public String FileOverwrite(String spFilename, bool bpCreate)
        {
            FileInfo fioFile = new FileInfo(spFilename);

            if (!fioFile.Exists)
            {
                if (bpCreate)
                {
                    FileStream fs = new FileStream(spFilename, FileMode.Create);
                    fs.Close();

                }
                else
                {
                    return "";
                }
            }
            else
            {
                fioFile.Delete();

                FileStream fs = new FileStream(spFilename, FileMode.Create);
                fs.Close();
            }

            return spFilename;
        }

        /// <summary>
        /// Replaces spFilename with spFileContent, following the same create rules as the overload
        /// above. With bpIsImage the bytes are written unchanged. Otherwise they are decoded as
        /// UTF-8 text and written back through a StreamWriter, whose default encoding is UTF-8.
        /// </summary>
        public String FileOverwrite(String spFilename, Byte[] spFileContent, bool bpCreate, bool bpIsImage)
        {
            FileInfo fioFile = new FileInfo(spFilename);
            FileStream fs;
            MemoryStream msAscii = null;

            if (!fioFile.Exists)
            {
                if (bpCreate)
                {
                    fs = new FileStream(spFilename, FileMode.Create, System.IO.FileAccess.Write);
                }
                else
                {
                    return "";
                }
            }
            else
            {
                fioFile.Delete();

                fs = new FileStream(spFilename, FileMode.Create, System.IO.FileAccess.Write);
            }

            if(bpIsImage)
            {
                fs.Write(spFileContent, 0, spFileContent.Length);
            }
            else
            {
                String spFileContent1 = null;
                System.Text.UTF8Encoding myUTF8 = new System.Text.UTF8Encoding();

                msAscii = new MemoryStream();
                StreamWriter myStreamWriterCopy = new StreamWriter(msAscii);
                // A UTF8Encoding built with its default constructor does not throw on invalid byte
                // sequences but turns them into replacement characters, so malformed input still
                // produces a file.
                spFileContent1 = myUTF8.GetString(spFileContent, 0, spFileContent.Length);
                myStreamWriterCopy.Write(spFileContent1);
                myStreamWriterCopy.Flush();
                // The memory stream is rewound before CopyTo so its content is read from the
                // beginning.
                msAscii.Seek(0, SeekOrigin.Begin);
                msAscii.CopyTo(fs, (int)msAscii.Length);
            }

            fs.Close();

            return spFilename;
        }

        /// <summary>
        /// Makes sure a file exists without touching an existing one: a missing file is created
        /// empty when bpCreate is set. Returns spFilename, or "" when it was missing and not
        /// created.
        /// </summary>
        public String FileProcess(String spFilename, bool bpCreate)
        {
            FileInfo fioFile = new FileInfo(spFilename);
            
            if (!fioFile.Exists)
            {
                if (bpCreate)
                {
                    FileStream fs = new FileStream(spFilename, FileMode.Create);
                    fs.Close();

                }
                else
                {
                    return "";
                }
            }

            return spFilename;
        }

        /// <summary>
        /// Joins the directory returned by FileDirectoryProcess and the file name with a backslash,
        /// then applies the same create rule to the file. Returns the full path, or "" when the
        /// file is missing and not created.
        /// </summary>
        public String FileProcess(String spPath, String spFilename, bool bpCreate)
        {
            String spFilenameFullPath = "";
            String spPropPath = spPath;

            spPropPath = FileDirectoryProcess(spPropPath, bpCreate);

            spFilenameFullPath = spPropPath + "\\" + spFilename;

            FileInfo fioFile = new FileInfo(spFilenameFullPath);

            if (!fioFile.Exists)
            {
                if (bpCreate)
                {
                    FileStream fs = new FileStream(spFilenameFullPath, FileMode.Create);
                    fs.Close();

                }
                else
                {
                    return "";
                }
            }

            return spFilenameFullPath;
        }

        /// <summary>
        /// True when the file's whole text contains spValue, using String.IndexOf, which is
        /// culture-sensitive and case-sensitive. The file is opened before the try, so a missing or
        /// locked file throws to the caller, while errors during reading return false.
        /// </summary>
        public bool FileSearch(String spFilename, String spValue)
        {
            FileStream fsInput = new FileStream(spFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            StreamReader srInput = new StreamReader(fsInput);

            try
            {
                if (srInput.ReadToEnd().IndexOf(spValue) != -1) return true;
            }

            catch (Exception e)
            {
                String spMessage = e.Message;
            }
            finally
            {
                if (srInput != null)
                {
                    fsInput.Close();
                    srInput.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// Writes a copy of spFilename to spToFilename (created or truncated) with every
        /// case-sensitive occurrence of spValue replaced by spReplace. The source is left
        /// unchanged. The result is false whenever the method returns. Errors while reading or
        /// replacing, such as an empty spValue, are swallowed and leave spToFilename empty.
        /// </summary>
        public bool FileSearchAndReplace(String spFilename, String spToFilename, String spValue, String spReplace)
        {
            String spFilenameStart = spFilename;

            String spFileString = null;

            FileStream fsInput = new FileStream(spFilenameStart, FileMode.Open, FileAccess.Read, FileShare.Read);
            StreamReader srInput = new StreamReader(fsInput);


            FileStream fsOutput = new FileStream(spToFilename, System.IO.FileMode.Create);
            StreamWriter swOutput = new StreamWriter(fsOutput);

            try
            {
                spFileString = srInput.ReadToEnd();
                spFileString = spFileString.Replace(spValue, spReplace);
                swOutput.Write(spFileString);
            }

            catch (Exception e)
            {
                String spMessage = e.Message;
            }
            finally
            {
                if (srInput != null)
                {
                    fsInput.Close();
                    srInput.Close();
                }

                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces text inside spFilename itself. The result goes to spFilename + ".Temp", for
        /// example "cfg.xml.Temp", which is then copied over the original and deleted. Every
        /// case-sensitive occurrence is replaced, and the result is false whenever the method
        /// returns.
        /// </summary>
        public bool FileReplace(String spFilename, String spValue, String spReplace)
        {
            String spFilenameStart = spFilename;
            String spFilenameTemporary = spFilename + ".Temp";

            String spFileString = null;

            FileStream fsInput = new FileStream(spFilenameStart, FileMode.Open, FileAccess.Read, FileShare.Read);
            StreamReader srInput = new StreamReader(fsInput);

            FileStream fsOutput = new FileStream(spFilenameTemporary, FileMode.Create);
            StreamWriter swOutput = new StreamWriter(fsOutput);

            try
            {
                spFileString = srInput.ReadToEnd();
                spFileString = spFileString.Replace(spValue, spReplace);
                swOutput.Write(spFileString);
            }

            catch (Exception e)
            {
                String spMessage = e.Message;
            }
            finally
            {
                if (srInput != null)
                {
                    fsInput.Close();
                    srInput.Close();
                }

                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }

            File.Copy(spFilenameTemporary, spFilenameStart, true);

            FileInfo fioFile = new FileInfo(spFilenameTemporary);
            fioFile.Delete();

            return false;
        }

        /// <summary>
        /// Returns the first row whose value in column npColumnNumber, as text, equals spKey
        /// exactly, or null when none does. DBNull compares as "".
        /// </summary>
        public DataRow FindDataTableEntry(DataTable pDataTable, int npColumnNumber, String spKey)
        {
            foreach (DataRow myDataRow in pDataTable.Rows)
            {
                if (myDataRow[npColumnNumber].ToString() == spKey)
                {
                    return myDataRow;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first row whose three given columns equal, as text, the key's PropID
        /// (converted to text), PropType and PropDescription respectively, or null when none
        /// matches.
        /// </summary>
        public DataRow FindDataTableEntry(DataTable pDataTable, int npColumnNumber1, int npColumnNumber2, int npColumnNumber3, TypeDescription spKey)
        {
            foreach (DataRow myDataRow in pDataTable.Rows)
            {
                if (myDataRow[npColumnNumber1].ToString() == Convert.ToString(spKey.PropID) && myDataRow[npColumnNumber2].ToString() == spKey.PropType && myDataRow[npColumnNumber3].ToString() == spKey.PropDescription)
                {
                    return myDataRow;
                }
            }

            return null;
        }

        /// <summary>
        /// The boolean form of the three-column lookup: true as soon as one row matches all three
        /// values.
        /// </summary>
        public bool FindDataTableEntryExists(DataTable pDataTable, int npColumnNumber1, int npColumnNumber2, int npColumnNumber3, TypeDescription spKey)
        {
            bool exists = false;

            foreach (DataRow myDataRow in pDataTable.Rows)
            {
                if (myDataRow[npColumnNumber1].ToString() == Convert.ToString(spKey.PropID) && myDataRow[npColumnNumber2].ToString() == spKey.PropType && myDataRow[npColumnNumber3].ToString() == spKey.PropDescription)
                {
                    exists = true;
                    break;
                }

            }

            return exists;
        }

        /// <summary>
        /// Returns the text in column npColumnNumber of the row at a 0-based position, unlike the
        /// 1-based DataSet helpers. Returns null when the position is past the last row.
        /// </summary>
        public String FindDataTableEntry(DataTable pDataTable, int npColumnNumber, int npRowNumber)
        {
            int npRow = 0;
            String spPropEntry = null;

            foreach (DataRow myDataRow in pDataTable.Rows)
            {
                if (npRow == npRowNumber)
                {
                    spPropEntry = myDataRow[npColumnNumber].ToString();
                    break;
                }
                npRow++;
            }

            return spPropEntry;
        }

        /// <summary>
        /// Produces a dictionary key for the file that is not yet taken by inserting '-' before the
        /// extension until the key is free; from the first retry on, the extension is upper-cased.
        /// With "a.txt" taken, the first pass cuts its four extension characters and gives
        /// "a-.TXT"; if that is taken too, "a--.TXT". A file without an extension becomes
        /// "README-", then "README--". Lookups use the dictionary's comparer.
        /// </summary>
        public String FindFilenameUniqueKey(FileInfo pFile, SortedDictionary<String, String> spDictionary)
        {
            bool bpIsPresent = false;

            String spPropKeyUniqueFilename = pFile.Name;
            bpIsPresent = spDictionary.ContainsKey(spPropKeyUniqueFilename);

            while (bpIsPresent)
            {
                // The cut is the length of the file's real extension, so each pass removes exactly
                // that suffix before adding "-" and the upper-cased extension again.
                spPropKeyUniqueFilename = spPropKeyUniqueFilename.Substring(0, spPropKeyUniqueFilename.Length - pFile.Extension.Length) + "-" + pFile.Extension.ToUpper();
                bpIsPresent = spDictionary.ContainsKey(spPropKeyUniqueFilename);
            }

            return spPropKeyUniqueFilename;
        }

        /// <summary>
        /// The string form inserts '-' before the last dot of the current key on each pass and
        /// keeps the extension's case: "a.txt" becomes "a-.txt", then "a--.txt". A name without a
        /// dot gets the dash appended, so "notes" becomes "notes-".
        /// </summary>
        public String FindFilenameUniqueKey(String pFileName, SortedDictionary<String, String> spDictionary)
        {
            bool bpIsPresent = false;

            String spPropKeyUniqueFilename = pFileName;
            bpIsPresent = spDictionary.ContainsKey(spPropKeyUniqueFilename);

            while (bpIsPresent)
            {
                int npPos = spPropKeyUniqueFilename.LastIndexOf(".");
                if (npPos < 0) npPos = spPropKeyUniqueFilename.Length;
                spPropKeyUniqueFilename = spPropKeyUniqueFilename.Substring(0, npPos) + "-" + spPropKeyUniqueFilename.Substring(npPos);
                bpIsPresent = spDictionary.ContainsKey(spPropKeyUniqueFilename);
            }

            return spPropKeyUniqueFilename;
        }

        /// <summary>
        /// Parses pString with the conventions of culture pCulture and formats the result with
        /// pFormat in that same culture, so an en-GB culture reads the day before the month.
        /// Unknown culture names throw CultureNotFoundException and unparseable text throws
        /// FormatException. A value equal to DateTime.MinValue returns "".
        /// </summary>
        public String FormatDateTime(String pString, String pCulture, String pFormat)
        {
            CultureInfo myRequestingCulture = new System.Globalization.CultureInfo(pCulture);
            IFormatProvider culture = new CultureInfo(pCulture, true); // true = ignore culture
            DateTime myDateTime = DateTime.MinValue;

            myDateTime = DateTime.Parse(pString.ToString(), culture);
            if (myDateTime == DateTime.MinValue) return String.Empty;

            return myDateTime.ToString(pFormat, myRequestingCulture);
        }

        /// <summary>
        /// Parses pString as a decimal under pCulture and formats it with pFormat: "1234.5" with
        /// en-US and "N2" gives "1,234.50". Unparseable text throws FormatException, and only
        /// Decimal.MinValue returns "".
        /// </summary>
        public String FormatDecimal(String pString, String pCulture, String pFormat)
        {
            CultureInfo myRequestingCulture = new System.Globalization.CultureInfo(pCulture);
            IFormatProvider culture = new CultureInfo(pCulture, true); // true = ignore culture
            decimal myDecimal = 0;

            myDecimal = decimal.Parse(pString.ToString(), culture);
            if (myDecimal == Decimal.MinValue) return String.Empty;

            return myDecimal.ToString(pFormat, myRequestingCulture);

        }

        /// <summary>
        /// Builds a DateTime from text parts where pYear is an offset from 2000 and month and day
        /// are 1-based. From year 1, pYear "5" adds 1999 + 5 years and reaches year 2005. pMonth
        /// "3" then adds two months and pDay "14" adds thirteen days, before hours, minutes and
        /// seconds are added. Out-of-range parts roll over rather than fail: pMonth "13" adds
        /// twelve months, into the first month of the next year. Non-numeric parts throw
        /// FormatException.
        /// </summary>
        public DateTime GetDateTime(String pYear, String pMonth, String pDay, String pHour, String pMinute, String pSecond)
        {
            DateTime dtmPropDateTime = DateTime.MinValue;
            DateTime DateTimeTemp = dtmPropDateTime.AddYears(1999 + Convert.ToInt32(pYear));
            DateTimeTemp = DateTimeTemp.AddMonths(Convert.ToInt32(pMonth) - 1);
            DateTimeTemp = DateTimeTemp.AddDays(Convert.ToInt32(pDay) - 1);
            DateTimeTemp = DateTimeTemp.AddHours(Convert.ToDouble(pHour));
            DateTimeTemp = DateTimeTemp.AddMinutes(Convert.ToDouble(pMinute));
            dtmPropDateTime = DateTimeTemp.AddSeconds(Convert.ToDouble(pSecond));

            return dtmPropDateTime;
        }

        /// <summary>
        /// Formats the time of day as hours and minutes, each padded to two digits, so 9 hours 5
        /// minutes gives "09:05".
        /// </summary>
        public String GetTime(DateTime pDateTime)
        {
            String spHours = pDateTime.Hour.ToString();
            String spMinutes = pDateTime.Minute.ToString();

            if (spHours.Length < 2) spHours = "0" + pDateTime.Hour.ToString();
            if (spMinutes.Length < 2) spMinutes = "0" + pDateTime.Minute.ToString();

            return spHours + ":" + spMinutes;
        }

        /// <summary>
        /// Reads "HH:mm" text: characters 0-1 are the hours and 3-4 the minutes, whatever the
        /// separator is. "14:30" gives 14:30 on the first day of year 2001, which is year 1 plus
        /// 2000 years. Text shorter than five characters throws ArgumentOutOfRangeException.
        /// </summary>
        public DateTime GetTime(String pTime)
        {
            DateTime dtmPropDateTime = DateTime.MinValue;
            DateTime DateTimeTemp = dtmPropDateTime.AddYears(2000); // Time isn't a valid date, so use a remote date
            DateTimeTemp = DateTimeTemp.AddHours(Convert.ToDouble(pTime.Substring(0, 2)));
            dtmPropDateTime = DateTimeTemp.AddMinutes(Convert.ToDouble(pTime.Substring(3, 2)));

            return dtmPropDateTime;
        }

        /// <summary>
        /// Returns the directory of a service's executable from the ImagePath value under its
        /// registry key. A value starting with a quote loses its first and last characters, then
        /// everything from the last backslash on is cut, so a quoted C:\Prog\svc.exe gives C:\Prog.
        /// Returns null when ImagePath is absent. A service without a registry key makes OpenSubKey
        /// return null, so the next line throws NullReferenceException.
        /// </summary>
        public String GetWindowsServicePath(String pServiceName)
        {
            int npPos;
            String spPropRegistryValue = null;
            String spPropPathName = null;

            key = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\" + pServiceName);

            if (key.GetValue("ImagePath") != null)
            {
                spPropRegistryValue = key.GetValue("ImagePath").ToString();
                if (spPropRegistryValue.StartsWith("\""))
                {
                    spPropRegistryValue = spPropRegistryValue.Substring(1, spPropRegistryValue.Length - 2);
                }

                npPos = spPropRegistryValue.LastIndexOf("\\");
                spPropPathName = spPropRegistryValue.Substring(0, npPos);
            }

            return spPropPathName;
        }

        /// <summary>
        /// Reads the Windows product name, build number, and major and minor version from the
        /// CurrentVersion registry key, and returns null when that key has no CurrentVersion value.
        /// npMinimum and npMaximum carry the major and minor numbers into TypeWindowsVersion.
        /// </summary>
        public TypeWindowsVersion GetWindowsVersion()
        {
            TypeWindowsVersion ptwvQuery = null;
            int npMinimum = 0;
            int npMaximum = 0;
            String spPropBuild = null;

            key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");

            if (key.GetValue("CurrentVersion") != null)
            {
                // Convert.ToInt16 turns a missing CurrentMajorVersionNumber into 0, which sends
                // such systems to the branch that parses the dotted CurrentVersion text, where
                // "6.1" gives 6 and 1.
                npMinimum = Convert.ToInt16(key.GetValue("CurrentMajorVersionNumber"));
                if (npMinimum < 6)
                {
                    String[] spVersionParts = key.GetValue("CurrentVersion").ToString().Split('.');
                    npMinimum = Convert.ToInt16(spVersionParts[0]);
                    npMaximum = Convert.ToInt16(spVersionParts[1]);
                }
                else // For windows 8 and above
                {
                    // In this branch both numbers come from the separate DWORD values rather than
                    // the dotted text, so a major number of 10 with minor 0 gives 10 and 0.
                    npMaximum = Convert.ToInt16(key.GetValue("CurrentMinorVersionNumber"));
                }

                String spPropName = key.GetValue("ProductName").ToString();
                spPropBuild = key.GetValue("CurrentBuildNumber").ToString();

                ptwvQuery = new TypeWindowsVersion(spPropName, spPropBuild, npMinimum, npMaximum);
            }

            return ptwvQuery;
        }

        /// <summary>
        /// Reports whether the file can be opened for reading with no sharing allowed; any
        /// IOException counts as locked. Access-denied errors are not IOExceptions and reach the
        /// caller.
        /// </summary>
        public bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            
            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch(IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            
            //file is not locked
            return false;
        }

        /// <summary>
        /// True when a connection can be opened with the given string, and the using block closes
        /// it again at once. Only SqlException is turned into false, so a malformed connection
        /// string throws from the SqlConnection constructor to the caller.
        /// </summary>
        public bool IsServerConnected(string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                try
                {
                    conn.Open();
                    return true;
                }
                catch (SqlException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Refreshes the controller and reports whether its status text is "Running"; any exception
        /// during the check also counts as running.
        /// </summary>
        public bool IsServiceRunning(ServiceController pmyController)
        {
            bool bpIsRunning = false;

            try
            {
                pmyController.Refresh();

                if (pmyController.Status.ToString() == "Running")
                {
                    bpIsRunning = true;
                }
            }
            catch (Exception)
            {
                bpIsRunning = true; // Might be a kernel driver
            }

            return bpIsRunning;
        }

        /// <summary>
        /// True when the year, month and day of pDateTime equal those of the local current time;
        /// the time of day and the DateTimeKind are not considered.
        /// </summary>
        public bool IsToday(System.DateTime pDateTime)
        {
            bool bpIsToday = false;

            try
            {
                if (pDateTime.Year == System.DateTime.Now.Year)
                {
                    if (pDateTime.Month == System.DateTime.Now.Month)
                    {
                        if (pDateTime.Day == System.DateTime.Now.Day)
                        {
                            bpIsToday = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                bpIsToday = false;
            }

            return bpIsToday;
        }

        /// <summary>
        /// Writes one entry to wpWriter: "\r\nLog Entry : ", then the time and date in the current
        /// culture's long patterns, then "  :" and the message. The writer is flushed so the entry
        /// reaches the underlying store at once.
        /// </summary>
        public void LogAppend(String spMessage, TextWriter wpWriter)
        {
            wpWriter.Write("\r\nLog Entry : ");
            wpWriter.Write("{0} {1}", System.DateTime.Now.ToLongTimeString(), System.DateTime.Now.ToLongDateString());
            wpWriter.WriteLine("  :{0}", spMessage);
            wpWriter.Flush();
        }

        /// <summary>
        /// Writes an Error entry with event id 8001 and category 1 under event source spEvent.
        /// EventLog.WriteEntry registers the source when it does not exist yet, which requires
        /// administrative rights.
        /// </summary>
        public void LogEvent(String spEvent, String spString)
        {
            System.Diagnostics.EventLog.WriteEntry(spEvent, spString, EventLogEntryType.Error, 8001, 1);
        }

        /// <summary>
        /// Writes an Error entry describing the exception: declaring type and method from
        /// TargetSite, then source, message and stack trace, separated by blank lines. TargetSite
        /// is null for an exception that was never thrown, and this line then throws
        /// NullReferenceException.
        /// </summary>
        public void LogEvent(String spEvent, Exception ex)
        {
            System.Diagnostics.EventLog.WriteEntry(spEvent,
                "Method: " + ex.TargetSite.DeclaringType.FullName + "." + ex.TargetSite.Name + "()\r\n\r\n" +
                "Source: " + ex.Source + "\r\n\r\n" +
                "Message: " + ex.Message + "\r\n\r\n" +
                "StackTrace: " + ex.StackTrace + "\r\n\r\n", EventLogEntryType.Error, 8001, 1);
        }

        /// <summary>
        /// Doubles every backslash, so "C:\a" becomes "C:\\a"; a null argument throws.
        /// </summary>
        public String MakeSafe(String spText)
        {
            return spText.Replace("\\", "\\\\");
        }

        /// <summary>
        /// Looks up message spCode under category spMessageType in the XML file and fills its
        /// numbered placeholders from spaMessageVariable. With the text "File &amp;&amp;1 missing",
        /// code "E12" and ["a.txt"], the result is "E12: File a.txt missing". A message that has no
        /// "&amp;&amp;", or is empty, is returned as stored, without the code prefix.
        /// </summary>
        public String MessageFormat(String spFilename, String spMessageCategory, String spMessageType, String spCode, ArrayList spaMessageVariable)
        {
            String spPropCode = spCode;
            String spPropMessage = "";
            String spPropMessageType = spMessageType;

            spPropMessage = XmlRetrieveProfileItemValue(spFilename, spPropMessageType, spPropCode);

            if (String.IsNullOrEmpty(spPropMessage) || spPropMessage.IndexOf("&&") == -1)
            {
                return spPropMessage;
            }

            for (int npIndex = 0; npIndex < spaMessageVariable.Count; npIndex++)
            {
                // Placeholders are numbered from 1, so list index 0 fills "&&1" and index 1 fills
                // "&&2".
                spPropMessage = StringFindAndReplace(spPropMessage, "&&" + (npIndex + 1), spaMessageVariable[npIndex].ToString());
            }

            // The code prefix is added only on this path, so it appears only on messages that had
            // placeholders.
            spPropMessage = spPropCode + ": " + spPropMessage;

            return spPropMessage;
        }

        /// <summary>
        /// Returns pObject unchanged when input and output are the same non-string type, and its
        /// ToString text otherwise, so a string comes back as its own text. A null pObject throws
        /// when the text form is chosen.
        /// </summary>
        public Object ObjectSetValueByType(Object pObject, Type pTypeInput, Type pTypeOutput)
        {
            if (pTypeInput == pTypeOutput && pTypeOutput.FullName != "System.String")
            {
                return pObject;
            }
            else
            {
                return pObject.ToString();
            }
        }

        /// <summary>
        /// Left-pads pNumber with '0' characters up to pNumberOfDigits, so "42" with 5 gives
        /// "00042". Longer text is returned unchanged, as is null or empty input.
        /// </summary>
        public String PadNumber(String pNumber, int pNumberOfDigits)
        {
            String spPropOutput = pNumber;

            try
            {
                if (!String.IsNullOrEmpty(pNumber))
                {
                    if (pNumber.Length < pNumberOfDigits)
                    {
                        for (int npIndex = pNumber.Length; npIndex < pNumberOfDigits; npIndex++)
                        {
                            spPropOutput = '0' + spPropOutput;
                        }
                    }
                }
            }
            catch
            {
                spPropOutput=null;
            }

            return spPropOutput;
        }

        /// <summary>
        /// Base64-decodes the trimmed text and reads the resulting bytes as UTF-8, so "cGFzcw=="
        /// gives "pass". Null input, or text that is not valid Base64, returns null. The
        /// connection-string builders read their stored values through this method.
        /// </summary>
        public String PasswordDecrypt(String psPassword)
        {
            byte[] buffer = null; 
            String spPass = psPassword;
            try
            {
                buffer = Convert.FromBase64String(spPass.Trim());
                spPass = Encoding.UTF8.GetString(buffer);
            }
            catch
            {
                spPass=null;
            }

            return spPass;
        }
        /// <summary>
        /// The inverse of PasswordDecrypt: trims the text, then Base64-encodes its UTF-8 bytes, so
        /// "pass" gives "cGFzcw==". Leading and trailing spaces are lost, and null returns null.
        /// </summary>
        public String PasswordEncrypt(String psPassword)
        {
            String spPass = psPassword;
            try
            {
                spPass = Convert.ToBase64String(Encoding.UTF8.GetBytes(spPass.Trim()));
            }
            catch
            {
                spPass=null;
            }

            return spPass;
        }

        /// <summary>
        /// Builds the four state image paths for a function as path + function + "Dta_" + state
        /// letter + colour + ".GIF", with N, H, P and G for the four ref results.
        /// ("img/","Save","Blue") gives "img/SaveDta_NBlue.GIF". PropNoValue as the colour leaves
        /// the colour out. The result is true.
        /// </summary>
        public bool QueryImageAll(String spPicturePath, String spImageFunction, String spBackgroundColour, ref String spImageNormal, ref String spImageHighlighted, ref String spImagePush, ref String spImageGrey)
        {
            if(spBackgroundColour==Constant.PropNoValue)
            {
                spBackgroundColour="";
            }
            spImageNormal = spPicturePath + spImageFunction + "Dta_N" + spBackgroundColour +".GIF";
            spImageHighlighted = spPicturePath + spImageFunction + "Dta_H" + spBackgroundColour +".GIF";
            spImagePush = spPicturePath + spImageFunction + "Dta_P" + spBackgroundColour +".GIF";
            spImageGrey = spPicturePath + spImageFunction + "Dta_G" + spBackgroundColour +".GIF";

            return true;
        }

        /// <summary>
        /// Removes leading '0' characters: "00120" gives "120", and "000" gives "" because the loop
        /// then runs to the end. Null throws.
        /// </summary>
        public String RemoveLeadingZeroes(String spString)
        {
            int npPos = -1;
            String spPropString = spString;
            StringBuilder sbPropString = new StringBuilder();

            sbPropString.Append(spString);
            for (npPos = 0; npPos < spString.Length; npPos++)
            {
                if (spPropString.Substring(npPos, 1) != "0") break;
            }

            if (npPos > 0)
            {
                sbPropString.Remove(0, npPos);
            }

            return sbPropString.ToString();
        }

        /// <summary>
        /// Serialises the DataSet's schema to XML in memory, loads it as an XmlDocument and fills
        /// spaStringTypes through XmlDocumentGetSchema. It then replaces base64Binary types with
        /// string through XmlSchemaTimestampToString. The converted document is both returned and
        /// stored in pXmlDocumentSchema, while spaStringTypes is computed from the schema before
        /// conversion.
        /// </summary>
        public XmlDocument SchemaFromDataSet(DataSet pDataSet, ref XmlDocument pXmlDocumentSchema, ref ArrayList spaStringTypes)
        {
            ArrayList spaStringQueryTypes = new ArrayList();
            MemoryStream msAscii1 = new MemoryStream();
            XmlDocument xdoPropSchema = new XmlDocument();

            pDataSet.WriteXmlSchema(msAscii1);
            msAscii1.Seek(0, SeekOrigin.Begin);
            xdoPropSchema.Load(msAscii1);
            XmlDocumentGetSchema(xdoPropSchema, ref spaStringQueryTypes);
            xdoPropSchema = XmlSchemaTimestampToString(xdoPropSchema);

            pXmlDocumentSchema = xdoPropSchema;
            spaStringTypes = spaStringQueryTypes;
            msAscii1.Close();

            return xdoPropSchema;
        }

        /// <summary>
        /// Like the overload above but without the base64Binary conversion. It also returns,
        /// through spaSchema, the alternating element-name and .NET type-name list built by
        /// XmlDocumentGetSchema.
        /// </summary>
        public XmlDocument SchemaFromDataSet(DataSet pDataSet, ref XmlDocument pXmlDocumentSchema, ref ArrayList spaStringTypes, ref ArrayList spaSchema)
        {
            ArrayList spaStringQueryTypes = new ArrayList();
            ArrayList spaQuerySchema = new ArrayList();

            MemoryStream msAscii1 = new MemoryStream();
            XmlDocument xdoPropSchema = new XmlDocument();

            pDataSet.WriteXmlSchema(msAscii1);
            msAscii1.Seek(0, SeekOrigin.Begin);
            xdoPropSchema.Load(msAscii1);

            pXmlDocumentSchema = xdoPropSchema;
            XmlDocumentGetSchema(xdoPropSchema, ref spaStringQueryTypes, ref spaQuerySchema);
            spaStringTypes = spaStringQueryTypes;
            spaSchema = spaQuerySchema;

            msAscii1.Close();

            return xdoPropSchema;
        }

        /// <summary>
        /// Makes sure spPath and a subdirectory named after today as year-month-day exist. The
        /// parts are not zero-padded, so month 3 and day 7 give a name ending "-3-7". Creates
        /// spFilename in that subdirectory when missing and returns its full path. bpCreated is set
        /// to true only when the file was created here; otherwise it keeps the value the caller
        /// passed.
        /// </summary>
        public String ServerFileCreate(String spPath, String spFilename, ref bool bpCreated)
        {
            DateTime dtmPropNow = DateTime.Now;
            String spPropDate = "";
            String spPropFilenameFullPath = "";

            DirectoryInfo dioDirectory = new DirectoryInfo(spPath);

            if (!dioDirectory.Exists)
            {
                dioDirectory.Create();
            }

            spPropDate = dtmPropNow.Year + "-" + dtmPropNow.Month + "-" + dtmPropNow.Day;
            String spDirectoryFullPath = spPath + "\\" + spPropDate;
            dioDirectory = new DirectoryInfo(spDirectoryFullPath);
            if (!dioDirectory.Exists)
            {
                dioDirectory.Create();
            }

            spPropFilenameFullPath = spDirectoryFullPath + "\\" + spFilename;
            FileInfo fioFile = new FileInfo(spPropFilenameFullPath);

            if (!fioFile.Exists)
            {
                FileStream fs = new FileStream(spPropFilenameFullPath, FileMode.Create);
                fs.Close();
                bpCreated = true;
            }

            return spPropFilenameFullPath;
        }

        /// <summary>
        /// Returns today's dated path for spFilename under spPath, built as in ServerFileCreate,
        /// when that file exists, and "" otherwise. The dated directory is created if missing
        /// whatever bpCreate says; bpCreate applies only to spPath. An existing file is opened for
        /// reading with read sharing and closed again, so a file another process holds open for
        /// writing makes this throw.
        /// </summary>
        public String ServerFilePath(String spPath, String spFilename, bool bpCreate)
        {
            DateTime dtmPropNow = DateTime.Now;
            String spPropDate = "";
            String spPropDirectoryFullPath = "";
            String spFilenameFullPath = "";
            String spPropPath = spPath;

            spPropPath = FileDirectoryProcess(spPropPath, bpCreate);

            spPropDate = dtmPropNow.Year + "-" + dtmPropNow.Month + "-" + dtmPropNow.Day;
            spPropDirectoryFullPath = spPropPath + "\\" + spPropDate;
            spPropDirectoryFullPath = FileDirectoryProcess(spPropDirectoryFullPath, true);
            spFilenameFullPath = spPropDirectoryFullPath + "\\" + spFilename;

            FileInfo fioFile = new FileInfo(spFilenameFullPath);

            if (fioFile.Exists)
            {
                FileStream fs = new FileStream(spFilenameFullPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                fs.Close();
            }
            else
            {
                return "";
            }

            return spFilenameFullPath;
        }

        /// <summary>
        /// True when a controller's ServiceName equals spServicename exactly, case included.
        /// </summary>
        public bool ServiceSearch(ServiceController[] paController, String spServicename)
        {
            bool bpFound = false;

            for (int npIndex = 0; npIndex < paController.Length; npIndex++)
            {
                if (paController[npIndex].ServiceName == spServicename)
                {
                    bpFound = true;
                    break;
                }
            }

            return bpFound;
        }

        /// <summary>
        /// Pauses the service only when its refreshed status is Running, without waiting for the
        /// Paused state. A service that cannot pause throws, and the exception is passed on.
        /// </summary>
        public void ServicePause(ServiceController pmyController)
        {
            try
            {
                // Refresh and check the status.
                pmyController.Refresh();
                if (pmyController.Status == ServiceControllerStatus.Running)
                {
                    pmyController.Pause();
                }
            }
            catch (Exception caught)
            {
                throw caught;
            }
        }

        /// <summary>
        /// Continues the service only when its refreshed status is Paused, without waiting for it
        /// to run again; errors are passed on.
        /// </summary>
        public void ServiceResume(ServiceController pmyController)
        {
            try
            {
                // Refresh and check the status.
                pmyController.Refresh();
                if (pmyController.Status == ServiceControllerStatus.Paused)
                {
                    pmyController.Continue();
                }
            }
            catch (Exception caught)
            {
                throw caught;
            }
        }

        /// <summary>
        /// Sends a start request unless the refreshed status text is Running. Other states, pending
        /// ones included, get a Start call, and the method does not wait for the service to come
        /// up. Errors are passed on.
        /// </summary>
        public void ServiceStart(ServiceController pmyController)
        {
            try
            {
                pmyController.Refresh();

                // Refresh and check the status.
                if (pmyController.Status.ToString()!="Started")
                {
                    if (pmyController.Status.ToString()!="Running")
                    {
                        pmyController.Start();
                    }
                }
            }
            catch (Exception caught)
            {
                throw caught;
            }
        }

        /// <summary>
        /// Sends a stop request when the service is not already Stopped and accepts stop requests.
        /// It does not wait, and any exception is swallowed.
        /// </summary>
        public void ServiceStop(ServiceController pmyController)
        {
            try
            {
                // Refresh and check the status.
                pmyController.Refresh();
                if ((pmyController.Status.ToString() != "Stopped") && pmyController.CanStop)
                {
                    pmyController.Stop();
                }
            }
            catch (Exception e)
            {
                String spError = e.Message;
            }
        }

        /// <summary>
        /// Stops the local SysMain service, then sets its start mode through WMI: Disabled when
        /// pIsDisable is true, Automatic otherwise. Re-enabling does not start the service again.
        /// The GetWindowsServicePath call throws when the service has no registry key, which ends
        /// the method before anything is stopped.
        /// </summary>
        public void ServiceSuperfetchDisable(Boolean pIsDisable)
        {
            ServiceController[] scServices;
            scServices = ServiceController.GetServices();

            ServiceController pmyController;

            pmyController = new ServiceController("SysMain");
            pmyController.MachineName = System.Environment.MachineName;

            GetWindowsServicePath(pmyController.ServiceName);

            ServiceStop(pmyController);
            if (pIsDisable)
            {
                ChangeServiceStartMode(pmyController.MachineName, pmyController.ServiceName, "Disabled");
            }
            else
            {
                ChangeServiceStartMode(pmyController.MachineName, pmyController.ServiceName, "Automatic");
            }
        }

        /// <summary>
        /// Opens the system policy key with write access and sets EnableLinkedConnections to the
        /// DWORD 1 only when that value is absent; an existing value is left as it is. Opening the
        /// key for writing needs administrative rights. The key is returned closed when a value was
        /// written, open otherwise, and null when the key does not exist.
        /// </summary>
        public RegistryKey SetEnableLinkedConnections()
        {
            UInt32 linkedValue = Convert.ToUInt32(1);

            keyEnableLinkedConnections = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System", true);

            if (keyEnableLinkedConnections != null)
            {
                if (keyEnableLinkedConnections.GetValue("EnableLinkedConnections") == null)
                {
                    keyEnableLinkedConnections.SetValue("EnableLinkedConnections", linkedValue, RegistryValueKind.DWord);
                    keyEnableLinkedConnections.Close();
                }
            }

            return keyEnableLinkedConnections;
        }

        /// <summary>
        /// Turns a SqlException into a short message chosen by its Number, which SqlException takes
        /// from its first error. Several texts end in "for " or "this " so the caller can append
        /// the object concerned. Unlisted numbers give "Unexpected SQL Error. Error code: "
        /// followed by the number.
        /// </summary>
        public String SqlErrorAnalyse(SqlException e)
        {
            const int PropSqlErrorDuplicateIndex1 = 2601;
            const int PropSqlErrorDuplicateIndex2 = 2627;
            const int PropSqlErrorForeignKey = 547;
            const int PropSqlErrorInvalidDateTime = 242;
            const int PropSqlErrorInvalidObjectName = 208;

            StringBuilder sbErrorMessage = new StringBuilder();

            switch (e.Number)
            {
                case PropSqlErrorInvalidObjectName:
                    sbErrorMessage.Append(e.Message + " for ");
                    break;
                case PropSqlErrorInvalidDateTime:
                    sbErrorMessage.Append("Invalid field format. Please check that dates are in correct regional format.");
                    break;
                case PropSqlErrorForeignKey:
                    sbErrorMessage.Append("Dependant data exists for this ");
                    break;
                case PropSqlErrorDuplicateIndex1:
                    sbErrorMessage.Append("Please enter a unique ");
                    break;
                case PropSqlErrorDuplicateIndex2:
                    sbErrorMessage.Append("Please enter a unique ");
                    break;
                default:
                    sbErrorMessage.Append("Unexpected SQL Error. Error code: " + e.Number);
                    break;
            }

            return sbErrorMessage.ToString();
        }

        /// <summary>
        /// Same mapping, but an unlisted number is described in detail by SqlErrorDisplay,
        /// including spSql.
        /// </summary>
        public String SqlErrorAnalyse(SqlException e, String spSql)
        {
            const int PropSqlErrorDuplicateIndex1 = 2601;
            const int PropSqlErrorDuplicateIndex2 = 2627;
            const int PropSqlErrorForeignKey = 547;
            const int PropSqlErrorInvalidDateTime = 242;
            const int PropSqlErrorInvalidObjectName = 208;

            StringBuilder sbErrorMessage = new StringBuilder();

            switch (e.Number)
            {
                case PropSqlErrorInvalidObjectName:
                    sbErrorMessage.Append(e.Message + " for ");
                    break;
                case PropSqlErrorInvalidDateTime:
                    sbErrorMessage.Append("Invalid field format. Please check that dates are in correct regional format.");
                    break;
                case PropSqlErrorForeignKey:
                    sbErrorMessage.Append("Dependant data exists for this ");
                    break;
                case PropSqlErrorDuplicateIndex1:
                    sbErrorMessage.Append("Please enter a unique ");
                    break;
                case PropSqlErrorDuplicateIndex2:
                    sbErrorMessage.Append("Please enter a unique ");
                    break;
                default:
                    sbErrorMessage.Append(SqlErrorDisplay(e, spSql));
                    break;
            }

            return sbErrorMessage.ToString();
        }

        /// <summary>
        /// Same mapping, with the detail for unlisted numbers produced by the SqlErrorDisplay
        /// overload that also writes to eventLog.
        /// </summary>
        public String SqlErrorAnalyse(SqlException e, String spSql, EventLog eventLog)
        {
            const int PropSqlErrorDuplicateIndex1 = 2601;
            const int PropSqlErrorDuplicateIndex2 = 2627;
            const int PropSqlErrorForeignKey = 547;
            const int PropSqlErrorInvalidDateTime = 242;
            const int PropSqlErrorInvalidObjectName = 208;

            StringBuilder sbErrorMessage = new StringBuilder();

            switch (e.Number)
            {
                case PropSqlErrorInvalidObjectName:
                    sbErrorMessage.Append(e.Message + " for ");
                    break;
                case PropSqlErrorInvalidDateTime:
                    sbErrorMessage.Append("Invalid field format. Please check that dates are in correct regional format.");
                    break;
                case PropSqlErrorForeignKey:
                    sbErrorMessage.Append("Dependant data exists for this ");
                    break;
                case PropSqlErrorDuplicateIndex1:
                    sbErrorMessage.Append("Please enter a unique ");
                    break;
                case PropSqlErrorDuplicateIndex2:
                    sbErrorMessage.Append("Please enter a unique ");
                    break;
                default:
                    sbErrorMessage.Append(SqlErrorDisplay(e, spSql, eventLog));
                    break;
            }

            return sbErrorMessage.ToString();
        }

        /// <summary>
        /// Describes only the first error in the collection, because the loop always breaks after
        /// one pass. It gives the friendly text when SqlErrorMessageFriendly has one, otherwise a
        /// block with index, message, line, source, procedure, number and the SQL text. An empty
        /// collection returns "".
        /// </summary>
        public String SqlErrorDisplay(SqlException e, String spSql)
        {
            String spMessage = "";
            String spMessageFriendly = "";

            for (int i = 0; i < e.Errors.Count; i++)
            {
                spMessageFriendly = SqlErrorMessageFriendly(e.Errors[i]);

                if (String.IsNullOrEmpty(spMessageFriendly))
                {
                    spMessage = spMessage + "Index #" + i + "\r\n";
                    spMessage = spMessage + "Message: " + e.Errors[i].Message + "\r\n";
                    spMessage = spMessage + "LineNumber: " + e.Errors[i].LineNumber.ToString() + "\r\n";
                    spMessage = spMessage + "Source: " + e.Errors[i].Source + "\r\n";
                    spMessage = spMessage + "Procedure: " + e.Errors[i].Procedure + "\r\n";
                    spMessage = spMessage + "Sql Error Number: " + e.Errors[i].Number.ToString() + "\r\n";
                    spMessage = spMessage + "SQL: " + spSql + "\r\n\r\n";
                }
                else
                {
                    spMessage = spMessageFriendly;
                }
                break;
            }

            return spMessage;
        }

        /// <summary>
        /// Describes every error in the collection, appending either its friendly text after two
        /// newlines or its detail block. After each error the text accumulated so far is written to
        /// eventLog when it has a Source. Two errors therefore give two entries, the second holding
        /// both descriptions.
        /// </summary>
        public String SqlErrorDisplay(SqlException e, String spSql, EventLog eventLog)
        {
            String spMessage = "";
            String spMessageFriendly = "";

            for (int i = 0; i < e.Errors.Count; i++)
            {
                spMessageFriendly = SqlErrorMessageFriendly(e.Errors[i]);

                if (String.IsNullOrEmpty(spMessageFriendly))
                {
                    spMessage = spMessage + "Index #" + i + "\r\n";
                    spMessage = spMessage + "Message: " + e.Errors[i].Message + "\r\n";
                    spMessage = spMessage + "LineNumber: " + e.Errors[i].LineNumber.ToString() + "\r\n";
                    spMessage = spMessage + "Source: " + e.Errors[i].Source + "\r\n";
                    spMessage = spMessage + "Procedure: " + e.Errors[i].Procedure + "\r\n";
                    spMessage = spMessage + "Sql Error Number: " + e.Errors[i].Number + "\r\n";
                    spMessage = spMessage + "SQL: " + spSql + "\r\n\r\n";
                }
                else
                {
                    spMessage = spMessage + "\n\n" + spMessageFriendly;
                }

                if (!string.IsNullOrEmpty(eventLog.Source)) eventLog.WriteEntry(spMessage);
            }

            return spMessage;
        }

        /// <summary>
        /// Maps an error number to a fixed user-facing text, some of which end in "for " so a name
        /// can follow. Every number not listed returns "", which the display methods take as the
        /// signal to print full details.
        /// </summary>
        public String SqlErrorMessageFriendly(SqlError sqlError)
        {
            const int PropSqlErrorInvalidDateTime = 242;
            const int PropSqlErrorFormatDataType = 245;
            const int PropSqlErrorInvalidObjectName = 208;
            const int PropSqlErrorForeignKey = 547;
            const int PropSqlErrorDuplicateIndex1 = 2601;
            const int PropSqlErrorDuplicateIndex2 = 2627;
            const int PropSqlErrorDuplicateIndex3 = 3621;

            String spPropMessage = "";

            switch (sqlError.Number)
            {
                case PropSqlErrorInvalidObjectName:
                    spPropMessage = sqlError.Message + " for ";
                    break;
                case PropSqlErrorInvalidDateTime:
                    spPropMessage = "Invalid field format. Please check that dates are in correct regional format.";
                    break;
                case PropSqlErrorFormatDataType:
                    spPropMessage = "Please enter a data type that matches the database for ";
                    break;
                case PropSqlErrorForeignKey:
                    spPropMessage = "Dependant data exists for this item.";
                    break;
                case PropSqlErrorDuplicateIndex1:
                    spPropMessage = "Please enter a unique value.";
                    break;
                case PropSqlErrorDuplicateIndex2:
                    spPropMessage = "Please enter a unique value.";
                    break;
                case PropSqlErrorDuplicateIndex3:
                    spPropMessage = "Please enter a unique value.";
                    break;
                default:
                    spPropMessage = "";
                    break;
            }

            return spPropMessage;
        }

        /// <summary>
        /// True when one of the command's parameters has the name spValue, ignoring case.
        /// SqlParameter.ToString returns ParameterName, so spValue must include any "@" prefix the
        /// names carry.
        /// </summary>
        public bool SqlParameterSearch(SqlCommand pSqlCommand, String spValue)
        {
            for (int npIndex = 0; npIndex < pSqlCommand.Parameters.Count; npIndex++)
            {
                if (spValue.ToUpper() == pSqlCommand.Parameters[npIndex].ToString().ToUpper()) return true;
            }

            return false;
        }

        /// <summary>
        /// Converts text to or from XML-name form with XmlConvert, chosen by spType matching the
        /// encode or decode marker; any other spType returns "". Encoding "First Name" gives
        /// "First_x0020_Name", and a leading digit is escaped too, so "1abc" gives "_x0031_abc". A
        /// value already in encoded form comes out unchanged. The XML helpers store names and
        /// values this way and decode them on read.
        /// </summary>
        public String StringEncode(String spString, String spType)
        {
            String spPropString = "";
            if (spType == Constant.PropEncodingTypeDecode)
            {
                spPropString = System.Xml.XmlConvert.DecodeName(spString);
            }
            else
            {
                if (spType == Constant.PropEncodingTypeEncode)
                {
                    spPropString = System.Xml.XmlConvert.DecodeName(spString); // De-code it first to ensure it's not already encoded, then encode
                    spPropString = System.Xml.XmlConvert.EncodeName(spPropString);
                }
            }

            return spPropString;
        }

        /// <summary>
        /// Replaces every occurrence of spFind with spReplace, ordinally and case-sensitively. An
        /// empty spFind makes StringBuilder.Replace throw ArgumentException, and a null spReplace
        /// removes the matches.
        /// </summary>
        public String StringFindAndReplace(String spSource, String spFind, String spReplace)
        {
            String spPropString = spSource;
            String spPropFind = spFind;
            String spPropReplace = spReplace;

            StringBuilder sbPropString = new StringBuilder();
            sbPropString.Append(spPropString);

            sbPropString.Replace(spPropFind, spPropReplace);

            return sbPropString.ToString();
        }

        /// <summary>
        /// Puts spValue in front of spSource only when spSource has content: ("b", ",") gives ",b",
        /// while "" or null comes back unchanged.
        /// </summary>
        public String StringPrefixDelimiter(String spSource, String spValue)
        {
            if (!String.IsNullOrEmpty(spSource))
            {
                spSource = spValue + spSource;
            }

            return spSource;
        }

        /// <summary>
        /// Appends spSource to the group with spValue between them, or returns spSource alone when
        /// the group is empty. ("a,b","c",",") gives "a,b,c" and ("","c",",") gives "c".
        /// </summary>
        public String StringPrefixGroupDelimiter(String spGroupSource, String spSource, String spValue)
        {
            String spPropString = spGroupSource;

            if (!String.IsNullOrEmpty(spGroupSource))
            {
                spPropString = spPropString + spValue + spSource;
            }
            else
            {
                spPropString = spSource;
            }

            return spPropString;
        }

        public String StringPrefixIndefiniteArticle(String spString)
        {
            String spPropValue = "";
            String spPropValueArticle = "";

            spPropValue = spString.ToUpper().Substring(0, 1);
            if (spPropValue == "A" || spPropValue == "E" || spPropValue == "I" || spPropValue == "O")
            {
                spPropValueArticle = "an";
            }
            else
            {
                spPropValueArticle = "a";
            }

            return spPropValueArticle+" "+spString;
        }

        /// <summary>
        /// Forms a plural from the last letter only. A final y or Y becomes "ies", a final h or H
        /// takes "es", and anything else takes "s". "City" gives "Cities" and "Church" gives
        /// "Churches". The suffix is always lower case, so "CITY" gives "CITies". Empty or null
        /// text returns "".
        /// </summary>
        public String StringQueryPlural(String spString)
        {
            int npLength = 0;
            String spPropEnding;
            String spNoun = "";
            String spPropHasEnding = "";
            String spPropNoun = spString;

            if (!String.IsNullOrEmpty(spPropNoun))
            {
                npLength = spPropNoun.Length;
            }

            if (npLength > 0)
            {
                spPropEnding = spPropNoun.Substring(npLength - 1, 1);
                if (spPropEnding.ToUpper() == "Y")
                {
                    spNoun = spPropNoun.Substring(0, npLength - 1);
                    spPropHasEnding = "ies";
                }
                else
                {
                    if (spPropEnding.ToUpper() == "H")
                    {
                        spNoun = spPropNoun;
                        spPropHasEnding = "es";
                    }
                    else
                    {
                        spNoun = spPropNoun;
                        spPropHasEnding = "s";
                    }
                }
            }
            else
            {
                return "";
            }

            return spNoun + spPropHasEnding;
        }

        /// <summary>
        /// Upper-cases the first character and lower-cases all the others, one character at a time.
        /// "hELLO wORLD" gives "Hello world", since only the very first character is capitalised.
        /// Empty or null gives "".
        /// </summary>
        public String StringQueryProper(String spString)
        {
            int npLength = 0;
            String spPropSubString = spString;
            StringBuilder sbPropString = new StringBuilder();

            if (!String.IsNullOrEmpty(spPropSubString))
            {
                npLength = spPropSubString.Length;
            }

            if (npLength > 0)
            {
                for (int npPos = 0; npPos < npLength; npPos++)
                {
                    if (npPos == 0)
                    {
                        sbPropString.Append(spPropSubString.Substring(npPos, 1).ToUpper());
                    }
                    else
                    {
                        sbPropString.Append(spPropSubString.Substring(npPos, 1).ToLower());
                    }
                }
            }
            else
            {
                return "";
            }

            return sbPropString.ToString();
        }

        /// <summary>
        /// Lower-cases only the first character and keeps the rest, so "CustomerName" gives
        /// "customerName". Empty or null gives "".
        /// </summary>
        public String StringQueryInverseProper(String spString)
        {
            int npLength = 0;
            String spPropSubString = spString;
            StringBuilder sbPropString = new StringBuilder();

            if (!String.IsNullOrEmpty(spPropSubString))
            {
                npLength = spPropSubString.Length;
            }

            if (npLength > 0)
            {
                for (int npPos = 0; npPos < npLength; npPos++)
                {
                    if (npPos == 0)
                    {
                        sbPropString.Append(spPropSubString.Substring(npPos, 1).ToLower());
                    }
                    else
                    {
                        sbPropString.Append(spPropSubString.Substring(npPos, 1));
                    }
                }
            }
            else
            {
                return "";
            }

            return sbPropString.ToString();
        }

        /// <summary>
        /// Returns the text between the first spDelimiter1 and the next spDelimiter2 after it, both
        /// found ignoring case. When spDelimiter2 does not follow, it returns everything after
        /// spDelimiter1. ("Name=[Bob];", "[", "]") gives "Bob". An empty source or a missing
        /// spDelimiter1 gives "".
        /// </summary>
        public String StringQueryDelimited(String spSource, String spDelimiter1, String spDelimiter2)
        {
            int npDelimiter1Length = 0;
            int npPos1 = 0;
            int npPos2 = 0;
            String spPropDelimiter1 = spDelimiter1;
            String spPropDelimiter2 = spDelimiter2;
            String spPropString = spSource;
            String spPropDelimitedString = "";

            if (String.IsNullOrEmpty(spPropString))
            {
                return spPropDelimitedString;
            }

            npPos1 = spPropString.ToUpper().IndexOf(spPropDelimiter1.ToUpper());
            if (npPos1 >= 0)
            {
                npDelimiter1Length = spPropDelimiter1.Length;
                // The second search starts just past the first delimiter, so equal delimiters
                // work: ("a|b|c","|","|") gives "b".
                npPos2 = spPropString.ToUpper().IndexOf(spPropDelimiter2.ToUpper(), npPos1 + npDelimiter1Length);
                if (npPos2 == -1)
                {
                    spPropDelimitedString = spPropString.Substring(npPos1 + npDelimiter1Length);
                }
                else
                {
                    // The length runs from the end of the first delimiter to the start of the
                    // second. In "Name=[Bob];" the bracket is at 5, so the text starts at 6; "]"
                    // is at 9, giving three characters, "Bob".
                    spPropDelimitedString = spPropString.Substring(npPos1 + npDelimiter1Length, npPos2 - (npPos1 + npDelimiter1Length));
                }
            }
            else
            {
                spPropDelimitedString = "";
            }

            return spPropDelimitedString;
        }

        /// <summary>
        /// Returns only the article: "an" when the first letter is A, E, I, O or H in either case,
        /// and "a" otherwise, so "hour" gives "an". Empty or null returns "".
        /// </summary>
        public String StringQueryIndefiniteArticle(String spSource)
        {
            String spPropValue = "";
            String spPropValueArticle = "";
            String spPropString = spSource;

            if (String.IsNullOrEmpty(spPropString))
            {
                return spPropValueArticle;
            }

            spPropValue = spPropString.Substring(0, 1);
            if (spPropValue.ToUpper() == "A" || spPropValue.ToUpper() == "E" || spPropValue.ToUpper() == "I" || spPropValue.ToUpper() == "O" || spPropValue.ToUpper() == "H")
            {
                spPropValueArticle = "an";
            }
            else
            {
                spPropValueArticle = "a";
            }

            return spPropValueArticle;
        }

        /// <summary>
        /// Like StringQueryIndefiniteArticle, but returns the article, a space and the original
        /// text, so "hour" gives "an hour". Empty or null returns "".
        /// </summary>
        public String StringQueryIndefiniteArticleAppend(String spSource)
        {
            String spPropValue = "";
            String spPropValueArticle = "";
            String spPropString = spSource;

            if (String.IsNullOrEmpty(spPropString))
            {
                return spPropValueArticle;
            }

            spPropValue = spPropString.Substring(0, 1);
            if (spPropValue.ToUpper() == "A" || spPropValue.ToUpper() == "E" || spPropValue.ToUpper() == "I" || spPropValue.ToUpper() == "O" || spPropValue.ToUpper() == "H")
            {
                spPropValueArticle = "an";
            }
            else
            {
                spPropValueArticle = "a";
            }

            return spPropValueArticle + " " +spSource;
        }

        /// <summary>
        /// True when spString, split at every comma and space, holds a piece equal to spValue
        /// ignoring case, so ("red, green", "GREEN") is true. ", " leaves an empty piece between
        /// its two separators, so an empty spValue matches such lists.
        /// </summary>
        public bool StringSearch(String spString, String spValue)
        {
            char[] spaSearchChars = { ',', ' ' };
            String[] spaItems = spString.Split(spaSearchChars);

            foreach (String spItem in spaItems)
            {
                if (spItem.ToUpper() == spValue.ToUpper())
                {
                    return true;
                }
            }

            return false;
        }    

        /// <summary>
        /// Replaces the text between the first spDelimiter1 and the next spDelimiter2 with spValue,
        /// keeping both delimiters. When spDelimiter2 does not follow, everything after
        /// spDelimiter1 is replaced. ("Name=[Bob];","Tom","[","]") gives "Name=[Tom];". Text
        /// without spDelimiter1 is returned unchanged, and an empty or null source returns "".
        /// </summary>
        public String StringSubstituteDelimited(String spSource, String spValue, String spDelimiter1, String spDelimiter2)
        {
            int npLength = 0;
            int npPos1 = 0;
            String spPropDelimiter1 = spDelimiter1;
            String spPropDelimiter2 = spDelimiter2;
            String spPropString = spSource;
            String spPropResultString = "";
            String spPropDelimitedString = "";
            String spPropValue = spValue;

            if (String.IsNullOrEmpty(spPropString))
            {
                return spPropResultString;
            }

            npPos1 = spPropString.ToUpper().IndexOf(spPropDelimiter1.ToUpper());

            if (npPos1 >= 0)
            {
                npLength = spPropString.Length;

                // The first delimiter is written back as passed in, so when the case-insensitive
                // search matched different casing, the result carries the argument's casing.
                spPropResultString = spPropString.Substring(0, npPos1) + spPropDelimiter1;
                spPropDelimitedString = spPropString.Substring(npPos1, npLength - npPos1);

                // spPropDelimitedString begins with the first delimiter, so the search starts at
                // its length to skip it. In the example "[Bob];" is searched from index 1 and
                // finds "]" at 4, leaving "];" to append after the new value.
                int npPos2 = spPropDelimitedString.ToUpper().IndexOf(spPropDelimiter2.ToUpper(), spPropDelimiter1.Length);
                if (npPos2 == -1)
                {
                    spPropResultString = spPropResultString + spPropValue;
                }
                else
                {
                    spPropResultString = spPropResultString + spPropValue + spPropDelimitedString.Substring(npPos2, spPropDelimitedString.Length - npPos2);
                }
            }
            else
            {
                spPropResultString = spPropString;
            }

            return spPropResultString;
        }

        /// <summary>
        /// Appends a new row to a three-level XML file of root, rows and columns. The file is
        /// streamed into a temporary file, and just before the root's end tag a new row element is
        /// written. It is named after the last row element read, or spApplication when the file has
        /// no rows. spaArrayList holds alternating column names and values, and each value is
        /// XML-name encoded. The temporary file then replaces the original.
        /// </summary>
        public bool XmlDataRowAdd(String spFilename, String spApplication, ArrayList spaArrayList)
        {
            int npPos;
            int npLevel = 0;
            String spPropApplication = spApplication;
            String spPropFilename = spFilename;
            String spPropFilenameTemporary;
            String spPropLine = "";
            String spPropNodeName = "";
            String spPropNodeInnerName = "";
            String spPropNodeValue = "";
            String spPropSpace = "";

            // The temporary name keeps the text up to and including the first dot and adds "temp",
            // so "data.xml" gives "data.temp". The other in-place XML rewrites use the same rule.
            npPos = spPropFilename.IndexOf(".");
            spPropFilenameTemporary = spPropFilename.Substring(0, npPos + 1) + "temp";

            FileStream fsInput = new FileStream(spPropFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spPropFilenameTemporary, FileMode.Create);
            // Only element, text and end-element nodes are handled, so the declaration, comments,
            // attributes and original whitespace are not carried over. The writes below produce a
            // fixed layout: the root alone on its lines, each row tag on its own line with one
            // tab, and each column on one line with two tabs.
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);
            reader.Normalization = true;

            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                   
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            // npLevel tracks nesting: 1 is the root, 2 a row and 3 a column, and
                            // every end element lowers it again.
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "";
                                    spPropNodeName = reader.Name;
                                    spPropLine = "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropSpace + spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";
                                    spPropNodeInnerName = reader.Name;

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    spPropSpace = "\t\t";

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                            spPropLine = reader.Value;
                            swOutput.Write(spPropLine);
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "\t";
                                    if (String.IsNullOrEmpty(spPropNodeInnerName))
                                    {
                                        spPropNodeInnerName = spPropApplication;
                                    }
                                    spPropLine = spPropSpace + "<" + spPropNodeInnerName + ">";
                                    swOutput.WriteLine(spPropLine);

                                    // Insert new code
                                    spPropNodeValue = "";
                                    String spPropNodeArrayValue = "";

                                    // The list is read in pairs, name then value, so it must hold
                                    // an even number of elements. With an odd count the second
                                    // MoveNext fails and Current throws.
                                    IEnumerator myEnumerator = spaArrayList.GetEnumerator();
                                    while (myEnumerator.MoveNext())
                                    {
                                        spPropNodeValue = myEnumerator.Current.ToString();
                                        myEnumerator.MoveNext();
                                        spPropNodeArrayValue = myEnumerator.Current.ToString();
                                        spPropNodeArrayValue = StringEncode(spPropNodeArrayValue, Constant.PropEncodingTypeEncode);

                                        spPropSpace = "\t\t";
                                        spPropLine = spPropSpace + "<" + spPropNodeValue + ">";
                                        swOutput.Write(spPropLine);
                                        swOutput.Write(spPropNodeArrayValue);
                                        spPropLine = "</" + spPropNodeValue + ">";
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    // Finished inserting new code

                                    spPropSpace = "\t";
                                    spPropLine = spPropSpace + "</" + spPropNodeInnerName + ">";
                                    swOutput.WriteLine(spPropLine);

                                    spPropLine = "</" + spPropNodeName + ">";
                                    swOutput.Write(spPropLine);

                                    break;
                                case 2:
                                    spPropSpace = "\t";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    spPropSpace = "";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if(reader!=null)
                {
                    reader.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }
  
            // Copying with overwrite and then deleting replaces the original only after the
            // rewrite has finished and every stream is closed.
            File.Copy(spPropFilenameTemporary, spPropFilename, true);

            FileInfo fioFile = new FileInfo(spPropFilenameTemporary);
            fioFile.Delete();

            return true;
        }

        /// <summary>
        /// Like the three-argument form, with two differences. The names of string-type columns are
        /// read from the schema file spSchema, which must therefore exist. A pair whose value is
        /// empty is left out of the new row. Every value written is XML-name encoded.
        /// </summary>
        public bool XmlDataRowAdd(ArrayList spaEncoding, String spFilename, String spApplication, String spSchema, ArrayList spaArrayList)
        {
            int npPos;
            int npLevel = 0;
            String spPropApplication = spApplication;
            String spPropFilename = spFilename;
            String spPropFilenameTemporary;
            String spPropLine = "";

            String spPropNodeName = "";
            String spPropNodeInnerName = "";

            String spPropNodeValue = "";
            String spPropSpace = "";

            ArrayList spaDataTypeString = new ArrayList();
            ArrayList spaEncodingSchema = new ArrayList();

            spaEncodingSchema.Capacity = 16;
            spaEncodingSchema = spaEncoding;

            spaDataTypeString = XmlSchemaQueryNameDataType(spSchema, "string");

            npPos = spPropFilename.IndexOf(".");
            spPropFilenameTemporary = spPropFilename.Substring(0, npPos + 1) + "temp";

            FileStream fsInput = new FileStream(spPropFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spPropFilenameTemporary, FileMode.Create);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);
            reader.Normalization = true;

            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;

                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "";
                                    spPropNodeName = reader.Name;
                                    spPropLine = "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropSpace + spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";
                                    spPropNodeInnerName = reader.Name;

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    spPropSpace = "\t\t";

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                            spPropLine = reader.Value;
                            swOutput.Write(spPropLine);
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "\t";
                                    if (String.IsNullOrEmpty(spPropNodeInnerName))
                                    {
                                        spPropNodeInnerName = spPropApplication;
                                    }
                                    spPropLine = spPropSpace + "<" + spPropNodeInnerName + ">";
                                    swOutput.WriteLine(spPropLine);

                                    // Insert new code
                                    spPropNodeValue = "";
                                    String spPropNodeArrayValue = "";

                                    IEnumerator myEnumerator = spaArrayList.GetEnumerator();
                                    while (myEnumerator.MoveNext())
                                    {
                                        spPropNodeValue = myEnumerator.Current.ToString();
                                        myEnumerator.MoveNext();
                                        spPropNodeArrayValue = myEnumerator.Current.ToString();
                                        // Pairs with an empty value produce no element at all, so
                                        // the new row simply lacks those columns.
                                        if (!String.IsNullOrEmpty(spPropNodeArrayValue))
                                        {
                                            if (!ArrayListSearch(spaEncodingSchema, spPropNodeValue) && ArrayListSearch(spaDataTypeString, spPropNodeValue))
                                            {
                                                spPropNodeArrayValue = StringEncode(spPropNodeArrayValue, Constant.PropEncodingTypeEncode);
                                            }
                                            else
                                            {
                                                spPropNodeArrayValue = StringEncode(spPropNodeArrayValue, Constant.PropEncodingTypeEncode);
                                            }

                                            spPropSpace = "\t\t";
                                            spPropLine = spPropSpace + "<" + spPropNodeValue + ">";
                                            
                                            swOutput.Write(spPropLine);
                                            swOutput.Write(spPropNodeArrayValue);
                                            spPropLine = "</" + spPropNodeValue + ">";
                                            swOutput.WriteLine(spPropLine);
                                        }
                                    }
                                    // Finished inserting new code

                                    spPropSpace = "\t";
                                    spPropLine = spPropSpace + "</" + spPropNodeInnerName + ">";
                                    swOutput.WriteLine(spPropLine);

                                    spPropLine = "</" + spPropNodeName + ">";
                                    swOutput.Write(spPropLine);

                                    break;
                                case 2:
                                    spPropSpace = "\t";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    spPropSpace = "";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }

            File.Copy(spPropFilenameTemporary, spPropFilename, true);

            FileInfo fioFile = new FileInfo(spPropFilenameTemporary);
            fioFile.Delete();

            return true;
        }

        /// <summary>
        /// Rewrites the file without the row at a 1-based position, counting each level-2 element
        /// as a row. While npRow equals the target, the row's start tag, its columns' tags and
        /// text, and its end tag are all suppressed. A position past the last row leaves the
        /// content unchanged apart from the fixed layout.
        /// </summary>
        public bool XmlDataRowDelete(String spFilename, int npRowNumber)
        {
            int npPos;
            int npRow = 0;
            int npLevel = 0;
            int npPropStartRow = npRowNumber;
            String spPropFilename = spFilename;
            String spPropFilenameTemporary;
            String spPropLine = "";
            String spPropRoot = "";
            String spPropSpace = "";

            npPos = spPropFilename.IndexOf(".");
            spPropFilenameTemporary = spPropFilename.Substring(0, npPos + 1) + "temp";

            FileStream fsInput = new FileStream(spPropFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spPropFilenameTemporary, FileMode.Create);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);
            reader.Normalization = true;

            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "";
                                    spPropRoot = reader.Name;

                                    spPropLine = "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropSpace + spPropLine);
                                    break;
                                case 2:
                                    npRow++; // Increment the row count to signify the actual selected row no
                                    if (npRow != npPropStartRow) // Only start building the non-deleted row
                                    {
                                        spPropSpace = "\t";

                                        spPropLine = spPropSpace + "<" + reader.Name + ">";
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    break;
                                case 3:
                                    if (npRow != npPropStartRow) // Only start building the non-deleted row
                                    {
                                        spPropSpace = "\t\t";

                                        spPropLine = spPropSpace + "<" + reader.Name + ">";
                                        swOutput.Write(spPropLine);
                                    }
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                            if (npRow != npPropStartRow) // Only display the non-deleted rows
                            {
                                spPropLine = reader.Value;
                                swOutput.Write(spPropLine);
                            }
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    spPropLine = "</" + spPropRoot + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                                case 2:
                                    if (npRow != npPropStartRow) // Only start building the non-deleted row
                                    {
                                        spPropSpace = "\t";
                                        spPropLine = spPropSpace + "</" + reader.Name + ">";
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    break;
                                case 3:
                                    if (npRow != npPropStartRow) // Only start building the non-deleted row
                                    {
                                        spPropSpace = "";
                                        spPropLine = spPropSpace + "</" + reader.Name + ">";
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }

            File.Copy(spPropFilenameTemporary, spPropFilename, true);

            FileInfo fioFile = new FileInfo(spPropFilenameTemporary);
            fioFile.Delete();

            return true;
        }

        /// <summary>
        /// Returns the row at a 1-based position as an alternating list of column name and value;
        /// names are kept as stored, while values are XML-name decoded. A column element with no
        /// text has no text node, so its name is added without a value and the pairs after it
        /// shift. A missing row returns an empty list.
        /// </summary>
        public ArrayList XmlDataRowProcess(String spFileName, int npRowNumber)
        {
            bool bpProcess = false;
            int npLevel = 0;
            int npRow = 0;
            int npPropStartRow = npRowNumber;

            ArrayList spaColumnNameArray = new ArrayList();

            FileStream fsInput = new FileStream(spFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);

            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            // A row is counted at each level-2 start tag, so npRow holds the
                            // current row's 1-based number while its columns are read.
                            if (npLevel == 2) npRow++;
                            if (npLevel == 3 && npRow == npPropStartRow)
                            {
                                // The name is added at the column's start tag, and bpProcess lets
                                // the next text node add the value; every end tag clears the flag
                                // again.
                                spaColumnNameArray.Add(reader.Name);
                                bpProcess = true;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                            if (bpProcess)
                            {
                                spaColumnNameArray.Add(StringEncode(reader.Value, Constant.PropEncodingTypeDecode));
                            }
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            npLevel--;
                            bpProcess = false;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
            }

            return spaColumnNameArray;
        }

        /// <summary>
        /// Rewrites the file without item spItem of category spCategory. Both are encoded before
        /// comparing; the category test ignores case and the item test does not. Other items, and
        /// the category element itself, stay in place.
        /// </summary>
        public bool XmlDeleteProfileItem(String spFileName, String spCategory, String spItem)
        {
            bool bpCategory = false;

            int npPos;
            int npLevel = 0;

            String spFilenameTemporary;
            String spPropCategory = StringEncode(spCategory, Constant.PropEncodingTypeEncode);
            String spPropCategoryOutput = "";
            String spPropFileName = spFileName;
            String spPropItem = StringEncode(spItem, Constant.PropEncodingTypeEncode);

            String spPropLine = "";
            String spPropRoot = "";
            String spPropSpace = "";

            npPos = spPropFileName.IndexOf(".");
            spFilenameTemporary = spPropFileName.Substring(0, npPos + 1) + "temp";

            FileStream fsInput = new FileStream(spPropFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spFilenameTemporary, FileMode.Create);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);
            reader.Normalization = true;

            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "";
                                    spPropRoot = reader.Name;

                                    spPropLine = "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropSpace + spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";
                                    spPropCategoryOutput = reader.Name;

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    // bpCategory here marks the item being dropped. It suppresses
                                    // that item's text and end tag and is reset by the next column
                                    // start tag.
                                    if (spPropItem != reader.Name || spPropCategoryOutput.ToUpper() != spPropCategory.ToUpper())
                                    {
                                        spPropSpace = "\t\t";

                                        spPropLine = spPropSpace + "<" + reader.Name + ">";
                                        swOutput.Write(spPropLine);
                                        bpCategory = false;
                                    }
                                    else
                                    {
                                        bpCategory = true;
                                    }
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                            if (!bpCategory)
                            {
                                spPropLine = reader.Value;
                                swOutput.Write(spPropLine);
                            }
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    spPropLine = "</" + spPropRoot + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    if (!bpCategory)
                                    {
                                        spPropSpace = "";
                                        spPropLine = spPropSpace + "</" + reader.Name + ">";
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }

            File.Copy(spFilenameTemporary, spPropFileName, true);

            FileInfo fioFile = new FileInfo(spFilenameTemporary);
            fioFile.Delete();

            return true;
        }

        /// <summary>
        /// Fills spaStringTypes from a DataSet schema document. For each xs:element directly inside
        /// an xs:sequence, a type other than xs:int, xs:dateTime or xs:decimal adds the next value
        /// of a running counter. The list therefore counts string-like elements as 0, 1, 2 and so
        /// on rather than recording their column positions: Id int, Name string, Note string give
        /// [0, 1]. Elements without a type attribute add nothing.
        /// </summary>
        public void XmlDocumentGetSchema(XmlDocument xmlDocument, ref ArrayList spaStringTypes)
        {
            int npPos = 0;

            ArrayList spaPropStringTypes = new ArrayList();
            ArrayList spaSchema = new ArrayList();

            XmlNodeList nodelist = xmlDocument.DocumentElement.GetElementsByTagName(@"xs:element");

            String spPropNode = "";

            for (int nlNode = 0; nlNode < nodelist.Count; nlNode++)
            {
                spPropNode = nodelist[nlNode].Name;

                if (nodelist[nlNode].ParentNode.Name == "xs:sequence")
                {
                    XmlAttributeCollection xacAttributes = nodelist[nlNode].Attributes;

                    for (int aAttribute = 0; aAttribute < xacAttributes.Count; aAttribute++)
                    {
                        string spAttribute = xacAttributes[aAttribute].Name;

                        switch (spAttribute)
                        {
                            case "minOccurs":
                                break;
                            case "name":
                                break;
                            case "type":
                                spAttribute = xacAttributes[aAttribute].InnerText;

                                switch (spAttribute)
                                {
                                    case "xs:int":
                                        break;
                                    case "xs:dateTime":
                                        break;
                                    case "xs:decimal":
                                        break;
                                    case "xs:string":
                                        if (spPropNode.ToUpper() != "TIMESTAMP")
                                        {
                                            spaPropStringTypes.Add(npPos);
                                            npPos++;
                                        }
                                        break;
                                    default:
                                        if (spPropNode.ToUpper() != "TIMESTAMP")
                                        {
                                            spaPropStringTypes.Add(npPos);
                                            npPos++;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                }
            }

            spaStringTypes = spaPropStringTypes;
        }

        /// <summary>
        /// Like the overload above, and it also rebuilds spaSchema as alternating element names and
        /// .NET type names, in attribute order. Id int followed by Name string gives
        /// ["Id","System.Int32","Name","System.String"]. Every type other than int, dateTime and
        /// decimal is recorded as System.String. An element without a type attribute contributes
        /// its name alone, which shifts the pairs after it.
        /// </summary>
        public void XmlDocumentGetSchema(XmlDocument xmlDocument, ref ArrayList spaStringTypes, ref ArrayList spaSchema)
        {
            int npPos = 0;

            ArrayList spaPropStringTypes = new ArrayList();
            spaSchema = new ArrayList();

            XmlNodeList nodelist = xmlDocument.DocumentElement.GetElementsByTagName(@"xs:element");

            String spPropNode = "";

            for (int nlNode = 0; nlNode < nodelist.Count; nlNode++)
            {
                spPropNode = nodelist[nlNode].Name;

                if (nodelist[nlNode].ParentNode.Name == "xs:sequence")
                {
                    XmlAttributeCollection xacAttributes = nodelist[nlNode].Attributes;

                    for (int aAttribute = 0; aAttribute < xacAttributes.Count; aAttribute++)
                    {
                        string spAttribute = xacAttributes[aAttribute].Name;

                        switch (spAttribute)
                        {
                            case "minOccurs":
                                break;
                            case "name":
                                spaSchema.Add(xacAttributes[aAttribute].InnerText);
                                break;
                            case "type":
                                spAttribute = xacAttributes[aAttribute].InnerText;
                                switch (spAttribute)
                                {
                                    case "xs:int":
                                        spaSchema.Add("System.Int32");
                                        break;
                                    case "xs:dateTime":
                                        spaSchema.Add("System.DateTime");
                                        break;
                                    case "xs:decimal":
                                        spaSchema.Add("System.Decimal");
                                        break;
                                    case "xs:string":
                                        spaSchema.Add("System.String");
                                        if (spPropNode.ToUpper() != "TIMESTAMP")
                                        {
                                            spaPropStringTypes.Add(npPos);
                                            npPos++;
                                        }
                                        break;
                                    default:
                                        spaSchema.Add("System.String");
                                        if (spPropNode.ToUpper() != "TIMESTAMP")
                                        {
                                            spaPropStringTypes.Add(npPos);
                                            npPos++;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                }
            }

            spaStringTypes = spaPropStringTypes;
        }

        /// <summary>
        /// Writes the XML file to spFileNameOut in the same fixed three-level layout as
        /// XmlFileFormat, leaving the source untouched. spConfigurationFile must exist and be
        /// readable, because the cache location item is read from it first.
        /// </summary>
        public bool XmlFileCopy(String spFilename, String spConfigurationFile, String spFileNameOut)
        {
            int npLevel = 0;
            int npRow = 0;

            String spPropLine = "";
            String spPropRoot = "";
            String spPropSpace = "";
            ArrayList spaEncoding = new ArrayList();

            String spCacheLocation = XmlRetrieveProfileItemValue(spConfigurationFile, "SystemSettings", "StateServerPathCache");

            FileStream fsInput = new FileStream(spFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spFileNameOut, FileMode.Create);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);
            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "";
                                    spPropRoot = reader.Name;

                                    spPropLine = "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropSpace + spPropLine);
                                    break;
                                case 2:
                                    npRow++;
                                    spPropSpace = "\t";

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    spPropSpace = "\t\t";

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                            spPropLine = reader.Value;
                            swOutput.Write(spPropLine);
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    spPropLine = "</" + spPropRoot + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    spPropSpace = "";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Rewrites an XML file in place in the fixed three-level layout. Root tags are not
        /// indented, row tags sit on their own lines with one tab, and each column appears as two
        /// tabs, its start tag, value and end tag on a single line. Only elements and text survive,
        /// as with the other rewrites.
        /// </summary>
        public bool XmlFileFormat(String spFilename)
        {
            int npPos;
            int npLevel = 0;
            String spPropFilename = spFilename;
            String spPropFilenameTemporary;
            String spPropLine = "";
            String spPropRoot = "";
            String spPropSpace = "";
            
            npPos = spPropFilename.IndexOf(".");
            spPropFilenameTemporary = spPropFilename.Substring(0, npPos + 1) + "temp";

            FileStream fsInput = new FileStream(spPropFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spPropFilenameTemporary, FileMode.Create);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);
            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "";
                                    spPropRoot = reader.Name;

                                    spPropLine = "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropSpace + spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    spPropSpace = "\t\t";

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                            spPropLine = reader.Value;
                            swOutput.Write(spPropLine);
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    spPropLine = "</" + spPropRoot + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    spPropSpace = "";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }

            File.Copy(spPropFilenameTemporary, spPropFilename, true);

            FileInfo fioFile = new FileInfo(spPropFilenameTemporary);
            fioFile.Delete();

            return true;
        }

        /// <summary>
        /// Like XmlFileFormat, but every text value is passed through StringEncode with the encode
        /// marker on the way, so values end up in XML-name form. Values already in that form are
        /// written unchanged.
        /// </summary>
        public bool XmlFileFormat(ArrayList saEncoding, String spFilename, String spSchema)
        {
            int npPos;
            int npLevel = 0;
            String spPropFilename = spFilename;
            String spPropFilenameTemporary;
            String spPropLine = "";
            String spPropNode = "";
            String spPropRoot = "";
            String spPropSpace = "";

            ArrayList spaDataTypeString = new ArrayList();

            spaDataTypeString = XmlSchemaQueryNameDataType(spSchema, "string");

            npPos = spPropFilename.IndexOf(".");
            spPropFilenameTemporary = spPropFilename.Substring(0, npPos + 1) + "temp";

            FileStream fsInput = new FileStream(spPropFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spPropFilenameTemporary, FileMode.Create);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);
            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "";
                                    spPropRoot = reader.Name;

                                    spPropLine = "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropSpace + spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    spPropSpace = "\t\t";

                                    spPropNode = reader.Name;

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                                if (!ArrayListSearch(saEncoding, spPropNode) && ArrayListSearch(spaDataTypeString, spPropNode))
                                {
                                    spPropLine = StringEncode(reader.Value, Constant.PropEncodingTypeEncode);
                                }
                                else
                                {
                                    spPropLine = StringEncode(reader.Value, Constant.PropEncodingTypeEncode);
                                }
                            swOutput.Write(spPropLine);
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    spPropLine = "</" + spPropRoot + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    spPropSpace = "";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }

            File.Copy(spPropFilenameTemporary, spPropFilename, true);

            FileInfo fioFile = new FileInfo(spPropFilenameTemporary);
            fioFile.Delete();

            return true;
        }

        /// <summary>
        /// Sets item spItem of category spCategory to spValue in an XML profile file, adding
        /// whatever is missing. Category, item and value are all XML-name encoded, and names are
        /// compared ignoring case. For Logon holding Timeout 30, ("Logon","Timeout","60") replaces
        /// 30 with 60. A missing item is appended at the end of its category. A missing category,
        /// with the item inside, is appended at the end of the root.
        /// </summary>
        public bool XmlFileUpdate(String spFilename, String spCategory, String spItem, String spValue)
        {
            bool bpCategory = false;
            bool bpItem = false;
            bool bpItemUpdated = false;
            bool bpValueAccess = false;

            int npPos;
            int npLevel = 0;

            String spFilenameTemporary;
            String spPropCategory = StringEncode(spCategory, Constant.PropEncodingTypeEncode);
            String spPropCategoryOutput=null;
            String spPropFilename = spFilename;
            String spPropItemOutput;
            String spPropItemCategory = StringEncode(spItem, Constant.PropEncodingTypeEncode);

            String spPropLine = "";
            String spPropNode = "";
            String spPropRoot = "";
            String spPropSpace = "";
            String spPropValue = StringEncode(spValue, Constant.PropEncodingTypeEncode);

            npPos = spPropFilename.IndexOf(".");
            spFilenameTemporary = spPropFilename.Substring(0, npPos + 1) + "temp";

            FileStream fsInput = new FileStream(spPropFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spFilenameTemporary, FileMode.Create);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);
            reader.Normalization = true;

            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "";
                                    spPropRoot = reader.Name;

                                    spPropLine = "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropSpace + spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";

                                    spPropNode = reader.Name;
                                    spPropCategoryOutput = reader.Name;
                                    
                                    // A matching category turns on bpCategory for the rest of the
                                    // file, recording that the category exists. bpItem stays on
                                    // only until the category's end tag, where the item is
                                    // appended if it was not seen.
                                    if (spPropCategoryOutput.ToUpper() == spPropCategory.ToUpper())
                                    {
                                        bpCategory = true;
                                        bpItem = true;
                                    }

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    spPropSpace = "\t\t";

                                    spPropItemOutput = reader.Name;

                                    if (bpItem && spPropItemOutput.ToUpper() == spPropItemCategory.ToUpper())
                                    {
                                        bpItemUpdated = true;
                                    }

                                    spPropLine = spPropSpace + "<" + reader.Name + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                            // Only the first text node inside the matched item is replaced;
                            // bpValueAccess blocks further ones until the category ends.
                            if (bpItem & bpItemUpdated && !bpValueAccess)
                            {
                                spPropLine = spPropValue;
                                bpValueAccess = true;
                            }
                            else
                            {
                                spPropLine = reader.Value;
                            }
                            swOutput.Write(spPropLine);
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    if (!bpCategory)
                                    {
                                        spPropLine = "\t<" + spPropCategory + ">";
                                        swOutput.WriteLine(spPropLine);
                                        spPropLine = "\t\t<" + spPropItemCategory + ">" + spPropValue + "</" + spPropItemCategory + ">";
                                        swOutput.WriteLine(spPropLine);
                                        spPropLine = "\t</" + spPropCategory + ">";
                                        swOutput.WriteLine(spPropLine);
                                    }

                                    spPropLine = "</" + spPropRoot + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                                case 2:
                                    if (bpItem && reader.Name == spPropNode)
                                    {
                                        if (!bpItemUpdated)
                                        {
                                            spPropLine = "\t\t<" + spPropItemCategory + ">" + spPropValue + "</" + spPropItemCategory + ">";
                                            swOutput.WriteLine(spPropLine);
                                        }
                                        else
                                        {
                                            bpItemUpdated = false;
                                            bpValueAccess = false;
                                        }
                                        bpItem = false;
                                    }

                                    spPropSpace = "\t";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                                case 3:
                                    // An empty item element has no text node, so the value is
                                    // written just before its end tag instead.
                                    if (bpItem & bpItemUpdated && !bpValueAccess)
                                    {
                                        spPropLine = spPropValue;
                                        swOutput.Write(spPropLine);
                                        bpValueAccess = true;
                                    }

                                    spPropSpace = "";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    swOutput.WriteLine(spPropLine);
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }

            File.Copy(spFilenameTemporary, spPropFilename, true);

            FileInfo fioFile = new FileInfo(spFilenameTemporary);
            fioFile.Delete();

            return true;
        }

        /// <summary>
        /// Replaces category spCategory with numbered items built from spaArrayList: "Paths" with
        /// ["x","y"] gets Paths1 holding x and Paths2 holding y. Values are written as given,
        /// without encoding. The old category is left out with everything in it, and the new one
        /// goes just before the root end tag, so it moves to the end of the root. An empty list
        /// returns false without touching the file.
        /// </summary>
        public bool XmlFileUpdateArray(String spFilename, String spCategory, ArrayList spaArrayList)
        {
            bool bpCategory = false;

            int npPos;
            int npLevel = 0;

            String spFilenameTemporary;
            String spPropCategory = StringEncode(spCategory, Constant.PropEncodingTypeEncode);
            String spPropFilename = spFilename;
            String spPropLine = "";
            String spPropRoot = "";
            String spPropSpace = "";

            ArrayList spaValues = new ArrayList();
            spaValues = spaArrayList;

            if (spaValues.Count == 0) return false;

            npPos = spPropFilename.IndexOf(".");
            spFilenameTemporary = spPropFilename.Substring(0, npPos + 1) + "temp";

            FileStream fsInput = new FileStream(spPropFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spFilenameTemporary, FileMode.Create);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);
            reader.Normalization = true;

            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "";
                                    spPropRoot = reader.Name;

                                    spPropLine = "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropSpace + spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";

                                    if (reader.Name.ToUpper() == spPropCategory.ToUpper()) bpCategory = true;

                                    // While bpCategory is set, the matched category's start tag
                                    // and content are skipped; its end tag clears the flag again.
                                    if (!bpCategory)
                                    {
                                        spPropLine = spPropSpace + "<" + reader.Name + ">";
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    break;
                                case 3:
                                    spPropSpace = "\t\t";

                                    if (!bpCategory)
                                    {
                                        spPropLine = spPropSpace + "<" + reader.Name + ">";
                                        swOutput.Write(spPropLine);
                                    }
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                            if (!bpCategory)
                            {
                                spPropLine = reader.Value;
                                swOutput.Write(spPropLine);
                            }
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    if (!bpCategory)
                                    {
                                        spPropLine = "\t<" + spPropCategory + ">";
                                        swOutput.WriteLine(spPropLine);

                                        npPos = 1;
                                        String spValue = "";

                                        IEnumerator myEnumerator = spaValues.GetEnumerator();
                                        while (myEnumerator.MoveNext())
                                        {
                                            spValue = myEnumerator.Current.ToString();
                                            // Each item name is the encoded category name followed
                                            // by a 1-based counter.
                                            spPropLine = "\t\t<" + spPropCategory + npPos + ">" + spValue + "</" + spPropCategory + npPos + ">";
                                            swOutput.WriteLine(spPropLine);
                                            npPos++;
                                        }

                                        spPropLine = "\t\t</" + spPropCategory + ">";
                                        swOutput.WriteLine(spPropLine);
                                        bpCategory = true;

                                        spPropLine = "</" + spPropRoot + ">";
                                        swOutput.Write(spPropLine);
                                    }
                                    break;
                                case 2:
                                    spPropSpace = "\t";
                                    if (!bpCategory)
                                    {
                                        spPropLine = spPropSpace + "</" + reader.Name + ">";
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    bpCategory = false;
                                    break;
                                case 3:
                                    if (!bpCategory)
                                    {
                                        spPropSpace = "";
                                        spPropLine = spPropSpace + "</" + reader.Name + ">";
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }

            File.Copy(spFilenameTemporary, spPropFilename, true);

            FileInfo fioFile = new FileInfo(spFilenameTemporary);
            fioFile.Delete();

            return true;
        }

        /// <summary>
        /// Counts the row elements of an XML file, the elements at the second level, by raising
        /// npLevel on each start tag and lowering it on each end tag.
        /// </summary>
        public int XmlQueryRowCount(String spFileName)
        {
            int npLevel = 0;
            int npRowCount = 0;

            FileStream fsInput = new FileStream(spFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);

            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            if (npLevel == 2) npRowCount++;
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
            }

            return npRowCount;
        }

        /// <summary>
        /// Returns the value of column spIdColumn (matched ignoring case) in the row at a 1-based
        /// position, decoded and converted to an int, or -1 when the row or column is not found.
        /// Reading stops as soon as the value is found. A non-numeric value makes Convert.ToInt32
        /// throw FormatException.
        /// </summary>
        public int XmlQueryRowId(String spFileName, String spIdColumn, int npRowNumber)
        {
            bool bpIdColumn = false;
            int npLevel = 0;
            int npId = -1;
            int npRow = 0;

            FileStream fsInput = new FileStream(spFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);

            // Go through all nodes comparing the node type...
            try
            {
                while (reader.Read())
                {
                    // Exit to Eof
                    if (reader.EOF) break;

                    // exit to entry found
                    if (npId != -1) break;

                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            if (npLevel == 2) npRow++;
                            // bpIdColumn is set at the ID column's start tag and cleared by every
                            // end tag, so only text directly inside that column is read.
                            if (npLevel == 3 && reader.Name.ToUpper() == spIdColumn.ToUpper()) bpIdColumn = true;
                            break;
                        case System.Xml.XmlNodeType.Text:
                            if (bpIdColumn && npRow == npRowNumber)
                            {
                                npId = Convert.ToInt32(StringEncode(reader.Value, Constant.PropEncodingTypeDecode));
                            }
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            npLevel--;
                            bpIdColumn = false;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
            }

            return npId;
        }

        /// <summary>
        /// The inverse lookup: returns the 1-based number of the first row whose spIdColumn text,
        /// once decoded, equals npRowId as text, or -1. "42" matches 42, but "042" does not.
        /// </summary>
        public int XmlQueryRowNumber(String spFileName, String spIdColumn, int npRowId)
        {
            bool bpIdColumn = false;
            int npLevel = 0;
            int npRowQuery = -1;
            int npRow = 0;

            FileStream fsInput = new FileStream(spFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);

            // Go through all nodes comparing the node type...
            try
            {
                while (reader.Read())
                {
                    // Exit to Eof
                    if (reader.EOF) break;

                    // exit to entry found
                    if (npRowQuery != -1) break;

                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            if (npLevel == 2) npRow++;
                            if (npLevel == 3 && reader.Name.ToUpper() == spIdColumn.ToUpper()) bpIdColumn = true;
                            break;
                        case System.Xml.XmlNodeType.Text:
                            if (bpIdColumn && StringEncode(reader.Value, Constant.PropEncodingTypeDecode) == npRowId.ToString())
                            {
                                npRowQuery = npRow;
                            }
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            npLevel--;
                            bpIdColumn = false;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
            }

            return npRowQuery;
        }

        /// <summary>
        /// Returns, in file order, every text value inside categories named spCategory (ignoring
        /// case), across all categories of that name. Values come back as stored, without decoding.
        /// The category name is compared without encoding, unlike in the item lookups.
        /// </summary>
        public ArrayList XmlRetrieveProfileCategory(String spFilename, String spCategory)
        {
            bool bpCategory = false;

            int npLevel = 0;

            String spCategoryQuery = spCategory.ToUpper();
            String spPropFilename = spFilename;
            ArrayList spaValues = new ArrayList();

            FileStream fsInput = new FileStream(spPropFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            reader.Normalization = true;

            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    break;
                                case 2:
                                    if (reader.Name.ToUpper() == spCategoryQuery) bpCategory = true;
                                    break;
                                case 3:
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                            if (bpCategory) spaValues.Add(reader.Value);
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    bpCategory = false;
                                    break;
                                case 2:
                                    bpCategory = false;
                                    break;
                                case 3:
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
            }

            return spaValues;
        }

        /// <summary>
        /// The reverse of XmlRetrieveProfileItemValue. Within category spCategory it returns the
        /// name of the first item whose text equals spValue, both compared in encoded form, and
        /// decodes that name. Returns "" when none matches. The category name is compared ignoring
        /// case, the value exactly.
        /// </summary>
        public String XmlRetrieveProfileItem(String spFileName, String spCategory, String spValue)
        {
            bool bpCategory = false;
            bool bpIsItem = false;
            bool bpQuit = false;

            String spPropCategory = StringEncode(spCategory, Constant.PropEncodingTypeEncode);
            String spPropItem = "";
            String spPropItemQuery = "";
            String spPropValue = StringEncode(spValue, Constant.PropEncodingTypeEncode);

            FileStream fsInput = new FileStream(spFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            try
            {
                // Go through all nodes comparing the node type...
                while (reader.Read())
                {
                    if (reader.EOF | bpQuit) break;

                    XmlNodeType nType = reader.NodeType;

                    if (nType == XmlNodeType.Element && reader.Name.ToUpper() == spPropCategory.ToUpper()) bpCategory = true;

                    if (bpCategory)
                    {
                        while (reader.Read())
                        {
                            if (reader.EOF || bpIsItem & bpQuit) break;
                            bpIsItem = false;

                            nType = reader.NodeType;
                            if (nType == XmlNodeType.EndElement && reader.Name.ToUpper() == spPropCategory.ToUpper()) { bpCategory = false; break; }
                            if (nType == XmlNodeType.Element)
                            {
                                spPropItemQuery = reader.Name;
                                bpIsItem = true;
                            }

                            if (bpIsItem)
                            {
                                // ReadElementString consumes the item and moves the reader past
                                // its end tag, so the next pass sees the node that follows.
                                if (reader.ReadElementString() == spPropValue)
                                {
                                    spPropItem = spPropItemQuery;
                                    bpQuit = true;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
            }

            spPropItem = StringEncode(spPropItem, Constant.PropEncodingTypeDecode);

            return spPropItem;
        }

        /// <summary>
        /// Returns the text of item spItem in category spCategory, decoded from XML-name form; both
        /// names are encoded and then compared ignoring case. For Logon holding Timeout 30,
        /// ("Logon","Timeout") gives "30". An absent item or category gives "". The
        /// connection-string builders and MessageFormat read their settings through this method.
        /// The file must exist, or the FileStream constructor throws.
        /// </summary>
        public String XmlRetrieveProfileItemValue(String spFileName, String spCategory, String spItem)
        {
            bool bpCategory = false;
            bool bpItem = false;
            String spPropCategory = StringEncode(spCategory, Constant.PropEncodingTypeEncode);
            String spPropItem = StringEncode(spItem, Constant.PropEncodingTypeEncode);
            String spPropValue = "";

            FileStream fsInput = new FileStream(spFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            try
            {
                // Go through all nodes comparing the node type...
                while (reader.Read())
                {
                    if (reader.EOF | bpItem) break;

                    XmlNodeType nType = reader.NodeType;

                    if (nType == XmlNodeType.Element && reader.Name.ToUpper() == spPropCategory.ToUpper()) bpCategory = true;

                    if (bpCategory)
                    {
                        while (reader.Read())
                        {
                            if (reader.EOF | bpItem) break;

                            nType = reader.NodeType;
                            // The category's end tag clears bpCategory and the outer loop keeps
                            // searching, so a later category with the same name is examined too.
                            if (nType == XmlNodeType.EndElement && reader.Name.ToUpper() == spPropCategory.ToUpper()) { bpCategory = false; break; }
                            if (nType == XmlNodeType.Element && reader.Name.ToUpper() == spPropItem.ToUpper()) bpItem = true;

                            if (bpItem)
                            {
                                spPropValue = reader.ReadElementString();
                            }
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
            }

            spPropValue = StringEncode(spPropValue, Constant.PropEncodingTypeDecode);

            return spPropValue;
        }

        /// <summary>
        /// Returns, as text, the 0-based positions of the xs:element entries whose type is "xs:" +
        /// spDataType and whose name is not "timestamp". Positions count every xs:element met after
        /// the first xs:sequence. For Id int, Name string, Note string and "string", the result is
        /// ["1","2"].
        /// </summary>
        public ArrayList XmlSchemaQueryElementDataType(String spFileName, String spDataType)
        {
            bool bpDataType = false;

            int npColumn = 0;

            ArrayList spaColumnNumbers = new ArrayList();

            FileStream fsInput = new FileStream(spFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;

                    XmlNodeType nType = reader.NodeType;
                    if (nType == XmlNodeType.Element)
                    {
                        if (reader.Name=="xs:sequence")
                        {
                            bpDataType = true;
                        }

                        // The name test is case-sensitive, so only an element named exactly
                        // "timestamp" is excluded, and it is still counted in npColumn below.
                        if (bpDataType && reader.Name == "xs:element" && reader.GetAttribute("type") == "xs:" + spDataType && reader.GetAttribute("name") != "timestamp")
                        {
                            spaColumnNumbers.Add(npColumn.ToString());
                        }
                        if (bpDataType && reader.Name == "xs:element")
                        {
                            npColumn++;
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
            }

            return spaColumnNumbers;
        }

        /// <summary>
        /// Returns the name attribute of the xs:element at a 0-based position, counting from the
        /// first xs:sequence, or "" when the index is past the last element. Reading stops once the
        /// name is found.
        /// </summary>
        public String XmlSchemaQueryName(String spFileName, int npIndex)
        {
            bool bpNoun = false;

            int npColumn = 0;

            String spPropNoun = "";

            FileStream fsInput = new FileStream(spFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    if (spPropNoun != "") break;

                    XmlNodeType nType = reader.NodeType;
                    if (nType == XmlNodeType.Element)
                    {
                        if (reader.Name == "xs:sequence")
                        {
                            bpNoun = true;
                        }

                        if (bpNoun && reader.Name == "xs:element")
                        {
                            if (npColumn == npIndex)
                            {
                                spPropNoun = reader.GetAttribute("name");
                            }
                            npColumn++;
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
            }

            return spPropNoun;
        }

        /// <summary>
        /// Reads alternating names and type names, as built by XmlDocumentGetSchema, and returns
        /// the names whose upper-cased type name equals spDataType. The argument itself is not
        /// upper-cased, so it must already be, e.g. "SYSTEM.STRING". Names equal to TIMESTAMP in
        /// any case are skipped, and the list must hold an even number of elements.
        /// </summary>
        public ArrayList XmlSchemaQueryNameDataType(ArrayList spaSchema, String spDataType)
        {
            String spPropString = "";
            ArrayList spaDataType = new ArrayList();
            ArrayList spaSchemaQuery = new ArrayList();

            spaSchemaQuery = spaSchema;

            IEnumerator myEnumerator = spaSchemaQuery.GetEnumerator();

            while (myEnumerator.MoveNext())
            {
                spPropString = myEnumerator.Current.ToString();
                myEnumerator.MoveNext();

                if (spPropString.ToUpper() != "TIMESTAMP")
                {
                    if (spDataType == myEnumerator.Current.ToString().ToUpper())
                    {
                        spaDataType.Add(spPropString);
                    }
                }
            }

            return spaDataType;
        }

        /// <summary>
        /// Reads a schema file and returns, in order, the names of the xs:element entries after the
        /// first xs:sequence whose type is "xs:" + spDataType, leaving out one named exactly
        /// "timestamp". Passing "string" gives the string columns that the XML rewrites look up.
        /// </summary>
        public ArrayList XmlSchemaQueryNameDataType(String spFileName, String spDataType)
        {
            bool bpSchemaDataType = false;

            ArrayList spaSchemaDataType = new ArrayList();


            FileStream fsInput = new FileStream(spFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            try
            {

                while (reader.Read())
                {
                    // Exit to Eof
                    if (reader.EOF) break;

                    // Check for xml schema element sequences
                    XmlNodeType nType = reader.NodeType;
                    if (nType == XmlNodeType.Element)
                    {
                        if (reader.Name=="xs:sequence")
                        {
                            bpSchemaDataType = true;
                        }
                        
                        if (bpSchemaDataType && reader.Name == "xs:element" && reader.GetAttribute("type") == "xs:" + spDataType && reader.GetAttribute("name") != "timestamp")
                        {
                            spaSchemaDataType.Add(reader.GetAttribute("name"));
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
            }

            return spaSchemaDataType;
        }

        /// <summary>
        /// Returns the names of all xs:element entries found after the first xs:sequence, in file
        /// order; an element without a name attribute adds null.
        /// </summary>
        public ArrayList XmlSchemaProcess(String spFileName)
        {
            bool bpProcess = false;

            ArrayList spaSchema = new ArrayList();

            FileStream fsInput = new FileStream(spFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;

                    XmlNodeType nType = reader.NodeType;
                    if (nType == XmlNodeType.Element)
                    {
                        if (reader.Name == "xs:sequence")
                        {
                            bpProcess = true;
                        }

                        if ((reader.Name == "xs:element") & bpProcess)
                        {
                            spaSchema.Add(reader.GetAttribute("name"));
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
            }

            return spaSchema;
        }

        /// <summary>
        /// Changes text in a schema file line by line. On each line containing
        /// name="&lt;category&gt;", with the category encoded, every occurrence of the encoded item
        /// text is replaced by the encoded value. The rewritten lines go to the temporary file,
        /// which then replaces the original. Reading continues while lines are non-empty, and the
        /// method returns spFilename.
        /// </summary>
        public String XmlSchemaUpdateElement(String spFilename, String spCategory, String spItem, String spValue)
        {
            int npLineNumber = 0;
            int npPos;
            String spPropCategory = StringEncode(spCategory, Constant.PropEncodingTypeEncode);
            String spPropFilename = spFilename;
            String spPropFilenameTemporary;
            String spPropItem = StringEncode(spItem, Constant.PropEncodingTypeEncode);
            String spPropLine = "";
            String spPropValue = StringEncode(spValue, Constant.PropEncodingTypeEncode);

            npPos = spPropFilename.IndexOf(".");
            spPropFilenameTemporary = spPropFilename.Substring(0, npPos + 1) + "temp";

            FileStream fsInput = new FileStream(spPropFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spPropFilenameTemporary, FileMode.Create);
            StreamReader srInput = new StreamReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);

            try
            {
                spPropLine = srInput.ReadLine();
                while (!String.IsNullOrEmpty(spPropLine))
                {
                    if (spPropLine.IndexOf("name=\"" + spPropCategory + "\"") > 0)
                    {
                        spPropLine = StringFindAndReplace(spPropLine, spPropItem, spPropValue);
                    }
                    swOutput.WriteLine(spPropLine);
                    npLineNumber++;
                    spPropLine = srInput.ReadLine();
                }
            }
            finally
            {
                 if (srInput != null)
                {
                    srInput.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }

            // Copy the file back and delete the temporary copy
            File.Copy(spPropFilenameTemporary, spPropFilename, true);

            FileInfo fioFile = new FileInfo(spPropFilenameTemporary);
            fioFile.Delete();

            return spPropFilename;
        }

        /// <summary>
        /// Returns a copy of a schema document in which every "xs:base64Binary" type reads
        /// "xs:string". The document is saved to memory, rewritten line by line while lines are
        /// non-empty, and loaded again with whitespace preserved. The two fixed-path Save calls
        /// write copies of the input and the result into c:\cache, which must exist, since
        /// XmlDocument.Save throws otherwise.
        /// </summary>
        public XmlDocument XmlSchemaTimestampToString(XmlDocument pXmlDocument)
        {
            String spLine = "";

            XmlDocument xdPropOriginal = pXmlDocument;
            XmlDocument xdPropTransform = new XmlDocument();

            MemoryStream msAscii1 = new MemoryStream();
            StreamReader reader;
            MemoryStream msAscii2 = new MemoryStream();
            StreamWriter writer = new StreamWriter(msAscii2, System.Text.Encoding.Unicode);

            xdPropOriginal.Save("c:\\cache\\save.xml");
            xdPropOriginal.Save(msAscii1);
            msAscii1.Seek(0, SeekOrigin.Begin);
            reader = new StreamReader(msAscii1);

            spLine = reader.ReadLine();
            while (!String.IsNullOrEmpty(spLine))
            {
                if (spLine.IndexOf("xs:base64Binary") > 0)
                {
                    spLine = StringFindAndReplace(spLine, "xs:base64Binary" , "xs:string");
                }
                writer.WriteLine(spLine);
                spLine = reader.ReadLine();
            }
            writer.Flush();
            xdPropTransform.PreserveWhitespace = true;
            msAscii2.Seek(0, SeekOrigin.Begin);
            xdPropTransform.Load(msAscii2);
            xdPropTransform.Save("c:\\cache\\flush.xml");

            reader.Close();
            msAscii1.Close();
            writer.Close();
            msAscii2.Close();

            return xdPropTransform;
        }

        public XmlDataDocument XmlSubFileGenerate(XmlDataDocument pXmlDataDocument, String spDataSetName, int npRowLow, int npPageSize)
        {
            bool bpAccess = true;
            int npRecordCount = 1;

            XmlDataDocument xdPropOriginal = pXmlDataDocument;
            XmlDataDocument xdPropTransform = new XmlDataDocument();

            MemoryStream msAscii1 = new MemoryStream();
            XmlTextReader reader;
            MemoryStream msAscii2 = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(msAscii2, System.Text.Encoding.Unicode);
            writer.Formatting = System.Xml.Formatting.Indented;

            xdPropOriginal.Save("c:\\cache\\save.xml");
            xdPropOriginal.Save(msAscii1);
            msAscii1.Seek(0, SeekOrigin.Begin);
            reader = new XmlTextReader(msAscii1);

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (reader.Depth == 1 && spDataSetName == reader.Name)
                        {
                            if (npRecordCount >= npRowLow && npRecordCount < npRowLow + npPageSize)
                            {
                                writer.WriteStartElement(reader.Name);
                                bpAccess = true;
                            }
                            else
                            {
                                bpAccess = false;
                            }
                            npRecordCount++;
                        }
                        else
                        {
                            if (bpAccess)
                            {
                                writer.WriteStartElement(reader.Name);

                                if (reader.HasAttributes)
                                {
                                    for (int i = 0; i < reader.AttributeCount; i++)
                                    {
                                        reader.MoveToAttribute(i);
                                        writer.WriteAttributeString(reader.Name, reader.Value);
                                    }

                                    reader.MoveToElement();
                                }
                            }
                        }
                        break;
                    case XmlNodeType.Text:
                        if (bpAccess)
                        {
                            writer.WriteString(reader.Value);
                        }
                        break;
                    case (XmlNodeType.CDATA):
                        writer.WriteString(reader.Value);
                        break;
                    case (XmlNodeType.ProcessingInstruction):
                        writer.WriteProcessingInstruction(reader.Name, reader.Value);
                        break;
                    case (XmlNodeType.Comment):
                        writer.WriteComment(reader.Value);
                        break;
                    case (XmlNodeType.XmlDeclaration):
                        writer.WriteString(reader.Value);
                        break;
                    case (XmlNodeType.EntityReference):
                        writer.WriteString(reader.Name);
                        break;
                    case (XmlNodeType.EndElement):
                        if (reader.Depth == 0 | bpAccess)
                        {
                            writer.WriteEndElement();
                        }
                        break;
                }
            }

            writer.Flush();
            xdPropTransform.PreserveWhitespace = true;
            msAscii2.Seek(0, SeekOrigin.Begin);
            xdPropTransform.Load(msAscii2);
            xdPropTransform.Save("c:\\cache\\flush.xml");
            reader.Close();
            msAscii1.Close();
            writer.Close();
            msAscii2.Close();

            return xdPropTransform;
        }

        public XmlDocument XmlSubFileGenerate(XmlDocument pXmlDocument, String spDataSetName, int npRowLow, int npPageSize)
        {
            bool bpAccess = true;
            int npRecordCount = 1;

            XmlDocument xdPropOriginal = pXmlDocument;
            XmlDocument xdPropTransform = new XmlDocument();

            MemoryStream msAscii1 = new MemoryStream();
            XmlTextReader reader;
            MemoryStream msAscii2 = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(msAscii2, System.Text.Encoding.Unicode);
            writer.Formatting = System.Xml.Formatting.Indented;

            xdPropOriginal.Save("c:\\cache\\save.xml");
            xdPropOriginal.Save(msAscii1);
            msAscii1.Seek(0, SeekOrigin.Begin);
            reader = new XmlTextReader(msAscii1);

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (reader.Depth == 1 && spDataSetName == reader.Name)
                        {
                            if (npRecordCount >= npRowLow && npRecordCount < npRowLow + npPageSize)
                            {
                                writer.WriteStartElement(reader.Name);
                                bpAccess = true;
                            }
                            else
                            {
                                bpAccess = false;
                            }
                            npRecordCount++;
                        }
                        else
                        {
                            if (bpAccess)
                            {
                                writer.WriteStartElement(reader.Name);

                                if (reader.HasAttributes)
                                {
                                    for (int i = 0; i < reader.AttributeCount; i++)
                                    {
                                        reader.MoveToAttribute(i);
                                        writer.WriteAttributeString(reader.Name, reader.Value);
                                    }

                                    reader.MoveToElement();
                                }
                            }
                        }
                        break;
                    case XmlNodeType.Text:
                        if (bpAccess)
                        {
                            writer.WriteString(reader.Value);
                        }
                        break;
                    case (XmlNodeType.CDATA):
                        writer.WriteString(reader.Value);
                        break;
                    case (XmlNodeType.ProcessingInstruction):
                        writer.WriteProcessingInstruction(reader.Name, reader.Value);
                        break;
                    case (XmlNodeType.Comment):
                        writer.WriteComment(reader.Value);
                        break;
                    case (XmlNodeType.XmlDeclaration):
                        writer.WriteString(reader.Value);
                        break;
                    case (XmlNodeType.EntityReference):
                        writer.WriteString(reader.Name);
                        break;
                    case (XmlNodeType.EndElement):
                        if (reader.Depth == 0 | bpAccess)
                        {
                            writer.WriteEndElement();
                        }
                        break;
                }
            }

            writer.Flush();
            xdPropTransform.PreserveWhitespace = true;
            msAscii2.Seek(0, SeekOrigin.Begin);
            xdPropTransform.Load(msAscii2);
            xdPropTransform.Save("c:\\cache\\flush.xml");
            reader.Close();
            msAscii1.Close();
            writer.Close();
            msAscii2.Close();

            return xdPropTransform;
        }

        public bool XmlSubFileGenerate(ArrayList spaEncoding, String spFilename, String spConfigurationFile, ArrayList spaStringTypes, String spFileNameOut, int npFirstRecord, int npPageSize)
        {
            bool bpAccess = false;

            int npLevel = 0;
            int npRow = 0;

            String spPropLine = "";
            String spPropNode = "";
            String spPropRoot = "";
            String spPropSpace = "";

            ArrayList spaDataTypeString = new ArrayList();

            String spCacheLocation = XmlRetrieveProfileItemValue(spConfigurationFile, "SystemSettings", "StateServerPathCache");

            spaDataTypeString = spaStringTypes;

            FileStream fsInput = new FileStream(spFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spFileNameOut, FileMode.Create);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);
            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "";
                                    spPropRoot = reader.Name;

                                    spPropLine = "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropSpace + spPropLine);
                                    break;
                                case 2:
                                    npRow++;
                                    spPropSpace = "\t";

                                    // Test for record inclusion
                                    if (npRow >= npFirstRecord && npRow <= npFirstRecord + npPageSize - 1)
                                    {
                                        spPropLine = spPropSpace + "<" + reader.Name + ">";
                                        swOutput.WriteLine(spPropLine);
                                        bpAccess = true;
                                    }
                                    else
                                    {
                                        bpAccess = false;
                                    }
                                    break;
                                case 3:
                                    spPropSpace = "\t\t";

                                        spPropNode = reader.Name;
                                        if (bpAccess)
                                        {
                                            spPropLine = spPropSpace + "<" + reader.Name + ">";
                                            swOutput.Write(spPropLine);
                                        }
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                                if (!ArrayListSearch(spaEncoding, spPropNode) && ArrayListSearch(spaDataTypeString, spPropNode))
                                {
                                    spPropLine = StringEncode(reader.Value, Constant.PropEncodingTypeEncode);
                                }
                                else
                                {
                                    spPropLine = StringEncode(reader.Value, Constant.PropEncodingTypeEncode);
                                }

                                if (bpAccess)
                                {
                                    swOutput.Write(spPropLine);
                                }
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    spPropLine = "</" + spPropRoot + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";

                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    if (bpAccess)
                                    {
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    break;
                                case 3:
                                    spPropSpace = "";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    if (bpAccess)
                                    {
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }
            return true;
        }

        public bool XmlSubFileGenerate(ArrayList spaEncoding, String spFilename, String spConfigurationFile, String spSchema, String spFileNameOut, int npFirstRecord, int npPageSize)
        {
            bool bpAccess = false;

            int npLevel = 0;
            int npRow = 0;

            String spPropLine = "";
            String spPropNode = "";
            String spPropRoot = "";
            String spPropSpace = "";

            ArrayList spaDataTypeString = new ArrayList();

            String spCacheLocation = XmlRetrieveProfileItemValue(spConfigurationFile, "SystemSettings", "StateServerPathCache");

            spaDataTypeString = XmlSchemaQueryNameDataType(spSchema, "string");

            FileStream fsInput = new FileStream(spFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileStream fsOutput = new FileStream(spFileNameOut, FileMode.Create);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fsInput);
            StreamWriter swOutput = new StreamWriter(fsOutput);
            try
            {
                while (reader.Read())
                {
                    if (reader.EOF) break;
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            npLevel++;
                            switch (npLevel)
                            {
                                case 1:
                                    spPropSpace = "";
                                    spPropRoot = reader.Name;

                                    spPropLine = "<" + reader.Name + ">";
                                    swOutput.WriteLine(spPropSpace + spPropLine);
                                    break;
                                case 2:
                                    npRow++;
                                    spPropSpace = "\t";

                                    // Test for record inclusion
                                    if (npRow >= npFirstRecord && npRow <= npFirstRecord + npPageSize - 1)
                                    {
                                        spPropLine = spPropSpace + "<" + reader.Name + ">";
                                        swOutput.WriteLine(spPropLine);
                                        bpAccess = true;
                                    }
                                    else
                                    {
                                        bpAccess = false;
                                    }
                                    break;
                                case 3:
                                    spPropSpace = "\t\t";

                                    spPropNode = reader.Name;
                                    if (bpAccess)
                                    {
                                        spPropLine = spPropSpace + "<" + reader.Name + ">";
                                        swOutput.Write(spPropLine);
                                    }
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Text:
                            if (!ArrayListSearch(spaEncoding, spPropNode) && ArrayListSearch(spaDataTypeString, spPropNode))
                            {
                                spPropLine = StringEncode(reader.Value, Constant.PropEncodingTypeEncode);
                            }
                            else
                            {
                                spPropLine = StringEncode(reader.Value, Constant.PropEncodingTypeEncode);
                            }

                            if (bpAccess)
                            {
                                swOutput.Write(spPropLine);
                            }
                            break;
                        case System.Xml.XmlNodeType.EndElement:
                            switch (npLevel)
                            {
                                case 1:
                                    spPropLine = "</" + spPropRoot + ">";
                                    swOutput.Write(spPropLine);
                                    break;
                                case 2:
                                    spPropSpace = "\t";

                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    if (bpAccess)
                                    {
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    break;
                                case 3:
                                    spPropSpace = "";
                                    spPropLine = spPropSpace + "</" + reader.Name + ">";
                                    if (bpAccess)
                                    {
                                        swOutput.WriteLine(spPropLine);
                                    }
                                    break;
                            }
                            npLevel--;
                            break;
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    fsInput.Close();
                }
                if (swOutput != null)
                {
                    swOutput.Close();
                    fsOutput.Close();
                }
            }
            return true;
        }
    }
}
