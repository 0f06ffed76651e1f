using System;
using System.Collections.Generic;
using Sollenix.Commons.Model.Browsers;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Service.Browsers
{
    /// <summary>
    /// Manage browsers list and extensions
    /// </summary>
    public interface IBrowserService : IDisposable
    {
        /// <summary>
        /// Returns extension manifest for browser. Tries to find browser with specified name on client or falls back to service list. 
        /// </summary>
        /// <param name="clientId">Client webdrivers wants manifest for.</param>
        /// <param name="defaultBrowser">Browser name.</param>
        /// <returns>Browser manifest if found.</returns>
        ExtensionManifest GetDefaultBrowserManifest(string clientId, string defaultBrowser);

        /// <summary>
        /// Checks if we have support for browser in browserNames.json
        /// </summary>
        /// <param name="browserName">Browser that we need to check</param>
        /// <returns>True if found</returns>
        bool IsSupported(string browserName);

        /// <summary>
        /// Gets the actual browsers list.
        /// </summary>
        /// <param name="clientId">The client identifier.</param>
        /// <param name="browsersApplications">List of applications that considered to be browsers.</param>
        /// <returns>BrowsersList object with supported and installed browsers</returns>
        BrowsersList GetActualBrowsersList(string clientId, List<InstalledApplication> browsersApplications);
    }
}
