/*
 * Converts between DateTime and a count of milliseconds since the Unix epoch in UTC, and defines
 * constants for seconds per unit of time.
 */
using Galroza.Utils;

namespace Galroza.Utils
{
    public static class TimeUtils
    {
        public const int SecondsPerMinute = 60;
        public const int MinutesPerHour = 60;
        public const int HoursPerDay = 24;
        /// <summary>
        /// 3600 seconds per hour and 86400 per day.
        /// </summary>
        public const int SecondsPerHour = SecondsPerMinute * MinutesPerHour;
        public const int SecondsPerDay = SecondsPerHour * HoursPerDay;

        public static System.DateTime FromUnixTime(long unixTime)
        {
            // The input is milliseconds, not seconds: 1500 gives the epoch plus 1.5 seconds.
            return new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(unixTime);
        }

        public static System.DateTime FromUnixTime(this ulong unixTime)
        {
            return new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(unixTime);
        }

        public static long ToUnixTime(System.DateTime date)
        {
            System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            // The subtraction ignores DateTime.Kind, so a local time is read as if it were UTC;
            // Convert rounds to the nearest millisecond.
            return System.Convert.ToInt64((date - epoch).TotalMilliseconds);
        }
    }
}
