/*
 * Sets up a newly created database by running the schema script, copying preference entries from a
 * separate default database file, and then enabling filter subscriptions. The filters enabled are
 * one with a fixed id plus those matching the application language. DefaultDatabaseOpenHelper has
 * empty callbacks and is used here only to read the default database. OnCreate's order matters:
 * the schema runs before any inserts, and filter setup reads subscriptions through the preferences
 * mapper after the copy.
 */
using System;
using System.Globalization;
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
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        public DefaultDatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        #region Methods

        /// <summary>
        /// OnCreate callback
        /// </summary>
        protected override void OnCreate()
        {
        }

        /// <summary>
        /// OnUpgrade callback
        /// </summary>
        /// <param name="oldVersion">Old database version</param>
        /// <param name="newVersion">New database version</param>
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }

        #endregion
    }

    /// <summary>
    /// Database open helper
    /// </summary>
    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        public DatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        #region Methods

        
        protected override void OnCreate()
        {
            // The tables must exist before the preference inserts and the filter updates that
            // follow.
            ExecuteSql(Resources.schema);

            SetupDefaultPreferences();
            SetupDefaultFilters();

            // Access protection is applied to the database file only after all of its initial rows
            // are written.
            AccessControlUtils.ProtectFile(Locations.DatabasePath);
            Logger.Info("Database has been created");
        }
        
        
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }

        private void SetupDefaultPreferences()
        {
            Logger.Info("Copying preferences from the default database");

            // If the default database file is missing, creation stops with a fatal log and an
            // ApplicationException.
            if (!File.Exists(Locations.DefaultDbPath))
            {
                string message = string.Format("Default database file \"{0}\" does not exist", Locations.DefaultDbPath);
                Logger.Fatal(message);
                throw new ApplicationException(message);
            }

            // The default database is opened through the base helper, whose callbacks are empty,
            // so none of this class's setup runs on it.
            var metadataHelper = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);
            var entryMapper = metadataHelper.MappingController.GetMapper<PreferenceEntry>();
            MappingController.GetPreferencesMapper();
            var mapper = MappingController.GetMapper<PreferenceEntry>();
            // Every preference row is read from the default database, and all of them are inserted
            // into the new one.
            var entries = entryMapper.SelectAll();

            Logger.Info("Read \x2019{0}\x2019 preferences", entries.Count);

            mapper.InsertAll(entries);
            Logger.Info("Preferences have been copied");
        }

        private void SetupDefaultFilters()
        {
            Logger.Info("Filling database with default preferences");
            
            var preferencesMapper = MappingController.GetPreferencesMapper();

            var filterSubscriptions = preferencesMapper.GetValues<FilterSubscription>();

            // Set full, short and default names
            CultureInfo appCulture = Localization.ApplicationLanguage;
            // For a culture such as de-DE, the short name is "de" and the full name is "de-DE".
            string shortCultureName = appCulture.TwoLetterISOLanguageName;
            string fullCultureName = appCulture.ToString();

            // Install default filter
            FilterSubscription defaultFilter = filterSubscriptions.FirstOrDefault(filter => filter.FilterId == 2);
            SetInstalledAndEnableFilter(preferencesMapper, defaultFilter);

            // For English cultures only the fixed-id filter is enabled, and no language filters
            // are added.
            if (shortCultureName == "en")
            {
                return;
            }

            // Install language filters
            var languagedFilters = filterSubscriptions.Where(
               filterSubscription => filterSubscription.Languages != null && filterSubscription.Languages.Contains(fullCultureName));

            if (!languagedFilters.Any())
            {
                languagedFilters = filterSubscriptions.Where(
                    filterSubscription => filterSubscription.Languages != null && filterSubscription.Languages.Contains(shortCultureName));
            }

            foreach (FilterSubscription filterSubscription in languagedFilters)
            {
                SetInstalledAndEnableFilter(preferencesMapper, filterSubscription);
            }
        }

        /// <summary>
        /// Changes the subscription object in memory and then writes it back under its FilterId.
        /// </summary>
        private void SetInstalledAndEnableFilter(PreferencesMapper mapper, FilterSubscription filter)
        {
            filter.IsEnabled = true;
            filter.IsInstalled = true;
            mapper.SetValue(filter.FilterId, filter);
        }

        #endregion
    }
}
