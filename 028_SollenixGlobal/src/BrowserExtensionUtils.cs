/*
 * Turns a browser name into its extension URL by looking up the manifest that GetExtensionManifest
 * returns.
 */
using System.Runtime.Serialization.Json;
using SolleNix.Utils.Base;
using SolleNix.Utils.Extensions;
using Newtonsoft.Json;

namespace Sollenix.Global
{
    public abstract partial class BrowserExtensionUtils
    {
        #region public methods

        public static string GetExtensionUrl(string browserName)
        {
            var manifest = GetExtensionManifest(browserName);
            // A missing manifest gives an empty string, never null.
            return manifest == null ? string.Empty : manifest.FullUrl;
        }

        #endregion
    }
}
