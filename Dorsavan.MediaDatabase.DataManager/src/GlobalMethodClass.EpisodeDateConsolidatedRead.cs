using Dorsavan.Global;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;
namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Method to perform a search of a folder directory (recursively) for a specified program
        /// </summary>
        /// <param name="spDirectory"></param>
        /// <param name="spSearchPattern"></param>
        /// <returns></returns>
        public bool FileDirectorySearch(string spDirectory, string spFilename, string spSeriesNum, string spEpisodeNum, bool IsRecursive)
        {
            // Returns true when a file in spDirectory, or with IsRecursive in a readable
            // subfolder, matches spFilename by name or by description and series/episode numbers.
            // The directory must exist, or ArgumentException is thrown.
            Episode MyEpisode = new Episode();
            bool IsDir = false;
            bool IsHidden = false;
            bool IsSystem = false;
            bool IsFound = false;
            DirectoryInfo di;
            string Description = null;
            string sEpisodeNumber = null;
            string sSeriesNumber = null;
            string MyFolder;
            bool IsRead = false;

            this.MyIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
            this.MyPrincipal = new WindowsPrincipal(this.MyIdentity);

            sEpisodeNumber = GetEpisodeNumber(spEpisodeNum);
            sSeriesNumber = spSeriesNum;
            if (!Directory.Exists(spDirectory))
            {
                throw new ArgumentException("Directory doesn't exist: " + spDirectory);
            }
            di = new DirectoryInfo(spDirectory);
            foreach (FileSystemAccessRule rule in di.GetAccessControl().
                                                       GetAccessRules(true, true,
                                                                      typeof(System.Security.Principal.NTAccount)))
            {
                // Only allow rules for Everyone, the local Administrators group or the current
                // user count towards IsRead. Rules for other groups the user may belong to are not
                // looked at.
                if (rule.IdentityReference.ToString() == "Everyone" || rule.IdentityReference.ToString() == "BUILTIN\\Administrators" || (rule.IdentityReference.ToString()) == MyPrincipal.Identity.Name)
                {
                    AccessControlType acType = rule.AccessControlType;
                    //if the Access Control Type is Allow 
                    if (acType.ToString() == "Allow")
                    {
                        foreach (string MyEnumRight in Enum.GetNames(typeof(FileSystemRights)))
                        {
                            // Each FileSystemRights name is turned back into its flag value so it
                            // can be tested bit by bit against the rule's combined rights.
                            int MyIntRight = System.Convert.ToInt32(Enum.Parse(typeof(
                                                      FileSystemRights), MyEnumRight));

                            //remove some unwanted rights since we only care about what permissions a user has,
                            //and then check if the user has the Read or Read data permission 
                            if (MyIntRight != (int)FileSystemRights.FullControl && MyIntRight != (int)FileSystemRights.Modify && MyIntRight != (int)FileSystemRights.Read && MyIntRight != (int)FileSystemRights.ReadAndExecute && MyIntRight != (int)FileSystemRights.Write
                             && ((int)rule.FileSystemRights & MyIntRight) > 0)
                            {
                                if (MyEnumRight == "Read" || MyEnumRight == "ReadData")
                                {
                                    IsRead = true;
                                }
                            }
                            if (IsRead)
                            {
                                break;
                            }
                        }
                    }
                }
                // The first rule that grants read access is enough, so the scan of the remaining
                // rules stops here.
                if (IsRead)
                {
                    break;
                }
            }
            // decompress
            if ((di.Attributes & FileAttributes.Compressed) != 0)
            {
                // The attributes are written back without Compressed, so the hidden, system and
                // read-only flags stay on disk and the tests below still see them.
                di.Attributes &= ~FileAttributes.Compressed;
            }
            // hidden
            if ((di.Attributes & FileAttributes.Hidden) != 0)
            {
                IsHidden = true;
            }
            // system
            if ((di.Attributes & FileAttributes.System) != 0)
            {
                IsSystem = true;
            }
            // Is Dir
            if ((di.Attributes & FileAttributes.Directory) != 0)
            {
                IsDir = true;
            }
            // Hidden or system folders, and anything that is not a directory, have their own files
            // skipped. Their subfolders are still searched below when IsRead is set.
            if (!IsHidden && !IsSystem && IsDir)
            {
                foreach (FileInfo fi in di.GetFiles())
                {
                    // The file name match ignores case, so "Show.MKV" matches "show.mkv".
                    if (fi.Name.ToUpper() == spFilename.ToUpper())
                    {
                        IsFound = true;
                        break;
                    }
                    else
                    {
                        // .ts files can only match by exact name. Every other file is also
                        // compared by the description and numbers parsed from its name.
                        if (fi.Extension != ".ts")
                        {
                            // now check episode order if in the filename
                            Description = Path.GetFileNameWithoutExtension(fi.Name);
                            if (!string.IsNullOrEmpty(Description))
                            {
                                MyEpisode = new Episode();
                                MyEpisode = GetEpisodeData(Description);
                                // The wanted name only has to start with the parsed description. A
                                // file described as "Show" matches spFilename "Show - 1 - 2.mkv".
                                if (MyEpisode.Description != null && spFilename.ToUpper().StartsWith(MyEpisode.Description.ToUpper()))
                                {
                                    // A file name with no series or episode number counts as a
                                    // match once its description matches.
                                    if (!MyEpisode.IsSeries)
                                    {
                                        IsFound = true;
                                        break;
                                    }
                                    else
                                    {
                                        // Both sides have no numbers at all, so the description
                                        // match alone decides.
                                        if (string.IsNullOrEmpty(sEpisodeNumber) && string.IsNullOrEmpty(MyEpisode.EpisodeNumber) && string.IsNullOrEmpty(MyEpisode.SeriesNumber) && string.IsNullOrEmpty(sSeriesNumber))
                                        {
                                            IsFound = true;
                                            break;
                                        }
                                        else
                                        {
                                            // A missing wanted series number acts as a wildcard.
                                            // Wanted series "2" with episode "5" matches "Show - 2
                                            // - 5". Wanted episode "5" with no series matches
                                            // "Show - 3 - 5".
                                            if (string.IsNullOrEmpty(sSeriesNumber) || (!string.IsNullOrEmpty(sSeriesNumber) && sSeriesNumber == MyEpisode.SeriesNumber))
                                            {
                                                if (string.IsNullOrEmpty(sEpisodeNumber) || (!string.IsNullOrEmpty(sEpisodeNumber) && sEpisodeNumber == MyEpisode.EpisodeNumber))
                                                {
                                                    IsFound = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                // In a non-recursive search the result for this folder alone is returned and
                // subfolders are never visited. A hidden or system folder does not take this
                // return and falls through to the subfolder scan.
                if (!IsRecursive)
                {
                    return IsFound;
                }
            }
            //scan sub-directories for the file, unless it was found in this folder already
            if (IsRead && !IsFound)
            {
                foreach (DirectoryInfo subDirectory in di.GetDirectories())
                {
                    MyFolder = System.IO.Path.Combine(spDirectory, subDirectory.Name);
                    // The raw spEpisodeNum is passed on, so each level strips any "/total" part
                    // again through GetEpisodeNumber.
                    try
                    {
                        IsFound = FileDirectorySearch(MyFolder, spFilename, spSeriesNum, spEpisodeNum, IsRecursive);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // A subfolder whose security descriptor or contents cannot be read is
                        // skipped, and the search goes on with the next one.
                    }
                    // The search stops at the first subfolder that reports a match. Depth-first
                    // order decides which match is found.
                    if (IsFound)
                    {
                        break;
                    }
                }
            }
            di = null;
            return IsFound;
        }

        /// <summary>
        /// Returns the smallest position, from 1 to 50, of a punctuation mark that ends a leading
        /// title, or -1 if none is found. In "Hello! World" it returns 5.
        /// </summary>
        private int FindExtensionEnd(string pParameter)
        {
            //look for the ending of the ITV ExTENDED 
            int iAs = -1;
            int iMinAs = -1;
            int iMaxString = 50;
            string[] arrAs = new string[] { "! ", "? ", ". ", ": ", "- " };
            for (int i = 0; i < arrAs.Length; i++)
            {
                iAs = pParameter.IndexOf(arrAs[i]);
                // A mark at position 0 or after 50 characters is ignored, so a title cannot be
                // empty or longer than 50.
                if (iAs > iMaxString || iAs < 1)
                {
                    iAs = -1;
                }
                else
                {
                    if (iMinAs == -1)
                    {
                        iMinAs = iAs;
                    }
                    else
                    {
                        if (iAs < iMinAs)
                        {
                            iMinAs = iAs;
                        }
                    }
                }
            }
            // iAs only holds the result for the last separator, "- ". The bare-mark pass runs
            // whenever that one was not found in range, even if an earlier separator was.
            if (iAs == -1)
            {
                //look for the descrition specific ending
                arrAs = new string[] { "!", "?", ".", ":", "-", "[" };
                for (int i = 0; i < arrAs.Length; i++)
                {
                    iAs = pParameter.IndexOf(arrAs[i]);
                    if (iAs > iMaxString || iAs < 1)
                    {
                        iAs = -1;
                    }
                    else
                    {
                        if (iMinAs == -1)
                        {
                            iMinAs = iAs;
                        }
                        else
                        {
                            if (iAs < iMinAs)
                            {
                                iMinAs = iAs;
                            }
                        }
                    }
                }

            }
            return iMinAs;
        }

        /// <summary>
        /// Expects at least four characters after trimming, of which the first two are hours and
        /// the next two are minutes. "2130" gives "21hours30mins". Null or blank input gives null.
        /// </summary>
        private string FormatTime(string pTime)
        {
            string strResult = null;
            if (!string.IsNullOrEmpty(pTime))
            {
                pTime = pTime.Trim();
            }
            if (!string.IsNullOrEmpty(pTime))
            {
                strResult = pTime.Substring(0, 2) + "hours" + pTime.Substring(2, 2) + "mins";
            }
            return strResult;
        }
        /// <summary>
        /// Method to retrieve episode and series details fromthe filename
        /// </summary>
        /// <param name="pFileName"></param>
        /// <returns></returns>
        private Episode GetEpisodeData(string pFileName)
        {
            Episode MyEpisode = new Episode();
            string sEpisodeNumber = null;
            string sSeriesNumber = null;
            string sDescription = null;
            string[] Splitarray;
            try
            {
                if (!string.IsNullOrEmpty(pFileName))
                {
                    Splitarray = pFileName.Split('-');
                    if (Splitarray.Length > 0)
                    {
                        for (int i = 0; i < Splitarray.Length; i++)
                        {
                            // Parts are trimmed so that the spaces around the dashes do not stop
                            // the integer checks.
                            Splitarray[i] = Splitarray[i].Trim();
                        }
                        switch (Splitarray.Count())
                        {
                            case 1:
                                if (!string.IsNullOrEmpty(Splitarray[0]))
                                {
                                    sDescription = Splitarray[0];
                                }
                                break;
                            // With a single number after the description, that number is taken as
                            // the episode and not the series. "Show - 4" gives episode "4".
                            case 2:
                                if (!string.IsNullOrEmpty(Splitarray[0]))
                                {
                                    sDescription = Splitarray[0];
                                }
                                if (dataValidation.ValidateInteger(Splitarray[1]))
                                {
                                    sEpisodeNumber = Splitarray[1];
                                }
                                break;
                            case 3:
                                if (!string.IsNullOrEmpty(Splitarray[0]))
                                {
                                    sDescription = Splitarray[0];
                                }
                                if (dataValidation.ValidateInteger(Splitarray[1]))
                                {
                                    sSeriesNumber = Splitarray[1];
                                }
                                if (dataValidation.ValidateInteger(Splitarray[2]))
                                {
                                    sEpisodeNumber = Splitarray[2];
                                }
                                break;
                            // With more than three parts, any after the third are ignored. A dash
                            // inside the title therefore moves the numbers out of position.
                            default:
                                if (!string.IsNullOrEmpty(Splitarray[0]))
                                {
                                    sDescription = Splitarray[0];
                                }
                                if (dataValidation.ValidateInteger(Splitarray[1]))
                                {
                                    sSeriesNumber = Splitarray[1];
                                }
                                if (dataValidation.ValidateInteger(Splitarray[2]))
                                {
                                    sEpisodeNumber = Splitarray[2];
                                }
                                break;
                        }
                        // IsSeries is only set when at least one part was a valid integer. A name
                        // like "Show - Special" stays a non-series with description "Show".
                        if ((!string.IsNullOrEmpty(sEpisodeNumber) || !string.IsNullOrEmpty(sSeriesNumber)))
                        {
                            MyEpisode.IsSeries = true;
                            MyEpisode.EpisodeNumber = sEpisodeNumber;
                            MyEpisode.SeriesNumber = sSeriesNumber;
                        }
                        MyEpisode.Description = sDescription;
                    }
                }
            }
            catch
            {
            }
            return MyEpisode;
        }

        /// <summary>
        /// Returns the episode part of "n" or "n/total". "5/12" gives "5", "7" gives "7", and
        /// non-numeric input gives null.
        /// </summary>
        private string GetEpisodeNumber(string pEpisodeNum)
        {
            string strResult = null;
            string[] Splitarray = null;
            try
            {
                if (!string.IsNullOrEmpty(pEpisodeNum))
                {
                    if (!pEpisodeNum.Contains('/'))
                    {
                        if (dataValidation.ValidateInteger(pEpisodeNum))
                        {
                            strResult = pEpisodeNum;
                        }
                    }
                    else
                    {
                        Splitarray = pEpisodeNum.Split('/');
                        if (Splitarray.Length > 0 && pEpisodeNum.Contains('/'))
                        {
                            if (dataValidation.ValidateInteger(Splitarray[0]))
                            {
                                strResult = Splitarray[0];
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return strResult;
        }
#if TVSERVER_DATABASE
        // Left out of the build with the TV-server database code (the GlobalMethodClass.Tv*.cs
        // files), which declares the schedule lookups and ScheduleType members
        // used here.
        /// <summary>
        /// Maps a stored ScheduleType value to its description text. Unknown values give null.
        /// </summary>
        private string GetScheduleType(int pScheduleType)
        {
            string MyScheduleType = null;

            switch (pScheduleType)
            {
                case (int)ScheduleType.once:
                    MyScheduleType = StorageHelper.GetDescription(ScheduleType.once);
                    break;
                case (int)ScheduleType.daily:
                    MyScheduleType = StorageHelper.GetDescription(ScheduleType.daily);
                    break;
                case (int)ScheduleType.weekly:
                    MyScheduleType = StorageHelper.GetDescription(ScheduleType.weekly);
                    break;
                case (int)ScheduleType.everyTimeOnEveryChannel:
                    MyScheduleType = StorageHelper.GetDescription(ScheduleType.everyTimeOnEveryChannel);
                    break;
                case (int)ScheduleType.everyTimeOnThisChannel:
                    MyScheduleType = StorageHelper.GetDescription(ScheduleType.everyTimeOnThisChannel);
                    break;
                case (int)ScheduleType.weekends:
                    MyScheduleType = StorageHelper.GetDescription(ScheduleType.weekends);
                    break;
                case (int)ScheduleType.workingDays:
                    MyScheduleType = StorageHelper.GetDescription(ScheduleType.workingDays);
                    break;
                case (int)ScheduleType.weekdays:
                    MyScheduleType = StorageHelper.GetDescription(ScheduleType.weekdays);
                    break;
                default:
                    MyScheduleType = null;
                    break;
            }
            return MyScheduleType;
        }
#endif

        // rules defining a series that aren't covered by TVM

        private Episode IsEpisode(string pDescription, string pRegexSeries)
        {
            Match m = null;
            Episode MyEpisode = new Episode();
            Episode Episode2 = new Episode();
            string[] arr;
            string strPrefix = null;
            string strResult = null;
            string desc = null;
            bool blnSerNo = false;
            string[] arrStrings = new string[] { "Brand new series - ", "Brand new series", "New." };
            int iMaxString = 50;
            int iStart = 0;

            if (pDescription.Contains(": "))
            {
                // Split(':') cuts at every colon, so desc holds only the text between the first
                // and second colon.
                arr = pDescription.Split(':');
                // Text of more than 50 characters before the colon is treated as part of the
                // description and not as a name.
                if (arr[0].Trim().Length <= iMaxString)
                {
                    MyEpisode.IsSeries = true;
                    MyEpisode.EpisodeName = arr[0].Trim();
                    desc = arr[1].Trim();
                }
                else
                {
                    MyEpisode.EpisodeName = null;
                    desc = pDescription;
                }
            }
            else
            {
                MyEpisode.EpisodeName = null;
                desc = pDescription;
            }
            m = Regex.Match(desc, pRegexSeries, RegexOptions.None);
            if (m.Success)
            {
                MyEpisode.IsSeries = true;
                // First is the episode or series number
                try
                {
                    // Digits and '/' are collected from two characters after the regex match. One
                    // space right after the match is skipped. Reading stops at a space or ')'
                    // after the first few characters. The loop bound can reach past the end of
                    // desc; the catch ends the loop when it does.
                    for (int i = m.Index + 2; i <= desc.Length; i++)
                    {
                        if (i == m.Index + 2 && desc[i] == ' ')
                        { }
                        else
                        {
                            if (i > m.Index + 3 && (desc[i] == ' ' || desc[i] == ')'))
                            {
                                break;
                            }
                            else
                            {
                                if (dataValidation.ValidateInteger(desc[i].ToString()) || desc[i] == '/')
                                {
                                    MyEpisode.EpisodeNumber += desc[i].ToString();
                                }
                            }
                        }
                    }
                }
                catch { }
                // Second the possiblility of a series number
                try
                {
                    // The series number is searched for backwards from the match: first "(S", then
                    // " S".
                    iStart = desc.LastIndexOf("(S", m.Index);
                    if (iStart == -1)
                    {
                        iStart = desc.LastIndexOf(" S", m.Index);
                    }
                    // A series marker more than 10 characters before the match is treated as
                    // unrelated and ignored.
                    if (iStart > 0 && m.Index - iStart > 10)
                    {
                        iStart = 0;
                    }
                    if (iStart > 0)
                    {
                        for (int i = iStart + 1; i < m.Index; i++)
                        {
                            if (desc[i] == ' ')
                            {
                                break;
                            }
                            else
                            {
                                // Only digits after an 'S' are added, and reading stops at the
                                // first space. A marker like "(S2 " would give series "2".
                                if (desc[i].ToString() == "S")
                                {
                                    blnSerNo = true;
                                }
                                else
                                {
                                    if (blnSerNo)
                                    {
                                        if (dataValidation.ValidateInteger(desc[i].ToString()))
                                        {
                                            MyEpisode.SeriesNumber += desc[i].ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }
            }
            // remove any strings that flag the start of a new series.
            if (!string.IsNullOrEmpty(desc))
            {
                MyEpisode.Description = desc;
            }
            // "Brand new series - " is listed before "Brand new series" so that the longer form,
            // with its dash, is removed first when both could apply.
            for (int i = 0; i < arrStrings.Length; i++)
            {
                if (!string.IsNullOrEmpty(MyEpisode.Description) && MyEpisode.Description.StartsWith(arrStrings[i]))
                {
                    strResult = MyEpisode.Description.Substring(arrStrings[i].Length);
                    if (!string.IsNullOrEmpty(strResult))
                    {
                        strResult = strResult.Trim();
                    }
                    MyEpisode.Description = strResult;
                    // A new-series prefix marks the programme as a series even when no number was
                    // found.
                    MyEpisode.IsSeries = true;
                }
            }

            // see if there is an episode number in the description
            if (!string.IsNullOrEmpty(MyEpisode.Description))
            {
                // An episode number found in the description takes its place, and the description
                // is replaced by the name part that ExtractEpisodeNumber returns.
                Episode2 = ExtractEpisodeNumber(MyEpisode.Description);
                if (Episode2.IsSeries)
                {
                    MyEpisode.IsSeries = true;
                    MyEpisode.Description = Episode2.EpisodeName;
                    MyEpisode.EpisodeNumber = Episode2.EpisodeNumber;
                }
            }
            // A number found in the episode name overwrites any EpisodeNumber set from the
            // description above.
            if (!string.IsNullOrEmpty(MyEpisode.EpisodeName))
            {
                Episode2 = ExtractEpisodeNumber(MyEpisode.EpisodeName);
                if (Episode2.IsSeries)
                {
                    MyEpisode.IsSeries = true;
                    MyEpisode.EpisodeName = Episode2.EpisodeName;
                    MyEpisode.EpisodeNumber = Episode2.EpisodeNumber;
                }
            }

            // repeat the process for the episode name
            for (int i = 0; i < arrStrings.Length; i++)
            {
                if (!string.IsNullOrEmpty(MyEpisode.EpisodeName) && MyEpisode.EpisodeName.StartsWith(arrStrings[i]))
                {
                    strPrefix = MyEpisode.EpisodeName.Substring(arrStrings[i].Length);
                    if (!string.IsNullOrEmpty(strPrefix))
                    {
                        strPrefix = strPrefix.Trim();
                    }
                    MyEpisode.EpisodeName = strPrefix;
                    MyEpisode.IsSeries = true;
                }
            }
            return MyEpisode;
        }

        // checks the whether the TVM program should be modified
        private bool IsExcluded(string pprogramName, string pExclusions)
        {
            bool blnExclude = false;
            string[] arrprogram = null;

            if (!string.IsNullOrEmpty(pExclusions))
            {
                arrprogram = pExclusions.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < arrprogram.Length; i++)
                {
                    if (pprogramName.StartsWith(arrprogram[i]))
                    {
                        blnExclude = true;
                        break;
                    }
                }
            }
            return blnExclude;
        }
        /// <summary>
        /// Formats a time range with two-digit hours and minutes in 24-hour time. 9:05 to 10:30
        /// gives "09:05-10:30".
        /// </summary>
        private string SetTimes(DateTime pStartTime, DateTime pEndTime)
        {
            string sStartHour = null;
            string sStartMinute = null;
            string sEndHour = null;
            string sEndMinute = null;

            sStartHour = pStartTime.Hour.ToString();
            if (sStartHour.Length == 1)
            {
                sStartHour = "0" + sStartHour;
            }
            sStartMinute = pStartTime.Minute.ToString();
            if (sStartMinute.Length == 1)
            {
                sStartMinute = "0" + sStartMinute;
            }
            sEndHour = pEndTime.Hour.ToString();
            if (sEndHour.Length == 1)
            {
                sEndHour = "0" + sEndHour;
            }
            sEndMinute = pEndTime.Minute.ToString();
            if (sEndMinute.Length == 1)
            {
                sEndMinute = "0" + sEndMinute;
            }
            return sStartHour + ":" + sStartMinute + "-" + sEndHour + ":" + sEndMinute;
        }

        /// <summary>
        /// Method to check if passed string is a valid date and return a datetime if it is
        /// </summary>
        /// <param name="pDate"></param>
        /// <returns></returns>
        /// <remarks>only accepts dates in the formats yy-mm-dd, yyyymmdd and yyyy-mm-dd</remarks>
        public DateTime? ValidateDate(string pDate)
        {
            DateTime dtResult = DateTime.MinValue;
            string strDate = null;
            if (string.IsNullOrEmpty(pDate))
            {
                return null;
            }
            if (pDate.Length == 8)
            {
                // A dash at position 2 marks the yy-mm-dd form.
                if (pDate.Substring(2, 1) == "-")
                {
                    string strCentury = null;
                    // Two-digit years below 20 are put in the 2000s and all others in the 1900s.
                    // "15-03-07" becomes "07032015" and "85-03-07" becomes "07031985".
                    if (System.Convert.ToInt32(pDate.Substring(0, 2)) < 20)
                    {
                        strCentury = "20";
                    }
                    else
                    {
                        strCentury = "19";
                    }
                    // Every form is rearranged into ddMMyyyy for the checks and the substring
                    // parsing below.
                    strDate = pDate.Substring(6, 2) + pDate.Substring(3, 2) + strCentury + pDate.Substring(0, 2);
                }
                else
                {
                    strDate = pDate.Substring(6, 2) + pDate.Substring(4, 2) + pDate.Substring(0, 4);
                }
            }
            else
            {
                if (pDate.Length == 10)
                {
                    strDate = pDate.Substring(8, 2) + pDate.Substring(5, 2) + pDate.Substring(0, 4);
                }
                else
                {
                    return null;
                }
            }

            if (string.IsNullOrEmpty(strDate))
            {
                sNote = sNote + "NULL date; ";
            }
            else
            {
                // A true result from dataValidation.ValidateDateTime is handled as an invalid date
                // here.
                if (dataValidation.ValidateDateTime(strDate))
                {
                    sNote = sNote + "Invalid date; ";
                }
                else
                {
                    try
                    {
                        dtResult = new DateTime(System.Convert.ToInt32(
                        strDate.Substring(4, 4)), System.Convert.ToInt32(
                        strDate.Substring(2, 2)), System.Convert.ToInt32(
                        strDate.Substring(0, 2)));
                        // Years before 1900 are still returned. Only a note is added.
                        if (dtResult.Year < 1900)
                        {
                            sNote = sNote + "Invalid year in date; ";
                        }
                    }
                    catch
                    {
                        sNote = sNote + "Invalid date; ";
                    }
                }
            }
            return dtResult;
        }
        /// <summary>
        /// Expects pDate as "yyyy-MM-dd" and pTime as "HH:mm". "2024-03-07" with "21:30" gives 7
        /// March 2024 21:30. Null or empty input gives null, and failures also add a note to sNote.
        /// </summary>
        private DateTime? ValidateDateTime(string pDate, string pTime)
        {
            DateTime? dtResult;
            dtResult = null;
            if (!string.IsNullOrEmpty(pDate) && !string.IsNullOrEmpty(pTime))
            {
                string strDate = pDate.Substring(8, 2) + pDate.Substring(5, 2) + pDate.Substring(0, 4);
                string strTime = pTime.Substring(0, 2) + pTime.Substring(3, 2);
                if (!string.IsNullOrEmpty(strDate) && !string.IsNullOrEmpty(strTime))
                {
                    if (dataValidation.ValidateDateTime(strDate))
                    {
                        sNote = sNote + "Invalid date/time; ";
                        dtResult = null;
                    }
                    else
                    {
                        try
                        {
                            dtResult = new DateTime(System.Convert.ToInt32(
                            strDate.Substring(4, 4)), System.Convert.ToInt32(
                            strDate.Substring(2, 2)), System.Convert.ToInt32(
                            strDate.Substring(0, 2)),
                            System.Convert.ToInt32(strTime.Substring(0, 2)),
                            System.Convert.ToInt32(strTime.Substring(2, 2)),
                            0);
                            if (System.Convert.ToDateTime(dtResult).Year < 1900)
                            {
                                sNote = sNote + "Invalid year in date/time; ";
                            }
                        }
                        catch
                        {
                            sNote = sNote + "Invalid date/time; ";
                            dtResult = null;
                        }
                    }
                }
            }
            return dtResult;
        }
        /// <summary>
        /// Reads the date from positions 0 to 9 and the time from positions 11 to 15 of a single
        /// string in "yyyy-MM-dd HH:mm" form. Null or empty gives null, and failures add a note to
        /// sNote.
        /// </summary>
        private DateTime? ValidateDateTimeField(string pDateTime)
        {
            DateTime? dtResult;
            dtResult = null;
            if (!string.IsNullOrEmpty(pDateTime))
            {
                string strDate = pDateTime.Substring(8, 2) + pDateTime.Substring(5, 2) + pDateTime.Substring(0, 4);
                string strTime = pDateTime.Substring(11, 2) + pDateTime.Substring(14, 2);
                if (!string.IsNullOrEmpty(strDate) && !string.IsNullOrEmpty(strTime))
                {
                    if (dataValidation.ValidateDateTime(strDate))
                    {
                        sNote = sNote + "Invalid date/time; ";
                        dtResult = null;
                    }
                    else
                    {
                        try
                        {
                            dtResult = new DateTime(System.Convert.ToInt32(
                            strDate.Substring(4, 4)), System.Convert.ToInt32(
                            strDate.Substring(2, 2)), System.Convert.ToInt32(
                            strDate.Substring(0, 2)),
                            System.Convert.ToInt32(strTime.Substring(0, 2)),
                            System.Convert.ToInt32(strTime.Substring(2, 2)),
                            0);
                            if (System.Convert.ToDateTime(dtResult).Year < 1900)
                            {
                                sNote = sNote + "Invalid year in date/time; ";
                            }
                        }
                        catch
                        {
                            sNote = sNote + "Invalid date/time; ";
                            dtResult = null;
                        }
                    }
                }
            }
            return dtResult;
        }
        /// <summary>
        /// Expects eight digits in yyyyMMdd form. "20240307" gives 7 March 2024. Null, blank or
        /// non-numeric input gives null.
        /// </summary>
        public DateTime? DateGetDate(string pDate)
        {
            CultureInfo enGb = new CultureInfo("en-GB");
            DateTime? dtResult;
            dtResult = null;
            if (pDate != null)
            {
                pDate = pDate.Trim();
            }
            if (string.IsNullOrEmpty(pDate) || !dataValidation.ValidateInteger(pDate))
            {
                pDate = null;
            }
            else
            {
                dtResult = new DateTime(System.Convert.ToInt32(
                pDate.Substring(0, 4)), System.Convert.ToInt32(
                pDate.Substring(4, 2)), System.Convert.ToInt32(
                pDate.Substring(6, 2)));
            }
            return dtResult;
        }
        /// <summary>
        /// Combines the date with an "HHmm" time and formats the result the en-GB way. 7 March 2024
        /// with "2130" gives "07 Mar 2024 21:30".
        /// </summary>
        public string SetTimeForDate(DateTime pDate, string pTime)
        {
            CultureInfo enGb = new CultureInfo("en-GB");
            if (pTime != null)
            {
                pTime = pTime.Trim();
            }
            // A missing or non-numeric time falls back to midnight, "0000".
            if (string.IsNullOrEmpty(pTime) || !dataValidation.ValidateInteger(pTime))
            {
                pTime = "0000";
            }
            string strTime = null;
            if (!string.IsNullOrEmpty(pTime))
            {
                try
                {
                    strTime = new DateTime(pDate.Year, pDate.Month, pDate.Day,
                     System.Convert.ToInt32(pTime.Substring(0, 2)),
                     System.Convert.ToInt32(pTime.Substring(2, 2)), 0).ToString("dd MMM yyyy HH:mm", enGb);
                }
                catch (Exception)
                {
                    strTime = null;
                }
            }
            return strTime;
        }
        public MpConsolidatedSchedule PropMpConsolidatedSchedule
        {
            get { return mpConsolidatedSchedule; }
            set { mpConsolidatedSchedule = value; }
        }

        /// <summary>
        /// this method attempts to call the garbage collector to release the data manager for
        /// entity framework
        /// </summary>
        /// <returns></returns>
        public MpConsolidatedSchedule DisconnectConsolidatedSchedule()
        {
            if (mpConsolidatedSchedule != null)
            {
                mpConsolidatedSchedule = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return mpConsolidatedSchedule;
        }

        /// <summary>
        /// Each call builds a new context on the consolidated schedule database file.
        /// CommandTimeout is in seconds, so 900 allows 15 minutes per command.
        /// </summary>
        public MpConsolidatedSchedule ConnectConsolidatedSchedule()
        {
            MpConsolidatedSchedule MyDatabase = new MpConsolidatedSchedule();
            MyDatabase.Database.Connection.ConnectionString = string.Format("data source={0}", StorageHelper.ConsolidatedScheduleDatabase);
            MyDatabase.Database.CommandTimeout = 900;
            return MyDatabase;
        }
        #region Sqlite methods for entity framework
        //consolidatedSchedule methods
        public consolidatedSchedule GetConsolidatedSchedule(long pIdSchedule)
        {
            consolidatedSchedule MyConsolidatedSchedule = new consolidatedSchedule();
            List<consolidatedSchedule> MyConsolidatedSchedules = new List<consolidatedSchedule>();
            try
            {
                // The field is pointed at the new context, but the using block disposes it. After
                // this method the field holds a disposed context.
                using (MpConsolidatedSchedule dataManager = mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;
                    MyConsolidatedSchedules = mpConsolidatedSchedule.consolidatedSchedules.Where(p => p.idSchedule == pIdSchedule).ToList();
                    if (MyConsolidatedSchedules.Count > 0)
                    {
                        MyConsolidatedSchedule = MyConsolidatedSchedules.First();
                    }
                    else
                    {
                        // Returns null, not an empty entity, when no row has this id. If several
                        // rows match, the first one is returned.
                        MyConsolidatedSchedule = null;
                    }
                }
            }
            catch (Exception ex)
            {
                MyConsolidatedSchedules = null;
                throw new System.Exception("GetConsolidatedSchedule: error " + ex.Message + " " + ex.InnerException);
            }
            return MyConsolidatedSchedule;
        }

        public List<consolidatedSchedule> GetConsolidatedSchedules()
        {
            List<consolidatedSchedule> MyConsolidatedSchedules = new List<consolidatedSchedule>();
            try
            {
                using (MpConsolidatedSchedule dataManager = mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;
                    MyConsolidatedSchedules = mpConsolidatedSchedule.consolidatedSchedules.Select(p => p).ToList();
                    // An empty table gives null and not an empty list, so callers must check for
                    // null.
                    if (MyConsolidatedSchedules.Count <= 0)
                    {
                        MyConsolidatedSchedules = null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new System.Exception("GetConsolidatedSchedules: error " + ex.Message + " " + ex.InnerException);
            }
            return MyConsolidatedSchedules;
        }

#if TVSERVER_DATABASE
        // Left out of the build with the TV-server database code (the GlobalMethodClass.Tv*.cs
        // files), which declares the schedule lookups and ScheduleType members
        // used here.
        public List<TypeConsolidatedSchedule> GetConsolidatedScheduleList()
        {
            List<consolidatedSchedule> MyConsolidatedSchedules = new List<consolidatedSchedule>();
            Schedule sMySchedule = new Schedule();
            schedule myschedule;
            TypeConsolidatedSchedule MyConsolidatedSchedule;
            List<TypeConsolidatedSchedule> MyList = new List<TypeConsolidatedSchedule>();

            try
            {
                using (MpConsolidatedSchedule dataManager = mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;
                    foreach (consolidatedSchedule MyPriorityConsolidatedSchedule in mpConsolidatedSchedule.consolidatedSchedules.Select(p => p).ToList<consolidatedSchedule>())
                    {
                        MyConsolidatedSchedule = new TypeConsolidatedSchedule();
                        // DataSourceType 1 looks up the schedule through the SQL Server path. Any
                        // other value uses the alternative lookup, which leaves ScheduleName
                        // unset.
                        if (StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer)
                        {
                            sMySchedule = new Schedule();
                            sMySchedule = GetScheduleByIDSQLServer(System.Convert.ToInt32(MyPriorityConsolidatedSchedule.idSchedule));
                            // Consolidated rows whose schedule cannot be found are left out of the
                            // list.
                            if (sMySchedule != null)
                            {
                                MyConsolidatedSchedule.ScheduleName = sMySchedule.programName;
                                MyConsolidatedSchedule.NameToMatch = MyPriorityConsolidatedSchedule.nameToMatch;
                                MyList.Add(MyConsolidatedSchedule);
                            }
                        }
                        else
                        {
                            myschedule = new schedule();
                            myschedule = GetScheduleByIDSQL(System.Convert.ToInt32(MyPriorityConsolidatedSchedule.idSchedule));
                            if (myschedule != null)
                            {
                                MyConsolidatedSchedule.NameToMatch = MyPriorityConsolidatedSchedule.nameToMatch;
                                MyList.Add(MyConsolidatedSchedule);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new System.Exception("GetConsolidatedScheduleList: error " + ex.Message + " " + ex.InnerException);
            }
            return MyList;
        }
#endif
        //favoriteChannel methods
        public favoriteChannel GetFavoriteChannel(string pChannelName)
        {
            favoriteChannel MyFavoriteChannel = new favoriteChannel();
            List<favoriteChannel> MyFavoriteChannels = new List<favoriteChannel>();

            try
            {
                using (MpConsolidatedSchedule dataManager = mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;
                    MyFavoriteChannels = mpConsolidatedSchedule.favoriteChannels.Where(p => p.channelName == pChannelName).ToList();
                    if (MyFavoriteChannels.Count > 0)
                    {
                        MyFavoriteChannel = MyFavoriteChannels.First();
                    }
                    else
                    {
                        // Channel names are compared exactly. A name with no match gives null.
                        MyFavoriteChannel = null;
                    }
                }
            }
            catch (Exception ex)
            {
                MyFavoriteChannels = null;
                throw new System.Exception("GetFavoriteChannel: error " + ex.Message + " " + ex.InnerException);
            }
            return MyFavoriteChannel;
        }
        public List<favoriteChannel> GetFavoriteChannels()
        {
            List<favoriteChannel> MyFavoriteChannels = new List<favoriteChannel>();

            try
            {
                using (MpConsolidatedSchedule dataManager = mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                {
                    mpConsolidatedSchedule.Database.CommandTimeout = 900;
                    MyFavoriteChannels = mpConsolidatedSchedule.favoriteChannels.Select(p => p).ToList();
                    if (MyFavoriteChannels.Count <= 0)
                    {
                        // An empty table gives null and not an empty list.
                        MyFavoriteChannels = null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new System.Exception("GetFavoriteChannels: error " + ex.Message + " " + ex.InnerException);
            }
            return MyFavoriteChannels;
        }

        /// <summary>
        /// Method to return the offset for a timeshift recording
        /// </summary>
        /// <param name="pFilename"></param>
        /// <returns>current position as a double</returns>
        /// <remarks>the timeshift table records the current position in a timeshift recording and is used by MediaPortal to resume
        /// stopped recording
        /// </remarks>
        public double GetTimeshift(string pFilename)
        {
            timeshift MyTimeshift = new timeshift();
            List<timeshift> MyTimeshifts = new List<timeshift>();
            double dResult = 0;
            if (!string.IsNullOrEmpty(pFilename))
            {
                try
                {
                    using (MpConsolidatedSchedule dataManager = mpConsolidatedSchedule = ConnectConsolidatedSchedule())
                    {
                        mpConsolidatedSchedule.Database.CommandTimeout = 900;
                        MyTimeshifts = mpConsolidatedSchedule.timeshifts.Where(p => p.fileName == pFilename).ToList();
                        // If several rows share the file name, the first one's position is used.
                        if (MyTimeshifts.Count > 0)
                        {
                            MyTimeshift = MyTimeshifts.First();
                            dResult = MyTimeshift.currentPosition;
                        }
                        else
                        {
                            MyTimeshift = new timeshift();
                            MyTimeshift.fileName = pFilename;
                            MyTimeshift.currentPosition = 0;
                            mpConsolidatedSchedule.timeshifts.Add(MyTimeshift);
                            mpConsolidatedSchedule.SaveChanges();
                        }
                    }
                }
                catch (Exception ex)
                {
                    dResult = 0;
                    throw new System.Exception("GetTimeshift: error " + ex.Message + " " + ex.InnerException);
                }
            }
            return dResult;
        }

        #endregion
    }
}
