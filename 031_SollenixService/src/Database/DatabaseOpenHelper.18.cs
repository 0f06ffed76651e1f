using System;
using System.IO;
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
    /// Database open helper class (with data migration support)
    /// </summary>
    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="databasePath">Database path</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        /// <summary>
        /// Callback for creating schema
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCreate()
        {
            // Creating default schema
            ExecuteSql(Resources.schema);

            // Migrating preferences from the default database
            MigratePreferences();

            // Enabling filters for the application language
            MigrateFilters();

            // Preferences must be copied before filters are migrated, because MigrateFilters reads
            // its subscriptions from the entries inserted by MigratePreferences.
            Logger.Info("Database has been created");
        }

        /// <summary>
        /// Callback called when schema being updated
        /// </summary>
        /// <param name="oldVersion">Update from this version</param>
        /// <param name="newVersion">Update to this version</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MigratePreferences()
        {
            Logger.Info("Migrating preferences from the default database");

            var defaultSettingsDbPath = Locations.DefaultDbPath;
            // Without the bundled database there are no default preferences to copy, so creation
            // stops here instead of leaving an empty settings store.
            if (!File.Exists(defaultSettingsDbPath))
            {
                var error = string.Format("Can't upgrade 1.8.x database because it's version 1.7.x", defaultSettingsDbPath);
                Logger.Fatal(error);
                throw new ApplicationException(error);
            }

            // The bundled database gets its own helper, so its schema comes from
            // DefaultDatabaseOpenHelper and none of the migration steps run against it.
            var defaultDbHelper = new DefaultDatabaseOpenHelper(defaultSettingsDbPath);
            var defaultPrefencesMapper = defaultDbHelper.MappingController.GetMapper<PreferenceEntry>();

            MappingController.GetPreferencesMapper();
            var mapper = MappingController.GetMapper<PreferenceEntry>();

            var defaultPreferenceEntries = defaultPrefencesMapper.SelectAll();

            Logger.Info("Restoring preferences: {0}", defaultPreferenceEntries.Count);

            // The new database was just built from the schema, so it holds no entries yet and
            // these rows are inserted as they are.
            mapper.InsertAll(defaultPreferenceEntries);

            Logger.Info("Preferences have been migrated");
        }

        /// <summary>
        /// Migrates filters inside the preferences database
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MigrateFilters()
        {
            Logger.Info("Migrating filters");

            // Only the application language counts here, so filters for other languages stay as
            // they were copied.
            var language = Localization.ApplicationLanguage.TwoLetterISOLanguageName;
            var preferences = MappingController.GetPreferencesMapper();
            var filterSubscriptions = preferences.GetValues<FilterSubscription>();
            
            foreach (var subscription in filterSubscriptions)
            {
                // Each subscription is enabled once even when it both matches the language and has
                // FilterId 2, since the two tests are joined in one condition. Matching compares
                // against the two-letter ISO code, so regional variants of a language share the
                // same filters.
                if (CollectionUtils.Contains(subscription.Languages, language) || subscription.FilterId == 2)
                {
                    Logger.Info("Enabling filter {0}", subscription.FilterId);
                    EnableFilter(preferences, subscription);
                }
            }
        }

        /// <summary>
        /// Enables and installs the filter and saves it to the preferences
        /// </summary>
        /// <param name="preferences">Preferences mapper</param>
        /// <param name="subscription">Filter subscription</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableFilter(PreferencesMapper preferences, FilterSubscription subscription)
        {
            subscription.IsEnabled = true;
            subscription.IsInstalled = true;
            // The entry is keyed by FilterId, so the stored subscription is overwritten with the
            // enabled and installed flags set.
            preferences.SetValue(subscription.FilterId, subscription);
        }
    }
}
