/*
 * Builds a new SQLite database from the bundled schema, then seeds it with preference entries
 * copied from a separate default database at Locations.DefaultDbPath. Once copied, it marks filter
 * subscriptions as enabled and installed based on the application language. Finally it passes the
 * database path to AccessControlUtils.ProtectFile. DefaultDatabaseOpenHelper has empty create and
 * upgrade hooks, so it can open the default database for reading without altering its schema.
 */
using Sollenix.Commons.Files;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Settings;
using System;
using System.IO;
using System.Linq;

namespace Sollenix.Service.Database
{
    /// <summary>
    /// Its OnCreate and OnUpgrade do nothing, so opening a database through this class runs no
    /// schema or data changes.
    /// </summary>
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        public DefaultDatabaseOpenHelper(string databasePath) : base(databasePath)
        {
        }

        protected override void OnCreate()
        {
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }
    }

    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        public DatabaseOpenHelper(string databasePath) : base(databasePath)
        {
        }

        protected override void OnCreate()
        {
            // The schema must exist before preference entries can be inserted into it.
            ExecuteSql(Properties.Resources.schema);
            ImportSettingsFromOldDatabase();
            // Runs after the import because it reads the filter subscriptions that the import just
            // copied in.
            FixDefaultFiltersForCurrentLanguage();
            AccessControlUtils.ProtectFile(Locations.DatabasePath);

            Logger.Info("The schema of the database has been created.");
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {

        }

        /// <summary>
        /// Copies the preference entries from the default database into the new one.
        /// </summary>
        private void ImportSettingsFromOldDatabase()
        {
            Logger.Info("Importing settings from the default database.");

            // A missing default database stops creation with an ApplicationException, so the
            // filter and protection steps never run.
            if (!File.Exists(Locations.DefaultDbPath))
            {
                string message = String.Format("The default database file '{0}' was not found.", Locations.DefaultDbPath);
                Logger.Fatal(message);
                throw new ApplicationException(message);
            }

            var defaultDatabase = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);
            var defaultMapper = defaultDatabase.MappingController.GetMapper<PreferenceEntry>();
            MappingController.GetPreferencesMapper();
            var mapper = MappingController.GetMapper<PreferenceEntry>();

            var entries = defaultMapper.SelectAll();
            Logger.Info("{0} preference entries have been read from the default database.", entries.Count);
            // Entries are inserted as read, with no merge against existing rows.
            mapper.InsertAll(entries);

            Logger.Info("Settings have been imported from the default database.");
        }

        /// <summary>
        /// Enables default filters for current language.
        /// </summary>
        private void FixDefaultFiltersForCurrentLanguage()
        {
            Logger.Info("Enabling default filters for the current language.");

            PreferencesMapper preferencesMapper = MappingController.GetPreferencesMapper();
            var filters = preferencesMapper.GetValues<FilterSubscription>();

            var applicationCulture = Localization.ApplicationLanguage;
            var shortCultureName = applicationCulture.TwoLetterISOLanguageName;
            var fullCultureName = applicationCulture.ToString();

            // The subscription whose FilterId casts to 2 is enabled for every language, before the
            // language check.
            var defaultFilter = filters.FirstOrDefault(filter => (int) filter.FilterId == 2);
            EnableDefaultFilter(preferencesMapper, defaultFilter);

            // For a Russian application language, only that first subscription is enabled.
            if (shortCultureName == "ru")
            {
                return;
            }

            // The full culture name is tried first. For example, with de-DE the code looks for
            // subscriptions listing "de-DE", and only if none match does it fall back to "de".
            var filterSubscriptions = filters.Where(subscription => subscription.Languages != null && subscription.Languages.Contains(fullCultureName));
            if (!filterSubscriptions.Any())
            {
                filterSubscriptions = filters.Where(subscription => subscription.Languages != null && subscription.Languages.Contains(shortCultureName));
            }

            foreach (var filterSubscription in filterSubscriptions)
            {
                EnableDefaultFilter(preferencesMapper, filterSubscription);
            }
        }

        private void EnableDefaultFilter(PreferencesMapper preferencesMapper, FilterSubscription filterSubscription)
        {
            // Both flags are set and the whole subscription is written back under its FilterId
            // key.
            filterSubscription.IsEnabled = true;
            filterSubscription.IsInstalled = true;

            preferencesMapper.SetValue(filterSubscription.FilterId, filterSubscription);
        }
    }
}
