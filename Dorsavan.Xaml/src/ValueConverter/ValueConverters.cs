/*
 * WPF binding converters that turn bound source values into display text, inverted booleans or
 * bitmaps and, where supported, back again. Each class is configured through its own properties,
 * such as a display length, format string, on/off labels, pattern or folder, which XAML sets
 * before the binding runs. Most Convert methods return null for null or unparseable input instead
 * of throwing, so the target shows nothing. The ConvertBack methods that parse hand the input back
 * unchanged when parsing fails.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;

namespace Dorsavan.Xaml.ValueConverter
{
    /// <summary>
    /// Decodes a byte array as UTF-8 text and shortens it for display. ConvertBack passes the value
    /// through untouched.
    /// </summary>
    [ValueConversion(typeof(Byte[]), typeof(string))]
    public class ValueConverterBinaryTextClass : IValueConverter
    {
        /// <summary>
        /// The number of characters kept before "..." is added. At its default of 0, any non-empty
        /// text becomes just "...".
        /// </summary>
        private int nDisplayLength;
        public int DisplayLength
        {
            get { return nDisplayLength; }
            set { nDisplayLength = value; }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string sTextForDisplay = null;
            System.Byte[] bTextForDisplay = null;

            if (value == null)
            {
                return null;
            }

            try
            {
                System.Text.UTF8Encoding oEncoder = new System.Text.UTF8Encoding();
                // A value that is not a byte array fails this cast and reaches the catch, which
                // returns null. Bytes that decode to empty text also yield null.
                bTextForDisplay = (Byte[])value;
                sTextForDisplay = oEncoder.GetString(bTextForDisplay, 0, bTextForDisplay.Length);
                if (string.IsNullOrEmpty(sTextForDisplay))
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }

            // Example: with DisplayLength 10, a 25-character string becomes its first 10
            // characters plus "...", 13 characters in all. Text of 10 or fewer characters is
            // returned whole.
            if (sTextForDisplay.Length > nDisplayLength)
            {
                sTextForDisplay = sTextForDisplay.Substring(0, nDisplayLength) + "...";
            }

            return sTextForDisplay;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// Inverts a boolean for binding. ConvertBack inverts again, so a round trip restores the
    /// source value.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(string))]
    public class ValueConverterBooleanReverseClass : IValueConverter
    {
        private string sValueOff;
        private string sValueOn;
        public string ValueOff
        {
            get { return sValueOff; }
            set { sValueOff = value; }
        }
        public string ValueOn
        {
            get { return sValueOn; }
            set { sValueOn = value; }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool blnValue = false;

            if (value == null)
            {
                return null;
            }

            try
            {
                // Parsing the ToString form accepts a boxed bool or the strings "true"/"false" in
                // any letter case. Anything else gives null.
                blnValue = bool.Parse(value.ToString());
            }
            catch
            {
                return null;
            }

            return !blnValue;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool blnBack;
            // Values that are not boolean text are handed back as they came.
            if (value != null && bool.TryParse(value.ToString(), out blnBack))
            {
                return !blnBack;
            }
            return value;
        }
    }

    /// <summary>
    /// Passes text through only when it wholly matches PropRegularExpression. Otherwise the target
    /// receives null.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class ValueConverterRegexClass : IValueConverter
    {
        private string sRegularExpression;
        public string PropRegularExpression
        {
            get { return sRegularExpression; }
            set { sRegularExpression = value; }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string sText = null;
            if (value == null)
            {
                return null;
            }

            try
            {
                sText = value.ToString();
                if (string.IsNullOrEmpty(sText))
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }

            // An invalid pattern blocks all text, and so does a null one, because
            // ArgumentNullException derives from the ArgumentException caught below. Example with
            // pattern \d+: "123" is returned, while "12a" gives null because its first match "12"
            // is not the whole string.
            if (IsValidRegex(sRegularExpression))
            {
                if (!IsMatchFound(sText, sRegularExpression))
                {
                    sText = null;
                }
            }
            else
            {
                sText = null;
            }

            return sText;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Compares the whole input with the first match only, so a pattern that matches only a
        /// prefix or an inner part of the text does not count.
        /// </summary>
        private bool IsMatchFound(string valueToMatch, string regexValue)
        {
            MatchCollection metMatches = Regex.Matches(valueToMatch, regexValue);

            if (metMatches.Count == 0)
            {
                return false;
            }

            foreach (Match mMatch in metMatches)
            {
                if (valueToMatch.Equals(metMatches[0].Value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compiles the pattern only to learn whether it is valid. IsMatchFound compiles it again
        /// through Regex.Matches.
        /// </summary>
        private bool IsValidRegex(string regexString)
        {
            try
            {
                new Regex(regexString);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Loads a BitmapImage from a file name bound as value, resolved against an image directory.
    /// There is no conversion back.
    /// </summary>
    public class ImagePathConverterClass : IValueConverter
    {
        private string sFolder;
        /// <summary>
        /// Defaults to the process's working directory, read when the converter is constructed.
        /// </summary>
        private string imageDirectory = Environment.CurrentDirectory;
        public string Folder
        {
            get { return sFolder; }
            set { sFolder = value; }
        }
        public string ImageDirectory
        {
            get { return imageDirectory; }
            set { imageDirectory = value; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-empty Folder overwrites imageDirectory itself, so the replacement persists.
            // Clearing Folder later does not restore the working directory.
            if (!string.IsNullOrEmpty(sFolder))
            {
                imageDirectory = sFolder;
            }

            try
            {
                // Path.Combine returns value alone when value is rooted. The combined path must be
                // absolute for Uri to accept it. A relative Folder, a null value or a non-string
                // value each raise an exception, which the catch turns into null.
                return new BitmapImage(new Uri(Path.Combine(ImageDirectory, (string)value)));
            }
            catch (Exception error)
            {
                string sError = error.Message;
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Maps a boolean to one of two configured strings: ValueOn for true and ValueOff for false.
    /// ConvertBack returns the string unchanged rather than parsing it back.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(string))]
    public class ValueConverterBooleanClass : IValueConverter
    {
        private string sValueOff;
        private string sValueOn;
        public string ValueOff
        {
            get { return sValueOff; }
            set { sValueOff = value; }
        }
        public string ValueOn
        {
            get { return sValueOn; }
            set { sValueOn = value; }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool blnValue = false;

            if (value == null)
            {
                return null;
            }

            try
            {
                // Parses the same way as the reverse converter: a boxed bool or "true"/"false"
                // text. Any other input gives null rather than either label.
                blnValue = bool.Parse(value.ToString());
            }
            catch
            {
                return null;
            }

            if (blnValue)
            {
                return ValueOn;
            }
            return ValueOff;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// Formats a date with the Format string. ConvertBack parses edited text back into a DateTime.
    /// </summary>
    [ValueConversion(typeof(DateTime), typeof(string))]
    public class ValueConverterDateClass : IValueConverter
    {
        private string sFormat;
        public string Format
        {
            get { return sFormat; }
            set { sFormat = value; }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime dtDate = DateTime.MinValue;

            if (value == null)
            {
                return null;
            }

            try
            {
                // Parsing the ToString form uses the current culture, while the output below uses
                // the binding culture. DateTime.MinValue is treated as an empty date and shown as
                // nothing.
                dtDate = DateTime.Parse(value.ToString());
                if (dtDate == DateTime.MinValue)
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }

            // A null or empty Format gives the general date pattern of the binding culture.
            return dtDate.ToString(sFormat, culture);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            string s = value.ToString();

            DateTime result;
            System.Globalization.DateTimeStyles styles = System.Globalization.DateTimeStyles.None;

            // Text that fails to parse in the binding culture goes back as the original string.
            if (DateTime.TryParse(s, culture, styles, out result))
            {
                return result;
            }

            return value;
        }
    }

    /// <summary>
    /// Formats an int with Format and parses text back into an int. Int32.MinValue serves as a
    /// no-value marker in both directions.
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class ValueConverterIntClass : IValueConverter
    {
        private string sFormat;
        public string Format
        {
            get { return sFormat; }
            set { sFormat = value; }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int nNumber = Int32.MinValue;

            if (value == null)
            {
                return null;
            }
            try
            {
                nNumber = int.Parse(value.ToString());
                // Example: 1234 with Format "N0" in an en-US culture becomes "1,234".
                // Int32.MinValue gives null, and non-integer text such as "12.5" fails the parse
                // and gives null.
                if (nNumber == Int32.MinValue)
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
            
            return nNumber.ToString(sFormat, culture);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = null;

            // For null or the boxed marker value, str stays null, TryParse fails, and the value is
            // returned unchanged.
            if (value != null && !(value is int && (int)value == Int32.MinValue))
            {
                str = value.ToString();
            }
            int result;
            // NumberStyles.None allows digits only, so "-5", " 5" and "1,234" are not parsed and
            // come back unchanged as text.
            NumberStyles styles = System.Globalization.NumberStyles.None;
            if (int.TryParse(str, styles, culture, out result))
            {
                return result;
            }
            return value;
        }
    }

    /// <summary>
    /// The Int16 counterpart of ValueConverterIntClass, with Int16.MinValue as its no-value marker.
    /// </summary>
    [ValueConversion(typeof(Int16), typeof(string))]
    public class ValueConverterInt16Class : IValueConverter
    {
        private string sFormat;
        public string Format
        {
            get { return sFormat; }
            set { sFormat = value; }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Int16 sNumber = Int16.MinValue;

            if (value == null)
            {
                return null;
            }
            try
            {
                sNumber = short.Parse(value.ToString());
                if (sNumber == Int16.MinValue)
                {
                    return null;
                }
            }
            catch
            {
            }
            
            return sNumber.ToString(sFormat, culture);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = null;

            // Null or the marker leaves str null, so TryParse fails and the value is returned as
            // given. NumberStyles.None below also rejects signs and separators.
            if (value != null && !(value is Int16 && (Int16)value == Int16.MinValue))
            {
                str = value.ToString();
            }
            Int16 result;
            NumberStyles styles = System.Globalization.NumberStyles.None;
            if (Int16.TryParse(str, styles, culture, out result))
            {
                return result;
            }
            return value;
        }
    }

    /// <summary>
    /// Shows a minute count as a 24-hour HH:mm clock time and reads such text back as minutes.
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class ValueConverterMinutesToTimeClass : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime dtTime = DateTime.MinValue;
            int nValue = (int)value;
            // Adding to DateTime.MinValue keeps only the time of day in the output: 90 gives
            // "01:30", and 1500 wraps past midnight to "01:00".
            dtTime = dtTime.AddMinutes(nValue);
            return dtTime.ToString("HH:mm");
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string s = value.ToString();

            DateTime result;
            System.Globalization.DateTimeStyles styles = System.Globalization.DateTimeStyles.None;

            // The parsed time of day is returned as a minute count.
            if (DateTime.TryParse(s, culture, styles, out result))
            {
                return (int)result.TimeOfDay.TotalMinutes;
            }

            return value;
        }
    }

    /// <summary>
    /// Formats a decimal rate with Format. ConvertBack parses it back with restricted number
    /// styles.
    /// </summary>
    [ValueConversion(typeof(decimal), typeof(string))]
    public class ValueConverterRateClass : IValueConverter
    {
        private string sFormat;
        public string Format
        {
            get { return sFormat; }
            set { sFormat = value; }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            decimal dNumber = decimal.MinValue;

            if (value == null)
            {
                return null;
            }
            try
            {
                // Parses with the current culture, then formats in the binding culture. For
                // example, 1.5 with Format "F2" becomes "1.50".
                dNumber = decimal.Parse(value.ToString());
                if (dNumber == Int32.MinValue)
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }

            return dNumber.ToString(sFormat, culture);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For a boxed decimal.MinValue the string stays "0",
            // so the result is 0. NumberStyles.None also rejects decimal points and signs, so
            // "1.5" comes back unchanged.
            string s = "0";

            if (value != null && !(value is decimal && (decimal)value == decimal.MinValue))
            {
                s = value.ToString();
            }

            Decimal result;
            System.Globalization.NumberStyles styles = System.Globalization.NumberStyles.None;

            if (Decimal.TryParse(s, styles, culture, out result))
            {
                return result;
            }

            return value;
        }
    }

    /// <summary>
    /// Shortens text for display, appending "..." past DisplayLength characters. ConvertBack passes
    /// the value through.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class ValueConverterStringTruncateClass : IValueConverter
    {
        private int nDisplayLength;
        public int DisplayLength
        {
            get { return nDisplayLength; }
            set { nDisplayLength = value; }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string sText = null;

            if (value == null)
            {
                return null;
            }

            try
            {
                // Any object is shown through its ToString form. Null or empty text yields null.
                sText = value.ToString();
                if (string.IsNullOrEmpty(sText))
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }

            // Example: DisplayLength 5 turns "Consultant" into "Consu...". At the default length
            // of 0, any non-empty text shows as "..." only.
            if (sText.Length > nDisplayLength)
            {
                sText = sText.Substring(0, nDisplayLength) + "...";
            }

            return sText;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
