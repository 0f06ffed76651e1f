using System;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// Date and time helpers.
    /// </summary>
    public static class DateUtils
    {
        private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The current time in milliseconds since the Unix epoch (UTC).
        /// </summary>
        public static long NowMilliseconds
        {
            get { return (long)(DateTime.UtcNow - UNIX_EPOCH).TotalMilliseconds; }
        }
    }
}
