using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Settings;
using Sollenix.Service.Properties;

namespace Sollenix.Service.Database
{
    /// <summary>
    /// Builds the schema and seeds preferences the first time the database file is created.
    /// </summary>
    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
            return;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCreate()
        {
            // If you change any schemas in code then don't forget update schema.sql too!
            ExecuteSql(Resources.schema);

            // Preferences must be copied before CommonMigration, which reads filter subscriptions
            // from this database.
            MigrateFromGlobalSettings();
            CommonMigration();

            Logger.Info("[DatabaseOpenHelper.OnCreate] Database has been created");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }

        /// <summary>
        /// Copies all preference entries from the default database into the new database.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MigrateFromGlobalSettings()
        {
            Logger.Info("[DatabaseOpenHelper.MigrateFromGlobalSettings] Starting migrate from global settings to service");

            // The new database cannot be populated without the bundled defaults, so a missing file
            // stops creation instead of leaving empty preferences.
            if (!File.Exists(Locations.DefaultDbPath))
            {
                string message = string.Format("[DatabaseOpenHelper.MigrateFromGlobalSettings] Default database {0} does not exist", Locations.DefaultDbPath);
                Logger.Fatal(message);
                throw new ApplicationException(message);
            }

            // Connect to the default database.
            DefaultDatabaseOpenHelper defaultOpenHelper = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);
            DataMapper<PreferenceEntry> sourceMapper = defaultOpenHelper.MappingController.GetMapper<PreferenceEntry>();

            // The returned mapper is discarded here.
            MappingController.GetPreferencesMapper();
            DataMapper<PreferenceEntry> targetMapper = MappingController.GetMapper<PreferenceEntry>();

            List<PreferenceEntry> entries = sourceMapper.SelectAll();
            Logger.Info("[DatabaseOpenHelper.MigrateFromGlobalSettings] {0} preference entries will be copied", entries.Count);
            // Entries are inserted as read from the source, so the target must be empty of these
            // keys; OnCreate runs right after the schema is built.
            targetMapper.InsertAll(entries);

            Logger.Info("[DatabaseOpenHelper.MigrateFromGlobalSettings] Migrate from global settings to service was completed");
        }

        /// <summary>
        /// Enables the URL-filtering subscription and the subscriptions for the application language.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CommonMigration()
        {
            Logger.Info("[DatabaseOpenHelper.CommonMigration] Enabling default filter subscriptions");

            PreferencesMapper preferencesMapper = MappingController.GetPreferencesMapper();

            // Load all filter subscriptions.
            List<FilterSubscription> enabledFilters = preferencesMapper.GetValues<FilterSubscription>();

            string shortCultureName = Localization.ApplicationLanguage.TwoLetterISOLanguageName;
            string fullCultureName = Localization.ApplicationLanguage.ToString();

            // We need enable URL-filtering filters (with the tag "Url Filter" on main advertising filters page).
            var urlFilteringSubscription = enabledFilters.FirstOrDefault(filterSubscription => filterSubscription.FilterId == 2);
            SetFilterById(preferencesMapper, urlFilteringSubscription);

            // The URL filter is enabled for every language; only the language-specific filters are
            // skipped for English.
            if (shortCultureName == "en")
            {
                return;
            }

            // We need enable languages specific subscriptions (if they exist).
            var localLocalizationSubscriptions =
                 enabledFilters.Where(
                    filterSubscription =>
                    filterSubscription.Languages != null &&
                    filterSubscription.Languages.Contains(fullCultureName));
            // Any() and the later foreach each re-run the Where query over the loaded list, so
            // both see the same in-memory entries.
            if (!localLocalizationSubscriptions.Any())
            {
                // Search a local language specific subscription by short culture name.
                // For example: local language en-US, but available subscription for en-GB/en-CA.
                // They will have different full culture names, but same short culture name.
                localLocalizationSubscriptions =
                    enabledFilters.Where(
                        filterSubscription =>
                        filterSubscription.Languages != null &&
                        filterSubscription.Languages.Contains(shortCultureName));
            }

            foreach (var localLocalizationSubscription in localLocalizationSubscriptions)
            {
                SetFilterById(preferencesMapper,
                              localLocalizationSubscription);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetFilterById(PreferencesMapper preferencesMapper, FilterSubscription subscription)
        {
            // Both flags are set before saving because SetValue writes the whole subscription
            // object back under its FilterId key.
            subscription.IsEnabled = true;
            subscription.IsInstalled = true;
            preferencesMapper.SetValue(subscription.FilterId, subscription);
        }
    }
}
