using System;
using System.Globalization;

namespace Dorsavan.Global
{
    /// <summary>
    /// Checks the text of fields before it is converted.
    /// </summary>
    public class DataValidationClass
    {
        /// <summary>
        /// True when the text is a whole number that Convert.ToInt32 takes.
        /// </summary>
        public bool ValidateInteger(string spValue)
        {
            int npValue;
            return int.TryParse(spValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out npValue);
        }

        /// <summary>
        /// Its callers treat true as a rejected date: true when the text is not a date written
        /// as ddMMyyyy, false when it is one.
        /// </summary>
        public bool ValidateDateTime(string spValue)
        {
            DateTime dtValue;
            return !DateTime.TryParseExact(spValue, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValue);
        }
    }
}
