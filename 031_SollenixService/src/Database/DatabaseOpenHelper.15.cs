/*
 * Builds a new service database on first creation: it runs the bundled schema script, copies every
 * preference row from the default database at Locations.DefaultDbPath into this one, then turns on
 * filter subscriptions read back from those copied preferences. Which filters are turned on
 * depends on the application language. The subscription with FilterId 2 is enabled before the
 * language check, and for a non-English language the subscriptions listing the full culture name,
 * or failing that the two-letter name, are enabled too. Each enabled subscription is written back
 * through the preferences mapper under its FilterId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Global;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Settings;
using Sollenix.Service.Properties;

namespace Sollenix.Service.Database
{
    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCreate()
        {
            // The schema must exist before either fill step inserts rows.
            ExecuteSql(Resources.schema);

            // Order matters: FillTables reads FilterSubscription values from the preferences this
            // step has just copied.
            FillPreferencesTable();
            FillTables();

            Logger.Info("Database creation ... OK");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillPreferencesTable()
        {
            Logger.Info("Fill preferences table ...");

            // A missing default database aborts creation with an ApplicationException instead of
            // leaving the preferences table empty.
            if (!File.Exists(Locations.DefaultDbPath))
            {
                string message = string.Format("{0} is not found. Encrypted db creation is skipped.", Locations.DefaultDbPath);
                Logger.Fatal(message);
                throw new ApplicationException(message);
            }

            // A second helper opens the default database, and its mapper supplies the source rows.
            var defaultDatabaseOpenHelper = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);
            var defaultPreferencesMapper = defaultDatabaseOpenHelper.MappingController.GetMapper<PreferenceEntry>();

            MappingController.GetPreferencesMapper();
            var preferencesMapper = MappingController.GetMapper<PreferenceEntry>();

            var preferenceList = defaultPreferencesMapper.SelectAll();

            Logger.Info("Found {0} records in the default database.", preferenceList.Count);
            // The rows are inserted as they were read, so this database starts with the same
            // preference values as the default one.
            preferencesMapper.InsertAll(preferenceList);
            Logger.Info("Fill preferences table ... OK");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillTables()
        {
            Logger.Info("Fill filters ...");

            var preferencesMapper = (PreferencesMapper)MappingController.GetPreferencesMapper();

            List<FilterSubscription> filters = preferencesMapper.GetValues<FilterSubscription>();

            var info = new
            {
                shortCultureName = Localization.ApplicationLanguage.TwoLetterISOLanguageName,
                fullCultureName = Localization.ApplicationLanguage.ToString()
            };

            FilterSubscription anyLanguageFilter = filters.FirstOrDefault(x => x.FilterId == 2);
            EnableFilter(preferencesMapper, anyLanguageFilter);

            // For an English application language, only the FilterId 2 subscription is enabled.
            if (info.shortCultureName == "en")
            {
                return;
            }

            // For culture de-DE, this first matches subscriptions whose Languages contain "de-DE".
            // Only if none do does the fallback below match "de".
            var filtersToActivate = filters.Where(filterSubscription =>
                filterSubscription.Languages != null && filterSubscription.Languages.Contains(info.fullCultureName));

            if (!filtersToActivate.Any())
            {
                filtersToActivate = filters.Where(filterSubscription =>
                    filterSubscription.Languages != null && filterSubscription.Languages.Contains(info.shortCultureName));
            }

            foreach (var filter in filtersToActivate)
            {
                EnableFilter(preferencesMapper, filter);
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableFilter(PreferencesMapper preferencesMapper, FilterSubscription filter)
        {
            // Both flags are set before SetValue, so the stored entry records the subscription as
            // installed and enabled.
            filter.IsEnabled = true;
            filter.IsInstalled = true;
            preferencesMapper.SetValue(filter.FilterId, filter);
        }
    }
}
