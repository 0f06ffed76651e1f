/*
 * Sets up a newly created service database by running the schema script from resources, copying
 * every preference entry out of the default database file, and then turning on language filters.
 * Filter subscriptions are read back from the preferences just copied, so the steps must run in
 * this order. Upgrades do nothing.
 */
using System;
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
    /// <summary>
    /// Database open helper
    /// </summary>
    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        /// <summary>
        /// create or open database at specified path
        /// </summary>
        /// <param name="databasePath">path to database</param>
        public DatabaseOpenHelper(string databasePath) : base(databasePath)
        {
        }

        /// <summary>
        /// on database create
        /// </summary>
        protected override void OnCreate()
        {
            // The schema has to exist before preferences are inserted and before filters are read
            // from them.
            ExecuteSql(Resources.schema);

            MigratePreferences();

            RefreshFilters();

            // Runs only after all data steps succeed; any exception earlier leaves the file
            // unprotected.
            AccessControlUtils.ProtectFile(Locations.DatabasePath);

            Logger.Info("DatabaseOpenHelper onCreate() succeeded");
        }

        /// <summary>
        /// on database upgrade
        /// </summary>
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }

        /// <summary>
        /// Migrate preferences from the old database
        /// </summary>
        private void MigratePreferences()
        {
            Logger.Info("Migrating preferences from the old database");

            // A missing default database is fatal: the exception leaves OnCreate, so filters are
            // never refreshed.
            if (!File.Exists(Locations.DefaultDbPath))
            {
                var message = String.Format("Failed to open database {0}.", Locations.DefaultDbPath);

                Logger.Fatal(message);

                throw new ApplicationException(message);
            }

            // The default helper's OnCreate and OnUpgrade are empty, so opening it runs no schema
            // or data work on the old file.
            var oldHelper = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath); 
            var oldPreferencesMapper = oldHelper.MappingController.GetMapper<PreferenceEntry>();

            MappingController.GetPreferencesMapper();
            var mapper = MappingController.GetMapper<PreferenceEntry>();

            var prefs = oldPreferencesMapper.SelectAll();
            Logger.Info("OldPrefs = {0}", prefs.Count);
            // Rows are copied unchanged; an empty old table inserts nothing.
            mapper.InsertAll(prefs);

            Logger.Info("Preferences have been migrated");
        }

        /// <summary>
        /// Activates or deactivates filters
        /// </summary>
        private void RefreshFilters()
        {
            Logger.Info("Refreshing language filters");

            var preferencesMapper = MappingController.GetPreferencesMapper();
            var filters = preferencesMapper.GetValues<FilterSubscription>();

            var shortCultureName = Localization.ApplicationLanguage.TwoLetterISOLanguageName;
            var fullCultureName = Localization.ApplicationLanguage.ToString();

            // Languages filter id = 2
            var baseFilter = filters.FirstOrDefault(filterSubscription => (int) filterSubscription.FilterId == 2);
            // When no subscription has id 2, nothing is enabled here and language matching still
            // runs.
            if (baseFilter != null)
            {
                SetFilterEnabled(preferencesMapper, baseFilter);
            }

            // When the two-letter code equals this literal, only the id 2 filter is enabled.
            if (shortCultureName == "DEFAULT_LANGUAGE_CODE")
            {
                return;
            }

            // Search language filter for current culture names
            var cultureFilters = filters.Where(filterSubscription => filterSubscription.Languages != null &&  filterSubscription.Languages.Contains(fullCultureName));
            // The full name wins first, e.g. "de-DE"; only when no subscription lists it is the
            // two-letter "de" tried.
            if (!cultureFilters.Any())
            {
                cultureFilters = filters.Where(filterSubscription => filterSubscription.Languages != null && filterSubscription.Languages.Contains(shortCultureName));
            }

            using (var iterator = cultureFilters.GetEnumerator())
            {
                while (iterator.MoveNext())
                {
                    var current = iterator.Current;

                    // A filter matched here may be the id 2 filter already enabled; it is simply
                    // saved again.
                    SetFilterEnabled(preferencesMapper, current);
                }
            }
        }

        /// <summary>
        /// Sets IsInstalled and IsEnabled for filter subscription
        /// </summary>
        private void SetFilterEnabled(PreferencesMapper preferencesMapper, FilterSubscription current)
        {
            current.IsEnabled = true;
            current.IsInstalled = true;

            // Saving under FilterId replaces the stored subscription with the updated flags.
            preferencesMapper.SetValue(current.FilterId, current);
        }
    }

}
