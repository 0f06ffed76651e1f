/*
 * Converts between DateTime and a Timestamp that counts seconds since the Unix epoch in UTC, at
 * whole-second precision in both directions.
 */
using System;
using Sollenix.Service.Models;

namespace Sollenix.Service.Mappers.Obsolete
{
    public static class DateTimeToTimestampMapper
    {
        private static readonly DateTime BaseTime = new(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime MapToDateTime(Timestamp source)
        {
            // A null timestamp yields default(DateTime), not the epoch.
            if (source == null)
            {
                return default;
            }

            var baseTime = BaseTime;

            return baseTime.AddSeconds(source.Seconds);
        }

        public static Timestamp MapToTimestamp(DateTime source)
        {
            // Convert local time to UTC one for the correct calculation.
            long seconds = (long)(source.ToUniversalTime() - BaseTime).TotalSeconds;

            // Nanos is always 0 and the cast above truncated the fraction, so 1970-01-01
            // 00:01:30.7 UTC gives Seconds 90 and comes back as 00:01:30 UTC.
            return new Timestamp
            {
                Seconds = seconds,
                Nanos = 0
            };
        }
    }
}
