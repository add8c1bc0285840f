/*
 * Converts seconds since the Unix epoch into a DateTime, and reads the current local time as ticks
 * or as seconds.
 */
using System;
using Facebook.Unity;

namespace H.Common.Utils
{
    public static class DateTimeHelper
    {
        private static DateTime Epoch
        {
            get { return new DateTime(1970, 1, 1); }
        }

        public static DateTime GetDate(this long timestampSeconds)
        {
            return Epoch.AddSeconds(timestampSeconds);
        }

        public static long TimestampTicks()
        {
            return DateTime.Now.Ticks;
        }

        public static long TimestampSeconds()
        {
            return Utilities.TotalSeconds(DateTime.Now);
        }
    }
}
