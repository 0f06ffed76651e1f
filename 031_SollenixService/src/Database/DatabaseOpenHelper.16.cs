/*
 * Sets up the service's SQLite database on first creation: it runs the bundled schema script,
 * copies every preference entry from the old database at Locations.DefaultDbPath into the new one,
 * then turns on filter subscriptions for the application language. DefaultDatabaseOpenHelper is a
 * base with empty create and upgrade hooks, used both as the parent of DatabaseOpenHelper and to
 * open the old database without running any schema on it. OnCreate's order matters: the migration
 * needs the schema's tables, and the filter step reads the migrated subscription preferences.
 * OnUpgrade does nothing, so version changes alter no data here.
 */
#region

using System;
using System.IO;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Settings;
using Sollenix.Service.Properties;

#endregion

namespace Sollenix.Service.Database
{
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        public DefaultDatabaseOpenHelper(string databasePath)
            : base(databasePath)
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
        public DatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        protected override void OnCreate()
        {
            // The schema must run first so the preference table exists before the migration
            // inserts into it.
            ExecuteSql(Resources.schema);

            MigrateFromAG6();

            EnableLanguageFilters();

            Logger.Info("Database has been initialized");
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }

        private void MigrateFromAG6()
        {
            Logger.Info("Loading preferences from the old database");

            DefaultDatabaseOpenHelper oldDatabase;

            // A missing old database is fatal: the exception leaves OnCreate, so the filter step
            // and the final log line are never reached.
            if (File.Exists(Locations.DefaultDbPath))
            {
                oldDatabase = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);
            }
            else
            {
                var message = string.Format("Cannot find old database '{0}'. " +
                                            "Skipping migrating preferences from the old database.", Locations.DefaultDbPath);

                Logger.Fatal(message);

                throw new ApplicationException(message);
            }

            DataMapper<PreferenceEntry> oldDataMapper = oldDatabase.MappingController.GetMapper<PreferenceEntry>();

            MappingController.GetPreferencesMapper();

            DataMapper<PreferenceEntry> newDataMapper = MappingController.GetMapper<PreferenceEntry>();

            var oldPreferences = oldDataMapper.SelectAll();

            Logger.Info("Loaded {0} preferences from the old database", oldPreferences.Count);

            // All loaded entries go into the new database in one call; an empty old table still
            // reaches this call with zero entries.
            newDataMapper.InsertAll(oldPreferences);

            Logger.Info("Preferences from the old database have been inserted to the new one");
        }

        private void EnableLanguageFilters()
        {
            Logger.Info("Reading filter subscription preferences");

            // The two-letter code, for example "de", is matched against each subscription's
            // Languages list.
            var currentLanguage = Localization.ApplicationLanguage.TwoLetterISOLanguageName;

            var preferencesMapper = MappingController.GetPreferencesMapper();

            var preferences = preferencesMapper.GetValues<FilterSubscription>();

            foreach (var preference in preferences)
            {
                // Filter 2 is enabled whatever the language; other filters only when their
                // languages include the current one.
                if (CollectionUtils.Contains(preference.Languages, currentLanguage) ||
                    preference.FilterId == 2)
                {
                    Logger.Info("Enabling filter, filter id = {0}", preference.FilterId);
                    ForceEnableFilter(preferencesMapper, preference);
                }
            }
        }

        /// <summary>
        /// Forcibly sets 'IsInstalled' and 'IsEnabled' flags to true.
        /// </summary>
        /// <param name="preferencesMapper">Preferences mapper</param>
        /// <param name="preference">Filter subscription preferences</param>
        private void ForceEnableFilter(PreferencesMapper preferencesMapper, FilterSubscription preference)
        {
            preference.IsEnabled = true;
            preference.IsInstalled = true;

            // Writes the subscription back under its filter id, replacing the stored value with
            // the enabled one.
            preferencesMapper.SetValue(preference.FilterId, preference);
        }
    }
}
