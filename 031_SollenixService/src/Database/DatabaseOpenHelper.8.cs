/*
 * Builds a new service database and seeds it. OnCreate runs the schema script, then copies every
 * preference entry from the bundled default database, then marks the default filter and any
 * matching language filters as enabled and installed, then protects the database file. The order
 * matters: the copied preferences must be in place before the filter step reads them. OnUpgrade
 * does nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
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
        /// FilterId of the subscription that is always installed, whatever the application
        /// language.
        /// </summary>
        private const int DefaultFilterId = 2;

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DatabaseOpenHelper(string databasePath) : base(databasePath)
        {
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCreate()
        {
            // Tables must exist before CheckDatabase inserts rows into them.
            ExecuteSql(Resources.schema);
            CheckDatabase();

            // Reads the filter subscriptions that CheckDatabase has just copied, so it must run
            // after it.
            InstallNecessaryFilters();

            AccessControlUtils.ProtectFile(Locations.DatabasePath);
            Logger.Info("Database has been created");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckDatabase()
        {
            Logger.Info("Copying data from default database...");

            // A missing default database is fatal, because the new database would otherwise start
            // with no preferences or filters.
            if (!File.Exists(Locations.DefaultDbPath))
            {
                string msg = string.Format("Default database file '{0}' not exists", Locations.DefaultDbPath);

                Logger.Fatal(msg);
                throw new ApplicationException(msg);
            }

            // Opened with the plain helper, whose OnCreate is empty, so the default file is only
            // read and never given this class's setup.
            DefaultDatabaseOpenHelper srcDoh = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);

            DataMapper<PreferenceEntry> srcMapper = srcDoh.MappingController.GetMapper<PreferenceEntry>();
            MappingController.GetPreferencesMapper();
            DataMapper<PreferenceEntry> destMapper = MappingController.GetMapper<PreferenceEntry>();

            List<PreferenceEntry> preferences = srcMapper.SelectAll();
            Logger.Info("Preferences dump:\n{0}", preferences.Count);

            // Each entry is copied as read from the default database.
            destMapper.InsertAll(preferences);
            Logger.Info("Data has been copied from default database");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InstallNecessaryFilters()
        {
            Logger.Info("Installing necessary filters...");

            PreferencesMapper preferencesMapper = MappingController.GetPreferencesMapper();

            List<FilterSubscription> oldSubs = preferencesMapper.GetValues<FilterSubscription>();

            string shortCultureName = Localization.ApplicationLanguage.TwoLetterISOLanguageName;

            string fullCultureName = Localization.ApplicationLanguage.ToString();

            // Expects the copied preferences to hold a subscription with FilterId 2. The lambda
            // reads that subscription object directly.
            FilterSubscription defaultFilterSubscription =
                oldSubs.FirstOrDefault(filterSubscription => filterSubscription.FilterId == DefaultFilterId);

            InstallFilter(preferencesMapper, defaultFilterSubscription);

            // For Russian, only the default filter is installed and no language filters are added.
            if (shortCultureName == "ru")
            {
                return;
            }

            // Prefers an exact culture match. For en-US, subscriptions listing "en-US" are chosen,
            // and only if none do are those listing "en" used. A subscription with null Languages
            // never matches.
            IEnumerable<FilterSubscription> resultSubs =
                oldSubs.Where(filterSubscription => filterSubscription.Languages != null
                    && filterSubscription.Languages.Contains(fullCultureName));

            if (!resultSubs.Any())
            {
                resultSubs =
                    oldSubs.Where(filterSubscription => filterSubscription.Languages != null
                        && filterSubscription.Languages.Contains(shortCultureName));
            }

            foreach (FilterSubscription item in resultSubs)
            {
                InstallFilter(preferencesMapper, item);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InstallFilter(PreferencesMapper preferencesMapper, FilterSubscription item)
        {
            // Changes the subscription object and then writes it back under its FilterId key.
            item.IsEnabled = true;
            item.IsInstalled = true;
            preferencesMapper.SetValue(item.FilterId, item);
        }
    }
}
