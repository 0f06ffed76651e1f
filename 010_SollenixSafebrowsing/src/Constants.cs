/*
 * Fixed values the safebrowsing client shares: API and schema version strings, short marker
 * strings, database timing values, a preferred response size, and a default service point built
 * from its two endpoint strings.
 */
using System;

namespace Sollenix.Safebrowsing
{
    internal static class Constants
    {
        private const string APP_VERSION = "5";

        public const string API_VERSION = "2.2";

        public const string SCHEMA_VERSION = "3.1";

        public const string PROTOCOL = "http";

        public const char LF = '\n';

        public const string MARK_SIZE = "s;";

        public const string MARK_MIN_DELAY = "n:";

        public const string MARK_LIST_NAME = "i:";

        public const string MARK_REDIRECT_URL = "u:";

        public const string MARK_ADDDEL = "ad:";

        public const string MARK_SUBDEL = "sd:";

        public const string MARK_ADDCHUNK = "a:";

        public const string MARK_SUBCHUNK = "s:";

        public const string MARK_RESET = "r:pleasereset";

        public const int DB_WRITE_TIMEOUT = 60000;

        public const int DB_READ_TIMEOUT = 25;

        public const int DB_MAINTENANCE_TIMER_PERIOD = 3600000;

        public const int PREFERRED_RESPONSE_SIZE = 512;

        public const string SB_SOLLENIX_DATA_URL = "http://sb.listservice.example/sfbrdata.html";

        public const string SB_SOLLENIX_HASH_URL = "http://sb.listservice.example/sfbrhash.html";

        /// <summary>
        /// The three-argument TimeSpan reads hours, minutes, seconds, so this is 45 minutes.
        /// </summary>
        public static readonly TimeSpan MaxAgeOfData = new TimeSpan(0, 45, 0);

        /// <summary>
        /// Both idle thresholds are 60 minutes, which TimeSpan normalizes to one hour.
        /// </summary>
        public static readonly TimeSpan IdleTimeBeforeVacuum = new TimeSpan(0, 60, 0);
        public static readonly TimeSpan IdleTimeBeforeReindex = new TimeSpan(0, 60, 0);

        /// <summary>
        /// The four-argument TimeSpan reads days, hours, minutes, seconds, so both periods are 30
        /// days.
        /// </summary>
        public static readonly TimeSpan VacuumPeriod = new TimeSpan(30, 0, 0, 0);
        public static readonly TimeSpan ReindexPeriod = new TimeSpan(30, 0, 0, 0);

        /// <summary>
        /// Both Uri objects are built once, during type initialization; a malformed URL string
        /// would throw there and make every later use of Constants fail.
        /// </summary>
        public static readonly SafebrowsingApiServicePoint SollenixApiServicePoint = new SafebrowsingApiServicePoint(
            new Uri(SB_SOLLENIX_DATA_URL), 
            new Uri(SB_SOLLENIX_HASH_URL)
            );
    }
}
