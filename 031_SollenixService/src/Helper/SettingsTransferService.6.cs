/*
 * Writes selected settings to a folder tree and adjusts settings objects in place. The export
 * methods read from IPreferencesService or a SettingsConfiguration and write one text file per
 * filter or userscript, under subfolders of the given path. FixTls turns one advanced setting off
 * under two conditions. FixFilters copies subscriptions from a second configuration using the
 * pairs in zDoHUAqgKU. The FixApps methods add, remove or trim entries in an application list,
 * matched by a literal name or uuid, while userscript code and update checks go through
 * o9AHj0vxRq.
 */
namespace Sollenix.Service.Helper
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Sollenix.Commons.Files;
    using Sollenix.Commons.Network;
    using Sollenix.Commons.Utils;
    using Sollenix.Global.Model.AdBlocker;
    using Sollenix.Global.Model.Settings;
    using Sollenix.Global.Model.Userscripts;
    using Sollenix.Service.Database;
    using Sollenix.Service.Userscripts;

    /// <summary>
    /// Represents service for exporting (importing) settings
    /// </summary>
    public partial class SettingsTransferService : ISettingsTransferService
    {
        /// <summary>
        /// Exports the filter rules.
        /// </summary>
        /// <param name="preferences">
        /// The preferences.
        /// </param>
        /// <param name="path">
        /// The path to export.
        /// </param>
        private void ExportFilterRules(IPreferencesService preferences, string path)
        {
            Log.Info("Start exporting filter's rules...");

            // Export filter rules
            var filterSubscriptions = preferences.GetFilterSubscriptions().Where(s => s.Enabled).ToList();
            // Only subscriptions with Enabled set are exported, so disabled ones get no file. Both
            // target folders are created before the loop and so exist even when no subscription is
            // enabled; Directory.CreateDirectory leaves an existing folder as it is.
            string rulesFilterPath = Path.Combine(path, "Filters");
            Directory.CreateDirectory(rulesFilterPath);

            string disabledRulesFilterPath = Path.Combine(path, "DisabledRules");
            Directory.CreateDirectory(disabledRulesFilterPath);

            foreach (var filterSubscription in filterSubscriptions)
            {
                // Rules are fetched per FilterId and the file is named by it, so a subscription
                // with id 5 yields Filters/5.txt under path.
                var rules = preferences.GetFilterRules(filterSubscription.FilterId);
                string rulesFilePath = Path.Combine(rulesFilterPath, string.Format("{0}.txt", filterSubscription.FilterId));
                FileUtils.WriteQuetly(rulesFilePath, rules.Rules);

                Log.Info("{0} rules have been successfully exported for the filter - {1} (# {2}) to '{3}'", rules.Rules.Count, filterSubscription.Name, rules.FilterId, rulesFilePath);

                // A disabled-rules file is written only when that list is non-empty, so a missing
                // DisabledRules/5.txt means filter 5 had no disabled rules at export time.
                if (rules.DisabledRules.Any())
                {
                    string disableRulesFilePath = Path.Combine(disabledRulesFilterPath, string.Format("{0}.txt", filterSubscription.FilterId));
                    FileUtils.WriteQuetly(disableRulesFilePath, rules.DisabledRules);

                    Log.Info("{0} disabled rules have been successfully exported for the filter - {1} (# {2}) to'{3}'", rules.DisabledRules.Count, filterSubscription.Name, rules.FilterId, disableRulesFilePath);
                }
            }

            Log.Info("Exporting filter's rules has been successfully completed");
        }

        /// <summary>
        /// Exports the userscirpts.
        /// </summary>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        private void ExportUserscripts(SettingsConfiguration settings, string path)
        {
            Log.Info("Start exporting userscripts...");

            // Each configured userscript is turned into its metadata; the loop uses only Name,
            // Require, Resource and Values from it.
            var scripts = settings.Userscripts
                                  .Select(ui => ui.ToUserscriptMeta())
                                  .ToList();

            var userscriptsPath = Path.Combine(path, "Userscripts");
            var requiresPath = Path.Combine(userscriptsPath, "Requires");
            var resourcePath = Path.Combine(userscriptsPath, "Resources");
            var gmPropertiesPath = Path.Combine(userscriptsPath, "GmProperties");
            Directory.CreateDirectory(userscriptsPath);
            Directory.CreateDirectory(requiresPath);
            Directory.CreateDirectory(resourcePath);

            foreach (var scriptItem in scripts)
            {
                // Files are keyed by script name: a script named X gets X.txt for its code in
                // Userscripts and the same file name in each metadata subfolder, so two scripts
                // sharing a Name share the same file paths.
                string scriptFilePath = Path.Combine(userscriptsPath, string.Format("{0}.txt", scriptItem.Name));
                // The script code is not taken from settings but requested from o9AHj0vxRq by the
                // script's name.
                FileUtils.WriteQuetly(scriptFilePath, o9AHj0vxRq.GetUserscriptCodeByName(scriptItem.Name));

                Log.Info("Userscript {0} has been successfully exported to '{1}'", scriptItem.Name, scriptFilePath);

                // Requires and resources are stored as JSON text and only when their lists are
                // non-empty, while GM property values below are written for every script.
                if (scriptItem.Require.Any())
                {
                    string requiresMetaPath = Path.Combine(requiresPath, string.Format("{0}.txt", scriptItem.Name));
                    var requiresMeta = JsonUtils.Serialize(scriptItem.Require);
                    FileUtils.WriteQuetly(requiresMetaPath, requiresMeta);

                    Log.Info("Userscript's {0} requires has been successfully exported to '{1}'", scriptItem.Name, requiresMetaPath);
                }

                if (scriptItem.Resource.Any())
                {
                    string resourceMetaPath = Path.Combine(resourcePath, string.Format("{0}.txt", scriptItem.Name));
                    var resourceMeta = JsonUtils.Serialize(scriptItem.Resource);
                    FileUtils.WriteQuetly(resourceMetaPath, resourceMeta);

                    Log.Info("Userscript's {0} resources has been successfully exported to '{1}'", scriptItem.Name, resourceMetaPath);
                }

                string gmPropertiesMetaPath = Path.Combine(gmPropertiesPath, string.Format("{0}.txt", scriptItem.Name));
                FileUtils.WriteQuetly(gmPropertiesMetaPath, scriptItem.Values);

                Log.Info("Userscript's {0} GM properties have been successfully exported to '{1}'", scriptItem.Name, gmPropertiesMetaPath);
            }

            Log.Info("Exporting userscripts has been successfully completed");
        }

        /// <summary>
        /// Fixes the TLS.
        /// </summary>
        /// <param name="settings">
        /// The settings.
        /// </param>
        private void FixTls(SettingsConfiguration settings)
        {
            // The as bool? cast yields null when the setting is missing or not a bool, which is
            // handled like false and leaves settings untouched.
            var val = settings.GetAdvancedSettingValue("AdvancedSettingsUseTls13") as bool?;
            if (!val.HasValue || !val.Value)
            {
                return;
            }

            // The setting is overridden only when it is on and the service named by this literal
            // is reported as installed; both conditions must hold.
            if (!ServiceUtils.IsServiceInstalled("aswstm"))
            {
                return;
            }

            // Adds an entry under the same key with false; whether it replaces the earlier value
            // depends on AddAdvancedSetting.
            var item = new AdvancedSettingsEntry("AdvancedSettingsUseTls13", false);
            settings.AddAdvancedSetting(item);
        }

        /// <summary>
        /// Fixes the filters.
        /// </summary>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <param name="copySettings">
        /// The copy settings.
        /// </param>
        private void FixFilters(SettingsConfiguration settings, SettingsConfiguration copySettings)
        {
            // Each pair in zDoHUAqgKU maps a FilterId to a URL; pairs whose id has no subscription
            // in copySettings are skipped.
            foreach (var group in zDoHUAqgKU)
            {
                var subscription = copySettings.FilterSubscriptions.FirstOrDefault(fs => fs.FilterId == group.Key);
                if (subscription == null)
                {
                    continue;
                }

                // The subscription found in copySettings takes the pair's value as its
                // SubscriptionUrl and is then appended to settings without checking whether
                // settings already holds that FilterId.
                subscription.SubscriptionUrl = group.Value;

                settings.FilterSubscriptions.Add(subscription);
            }
        }

        /// <summary>
        /// Fixes the applications Tor.
        /// </summary>
        /// <param name="filteredApplications">
        /// The filtered applications.
        /// </param>
        private void FixAppsTor(List<FilteredApplication> filteredApplications)
        {
            // Matched by Uuid; when no entry has it the list is unchanged. The executable name is
            // appended without checking whether it is already listed, so each call adds it again.
            var torApp = filteredApplications.FirstOrDefault(a => a.Uuid == "2c99f97b-f9d9-4ef2-b4f4-4c05c79042e8");

            if (torApp != null)
            {
                torApp.ExecutableNames.Add("tor.exe");
            }
        }

        /// <summary>
        /// Fixes the applications Spartan.
        /// </summary>
        /// <param name="filteredApplications">
        /// The filtered applications.
        /// </param>
        private void FixAppsSpartan(List<FilteredApplication> filteredApplications)
        {
            // Matched by display Name, not Uuid, so only the first entry with that name is
            // changed.
            var spartanApp = filteredApplications.FirstOrDefault(a => a.Name == "Microsoft Edge");

            if (spartanApp != null)
            {
                string[] executables = new[] { "spartan.exe", "spartan_legacy.exe", "spartan_edge.exe" };

                // The Contains check skips names that are absent; each name that is present is
                // removed once.
                foreach (var exe in executables)
                {
                    if (spartanApp.ExecutableNames.Contains(exe))
                    {
                        spartanApp.ExecutableNames.Remove(exe);
                    }
                }
            }
        }

        /// <summary>
        /// Fixes the applications Steam.
        /// </summary>
        /// <param name="filteredApplications">
        /// The filtered applications.
        /// </param>
        private void FixAppsSteam(List<FilteredApplication> filteredApplications)
        {
            // Same pattern as the method above: first entry matched by Name, then each listed
            // executable that is present is removed once.
            var steamApp = filteredApplications.FirstOrDefault(a => a.Name == "Steam");

            if (steamApp != null)
            {
                string[] executables = new[] { "Steam.exe", "SteamService.exe" };
                foreach (var exe in executables)
                {
                    if (steamApp.ExecutableNames.Contains(exe))
                    {
                        steamApp.ExecutableNames.Remove(exe);
                    }
                }
            }
        }

        /// <summary>
        /// Fixes the applications JetBrains.
        /// </summary>
        /// <param name="filteredApplications">
        /// The filtered applications.
        /// </param>
        private void FixAppsJetBrains(List<FilteredApplication> filteredApplications)
        {
            const string UPD_GUID = "7937cd74-d16b-4bb2-85f2-e0b68d613221";

            // The whole application entry with this uuid is dropped from the list, not just its
            // executable names.
            var app = filteredApplications.FirstOrDefault(a => a.Uuid == UPD_GUID);
            if (app != null)
            {
                filteredApplications.Remove(app);
            }
        }

        /// <summary>
        /// Fixes the applications uTorrent.
        /// </summary>
        /// <param name="filteredApplications">
        /// The filtered applications.
        /// </param>
        private void FixAppsUTorrent(List<FilteredApplication> filteredApplications)
        {
            const string UPD_UUID = "098aa383-6deb-48d1-8b3b-fcbcde048ddg";
            var app = filteredApplications.FirstOrDefault(a => a.Uuid == UPD_UUID);

            if (app != null)
            {
                // Only the first executable name ending in .exe is removed; EndsWith with a plain
                // string is case-sensitive, so a name ending in .EXE is not matched.
                var execName = app.ExecutableNames.FirstOrDefault(e => e.EndsWith(".exe"));
                if (execName != null)
                {
                    app.ExecutableNames.Remove(execName);
                }
            }
        }

        /// <summary>
        /// Fixes the applications browsers.
        /// </summary>
        /// <param name="filteredApplications">
        /// The filtered applications.
        /// </param>
        private void FixAppsBrowsers(List<FilteredApplication> filteredApplications)
        {
            // The first entry carrying either name is removed; if both names are present, one call
            // removes only the one that comes first in the list.
            var browser = filteredApplications.FirstOrDefault(a => a.Name == "Opera" || a.Name == "Teslabrowser");
            if (browser != null)
            {
                filteredApplications.Remove(browser);
            }
        }

        /// <summary>
        /// Checks for userscripts updates.
        /// </summary>
        private void CheckForUserscriptsUpdates()
        {
            Log.Info("Start checking for userscript updates");
            // Passes true to o9AHj0vxRq; the completion message is logged only if that call
            // returns without throwing.
            this.o9AHj0vxRq.CheckForUserscriptsUpdates(true);
            Log.Info("The check for userscript updates was completed");
        }

        /// <summary>
        /// Determines whether the script is part of sollenix assistant.
        /// </summary>
        /// <param name="s">
        /// The UserscriptInfo.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool IsSollenixAssistant(UserscriptInfo s)
        {
            // Returns true when UpdateUrl starts with either of two fixed prefixes, the second
            // being a beta path alongside the first; UpdateUrl must not be null, since StartsWith
            // is called on it directly.
            return s.UpdateUrl.StartsWith(@"https://cdn.vendor.example/public/Userscripts/SollenixAssistant/")
                   || s.UpdateUrl.StartsWith(@"https://cdn.vendor.example/public/Userscripts/Beta/SollenixAssistant/");
        }
    }
}
