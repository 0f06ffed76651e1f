/*
 * Builds a freshly created service database. OnCreate runs the bundled schema script and fills the
 * preference table with every row from the default database. It then marks the English filter
 * subscription, and those matching the application language, as enabled and installed, and finally
 * protects the database file. Filter subscriptions are read from and written back through the
 * preferences mapper, so they can only be updated after the preference copy. Upgrades do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sollenix.Commons.Files;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Settings;
using Sollenix.Service.Properties;

namespace Sollenix.Service.Database
{
	public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        /// <summary>
        /// Filter id of the English subscription, which is enabled whatever the application
        /// language is.
        /// </summary>
        private const int EnglishFilterId = 2;

        public DatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        protected override void OnCreate()
        {
            // The schema must exist before preferences can be inserted, and the copied preferences
            // must exist before UpdateFiltersInformation can read subscriptions from them.
            ExecuteSql(Resources.schema);
            CopyDefaultPreferences();

            // Update filters information
            UpdateFiltersInformation();

            AccessControlUtils.ProtectFile(Locations.DatabasePath);
            Logger.Info("Executing SQL - Create script");
        }

		protected override void OnUpgrade(int oldVersion, int newVersion)
        {
            // nothing
        }

        /// <summary>
        /// Copies the preferences from the default database
        /// </summary>
        private void CopyDefaultPreferences()
        {
            Logger.Info("Copying preferences from the default database");
            // Without the default database there are no preferences to copy, so creation stops
            // with an exception after a fatal log entry.
            if (!File.Exists(Locations.DefaultDbPath))
            {
                var message = String.Format("Default database not found: {0}", Locations.DefaultDbPath);
                Logger.Fatal(message);
                throw new ApplicationException(message);
            }

            var defaultDatabase = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);
            var defaultPreferencesMapper = defaultDatabase.MappingController.GetMapper<PreferenceEntry>();
            MappingController.GetPreferencesMapper();
            var preferencesMapper = MappingController.GetMapper<PreferenceEntry>();
            // Every preference row of the default database is read and inserted unchanged into
            // this database.
            var defaultPreferences = defaultPreferencesMapper.SelectAll();
            Logger.Info("Copying {0} preferences", defaultPreferences.Count);
            preferencesMapper.InsertAll(defaultPreferences);
            Logger.Info("Default preferences copied");
        }

        /// <summary>
        /// Enables the filters matching the application language after installation
        /// </summary>
        private void UpdateFiltersInformation()
        {
            Logger.Info("Updating filters information");
            var preferences = MappingController.GetPreferencesMapper();
            var savedSubscriptions = preferences.GetValues<FilterSubscription>();

            var shortCultureName = Localization.ApplicationLanguage.TwoLetterISOLanguageName;
            var fullCultureName = Localization.ApplicationLanguage.ToString();

            // Default filters
            var englishSubscription = savedSubscriptions.FirstOrDefault(g => g.FilterId == EnglishFilterId);
            SetFilterSubscriptionEnabled(preferences, englishSubscription);

            // For English, the English subscription enabled above already covers the language, so
            // no culture search is done.
            if (shortCultureName == "en")
            {
                return;
            }

            // Search for proper culture
            IEnumerable<FilterSubscription> subscriptions = savedSubscriptions.Where(
                g => g.Languages != null && g.Languages.Contains(fullCultureName));

            // Short culture
            if (!subscriptions.Any())
            {
                // Fall back to the two-letter name only when no subscription lists the full
                // culture name; for de-AT with none listing de-AT, those listing de are enabled.
                subscriptions =
                    savedSubscriptions.Where(
                        filterSubscription =>
                        filterSubscription.Languages != null && filterSubscription.Languages.Contains(shortCultureName));
            }

            foreach (var filterSubscription in subscriptions)
            {
                SetFilterSubscriptionEnabled(preferences, filterSubscription);
            }
        }

        /// <summary>
        /// Marks the subscription enabled and installed, then stores it back under its FilterId as
        /// the preference key, replacing the saved value.
        /// </summary>
        private void SetFilterSubscriptionEnabled(PreferencesMapper preferences, FilterSubscription filterSubscription)
        {
            filterSubscription.IsEnabled = true;
            filterSubscription.IsInstalled = true;

            preferences.SetValue(filterSubscription.FilterId, filterSubscription);
        }
    }
}
