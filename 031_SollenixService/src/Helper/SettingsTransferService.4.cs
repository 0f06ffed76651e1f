/*
 * Moves ad-filter and network settings between a SettingsConfiguration and the database object
 * UlAHGMoiKm. UpdateFilterSubscriptions writes groups and subscriptions out, and can first pass
 * installed database filters that are missing from the settings to
 * AddUpdateUserFilterSubscription. AddUserFilterIfNotPresent only edits the settings object.
 * PullFilterRules reads the stored rules and merges them into each rules entry of the settings.
 * The two Pull exclusion methods merge an extension's network lists into the current settings and
 * keep only enabled entries.
 */
namespace Sollenix.Service.Helper
{
    using System.Collections.Generic;
    using System.Linq;

    using Sollenix.Commons.Utils;
    using Sollenix.Global.Model.AdBlocker;
    using Sollenix.Global.Model.Settings;
    using Sollenix.Service.Database;

    /// <summary>
    /// Its class, who provides methods for loading and saving settings from the database
    /// </summary>
    public partial class SettingsTransferService : ISettingsTransferService
    {
        #region Public methods

        #region Filter subscriptions and groups

        /// <summary>
        /// This method saves filter subscriptions and groups to the database
        /// </summary>
        /// <param name="settings">Settings configuration instance</param>
        /// <param name="keepInstalled">flag which means that installed filter subscriptions missing from the settings are kept</param>
        public void UpdateFilterSubscriptions(SettingsConfiguration settings, bool keepInstalled)
        {
            LogUtils.Info("Start saving filter subscription and groups to the database...");

            // Groups are written before any subscription, and the count logged after is the size
            // of the settings list, not a count of confirmed writes.
            foreach (var group in settings.FilterSubscriptionGroups)
            {
                this.UlAHGMoiKm.UpdateFilterSubscriptionGroup(group);
            }

            LogUtils.Info(
                "{0} filter subscription groups have been successfully saved to the database",
                settings.FilterSubscriptionGroups.Count);

            if (!keepInstalled)
            {
                // The database is read before the settings' subscriptions are written below, so
                // this list reflects the stored state before this update; filters carrying the
                // Migrated flag are left out.
                var installedFilters =
                    this.UlAHGMoiKm.GetFilterSubscriptions()
                        .Where(
                            f =>
                            f.IsInstalled && !f.MigrationOptions.HasFlag(
                                FilterMigrationOptions.Migrated))
                        .Select(f => f.FilterId)
                        .ToList();
                // Except yields the installed ids missing from the settings, without duplicates;
                // for example, installed {1, 2, 5} and settings {2, 3} give {1, 5}.
                var filtersForRemove = installedFilters.Except(settings.FilterSubscriptions.Select(f => f.FilterId)).ToList();
                foreach (var filter in filtersForRemove)
                {
                    this.UlAHGMoiKm.AddUpdateUserFilterSubscription(filter);
                }
            }

            // Every subscription in the settings is written here, whether or not keepInstalled is
            // set.
            foreach (var filter in settings.FilterSubscriptions)
            {
                this.UlAHGMoiKm.UpdateFilterSubscription(filter);
            }

            LogUtils.Info(
                "{0} filter subscriptions have been successfully saved to the database",
                settings.FilterSubscriptions.Count);
        }

        /// <summary>
        /// Adding user's filter if it not present.
        /// </summary>
        /// <param name="settings">
        /// Current settings
        /// </param>
        public void AddUserFilterIfNotPresent(SettingsConfiguration settings)
        {
            LogUtils.Info("Start adding user's filter...");
            // Id 0 marks the user filter here; if any subscription already has it, nothing is
            // added, and no check is made that a matching rules entry exists.
            if (settings.FilterSubscriptions.Any(f => f.FilterId == 0))
            {
                LogUtils.Info("It's needless to adding user's filter, because it already exists");
                return;
            }

            // Both timestamps take the current UTC time, and Localizations stays null.
            var userFilter = new FilterSubscription
                             {
                                 Name = "User filter",
                                 Description =
                                     "An ad filter that you create on your own. You can add rules to it manually or using the SolleNix Assistant extension.",
                                 HomePage = "http://filters.example/",
                                 Version = "0.0.0.0",
                                 VersionDateUpdated = System.DateTime.UtcNow,
                                 FilterId = 0,
                                 GroupId = 0,
                                 DisableCounter = 0,
                                 IsEnabled = true,
                                 IsInstalled = true,
                                 IsTrusted = true,
                                 LastCheckTime = System.DateTime.UtcNow,
                                 Localizations = null
                             };

            // The rules entry takes the same id 0 with empty enabled and disabled lists, so
            // PullFilterRules can later merge stored rules into it by id.
            var rules = new FilterSubscriptionRules
                        {
                            FilterId = userFilter.FilterId,
                            Rules = new List<string>(),
                            DisabledRules = new List<string>()
                        };
            // The subscription and its rules entry are added together so the two lists stay paired
            // by FilterId.
            settings.FilterSubscriptions.Add(userFilter);
            settings.FilterSubscriptionRules.Add(rules);
            LogUtils.Info("User's filter with empty set of rules has been successfully added");
        }

