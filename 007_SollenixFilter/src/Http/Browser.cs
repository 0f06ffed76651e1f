namespace Sollenix.Filter.Http
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Browser
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// Opera and Safari share the Version/ pattern, so the version comes from whichever browser
        /// matched first in the detection order.
        /// </summary>
        public static readonly Browser OPERA = new Browser("Opera", "Version/([0-9.]+)", 1, new[] { "Opera" }, null);
        public static readonly Browser INTERNET_EXPLORER = new Browser("Internet Explorer", "MSIE ([0-9.]+)", 1, new[] { "MSIE" }, null);
        public static readonly Browser INTERNET_EXPLORER11 = new Browser("Internet Explorer", @"Trident\/.* rv:?([0-9]{1,}[\.0-9]{0,})", 1, new[] { "Trident" }, null);

        public static readonly Browser MAXTHON = new Browser("Maxthon", "Maxthon/([0-9.]+)", 1, new[] { "Maxthon" }, null);

        public static readonly Browser FIREFOX = new Browser("Mozilla Firefox", "Firefox/([0-9.]+)", 1, new[] { "Firefox" }, null);

        public static readonly Browser CHROME = new Browser("Google Chrome", "Chrome/([0-9.]+)", 1, new[] { "Chrome" }, null);

        public static readonly Browser SAFARI = new Browser("Safari", "Version/([0-9.]+)", 1, new[] { "Safari" }, null);

        // List of all supported browsers
        private static readonly Browser[] BROWSERS = new[] { OPERA, INTERNET_EXPLORER, MAXTHON, FIREFOX, CHROME, SAFARI, INTERNET_EXPLORER11 };

        private readonly string m_Name;
        private readonly string[] m_Aliases;
        private readonly string[] m_ExcludeList;
        private readonly Regex m_VersionRegex;
        private readonly int m_VersionRegexGroupNumber;

        /// <summary>
        /// Private browser constructor
        /// </summary>
        /// <param name="name">Browser name</param>
        /// <param name="versionRegex">Version regular expression</param>
        /// <param name="versionRegexGroupNumber">Version group number</param>
        /// <param name="aliases">Browser aliases (substrings to be searched in the user agent string)</param>
        /// <param name="excludeList">exclude list of aliases (as if there were another browser)</param>
        private Browser(string name, string versionRegex, int versionRegexGroupNumber, string[] aliases, string[] excludeList)
        {
            this.m_Name = name;
            this.m_VersionRegex = new Regex(versionRegex, RegexOptions.IgnoreCase);
            this.m_VersionRegexGroupNumber = versionRegexGroupNumber;
            this.m_Aliases = aliases;
            this.m_ExcludeList = excludeList;
        }

        /// <summary>
        /// Name of the browser
        /// </summary>
        public string Name
        {
            get { return this.m_Name; }
        }

        /// <summary>
        /// Returns browser version from the user agent string
        /// </summary>
        /// <param name="userAgentString">User agent string</param>
        /// <returns>User agent value</returns>
        public Version GetVersion(string userAgentString)
        {
            if (string.IsNullOrEmpty(userAgentString))
            {
                return null;
            }

            try
            {
                var matchCollection = this.m_VersionRegex.Matches(userAgentString);
                if (matchCollection.Count == 0)
                {
                    // Browser not found
                    return null;
                }

                // Browser found. Parsing version info.
                if (matchCollection[0].Groups.Count < this.m_VersionRegexGroupNumber)
                {
                    // Something went wrong
                    return null;
                }

                // Browser version
                var group = matchCollection[0].Groups[this.m_VersionRegexGroupNumber];
                // An input like "11" with no dot makes Version throw; the catch turns that into
                // null.
                return new Version(group.Value);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Checks if the user agent matches this browser
        /// </summary>
        /// <param name="userAgent">User agent</param>
        /// <returns>TRUE if it matches</returns>
        private bool IsMatch(string userAgent)
        {
            if (string.IsNullOrEmpty(userAgent))
            {
                return false;
            }

            // Check for the exclude list
            if (this.m_ExcludeList != null && this.m_ExcludeList.Length > 0 && this.m_ExcludeList.Any(userAgent.Contains))
            {
                return false;
            }

            // The alias match is case-sensitive, while the version regex ignores case.
            return this.m_Aliases.Any(userAgent.Contains);
        }

        /// <summary>
        /// Detects browser from the user agent string
        /// </summary>
        /// <param name="userAgent">User agent</param>
        /// <returns>User agent</returns>
        public static Browser DetectBrowser(string userAgent)
        {
            if (string.IsNullOrEmpty(userAgent))
            {
                return null;
            }

            return BROWSERS.FirstOrDefault(browser => browser.IsMatch(userAgent));
        }
    }
}
