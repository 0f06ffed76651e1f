/*
 * Downloads the installer JSON with a three-second timeout and deserializes it into
 * InstallerConfiguration, which is exposed through a property. Call LoadInstallerConfiguration
 * first; until then the property is null. Download and parse errors are logged, never thrown.
 */
using System;

using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Json;

namespace SolleNix.Utils.Installer.Configuration
{
    public class InstallerConfigurationLoader
    {
        #region Constants

        /// <summary>
        /// Milliseconds, passed to WebDownload as the per-request timeout.
        /// </summary>
        private const int CONFIGURATION_DOWNLOAD_TIMEOUT = 3000;

        #endregion

        #region Constructor

        public InstallerConfigurationLoader()
        {
        }

        #endregion

        #region Public methods

        public void LoadInstallerConfiguration()
        {
            Logger.Info("Load installer configuration.");

            string installerConfigurationText = DownloadInstallerConfiguration();
            // An empty or failed download is only logged; the text is still passed on to
            // deserialization.
            if (string.IsNullOrEmpty(installerConfigurationText))
                Logger.Info("Installer configuration file is not valid.");

            LoadConfigurationOptions(installerConfigurationText);
        }

        #endregion

        #region Public properties

        public InstallerConfiguration InstallerConfiguration { get; private set; }

        #endregion

        #region Private methods

        private void LoadConfigurationOptions(string installerConfigurationText)
        {
            try
            {
                Logger.Info("Load configuration options.");

                InstallerConfiguration configuration = JsonUtilsExt.Deserialize<InstallerConfiguration>(installerConfigurationText);
                // A null result still leaves a usable, empty configuration with both properties
                // null.
                if (configuration == null)
                {
                    InstallerConfiguration = new InstallerConfiguration();
                    return;
                }

                Logger.Info("Installer configuration loaded.");

                InstallerConfiguration = configuration;
            }
            catch (Exception ex)
            {
                // On an exception the property keeps its earlier value, which is null if no load
                // ever succeeded.
                Logger.Info("Error while load configuration options: {0}.", ex);
            }
        }

        private string DownloadInstallerConfiguration()
        {
            try
            {
                Logger.Info("Download installer configuration.");

                using (var client = new WebDownload(CONFIGURATION_DOWNLOAD_TIMEOUT))
                {
                    string result = client.DownloadString(INSTALLER_CONFIGURATION_URL);
                    return result;
                }
            }
            catch (Exception ex)
            {
                Logger.Info("Error while downloading installer configuration: {0}.", ex);
            }

            // Null here means the download failed; the exception was logged rather than thrown.
            return null;
        }

        #endregion

        #region Service fields

        static string INSTALLER_CONFIGURATION_URL = "http://static.vendor-cdn.example/installer.v1.0.json";

        #endregion
    }
}
