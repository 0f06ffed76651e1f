/*
 * Builds a new service database: runs the embedded schema SQL, copies every preference entry from
 * the default database into it, marks filter subscriptions enabled and installed for the
 * application language, then protects the database file. The copy runs before the filter step
 * because the filter subscriptions are read back from this database's preference store. Upgrades
 * do nothing.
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
        public DatabaseOpenHelper(String databasePath)
            : base(databasePath)
        {
            
        }

        protected override void OnCreate()
        {
            String schema = Resources.schema;
            ExecuteSql(schema);

            MoveAdBlockerPreferences();
            UpdateFilterState();

            // Protection is applied only after all writes above have finished; if either earlier
            // step throws, this line is never reached.
            AccessControlUtils.ProtectFile(Locations.DatabasePath);

            Logger.Info("Database created");
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }

        /// <summary>
        /// Copies AdBlocker preferences from old location to new
        /// </summary>
        void MoveAdBlockerPreferences()
        {
            Logger.Info("Moving AdBlocker preferences from default database");

            // A missing default database logs a fatal message and throws, which aborts creation
            // before any filter state is set.
            if (!File.Exists(Locations.DefaultDbPath))
            {
                string message = string.Format("Database error - default database not found; dbPath = {0}",
                                 Locations.DefaultDbPath);
                Logger.Fatal(message);
                throw new ApplicationException(message);
            }

            // A plain helper is used so the old database is opened without running this class's
            // creation steps again.
            var controller = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);
            DataMapper<PreferenceEntry> oldPreferences = controller.MappingController.GetMapper<PreferenceEntry>();

            MappingController.GetPreferencesMapper();
            DataMapper<PreferenceEntry> preferences = MappingController.GetMapper<PreferenceEntry>();

            // All entries are read in one call and inserted in one call, so the new store receives
            // the same rows the old one held.
            List<PreferenceEntry> entries = oldPreferences.SelectAll();

            Logger.Info("Moving {0} values from default to new database", entries.Count);

            preferences.InsertAll(entries);

            Logger.Info("AdBlocker preferences moved");
        }

        /// <summary>
        /// Sets initial filters state
        /// </summary>
        void UpdateFilterState()
        {
            Logger.Info("Updating filters enabled state");

            PreferencesMapper prefs = MappingController.GetPreferencesMapper();

            var filters = prefs.GetValues<FilterSubscription>();

            string shortCultureName = Localization.ApplicationLanguage.TwoLetterISOLanguageName;
            string fullCultureName = Localization.ApplicationLanguage.ToString();

            // The filter with id 2 is enabled for every language, English included.
            FilterSubscription defaultFilter = filters.FirstOrDefault(filterSubscription => filterSubscription.FilterId == 2);
            EnableFilter(prefs, defaultFilter);

            // For English nothing beyond the id 2 filter is enabled.
            if (shortCultureName == "en")
            {
                return;
            }

            // Full culture names are tried first; for "de-DE" this picks filters whose Languages
            // contains "de-DE", and only if none match does it fall back to those containing "de".
            IEnumerable<FilterSubscription> used = filters.Where(filterSubscription => filterSubscription.Languages != null && filterSubscription.Languages.Contains(fullCultureName));

            if (!used.Any())
            {
                used = filters.Where(filterSubscription => filterSubscription.Languages != null && filterSubscription.Languages.Contains(shortCultureName));
            }

            foreach (FilterSubscription filter in used)
            {
                EnableFilter(prefs, filter);
            }
        }

        /// <summary>
        /// Enables and installs filter, then updates its record in database
        /// </summary>
        /// <param name="prefs">Preferences mapper</param>
        /// <param name="filter">Filter</param>
        void EnableFilter(PreferencesMapper prefs, FilterSubscription filter)
        {
            // The same object is changed and then written back under its FilterId.
            filter.IsEnabled = true;
            filter.IsInstalled = true;
            prefs.SetValue(filter.FilterId, filter);
        }
    }
}
