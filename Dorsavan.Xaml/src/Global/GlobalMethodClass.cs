using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Dorsavan.Xaml.Global
{
    public class GlobalMethodClass
    {
        private Dorsavan.Global.ConstantClass Constant = new Dorsavan.Global.ConstantClass();
        private Dorsavan.Global.GlobalMethodClass GlobalMethod = new Dorsavan.Global.GlobalMethodClass();
        /// <summary>
        /// Returns true if <paramref name="spValue"/> is found in an array list, otherwise it returns false.
        /// </summary>
        /// <param name="spaArrayList"> An array of strings to search in </param>
        /// <param name="spValue"> A string value to search for</param>
        /// <returns>A boolean value depending on whether <paramref name="spValue"/> is found or not</returns>
        public Boolean ArrayListSearch(System.Collections.ArrayList spaArrayList, string spValue)
        {
            if (string.IsNullOrEmpty(spValue))
            {
                return false;
            }

            // A null list throws here; it is not treated as empty.
            if (spaArrayList.Count <= 0)
            {
                return false;
            }

            System.Collections.IEnumerator ieItems = spaArrayList.GetEnumerator();
            while (ieItems.MoveNext())
            {
                // The comparison ignores case through ToUpper under the current culture. A null
                // element throws on ToString.
                if (spValue.ToUpper() == ieItems.Current.ToString().ToUpper())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Return the index of a list-item in a ListView that has a supplied Key-value in a supplied Column
        /// </summary>
        /// <param name="pList">The ListView to be searched</param>
        /// <param name="pColumn">The column to search in</param>
        /// <param name="pKey">The value to search for</param>
        /// <returns>The index of the ListView if found, -1 otherwise</returns>
        public short FindListItem(System.Windows.Controls.ListView pList, int pColumn, String pKey)
        {
            short nIndex = 0;
            // Every item must be a DataRowView, or the foreach cast throws. Item positions past
            // 32767 overflow the short index.
            foreach (DataRowView dvrRow in pList.Items)
            {
                if (dvrRow.Row[pColumn].ToString() == pKey)
                    return nIndex;
                nIndex++;
            }
            return -1;
        }

        /// <summary>
        /// Returns a DateTime created from its constituent parts. They are not null-able.
        /// Year is offset to 2000
        /// </summary>
        /// <param name="pYear">A string - cast to int then added to 1999 to give the year</param>
        /// <param name="pMonth">A string - cast to int (1>=value<=12)</param>
        /// <param name="pDay">A string - cast to int (1>=value<=28/29/30/31)</param>
        /// <param name="pHour">A string - cast to int (0>=value<=23)</param>
        /// <param name="pMinute">A string - cast to int (0>=value<=59)</param>
        /// <param name="pSecond">A string - cast to int (0>=value<=59)</param>
        /// <returns>A Date Time</returns>
        public DateTime GetDateTime(String pYear, String pMonth, String pDay, String pHour, String pMinute, String pSecond)
        {
            DateTime oReturn = DateTime.MinValue;
            // Starting from year 1 and adding 1999 + pYear years gives year 2000 + pYear, so "24"
            // gives 2024. The parameter comment's "1999" is the added offset, not the resulting
            // base year.
            DateTime oParameter = oReturn.AddYears(1999 + Convert.ToInt32(pYear));
            oParameter = oParameter.AddMonths(Convert.ToInt32(pMonth) - 1);
            // Months and days are added as offsets from 1 January, so values out of range roll
            // over instead of failing. For example, month 2 with day 30 lands in March.
            oParameter = oParameter.AddDays(Convert.ToInt32(pDay) - 1);
            oParameter = oParameter.AddHours(Convert.ToDouble(pHour));
            oParameter = oParameter.AddMinutes(Convert.ToDouble(pMinute));
            oReturn = oParameter.AddSeconds(Convert.ToDouble(pSecond));

            return oReturn;
        }

        /// <summary>
        /// Returns a string containing the time part of the System.DateTime
        /// </summary>
        /// <param name="pDateTime"> A System.DateTime</param>
        /// <returns> A string of the form hh:mm</returns>
        public string GetTime(System.DateTime pDateTime)
        {
            String sHour = pDateTime.Hour.ToString();
            String sMinute = pDateTime.Minute.ToString();

            if (sHour.Length < 2)
            {
                sHour = "0" + sHour;
            }
            if (sMinute.Length < 2)
            {
                sMinute = "0" + sMinute;
            }

            return sHour + ":" + sMinute;
        }

        /// <summary>
        /// Returns a System.DateTime created from a supplied string
        /// </summary>
        /// <param name="pTime"> A string of the form hh:mm</param>
        /// <returns> A System.DateTime </returns>
        public DateTime GetTime(String pTime)
        {
            DateTime oReturn = DateTime.MinValue;

            DateTime oParameter = oReturn.AddYears(2000);
            // pTime must be exactly "hh:mm" with two-digit fields at positions 0 and 3. Shorter
            // text throws. The date is fixed at 1 January 2001 because year 1 plus 2000 years is
            // 2001.
            oParameter = oParameter.AddHours(Convert.ToDouble(pTime.Substring(0, 2)));
            oReturn = oParameter.AddMinutes(Convert.ToDouble(pTime.Substring(3, 2)));

            return oReturn;
        }

        /// <summary> Returns an appended string</summary>
        /// <param name="spSource"> String value or int type cast to string type</param>
        /// <param name="spValue"> A string value to append to source</param>
        /// <returns>A string value</returns>
        public string StringPrefixDelimiter(string spSource, string spValue)
        {
            if (!String.IsNullOrEmpty(spSource))
            {
                // The value is added in front of the source, not after it, and only when the
                // source is non-empty.
                spSource = spValue + spSource;
            }
            return spSource;
        }

        /// <summary> Returns an appended string delimitated by a string and twice appended to an initial string</summary>
        /// <param name="spGroupSource"> String value or int type cast to string type</param>
        /// <param name="spSource"> String value or int type cast to string type</param>
        /// <param name="spValue"> A string value to append between the two appended strings</param>
        /// <returns>A string value</returns>
        public string StringPrefixGroupDelimiter(string spGroupSource, string spSource, string spValue)
        {
            string sReturn = spGroupSource;

            if (!String.IsNullOrEmpty(spGroupSource))
            {
                sReturn = sReturn + spValue + spSource;
            }
            else
            {
                sReturn = spSource;
            }
            return sReturn;
        }
        
        /// <summary> Returns the string prefixed with the indefinite article "a" or "an"</summary>
        /// <param name="spString"> The string to prefix with its indefinite article</param>
        /// <returns>A string value</returns>
        public string StringPrefixIndefiniteArticle(string spString)
        {
            string sPrefix = "";
            string sPrepender = "";
            sPrefix = spString.ToUpper().Substring(0, 1);
            // The rule checks only the first letter. "U" is not in the vowel list, and an empty or
            // null string throws.
            if (sPrefix == "A" || sPrefix == "E" || sPrefix == "I" || sPrefix == "O")
            {
                sPrepender = "an";
            }
            else
            {
                sPrepender = "a";
            }

            return sPrepender + " " + spString;
        }

        /// <summary>
        /// Returns the string prefixed with the indefinite article that suits it for query purposes
        /// </summary>
        /// <param name="spSource"> The string to inspect </param>
        /// <returns> The string prefixed with its indefinite article, or an empty string if the source is empty</returns>
        public string StringQueryIndefiniteArticleAppend(string spSource)
        {
            string sPrefix = "";
            string sReturn = "";
            string sSource = spSource;

            if (String.IsNullOrEmpty(sSource))
            {
                return sReturn;
            }

            // Establish the indefinite article to use based on whether the first character in the string is a vowel
            sPrefix = sSource.Substring(0, 1);
            // Unlike StringPrefixIndefiniteArticle, "H" also takes "an" here, so "house" becomes
            // "an house".
            if (sPrefix.ToUpper() == "A" || sPrefix.ToUpper() == "E" || sPrefix.ToUpper() == "I" || sPrefix.ToUpper() == "O" || sPrefix.ToUpper() == "H")
            {
                sReturn = "an";
            }
            else
            {
                sReturn = "a";
            }
            return sReturn + " " + spSource;
        }

        /// <summary>
        /// Returns the input <paramref name="spString"/> as a plural for basic (insecure) query functions based on the characteristics of the final character in the string
        /// </summary>
        /// <param name="spString">The string to convert to the plural based on the characteristics of the final character</param>
        /// <returns>A plural string based on following rules. 
        /// If string ends in y, y is removed and "ies" is appended
        /// If string ends in h, "es" is appended
        /// Otherwise "s" is appended
        /// </returns>
        public string StringQueryPlural(string spString)
        {
            int nLength = 0; string sStringToConvert = ""; string sChar = ""; string sAppend = "";
            string sSource = spString;
            if (!string.IsNullOrEmpty(sSource))
            {
                nLength = sSource.Length;
            }

            if (nLength > 0)
            {
                sChar = sSource.Substring((nLength - 1), 1);
                if (sChar.ToUpper() == "Y")
                {
                    sStringToConvert = sSource.Substring(0, (nLength - 1));
                    sAppend = "ies";
                }
                else if (sChar.ToUpper() == "H")
                {
                    sStringToConvert = sSource;
                    sAppend = "es";
                }
                else
                {
                    sStringToConvert = sSource;
                    sAppend = "s";
                }
            }
            else
            {
                return "";
            }

            return sStringToConvert + sAppend;
        }

        public string StringQueryProper(string spString)
        {
            int nLength = 0;
            string sSource = spString;
            StringBuilder sbReturn = new StringBuilder();
            if (!string.IsNullOrEmpty(sSource))
            {
                nLength = sSource.Length;
            }

            if (nLength > 0)
            {
                // The for loop's body is the following if/else; the first character is upper-cased
                // and every other one lower-cased.
                for(int nIndex = 0; nIndex < nLength; nIndex++)
                if (nIndex == 0)
                {
                    sbReturn.Append(sSource.Substring(nIndex, 1).ToUpper());
                }
                else
                {
                    sbReturn.Append(sSource.Substring(nIndex, 1).ToLower());
                }
            }
            else
            {
                return "";
            }

            return sbReturn.ToString();
        }

        /// <summary>
        /// Page numbers start at zero. The row division is integer division, so Floor has no effect
        /// and negative rows round toward zero. Row 25 with page size 10 gives page 2, and a page
        /// size of 0 throws.
        /// </summary>
        public int CalculatePageNumber(int npRow, int npPageSize)
        {
            return Convert.ToInt32(Math.Floor(Convert.ToDouble(npRow / npPageSize)));
        }
    }
}
