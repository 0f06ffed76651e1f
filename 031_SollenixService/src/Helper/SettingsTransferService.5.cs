/*
 * Exports the current settings configuration to a file and merges sections of an imported
 * configuration into the current one. Each Pull method takes the live configuration first and the
 * imported one second. Each returns early when its imported section is absent. Otherwise it writes
 * the merged result back into the live configuration in place, so the first argument is changed by
 * every call. Collections are combined through UnionCollections, while advanced settings and the
 * update channel take single imported values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;

namespace Sollenix.Service.Helper
{
    public partial class SettingsTransferService : ISettingsTransferService
    {
        #region Private methods

        /// <summary>
        /// Fetches the live configuration, serializes it, and writes the text to settings.json
        /// inside the given directory. It returns the object it read, so the caller keeps working
        /// with exactly what was written.
        /// </summary>
        private SettingsConfiguration ExportSettingsConfiguration(IPreferencesService preferencesService, string path)
        {
            Log.Info("Start exporting settings...");

            var settingsConfiguration = preferencesService.GetSettingsConfiguration("1", false);
            var xml = settingsConfiguration.ToXmlString(false);

            // A blank serialization aborts the export with an exception before any file is created
            // or overwritten.
            if (string.IsNullOrWhiteSpace(xml))
                throw new NullReferenceException("Exporting settings to {0} failed with error: file is empty".FormatInvariant(path));

            var filePath = Path.Combine(path, "settings.json");
            File.WriteAllText(filePath, xml);

            Log.Info("Exporting settings has been successfully completed");

            return settingsConfiguration;
        }

        /// <summary>
        /// Merges filter subscriptions by FilterId and then unions the subscription groups. A
        /// missing imported list leaves both subscriptions and groups untouched.
        /// </summary>
        private void PullFilterSubscriptions(SettingsConfiguration configuration, SettingsConfiguration importedConfiguration)
        {
            if (importedConfiguration.FilterSubscriptions == null)
            {
                Log.Debug("Current FilterSubscriptions is null.");
                return;
            }

            Log.Info("Start pulling filter subscriptions and groups...");

            // Convert.ToInt32 turns a null version into 0, so that case skips the group step
            // below, as do versions 4 and above; only versions 1 to 3 trigger it.
            var importedVersion = Convert.ToInt32(importedConfiguration.Version);
            if (importedVersion > 0 && importedVersion < 4)
                AddFilterSubscriptionGroups(configuration, importedConfiguration);

            var innerFilterSubscriptions = new List<FilterSubscription>();

            // The result follows the current list's order and length. An imported subscription
            // whose FilterId has no current match is not carried over. For example, current {1, 2}
            // and imported {2, 5} give current 1 and the merged imported 2, while 5 is dropped.
            foreach (var currentFilterSubscription in configuration.FilterSubscriptions)
            {
                var merged = importedConfiguration.FilterSubscriptions.FirstOrDefault(fs => fs.FilterId == currentFilterSubscription.FilterId);
                if (merged != null)
                {
                    // The imported object, after Merge with its current counterpart, replaces the
                    // current one in the new list.
                    StaticFilterSubscription.Merge(merged, currentFilterSubscription);
                    innerFilterSubscriptions.Add(merged);
                }
                else
                {
                    innerFilterSubscriptions.Add(currentFilterSubscription);
                }
            }

            configuration.FilterSubscriptions = innerFilterSubscriptions;

            var importedFilterSubscriptionGroups = importedConfiguration.FilterSubscriptionGroups;

            // Groups are combined only when the import has them; otherwise the current groups stay
            // as they are.
            if (importedFilterSubscriptionGroups != null)
                configuration.FilterSubscriptionGroups = CollectionUtils.UnionCollections(importedFilterSubscriptionGroups, configuration.FilterSubscriptionGroups);

            Log.Info("Pulling filter subscriptions and groups has been successfully completed!");
        }

        /// <summary>
        /// Merges filtered applications keyed by FilePath, then runs the combined list through the
        /// post-processing passes before storing it.
        /// </summary>
        private void PullFilteredApplications(SettingsConfiguration configuration, SettingsConfiguration importedConfiguration)
        {
            Log.Info("Start pulling filtered application...");

            var importedNetworkSettings = (NetworkSettings)importedConfiguration.NetworkSettings;

            if (importedNetworkSettings == null || importedNetworkSettings.FilteredApplications == null)
            {
                Log.Debug("Current NetworkSettings or FilteredApplications is null.");
                return;
            }

            var filteredApplications = new List<FilteredApplication>();

            foreach (var currentFilteredApplication in ((NetworkSettings)configuration.NetworkSettings).FilteredApplications)
            {
                // On a FilePath match, the imported entry absorbs the current entry's executable
                // names and installed conditions and takes its place. Unmatched current entries
                // are kept as they are.
                var merged = importedNetworkSettings.FilteredApplications.FirstOrDefault(fa => fa.FilePath == currentFilteredApplication.FilePath);

                if (merged == null)
                {
                    filteredApplications.Add(currentFilteredApplication);
                    continue;
                }

                merged.ExecutableNames = merged.ExecutableNames.UnionCollections(currentFilteredApplication.ExecutableNames);
                merged.InstalledConditions = merged.InstalledConditions.UnionCollections(currentFilteredApplication.InstalledConditions);
                filteredApplications.Add(merged);
            }

            // Combining with the full imported list lets imported applications that have no
            // current counterpart into the result as well.
            filteredApplications = filteredApplications.UnionCollections(importedNetworkSettings.FilteredApplications);

            // These passes run in this fixed order on the same list, each one changing it in place
            // before the list is assigned back.
            CheckFilteredApplications(filteredApplications);
            CleanFilteredApplications(filteredApplications);
            FixFilteredApplications(filteredApplications);
            ArrangeFilteredApplications(filteredApplications);
            CompleteFilteredApplications(filteredApplications);
            FinalizeFilteredApplications(filteredApplications);

            ((NetworkSettings)configuration.NetworkSettings).FilteredApplications = filteredApplications;

            Log.Info("Pulling filter filtered application has been successfully completed!".Replace("filter filtered", "filtered"));
        }

        /// <summary>
        /// Overwrites values of advanced settings entries that already exist in the live
        /// configuration; keys found only in the import are ignored.
        /// </summary>
        private void PullAdvancedSettings(SettingsConfiguration configuration, SettingsConfiguration importedConfiguration)
        {
            Log.Info("Start pulling advanced settings...");

            var importedAdvancedSettings = (AdvancedSettings)importedConfiguration.AdvancedSettings;

            // An absent or empty imported entry list changes nothing.
            if (importedAdvancedSettings == null
                || importedAdvancedSettings.AdvancedSettingsEntries == null
                || importedAdvancedSettings.AdvancedSettingsEntries.Count == 0)
            {
                Log.Debug("Current advanced settings is null or empty.");
                return;
            }

            Log.Debug("Advanced settings already exist, upgrade existing entries.");

            if (configuration.AdvancedSettings == null)
            {
                Log.Debug("Imported advanced settings is null");
                return;
            }

            // Each current key is looked up in the import, and only a non-null value replaces it.
            // For example, current {A:1, B:2} and imported {B:5, C:9} give {A:1, B:5}.
            foreach (var entry in ((AdvancedSettings)configuration.AdvancedSettings).AdvancedSettingsEntries)
            {
                var importedValue = importedAdvancedSettings.GetValue(entry.Key);

                if (importedValue != null)
                    entry.Value = importedValue;
            }

            Log.Info("Pulling advanced settings has been successfully completed!");
        }

        /// <summary>
        /// Combines the lists of userscripts with disabled autodetect, passing the imported list
        /// first and the current one second.
        /// </summary>
        private void PullUserscriptSettings(SettingsConfiguration configuration, SettingsConfiguration importedConfiguration)
        {
            Log.Info("Start pulling userscripts with disabled autodetect...");

            var settings = (UserscriptSettings)importedConfiguration.UserscriptSettings;

            // Without imported userscript settings the current list is left unchanged.
            if (settings == null)
            {
                Log.Debug("Current UserscriptSettings is null.");
                return;
            }

            ((UserscriptSettings)configuration.UserscriptSettings).UserscriptsWithDisabledAutodetect = settings.UserscriptsWithDisabledAutodetect.UnionCollections(((UserscriptSettings)configuration.UserscriptSettings).UserscriptsWithDisabledAutodetect);

            Log.Info("Pulling userscripts with disabled autodetect has been successfully completed!");
        }

        /// <summary>
        /// Combines the parental control whitelist and blacklist separately, each time passing the
        /// imported list first and the current one second.
        /// </summary>
        private void PullParentalControlSettings(SettingsConfiguration configuration, SettingsConfiguration importedConfiguration)
        {
            Log.Info("Start pulling parental control settings' white and black lists...");

            var protectionImportedSettings = (ProtectionSettings)importedConfiguration.ProtectionSettings;

            // Both the protection settings and their parental control part must exist in the
            // import; otherwise neither list is touched.
            if (protectionImportedSettings == null || protectionImportedSettings.ParentalControlSettings == null)
            {
                Log.Debug("Current ProtectionSettings or ParentalControlSettings is null.");
                return;
            }

            ((ParentalControlSettings)((ProtectionSettings)configuration.ProtectionSettings).ParentalControlSettings).Whitelist
                = ((ParentalControlSettings)protectionImportedSettings.ParentalControlSettings).Whitelist.UnionCollections(((ParentalControlSettings)((ProtectionSettings)configuration.ProtectionSettings).ParentalControlSettings).Whitelist);

            ((ParentalControlSettings)((ProtectionSettings)configuration.ProtectionSettings).ParentalControlSettings).Blacklist
                = ((ParentalControlSettings)protectionImportedSettings.ParentalControlSettings).Blacklist.UnionCollections(((ParentalControlSettings)((ProtectionSettings)configuration.ProtectionSettings).ParentalControlSettings).Blacklist);

            Log.Info("Pulling parental control settings' white and black lists has been successfully completed!");
        }

        /// <summary>
        /// Applies the imported update channel when the import has update settings and a channel
        /// whose value is above zero. Otherwise it falls back to Release, so a missing section or a
        /// zero channel both end up as Release.
        /// </summary>
        private void PullUpdateSettings(SettingsConfiguration configuration, SettingsConfiguration importedConfiguration)
        {
            SetUpdateChannel(((UpdateSettings)configuration.UpdateSettings), ((UpdateSettings)importedConfiguration.UpdateSettings) != null && ((UpdateSettings)importedConfiguration.UpdateSettings).UpdateChannel > 0 ? ((UpdateSettings)importedConfiguration.UpdateSettings).UpdateChannel : UpdateChannel.Release);
        }

        #endregion
    }
}
