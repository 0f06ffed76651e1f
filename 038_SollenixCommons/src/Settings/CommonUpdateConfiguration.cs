/*
 * Fills the base UpdateConfiguration with fixed update settings: the ProgramData temp folder, the
 * UI executable name and version, the free product type, non-debug mode and the release-channel
 * notes link.
 */
using System;
using Sollenix.Commons.Application;
using Sollenix.Commons.Model.Enums;
using SolleNix.Updater;
using SolleNix.Utils.Product;

namespace Sollenix.Commons.Settings
{
    /// <inheritdoc />
    public class CommonUpdateConfiguration : UpdateConfiguration
    {
        /// <inheritdoc />
        public CommonUpdateConfiguration()
        {
            // Reading TempDirectory creates and protects the folder if it does not exist yet.
            TempDirectory = Locations.TempDirectory;

            //Checking update every 6 hours
            CheckUpdateInterval = TimeSpan.FromHours(6);
            ExecutableName = Constants.Processes.SollenixExeName;
            ProductVersion = ApplicationUtils.ProductVersion;
            ProductType = ProductType.Free;
            IsDebug = false;
            ReleaseNotesUrl = Urls.GetReleaseNotesUrl(UpdateChannel.Release);
        }
    }
}
