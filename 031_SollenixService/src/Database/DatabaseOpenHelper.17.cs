/*
 * Creates the service database by running the schema resource, then seeds its preferences with
 * every PreferenceEntry row read from the default database. If the default database file is
 * missing, creation fails with an ApplicationException. Filter subscriptions are then read from
 * the copied preferences. Those matching the application's current language, and the one with Id
 * 2, are marked enabled and installed and saved back. Upgrades do nothing.
 */
using Sollenix.Global.Localization;
using Sollenix.Global.Settings;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Service.Properties;
using System;
using System.Collections.Generic;
using System.IO;

namespace Sollenix.Service.Database
{
    /// <summary>
    /// Service database helper.
    /// </summary>
    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        #region Constructor. Methods

        /// <summary>
        /// Creates instace of the service DB helper.
        /// </summary>
        /// <param name="databasePath">Path to database file.</param>
        public DatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        /// <summary>
        /// Called when database needed to be created.
        /// </summary>
        protected override void OnCreate()
        {
            // The schema must exist before any mapper inserts rows into this database.
            ExecuteSql(Resources.schema);

            Logger.Info("DatabaseOpenHelper.OnCreate(): Copying preferences from the default database.");
            // Creation cannot go on without the default database, so a missing file is logged as
            // fatal and aborts creation with an ApplicationException.
            if (File.Exists(Locations.DefaultDbPath))
            {
                // A second helper opened on the default path serves only as the source of
                // preference rows to copy.
                DefaultDatabaseOpenHelper defDb = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);
                var defPrefsMapper = defDb.MappingController.GetMapper<PreferenceEntry>();
                PreferencesMapper preferencesMapper = MappingController.GetPreferencesMapper();
                var prefsMapper = MappingController.GetMapper<PreferenceEntry>();
                // All rows are read from the default database and inserted here through the same
                // PreferenceEntry mapper type, so each row keeps its key and value.
                var entries = defPrefsMapper.SelectAll();
                Logger.Info("Copying preferences values from existing DB. Loaded preferences count = {0}", entries.Count);
                prefsMapper.InsertAll(entries);
                Logger.Info("Preferences values have been copied from existing DB.");
            }
            else
            {
                string message = string.Format("Unable to find existing preferences db: {0}", Locations.DefaultDbPath);
                Logger.Fatal(message);
                throw new ApplicationException(message);
            }

            Logger.Info("DatabaseOpenHelpe.OnCreate(): Marking filters recommended for current locale selection by default.");
            // Languages are matched by two-letter ISO code, for example "de" when the application
            // runs in German.
            string activeLanguage = Localization.ApplicationLanguage.TwoLetterISOLanguageName;
            PreferencesMapper mapper = MappingController.GetPreferencesMapper();
            // Subscriptions come from the preferences just copied, so this step relies on the copy
            // above having succeeded.
            List<FilterSubscription> filters = mapper.GetValues<FilterSubscription>();
            foreach (var subscription in filters)
            {
                // A subscription is enabled when its language list contains the active language;
                // otherwise only the filter with Id 2 is enabled, whatever its languages.
                if (CollectionUtils.Contains(subscription.Languages, activeLanguage))
                {
                    Logger.Info("DatabaseOpenHelpe.OnCreate(): Filter with Id {0} is enabled by default.", subscription.FilterId);
                    SetSubscription(mapper, subscription);
                }
                else if (subscription.FilterId == 2)
                {
                    Logger.Info("DatabaseOpenHelpe.OnCreate(): Filter with Id {0} is enabled by default.", subscription.FilterId);
                    SetSubscription(mapper, subscription);
                }
            }

            Logger.Info("DatabaseOpenHelper.OnCreate(): Database has been created.");
        }

        /// <summary>
        /// Called onn database is upgrading.
        /// </summary>
        /// <param name="oldVersion">Old database version before upgrade.</param>
        /// <param name="newVersion">New database version after upgrade.</param>
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {}

        /// <summary>
        /// Helper method which sets "enabled" and "installed" of the subscription and saves it.
        /// </summary>
        /// <param name="mapper">Preference mapper.</param>
        /// <param name="subscription">Subscription to set.</param>
        private void SetSubscription(PreferencesMapper mapper, FilterSubscription subscription)
        {
            subscription.IsEnabled = true;
            subscription.IsInstalled = true;
            // The changed subscription is stored back under its FilterId as the key.
            mapper.SetValue(subscription.FilterId, subscription);
        }
        #endregion
    }
}