        /// <summary>
        /// Adding rules in full filter rule list.
        /// </summary>
        /// <param name="settings">
        /// Current settings
        /// </param>
        public void PullFilterRules(SettingsConfiguration settings)
        {
            LogUtils.Info("Start pulling filter rules...");
            foreach (var filterRules in settings.FilterSubscriptionRules)
            {
                var id = filterRules.FilterId;
                // The rules stored for this id are looked up; when the result is null, the entry
                // keeps its own lists unchanged and the loop moves on to the next one.
                var currentRules = this.UlAHGMoiKm.GetFilterSubscriptionRules(id);

                if (currentRules == null)
                {
                    LogUtils.Warn("Current FilterSubscriptionRules is null for filterId = {0}", filterRules.FilterId);
                    continue;
                }

                // The stored list is passed first and the settings list second to
                // CollectionUtils.UnionCollections; the result replaces the entry's list, and
                // disabled rules are merged the same way.
                filterRules.Rules = CollectionUtils.UnionCollections(currentRules.Rules, filterRules.Rules);
                filterRules.DisabledRules = CollectionUtils.UnionCollections(currentRules.DisabledRules, filterRules.DisabledRules);
            }

            LogUtils.Info("Pulling filter rules has been successfully completed!");
        }

        #endregion

        #region Network settings

        /// <summary>
        /// Method needed for pulling current and extension https exclusions
        /// </summary>
        /// <param name="settings">current settings</param>
        /// <param name="extSettings">settings from extension</param>
        public void PullHttpsExclusions(SettingsConfiguration settings, SettingsConfiguration extSettings)
        {
            LogUtils.Info("Start pulling https exclusions...");

            // Only the extension's NetworkSettings is checked for null; when it is missing, the
            // current exclusions are left untouched.
            var webSettings = extSettings.NetworkSettings;
            if (webSettings == null)
            {
                LogUtils.Warn("Current NetworkSettings is null.");
                return;
            }

            // Build comes from the extension's Version; for builds 1 through 36 the list is
            // rebuilt from the plain HttpsExclusions strings, each wrapped as an enabled
            // HttpsExclusion. For example, build 36 is converted, while build 37 or 0 keeps
            // HttpsExclusionsList as given.
            var extVersion = extSettings.Version.Build;
            if (extVersion > 0 && extVersion < 37)
            {
                webSettings.HttpsExclusionsList =
                    webSettings.HttpsExclusions.Select(rule => new HttpsExclusion { Rule = rule, IsEnabled = true }).ToList();
            }

            // Extension entries are passed first and current ones second; disabled entries in the
            // merged result are dropped, so they are not kept in the settings.
            var httpsExclusions =
                CollectionUtils.UnionCollections(
                    webSettings.HttpsExclusionsList,
                    settings.NetworkSettings.HttpsExclusionsList).Where(e => e.IsEnabled).ToList();

            // Each entry of vG0HmpAJy6 is removed through List.Remove, which matches by Equals and
            // deletes only the first equal element.
            foreach (var defaultExclusion in vG0HmpAJy6)
            {
                httpsExclusions.Remove(defaultExclusion);
            }

            // The current settings' list is replaced, not appended to.
            settings.NetworkSettings.HttpsExclusionsList = httpsExclusions;

            LogUtils.Info("Pulling https exclusions has been successfully completed!");
        }

        /// <summary>
        /// Method needed for pulling EV current and extension EV exclusions.
        /// </summary>
        /// <param name="settings">current settings</param>
        /// <param name="extSettings">settings from extension</param>
        public void PullEvExclusions(SettingsConfiguration settings, SettingsConfiguration extSettings)
        {
            LogUtils.Info("Start pulling EV-filter-anyway exclusions...");

            var webSettings = extSettings.NetworkSettings;
            if (webSettings == null)
            {
                LogUtils.Warn("Current NetworkSettings is null.");
                return;
            }

            // Uses the same merge as the https exclusions, with the extension list first and only
            // enabled entries kept, but with no version conversion and no removal of vG0HmpAJy6
            // entries.
            settings.NetworkSettings.EvFilterAnywayExclusionsList =
                CollectionUtils.UnionCollections(
                    webSettings.EvFilterAnywayExclusionsList,
                    settings.NetworkSettings.EvFilterAnywayExclusionsList).Where(e => e.IsEnabled).ToList();

            LogUtils.Info("Pulling EV-filter-anyway exclusions has been successfully completed!");
        }

        #endregion

        #endregion
    }
}
