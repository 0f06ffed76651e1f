/*
 * Prepares an incoming SettingsConfiguration and writes it out. The helpers choose the default
 * userscripts, carrying over the enabled flag and GM properties of any matching earlier script.
 * They then install those scripts, store filter subscription rules, correct network startup
 * values, the language and parental-control users, and save each settings section. Most helpers
 * change the passed configuration in place. MigrateUserscripts only finds carried-over GM
 * properties if SelectDefaultUserscripts has already filled UserscriptGmProperties on the same
 * configuration.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Service.Database;
using Sollenix.Service.Userscripts;

#endregion

namespace Sollenix.Service.Helper
{
    /// <summary>
    /// This class provides methods for transferring settings from the service settings database to the user database
    /// </summary>
    public partial class SettingsTransferService : ISettingsTransferService
    {
        #region Private methods

        /// <summary>
        /// Select default userscripts
        /// </summary>
        /// <param name="settingsConfigurationForUpdate">Settings configuration for update</param>
        /// <param name="oldConfigurationClone">Cloned old settings configuration</param>
        /// <param name="isUpgrade">Whether only the default userscripts that were installed before are kept</param>
        private void SelectDefaultUserscripts(SettingsConfiguration settingsConfigurationForUpdate,
            SettingsConfiguration oldConfigurationClone, bool isUpgrade)
        {
            // Any failure is logged and swallowed, so the configuration keeps whatever userscript
            // state it had before the failing step.
            try
            {
                Log.Trace("Trying to select default userscripts for {0} channel", UpdateChannel.Release);
                // Three accumulators are filled by the loop: the new userscript list, GM
                // properties keyed by the new script's name, and names of earlier scripts to
                // uninstall.
                var userscripts = new List<UserscriptInfo>();
                var gmProperties = new Dictionary<string, string>();
                var uninstallUserscripts = new List<string>();

                var defaultPaths = settingsConfigurationForUpdate.DefaultUserscriptsStablePaths;
                if (defaultPaths == null)
                {
                    Log.Warn("Cannot find default userscript paths in the updated settings configuration");
                    // Without the path list nothing is changed, and the configuration's
                    // Userscripts and GM properties stay as they came in.
                    return;
                }

                foreach (var defaultUserscriptPath in defaultPaths)
                {
                    // Each default path is matched against the update's userscripts by
                    // DownloadUrl; a path with no match is skipped and adds nothing.
                    var defaultUserscript =
                        settingsConfigurationForUpdate.Userscripts.FirstOrDefault(
                            u => u.Metadata.DownloadUrl == defaultUserscriptPath);

                    if (defaultUserscript == null)
                    {
                        Log.Warn("Cannot find the default userscript with the path - {0}",
                            defaultUserscriptPath);
                        continue;
                    }

                    // With no earlier userscripts, every found default is added regardless of
                    // isUpgrade, and nothing is uninstalled.
                    if (oldConfigurationClone.Userscripts == null)
                    {
                        userscripts.Add(defaultUserscript);
                        Log.Debug(
                            "The userscript collection for the current settings configuration equals to null, add the default userscript {0} (path is {1})",
                            defaultUserscript.Metadata.Name, defaultUserscript.Metadata.DownloadUrl);
                        continue;
                    }

                    var oldUserscript =
                        oldConfigurationClone.Userscripts.FirstOrDefault(
                            u => u.Metadata.DownloadUrl == defaultUserscriptPath);

                    // A default may replace an earlier script under another URL; the substitute
                    // map is keyed by the new default's path.
                    var substituteDefaultUserscriptPath = String.Empty;
                    settingsConfigurationForUpdate.DefaultUserscriptsSubstitutes.TryGetValue(defaultUserscriptPath,
                        out substituteDefaultUserscriptPath);

                    if (String.IsNullOrEmpty(substituteDefaultUserscriptPath))
                    {
                        Log.Debug(
                            "Can't find the default userscript substitute for the {0} (path is {1})",
                            defaultUserscript.Metadata.Name, defaultUserscript.Metadata.DownloadUrl);
                    }

                    var oldDefaultUserscript = oldConfigurationClone.Userscripts.FirstOrDefault(
                        u => u.Metadata.DownloadUrl == substituteDefaultUserscriptPath);

                    // A script at the same URL wins over one at the substitute URL.
                    var previousUserscript = oldUserscript ?? oldDefaultUserscript;

                    // On upgrade, a default without an earlier counterpart is dropped, so only
                    // previously installed defaults survive. On a non-upgrade run, such a default
                    // is still added.
                    if (isUpgrade)
                    {
                        if (previousUserscript == null)
                        {
                            continue;
                        }

                        // The new default inherits the earlier script's enabled flag, and its GM
                        // properties are looked up by the earlier script's name but stored under
                        // the new name.
                        defaultUserscript.IsEnabled = previousUserscript.IsEnabled;
                        gmProperties[defaultUserscript.Metadata.Name] =
                            o9AHj0vxRq.GetGmProperties(previousUserscript.Metadata.Name);
                    }
                    else if (previousUserscript == null)
                    {
                        userscripts.Add(defaultUserscript);
                        continue;
                    }

                    // Reached only when an earlier counterpart exists: the new default is kept and
                    // the earlier script is queued for uninstall by name.
                    userscripts.Add(defaultUserscript);
                    uninstallUserscripts.Add(previousUserscript.Metadata.Name);
                }

                // Uninstall runs once after the loop, before the list and GM properties replace
                // those on the configuration.
                o9AHj0vxRq.Uninstall(uninstallUserscripts);
                settingsConfigurationForUpdate.Userscripts = userscripts;
                settingsConfigurationForUpdate.UserscriptGmProperties = gmProperties;
            }
            catch (Exception ex)
            {
                Log.Error("Can't select default userscripts. Error: {0}", ex);
            }
        }

        /// <summary>
        /// Migrates userscript
        /// </summary>
        /// <param name="settingsConfigurationForUpdate"> new settings configuration</param>
        private void MigrateUserscripts(SettingsConfiguration settingsConfigurationForUpdate)
        {
            // Migrate userscripts.
            foreach (var userscript in settingsConfigurationForUpdate.Userscripts)
            {
                // TryGetValue leaves existingPath null when the script's name has no entry, so
                // Install receives null for scripts without carried-over GM properties.
                string existingPath;
                settingsConfigurationForUpdate.UserscriptGmProperties.TryGetValue(userscript.Metadata.Name,
                    out existingPath);

                // The script is saved before it is installed, one script at a time, in list order.
                UlAHGMoiKm.SaveUserscript(userscript);
                o9AHj0vxRq.Install(userscript.Metadata.Name, existingPath);
            }

            // The follow-up work runs as a task that is not awaited, so this method returns before
            // it finishes. Inside it, Backup, RemoveInvalidFiles, Restore and UpdateSync(false)
            // run in that order.
            Task.Factory.SafeStartNew(() =>
            {
                // Apply user userscripts
                o9AHj0vxRq.Backup();
                o9AHj0vxRq.RemoveInvalidFiles();
                o9AHj0vxRq.Restore();
                o9AHj0vxRq.UpdateSync(false);
           });
        }

        /// <summary>
        /// Assigns new filter rules subscription enabling
        /// </summary>
        /// <param name="settingsConfigurationForUpdate">Settings configuration for update</param>
        private void MigrateFilterSubscriptionRules(SettingsConfiguration settingsConfigurationForUpdate)
        {
            // Each subscription rule set is saved separately; an exception from one save stops the
            // loop and leaves later sets unsaved.
            foreach (var filterSubscriptionRules in settingsConfigurationForUpdate.FilterSubscriptionRules)
            {
                UlAHGMoiKm.SaveFilterSubscriptionRules(filterSubscriptionRules);
            }
        }

        /// <summary>
        /// Returns settings used by task scheduler from settings dictionary
        /// </summary>
        /// <param name="entityType">Settings entity type</param>
        /// <returns>Settings dictionary</returns>
        private Dictionary<string, object> GetTaskSchedulerSettings(Type entityType)
        {
            // do not want to write enormous code so there is using of reflection here
            var getProperties = UlAHGMoiKm.GetType().GetMethod("GetProperties");

            // GetMethod looks on the runtime type of UlAHGMoiKm. If no public method named
            // GetProperties exists, an empty dictionary is returned and callers see no keys.
            if (getProperties == null)
                return new Dictionary<string, object>();

            // The method is closed over the requested entity type and invoked with no arguments,
            // so it must be parameterless; its result is cast straight to Dictionary<string,
            // object>.
            var generic = getProperties.MakeGenericMethod(entityType);

            var properties = (Dictionary<string, object>) generic.Invoke(UlAHGMoiKm, null);

            return properties;
        }

        /// <summary>
        /// Sets startup properties to the settings configuration: proxy port and other.
        /// </summary>
        /// <param name="settingsConfigurationForUpdate">Settings configuration for update</param>
        private void SetStartupPropertiesWithProxyPort(SettingsConfiguration settingsConfigurationForUpdate)
        {
            // The driver check runs before the port default; the two touch different
            // NetworkSettings fields.
            SetStartupProperties(settingsConfigurationForUpdate);
            SetProxyPortStartupProperties(settingsConfigurationForUpdate);
        }

        /// <summary>
        /// Disables the driver mode in the network settings when it is not supported
        /// </summary>
        /// <param name="settingsConfigurationForUpdate">Settings configuration for update</param>
        private void SetStartupProperties(SettingsConfiguration settingsConfigurationForUpdate)
        {
            // Driver mode is only ever switched off here, never on: an enabled flag on a machine
            // without driver support becomes false.
            if (settingsConfigurationForUpdate.NetworkSettings.IsDriverEnabled && !NetworkHelper.IsDriverSupported())
            {
                settingsConfigurationForUpdate.NetworkSettings.IsDriverEnabled = false;
            }
        }

        /// <summary>
        /// Sets the default proxy port when no proxy port is set
        /// </summary>
        /// <param name="settingsConfigurationForUpdate">Settings configuration for update</param>
        private static void SetProxyPortStartupProperties(SettingsConfiguration settingsConfigurationForUpdate)
        {
            // A port of 0 counts as unset and becomes 8090; any other value, including one out of
            // range, is kept.
            if (settingsConfigurationForUpdate.NetworkSettings.ProxyPort == 0)
            {
                settingsConfigurationForUpdate.NetworkSettings.ProxyPort = 8090;
            }
        }

        /// <summary>
        /// Sets filters enabled on first installation
        /// </summary>
        /// <param name="settingsConfigurationForUpdate">Settings configuration for update</param>
        private static void SetFiltersDefaultIsEnabled(SettingsConfiguration settingsConfigurationForUpdate)
        {
            foreach (var filter in settingsConfigurationForUpdate.FilterSubscriptions)
            {
                // Only a filter with FilterId 2 or with a null Languages collection is enabled and
                // marked default. For example, FilterId 5 with languages set is skipped, while
                // FilterId 5 with null languages is enabled.
                if (filter.FilterId != 2 && filter.Languages != null)
                {
                    continue;
                }

                Log.Debug("Enable default {0} filter", filter.ToString());
                filter.IsEnabled = true;
                filter.IsDefault = true;
            }
        }

        /// <summary>
        /// Upgrades the application language and applies it
        /// </summary>
        /// <param name="settingsConfigurationForUpdate">Settings configuration for update</param>
        private void UpgradeApplicationLanguage(SettingsConfiguration settingsConfigurationForUpdate)
        {
            try
            {
                // A failure while deciding or fetching the locale is logged and leaves
                // ApplicationLocale as it was.
                var isNeedUpgradeAppLocale = IsNeedUpgradeAppLocale();

                Log.Trace("Start upgrading application language, isNeedUpgradeAppLocale flag is {0}...",
                    isNeedUpgradeAppLocale);

                if (isNeedUpgradeAppLocale)
                {
                    // GetAppropriateCulture(null) gives the culture that is also compared in
                    // IsNeedUpgradeAppLocale, and its name replaces the stored locale.
                    settingsConfigurationForUpdate.GeneralSettings.ApplicationLocale =
                        LocalizationHelper.GetAppropriateCulture(null).ToString();
                }

                Log.Trace("Upgrading application language has been successfully completed.");
            }
            catch (Exception ex)
            {
                Log.Error("Error on upgrade application language: {0}.", ex);
            }
            finally
            {
                // The finally block applies the stored locale even after an error, so the
                // application culture is always set from ApplicationLocale, changed or not.
                LocalizationHelper.SetApplicationCulture(
                    LocalizationHelper.GetAppropriateCulture(
                        settingsConfigurationForUpdate.GeneralSettings.ApplicationLocale));
            }
        }

        /// <summary>
        /// Resets the managed users of the parental control settings that came from versions before 9
        /// </summary>
        /// <param name="settingsConfigurationForUpdate">Settings configuration for update</param>
        private void UpgradeAppSettings(SettingsConfiguration settingsConfigurationForUpdate)
        {
            Log.Trace("Start upgrading protection settings...");

            // Only configurations whose version major is below 9 are changed. For example, 8.x
            // continues, and 9.0 returns here.
            if (settingsConfigurationForUpdate.ApplicationVersion.Major >= 9)
            {
                Log.Trace("No need in upgrading protection settings.");
                return;
            }

            var managedUsers = settingsConfigurationForUpdate.ProtectionSettings.ParentalControlSettings.ManagedUsers;
            // The managed user list is cleared to null when it is empty or when every user is both
            // managed and has parental control enabled. If any user lacks either flag, the list is
            // kept.
            if ((managedUsers.Count == 0) ||
                managedUsers.All(user => user.IsManaged && user.IsParentControlEnabled))
            {
                settingsConfigurationForUpdate.ProtectionSettings.ParentalControlSettings.ManagedUsers = null;
            }

            Log.Trace("Upgrading protection settings has been successfully completed.");
        }


        /// <summary>
        /// Checks whether the two letter application locale of previous versions has to be upgraded
        /// </summary>
        /// <returns>True if the application locale has to be upgraded</returns>
        private bool IsNeedUpgradeAppLocale()
        {
            // The presence of a LocaleTwoLetterCode key in the stored properties marks settings
            // from a version that kept a two-letter locale; without it no upgrade is needed.
            var settings = GetTaskSchedulerSettings(typeof (SettingsConfiguration));
            if (settings == null || !settings.ContainsKey("LocaleTwoLetterCode"))
            {
                return false;
            }

            Log.Trace(
                "There is upgrade from two letter application locale, check is need to update locale.");

            var currentLocale = LocalizationHelper.GetAppropriateCulture(null);

            var needUpdate = false;
            // An update is needed only when the cultures differ and the appropriate culture has a
            // region part. For example, "en-US" (length 5) gives true, while "en" (length 2) gives
            // false.
            if (!CompareCultures(currentLocale, GlobalData.ApplicationLocaleName))
            {
                // CurrentUICulture has the format languagecode2-country/regioncode2
                needUpdate = currentLocale.ToString().Length > 2;
            }

            Log.Trace("Appropriate locale: {0}, application locale: {1}.", currentLocale,
                GlobalData.ApplicationLocaleName);
            Log.Trace("So we{0} need to update locale.", needUpdate ? String.Empty : " not");

            return needUpdate;
        }

        /// <summary>
        /// Saves all settings to DB
        /// </summary>
        /// <param name="settingsConfigurationForUpdate">Settings configuration for update</param>
        private void SaveSettings(SettingsConfiguration settingsConfigurationForUpdate)
        {
            {
                // The sections are saved in a fixed order with no error handling here, so an
                // exception leaves the earlier sections saved and the later ones unsaved.
                Log.Trace("Start saving settings to the database...");
                UlAHGMoiKm.SaveProtectionSettings(settingsConfigurationForUpdate.ProtectionSettings);
                UlAHGMoiKm.SaveFilteringSettings(settingsConfigurationForUpdate.FilteringSettings);
                UlAHGMoiKm.SaveGeneralSettings(settingsConfigurationForUpdate.GeneralSettings);
                UlAHGMoiKm.SaveNetworkSettings(settingsConfigurationForUpdate.NetworkSettings);
                UlAHGMoiKm.SaveUpdateSettings(settingsConfigurationForUpdate.UpdateSettings);
                UlAHGMoiKm.SaveApplicationVersion(settingsConfigurationForUpdate.ApplicationVersion);
                UlAHGMoiKm.SaveVpnSettings(settingsConfigurationForUpdate.VpnSettings);
                Log.Trace("Saving settings to the database has been successfully completed.");
            }
        }

        #endregion
    }
}
