using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Settings;

namespace Sollenix.Service.Database
{
    /// <summary>
    /// Default database helper
    /// </summary>
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        /// <summary>
        /// Opens database
        /// </summary>
        /// <param name="databasePath">Path to database</param>
        public DefaultDatabaseOpenHelper(string databasePath) : base(databasePath)
        {
        }

        /// <summary>
        /// Handle database create
        /// </summary>
        protected override void OnCreate()
        {
        }

        /// <summary>
        /// Handle database upgrade
        /// </summary>
        /// <param name="oldVersion">old database version</param>
        /// <param name="newVersion">new database version</param>
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }
    }

    /// <summary>
    /// Default implementation of databse support class
    /// </summary>
    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        /// <summary>
        /// Constructor creates database
        /// </summary>
        /// <param name="databasePath">Path to new database</param>
        public DatabaseOpenHelper(string databasePath) : base(databasePath)
        {
        }

        /// <summary>
        /// Creates database from scretch
        /// </summary>
        protected override void OnCreate()
        {
            // The schema must run before the import and filter steps, since both write through
            // mappers into tables it creates.
            ExecuteSql(Resources.schema);
            // Preferences are imported before filters are enabled because the filter subscriptions
            // are read back from the imported preference entries.
            ImportDefaultPreferences();
            EnableDefaultFilters();
            Logger.Info("Applying sql schema");
        }

        /// <summary>
        /// Handle database upgrade
        /// </summary>
        /// <param name="oldVersion">old database version</param>
        /// <param name="newVersion">new database version</param>
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }

        /// <summary>
        /// Copies all preference entries from the default database into this one
        /// </summary>
        private void ImportDefaultPreferences()
        {
            Logger.Info("Importing preferences from default database");

            // A missing default database stops creation with an exception, so the new database is
            // never left without its stored settings.
            if (!File.Exists(Locations.DefaultDbPath))
            {
                string error = string.Format("Default database not found: {0}", Locations.DefaultDbPath);
                Logger.Fatal(error);
                throw new ApplicationException(error);
            }

            DefaultDatabaseOpenHelper defaultDatabase = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);
            DataMapper<PreferenceEntry> defaultMapper = defaultDatabase.MappingController.GetMapper<PreferenceEntry>();
            // The preferences mapper is requested here before the generic mapper, so both refer to
            // the same preference data for the rest of creation.
            MappingController.GetPreferencesMapper();
            DataMapper<PreferenceEntry> mapper = MappingController.GetMapper<PreferenceEntry>();

            List<PreferenceEntry> entries = defaultMapper.SelectAll();
            Logger.Info("Importing {0} preference entries", entries.Count);
            // Every entry is copied as it stands; an empty default database inserts nothing and
            // enables no filters.
            mapper.InsertAll(entries);

            Logger.Info("Preferences have been imported");
        }

        /// <summary>
        /// Enables the default filter and the filters matching the application language
        /// </summary>
        private void EnableDefaultFilters()
        {
            Logger.Info("Enabling default filters");

            PreferencesMapper mapper = MappingController.GetPreferencesMapper();
            List<FilterSubscription> subscriptions = mapper.GetValues<FilterSubscription>();
            string shortCultureName = Localization.ApplicationLanguage.TwoLetterISOLanguageName;
            string fullCultureName = Localization.ApplicationLanguage.ToString();

            // FirstOrDefault gives null when no subscription has id 2, and EnableFilter then
            // throws on the null.
            FilterSubscription defaultFilter = subscriptions.FirstOrDefault(filterSubscription => filterSubscription.FilterId == 2);
            EnableFilter(mapper, defaultFilter);

            // English users only get the default filter; no language filters are added.
            if (shortCultureName == "en")
            {
                return;
            }

            // The full culture name, such as "de-AT", is tried first so region-specific filters
            // win over broader language ones.
            IEnumerable<FilterSubscription> languageFilters = subscriptions.Where(filterSubscription =>
                filterSubscription.Languages != null && filterSubscription.Languages.Contains(fullCultureName));

            // Only when nothing matches the full name does it fall back to the two-letter name,
            // such as "de".
            if (!languageFilters.Any())
            {
                languageFilters = subscriptions.Where(filterSubscription =>
                    filterSubscription.Languages != null && filterSubscription.Languages.Contains(shortCultureName));
            }

            // The filter with id 2 is enabled again here if it also lists the language; setting
            // the same flags twice changes nothing.
            foreach (FilterSubscription filterSubscription in languageFilters)
            {
                EnableFilter(mapper, filterSubscription);
            }
        }

        /// <summary>
        /// Marks filter as enabled and installed and saves it
        /// </summary>
        /// <param name="mapper">Preferences mapper</param>
        /// <param name="filterSubscription">Filter to enable</param>
        private void EnableFilter(PreferencesMapper mapper, FilterSubscription filterSubscription)
        {
            filterSubscription.IsEnabled = true;
            filterSubscription.IsInstalled = true;
            // The subscription is stored under its filter id, so saving it overwrites the imported
            // entry for that filter.
            mapper.SetValue(filterSubscription.FilterId, filterSubscription);
        }
    }
}
