/*
 * Rebuilds the settings' userscript list and per-script GM property map from the files in one
 * configuration directory. Each file is deserialized as a UserscriptConfiguration; when that
 * yields null, the file is treated as a legacy raw script and rebuilt from companion files under
 * the Requires, Resources and GmProperties folders. Configurations that fail the protocol check
 * are skipped. The rest become metadata through the state service, are marked disabled when their
 * download URL starts with a disabled prefix, and are collected. Both results are assigned to the
 * settings only after the loop, replacing the previous values wholesale.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Global.Settings;
using Sollenix.Service.Settings;
using Sollenix.Service.Userscripts;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Files;
using SolleNix.Utils.Json;
using FileUtils = SolleNix.Utils.Base.Files.FileUtils;

namespace Sollenix.Service.Helper
{
    /// <summary>
    /// Class for parsing userscripts configuration files to settings configuration.
    /// </summary>
    public static class SettingConfigurationParseHelper
    {
        /// <summary>
        /// Directory path constants
        /// </summary>
        private const string ROOT_USER_SCRIPTS_DIRECTORY = "Userscripts";
        /// <summary>
        /// ConvertLegacyUserscript swaps the Userscripts segment of a script's path for one of
        /// these folders, so a legacy script's companion files keep the script's file name inside
        /// these subfolders.
        /// </summary>
        private const string ROOT_REQUIRES_DIRECTORY = "Userscripts\\Requires";
        private const string ROOT_RESOURCE_DIRECTORY = "Userscripts\\Resources";
        private const string ROOT_GM_PROPERTIES_DIRECTORY = "Userscripts\\GmProperties";

        /// <summary>
        /// Parse userscripts to settings configuration.
        /// </summary>
        /// <param name="settingsConfiguration">Settings configuration</param>
        /// <param name="userScriptServiceState">User script service state</param>
        /// <param name="userscriptsConfigurationDirectoryPath">Userscripts configuration files directory</param>
        /// <param name="protocolVersion">For checks valid userscript config file</param>
        public static void ParseUserscripts(
            SettingsConfiguration settingsConfiguration,
            IUserScriptStateService userScriptServiceState,
            string userscriptsConfigurationDirectoryPath,
            string protocolVersion)
        {
            Logger.Info("Parsing userscripts...");

            var userscriptConfigurationPaths = DirectoryUtils.GetFiles(userscriptsConfigurationDirectoryPath, false);
            var allUserScripts = new List<UserscriptInfo>();
            var userScriptGmProperties = new Dictionary<string, Dictionary<string, string>>();
            foreach (var configurationPath in userscriptConfigurationPaths)
            {
                var configurationFileName = Path.GetFileName(configurationPath);
                // Skips entries with no file-name part.
                if (string.IsNullOrEmpty(configurationFileName)) continue;

                var configurationFile = FileUtils.ReadQuietly(configurationPath);
                var userScriptConfiguration = configurationFile.Deserialize<UserscriptConfiguration>();

                // For migration, we need to check if the userscript is a legacy userscript and convert it to the new format

                if (userScriptConfiguration == null)
                {
                    // A legacy configuration is stamped with the current protocolVersion, so it
                    // passes validation. Its Name and DownloadUrl stay null, and a failed
                    // conversion returns null, which validation rejects.
                    userScriptConfiguration = ConvertLegacyUserscript(configurationPath, protocolVersion);
                }

                // Rejects null configurations and those whose ProtocolVersion is set but differs.
                // An empty ProtocolVersion is accepted.
                if (!IsValidUserscriptConfiguration(userScriptConfiguration, protocolVersion))
                {
                    // Skip userscript if it's legacy.
                    Logger.Warn("Userscript is not valid or it's legacy: {0}", configurationPath);
                    continue;
                }

                Logger.Verbose("Parsing userscript configuration file: {0}", configurationFileName);
                // Metadata is derived from the script content. Requires and Resources always come
                // from the configuration file, while its DownloadUrl is used only when the
                // metadata has none.
                var userScriptMeta = userScriptServiceState.GetUserscriptMeta(userScriptConfiguration.DownloadUrl, userScriptConfiguration.Content, false);
                userScriptMeta.Require = userScriptConfiguration.Requires;
                userScriptMeta.Resource = userScriptConfiguration.Resources;
                if (string.IsNullOrEmpty(userScriptMeta.DownloadUrl))
                {
                    userScriptMeta.DownloadUrl = userScriptConfiguration.DownloadUrl;
                }

                // Checks if userscript is enabled

                var isEnabled = true;
                // Matches by prefix, and the first match disables the script. For example, a
                // disabled entry "abc/" disables "abc/x.user.js". An empty list leaves every
                // script enabled.
                foreach (var disabledUserscriptsPath in settingsConfiguration.DisabledUserscriptsPaths)
                {
                    if (StringUtils.StartsWith(userScriptMeta.DownloadUrl, disabledUserscriptsPath))
                    {
                        isEnabled = false;
                        break;
                    }
                }

                var userScript = new UserscriptInfo
                {
                    IsEnabled = isEnabled,
                    Meta = userScriptMeta,
                    LastUpdateTime = DateTimeUtils.Now
                };
                allUserScripts.Add(userScript);

                // Keyed by the script name, so a later file with the same name overwrites the GM
                // properties of an earlier one.
                userScriptGmProperties[userScriptMeta.Name] = userScriptConfiguration.GmProperties;
                Logger.Verbose("Userscript from configuration file added: {0}", userScript.Meta.Name);
            }

            Logger.Info("Parsing userscripts is completed...");
            // Because assignment happens only here, an exception anywhere in the loop leaves the
            // settings' previous lists untouched.
            settingsConfiguration.UserscriptGmProperties = userScriptGmProperties;
            settingsConfiguration.Userscripts = allUserScripts;
        }

        /// <summary>
        /// Reads a legacy script file as raw content, together with its companion requires,
        /// resources and GM property JSON files. Any exception produces null.
        /// </summary>
        private static UserscriptConfiguration ConvertLegacyUserscript(string userscriptConfigurationPath, string protocolVersion)
        {            
            try
            {
                var requiresConfigurationPath = StringUtils.ReplaceFirst(userscriptConfigurationPath, ROOT_USER_SCRIPTS_DIRECTORY, ROOT_REQUIRES_DIRECTORY);
                var resourceConfigurationPath = StringUtils.ReplaceFirst(userscriptConfigurationPath, ROOT_USER_SCRIPTS_DIRECTORY, ROOT_RESOURCE_DIRECTORY);
                var gmPropertiesPath = StringUtils.ReplaceFirst(userscriptConfigurationPath, ROOT_USER_SCRIPTS_DIRECTORY, ROOT_GM_PROPERTIES_DIRECTORY);

                var legacyUserScriptContent = FileUtils.ReadQuietly(userscriptConfigurationPath);

                var legacyUserScriptRequiresJson = FileUtils.ReadQuietly(requiresConfigurationPath);

                var legacyUserScriptResourcesJson = FileUtils.ReadQuietly(resourceConfigurationPath);

                var legacyUserScriptGmPropertiesJson = FileUtils.ReadQuietly(gmPropertiesPath);

                // Unlike the requires and resources lists below, the GM properties get no empty
                // fallback.
                var legacyUserScriptGmProperties = legacyUserScriptGmPropertiesJson.Deserialize<Dictionary<string, string>>();

                var legacyUserScriptRequires = legacyUserScriptRequiresJson.Deserialize<List<UserscriptRequiresItem>>() ?? new List<UserscriptRequiresItem>();

                var legacyUserScriptResources = legacyUserScriptResourcesJson.Deserialize<List<UserscriptResourceItem>>() ?? new List<UserscriptResourceItem>();

                return new UserscriptConfiguration
                {
                    ProtocolVersion = protocolVersion,
                    Name = null,
                    Content = legacyUserScriptContent,
                    DownloadUrl = null,
                    GmProperties = legacyUserScriptGmProperties,
                    Requires = legacyUserScriptRequires,
                    Resources = legacyUserScriptResources,
                };
            }
            catch (Exception ex)
            {
                // Silently ignore as probably this is the new userscript in new format
                Logger.Verbose("Something went wrong while converting legacy userscript to the new format. Possibly it's a new userscript. Exception: {0}", ex);

                // Null here leads IsValidUserscriptConfiguration to skip the file.
                return null;
            }
        }

        /// <summary>
        /// Null is invalid and an empty ProtocolVersion is valid. Otherwise the versions must match
        /// ignoring case: "1.0" against "1.0" passes, while "2" against "1" fails.
        /// </summary>
        private static bool IsValidUserscriptConfiguration(UserscriptConfiguration configuration, string protocolVersion)
        {
            if (configuration == null)
            {
                return false;
            }

            // If protocolVersion is null or empty, the userscript is accepted.
            if (string.IsNullOrEmpty(configuration.ProtocolVersion))
            {
                return true;
            }

            if (StringUtils.EqualsIgnoreCase(configuration.ProtocolVersion, protocolVersion))
            {
                return true;
            }

            return false;
        }
    }
}
