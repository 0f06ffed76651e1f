/*
 * Fetches the installer configuration as JSON text over HTTP and exposes the parsed result through
 * InstallerConfiguration. LoadInstallerConfiguration must run before the property is read. It
 * downloads the text, logs when the text is missing, and still passes it to the parser. Download
 * errors become null, and null or empty text deserializes to null, which is replaced by a
 * default-constructed configuration.
 */
using System;
using Sollenix.Burn.Models;

namespace Sollenix.Burn.Commons
{
    public class InstallerConfigurationLoader
    {
        /// <summary>
        /// Path to the configuration file.
        /// </summary>
        private static string INSTALLER_CONFIGURATION_URL = "http://static.vendor.example/installer.v1.0.json";

        /// <summary>
        /// Timeout to download the configuration file.
        /// </summary>
        private const int CONFIGURATION_DOWNLOAD_TIMEOUT = 3000;

        /// <summary>
        /// Load configuration file.
        /// </summary>
        public void LoadInstallerConfiguration()
        {
            SollenixBootstrap.Instance.Logger.Message("Load installer configuration.");
            // Returns null on any download error or timeout. The empty check below only logs, so
            // parsing runs either way.
            var installerConfigurationText = DownloadInstallerConfiguration();
            if (string.IsNullOrEmpty(installerConfigurationText))
            {
                SollenixBootstrap.Instance.Logger.Message("Installer configuration file is not valid.");
            }

            // Trace of a failed download: the text is null, Deserialize returns null for it, and
            // InstallerConfiguration becomes a new default object rather than staying unset.
            LoadConfigurationOptions(installerConfigurationText);
        }

        /// <summary>
        /// Gets the installer configuration object.
        /// </summary>
        public InstallerConfiguration InstallerConfiguration { get; private set; }

        /// <summary>
        /// Loads the installer configurations file.
        /// </summary>
        /// <param name="installerConfigurationText">Installer configuration file in text format.</param>
        private void LoadConfigurationOptions(string installerConfigurationText)
        {
            try
            {
                SollenixBootstrap.Instance.Logger.Message("Load configuration options.");
                var configuration = installerConfigurationText.Deserialize<InstallerConfiguration>();
                // Null comes only from null or empty input, because a malformed document makes the
                // serializer throw and reach the catch.
                if (configuration == null)
                {
                    InstallerConfiguration = new InstallerConfiguration();
                }
                else
                {
                    SollenixBootstrap.Instance.Logger.Message("Installer configuration loaded.");
                    InstallerConfiguration = configuration;
                }
            }
            catch (Exception ex)
            {
                // On a parse exception the property keeps its earlier value, which is null if no
                // load has succeeded before.
                SollenixBootstrap.Instance.Logger.Message("Error while load configuration options: {0}.", ex);
            }
        }
        
        /// <summary>
        /// Downloads configuration file.
        /// </summary>
        private string DownloadInstallerConfiguration()
        {
            try
            {
                SollenixBootstrap.Instance.Logger.Message("Download installer configuration.");
                // The client is built with CONFIGURATION_DOWNLOAD_TIMEOUT (3000) and disposed
                // right after the single request.
                using (var webClient = new WebDownload(CONFIGURATION_DOWNLOAD_TIMEOUT))
                {
                    // The environment variable, when set, points the download at another server.
                    var url = Environment.GetEnvironmentVariable("SOLLENIX_INSTALLER_CONFIGURATION_URL") ?? INSTALLER_CONFIGURATION_URL;
                    return webClient.DownloadString(url);
                }
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error while downloading installer configuration: {0}.", ex);
            }

            return null;
        }

    }
}
