namespace Sollenix.UI.Utils
{
    using System.Collections.Generic;
    using Commons.Settings;

    /// <summary>
    /// Picks the extension store link for a browser name.
    /// </summary>
    public static class BrowserExtensionUtils
    {
        /// <summary>
        /// The match is exact and case-sensitive because it uses List.Contains.
        /// </summary>
        private static List<string> FIREFOX_BASED_BROWSERS = new List<string>
        {
            va.vb.at(),
            va.vb.aU(),
            va.vb.au(),
            va.vb.aV(),
            va.vb.av()
        };

        /// <summary>
        /// Gets extension url depends on selected browserName
        /// </summary>
        /// <param name="browserName">depends on it, we return link to browser extensions for this browserName</param>
        /// <returns>url</returns>
        public static string GetExtensionUrl(string browserName)
        {
            if (IsFireFoxBasedBrowser(browserName))
            {
                return ForwardLinks.BrowserExtensionStoreMozilla;
            }

            if (browserName == va.vb.aT())
            {
                return ForwardLinks.BrowserExtensionStoreEdge;
            }

            // Any unrecognized name, including null, falls back to the Chrome store.
            return ForwardLinks.BrowserExtensionStoreChrome;
        }

        private static bool IsFireFoxBasedBrowser(string browserName)
        {
            return FIREFOX_BASED_BROWSERS.Contains(browserName);
        }
    }
}
