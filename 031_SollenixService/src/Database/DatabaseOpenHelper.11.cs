/*
 * Builds a new service database and seeds it from a default database file. OnCreate runs the
 * schema script, then copies every preference entry from the default file into this database. Next
 * it marks the filter subscriptions for the application language as enabled and installed, then
 * restricts access to the file and logs. The schema must run before the import, and the import
 * before filter enabling, because the filter step reads subscriptions through the same preferences
 * mapper the import filled. Upgrades do nothing.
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
        /// Filter id that EnableLanguageFilters enables for every language, English included.
        /// </summary>
        private const int LanguageSpecificFilterId = 2;

        public DatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        protected override void OnCreate()
        {
            // The tables must exist before ImportDefaultPreferences inserts rows into them.
            this.ExecuteSql(Resources.schema);
            ImportDefaultPreferences();
            EnableLanguageFilters();
            // File protection is applied only after all writes succeed; an exception in an earlier
            // step leaves it unapplied.
            AccessControlUtils.ProtectFile(Locations.DatabasePath);
            Logger.Info(Resources.DatabaseCreatedMessage);
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }

        private void ImportDefaultPreferences()
        {
            Logger.Info(Resources.UpdatingDatabaseMessage);

            // A missing default file is fatal: it is logged and then thrown, so OnCreate stops
            // before any filter is enabled.
            if (!File.Exists(Locations.DefaultDbPath))
            {
                string message = string.Format(Resources.DatabaseNotFound, Locations.DefaultDbPath);
                Logger.Fatal(message);
                throw new ApplicationException(message);
            }

            DefaultDatabaseOpenHelper oldDatabase = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);
            DataMapper<PreferenceEntry> dataMapper = oldDatabase.MappingController.GetMapper<PreferenceEntry>();
            this.MappingController.GetPreferencesMapper();
            DataMapper<PreferenceEntry> dataMapper2 = this.MappingController.GetMapper<PreferenceEntry>();

            List<PreferenceEntry> oldPreferencesValues = dataMapper.SelectAll();
            Logger.Info(Resources.DatabaseUpdatedMessage, oldPreferencesValues.Count);

            // Rows are copied as selected, with no filtering or merging.
            dataMapper2.InsertAll(oldPreferencesValues);
            Logger.Info(Resources.DatabaseImportFinishedMessage);
        }

        private void EnableLanguageFilters()
        {
            Logger.Info(Resources.DatabaseAddFilterMessage);

            PreferencesMapper preferencesMapper = this.MappingController.GetPreferencesMapper();
            List<FilterSubscription> filterSubscriptions = preferencesMapper.GetValues<FilterSubscription>();

            string shortCultureName = Localization.ApplicationLanguage.TwoLetterISOLanguageName;
            string fullCultureName = Localization.ApplicationLanguage.ToString();

            FilterSubscription languageSpecificFilter = filterSubscriptions.FirstOrDefault(IsLanguageSpecificFilter);
            EnableFilter(preferencesMapper, languageSpecificFilter);

            // For example, "en" returns here with only filter 2 enabled, while "de-DE" goes on to
            // the language matching below.
            if (shortCultureName == Resources.EnglishLanguageCode)
            {
                return;
            }

            // A full culture name match is preferred: for "pt-BR", subscriptions listing "pt-BR"
            // are used, and only if none list it are those listing "pt" taken.
            IEnumerable<FilterSubscription> languageFilters = filterSubscriptions.Where(fs => fs.Languages != null && fs.Languages.Contains(fullCultureName));
            if (!languageFilters.Any())
            {
                languageFilters = filterSubscriptions.Where(fs => fs.Languages != null && fs.Languages.Contains(shortCultureName));
            }

            foreach (FilterSubscription filterSubscription in languageFilters)
            {
                EnableFilter(preferencesMapper, filterSubscription);
            }
        }

        private void EnableFilter(PreferencesMapper preferencesMapper, FilterSubscription filterSubscription)
        {
            // The changed subscription is written back under its FilterId as key, so it replaces
            // the stored entry for that id.
            filterSubscription.IsEnabled = true;
            filterSubscription.IsInstalled = true;
            preferencesMapper.SetValue(filterSubscription.FilterId, filterSubscription);
        }

        private static bool IsLanguageSpecificFilter(FilterSubscription filterSubscription)
        {
            return filterSubscription.FilterId == LanguageSpecificFilterId;
        }
    }
}
