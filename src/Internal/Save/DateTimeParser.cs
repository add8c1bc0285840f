/*
 * Converts save timestamps to and from fixed text under the invariant culture, so stored strings
 * parse back the same regardless of the device locale.
 */
using System;
using System.Globalization;

namespace H.Internal.Save
{
    public static class DateTimeParser
    {
        /// <summary>
        /// The escaped slashes keep a literal '/' instead of the culture's date separator. The
        /// format is month, day and four-digit year, then 24-hour time.
        /// </summary>
        private const string TIME_FORMAT_PATTERN = "MM\\/dd\\/yyyy HH:mm:ss";

        public static string DateToString(DateTime dateTime)
        {
            return dateTime.ToString(TIME_FORMAT_PATTERN, CultureInfo.InvariantCulture);
        }

        public static DateTime StringToDate(string parsetDateTime)
        {
            // Any parse failure, including null or empty input, returns the current local time
            // instead of throwing.
            try
            {
                var date = DateTime.ParseExact(
                    parsetDateTime,
                    TIME_FORMAT_PATTERN,
                    CultureInfo.InvariantCulture);
                return date;
            }
            catch (Exception)
            {
                return DateTime.Now;
            }
        }
    }
}
