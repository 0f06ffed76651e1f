namespace SolleNix.Utils.Http
{
    /// <summary>
    /// The user agent the program's own HTTP requests send, set once at start from the product
    /// and engine names and versions.
    /// </summary>
    public static class UserAgentUtils
    {
        /// <summary>
        /// Null until SetUserAgent runs.
        /// </summary>
        public static string UserAgent { get; private set; }

        public static void SetUserAgent(string applicationName, string applicationVersion, string engineName, string engineVersion)
        {
            UserAgent = string.Format("{0}/{1} {2}/{3}", applicationName, applicationVersion, engineName, engineVersion);
        }
    }
}
