namespace SolleNix.Utils.Base.DateTimeProviders
{
    using System;

    /// <summary>
    /// The program's clock. It reads the system time unless a provider was set, so the time can
    /// be substituted.
    /// </summary>
    public static class DateTimeUtils
    {
        private static IDateTimeProvider dateTimeProvider = new SystemDateTimeProvider();

        public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime Now => dateTimeProvider.Now;

        public static DateTime UtcNow => dateTimeProvider.UtcNow;

        /// <summary>
        /// The local time as one run of digits (year to second), for file names such as crash dumps and backups.
        /// </summary>
        public static string CurrentDateTimeStraightString => Now.ToString("yyyyMMddHHmmss");

        /// <summary>
        /// Replaces the clock; null brings back the system time.
        /// </summary>
        public static void SetDateTimeProvider(IDateTimeProvider provider)
        {
            dateTimeProvider = provider ?? new SystemDateTimeProvider();
        }

        /// <summary>
        /// Cuts the minutes, seconds and smaller parts off the time.
        /// </summary>
        public static DateTime RoundHour(DateTime dateTime)
        {
            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, 0, 0, dateTime.Kind);
        }

        /// <summary>
        /// The time of a Unix timestamp (seconds, or milliseconds when inMilliseconds), in UTC or as local time.
        /// </summary>
        public static DateTime ConvertFromUnix(long unixTime, bool inMilliseconds, bool toLocalTime)
        {
            var time = inMilliseconds ? UnixEpoch.AddMilliseconds(unixTime) : UnixEpoch.AddSeconds(unixTime);
            return toLocalTime ? time.ToLocalTime() : time;
        }

        private sealed class SystemDateTimeProvider : IDateTimeProvider
        {
            public DateTime Now => DateTime.Now;

            public DateTime UtcNow => DateTime.UtcNow;
        }
    }
}
