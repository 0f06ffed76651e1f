using System;
using Sollenix.Commons.Windows;

namespace Sollenix.Safebrowsing
{
    // http://code.google.com/p/google-safe-browsing/wiki/Debugging
    // http://code.google.com/p/google-safe-browsing/wiki/Protocolv2Spec

    public static class SafebrowsingConstants
    {
        private const string APP_VERSION = "5";
        public const string API_VERSION = "2.2";
        public const string SCHEMA_VERSION = "3.1";

        /// <summary>
        /// New line
        /// </summary>
        public const char LF = '\n';

        /// <summary>
        /// HTTPS is chosen only on Windows 7 or newer. Every other system uses plain HTTP, for both
        /// the service URLs and the redirect URLs.
        /// </summary>
        public static string Protocol
        {
            get
            {
                if (WindowsTools.IsWindows7OrNewer)
                {
                    return "https";
                }
                return "http";
            }
        }

        /// <summary>
        /// Base url of the list service; the "SafebrowsingServiceUrl" application setting points it
        /// at another server (such as a local one).
        /// </summary>
        public static readonly string SbServiceBaseUrl = System.Configuration.ConfigurationManager.AppSettings["SafebrowsingServiceUrl"] ?? Protocol + "://sb.filterservice.example";

        /// <summary>
        /// These are static readonly and read Protocol once, when the type is initialized.
        /// </summary>
        public static readonly string SbSollenixDataUrl = SbServiceBaseUrl + "/sfbrdata.html";
        public static readonly string SbSollenixHashUrl = SbServiceBaseUrl + "/sfbrhash.html";

        /// <summary>
        /// Default prefer response size (512)
        /// </summary>
        public const int PREFERRED_RESPONSE_SIZE = 512;

        #region Response markers

        /// <summary>
        /// Preferred response size. Only number must follow this marker.
        /// </summary>
        public const string MARK_SIZE = "s;";

        /// <summary>
        /// Next request. Only number must follow this marker.
        /// </summary>
        public const string MARK_MIN_DELAY = "n:";

        /// <summary>
        /// Safe Browsing list name.
        /// </summary>
        public const string MARK_LIST_NAME = "i:";

        /// <summary>
        /// URL or subsequent requests. May contain multiple lines.
        /// </summary>
        public const string MARK_REDIRECT_URL = "u:";

        /// <summary>
        /// Add-Chunk-Number List. Will follow the URL line to specify which add-chunks should be deleted.
        /// </summary>
        public const string MARK_ADDDEL = "ad:";

        /// <summary>
        /// Sub-Chunk-Number List. Will follow the URL line to specify which sub-chunks should be deleted.
        /// </summary>
        public const string MARK_SUBDEL = "sd:";

        /// <summary>
        /// Add-Chunk. Announces an add-chunk.
        /// </summary>
        public const string MARK_ADDCHUNK = "a:";

        /// <summary>
        /// Sub-Chunk. Announces a sub-chunk.
        /// </summary>
        public const string MARK_SUBCHUNK = "s:";

        /// <summary>
        /// Reset. Indicates that client should delete all locally cached malware or phishing data. Client should not contact the URLs listed in MAC verification.
        /// </summary>
        public const string MARK_RESET = "r:pleasereset";

        #endregion

        /// <summary>
        /// Db write periodical maintenance timeout
        /// </summary>
        public const int DB_WRITE_TIMEOUT = 60000;

        /// <summary>
        /// Old data processed interval. Used for optimization purposes.
        /// </summary>
        public static readonly TimeSpan MaxAgeOfData = TimeSpan.FromMinutes(45);

        /// <summary>
        /// If no requests were performed during specified amount of time, then perform vacuum to reduce database size
        /// </summary>
        public static readonly TimeSpan IdleTimeBeforeVacuum = TimeSpan.FromMinutes(60);
        /// <summary>
        /// Reindex uses the same 60-minute idle threshold as vacuum.
        /// </summary>
        public static readonly TimeSpan IdleTimeBeforeReindex = TimeSpan.FromMinutes(60);
        /// <summary>
        /// How often vacuum must be performed.
        /// </summary>
        public static readonly TimeSpan VacuumPeriod = TimeSpan.FromDays(30);
        /// <summary>
        /// Reindex uses the same 30-day period as vacuum.
        /// </summary>
        public static readonly TimeSpan ReindexPeriod = TimeSpan.FromDays(30);

        /// <summary>
        /// Database selects timeout sec.
        /// </summary>
        public const int DB_READ_TIMEOUT = 25;

        /// <summary>
        /// Maintenance service timer period in milliseconds.
        /// </summary>
        public const int DB_MAINTENANCE_TIMER_PERIOD = 3600000;

        /// <summary>
        /// Declared after the URL fields it uses. Static initializers run in textual order, so
        /// moving it above them would pass null to the Uri constructor.
        /// </summary>
        public static readonly SafebrowsingApiServicePoint SollenixApiServicePoint = new SafebrowsingApiServicePoint(new Uri(SbSollenixDataUrl), new Uri(SbSollenixHashUrl));
    }
}
