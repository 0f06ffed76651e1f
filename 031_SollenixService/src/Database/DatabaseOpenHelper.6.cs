/*
 * When the database is first created, this code builds the schema, copies every preference entry
 * from the default database at Locations.DefaultDbPath, and enables a starting set of filter
 * subscriptions. The order of the steps in OnCreate matters. Migration needs the tables that the
 * schema creates. Filter selection reads the subscriptions from the preferences that migration has
 * just copied in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Sollenix.Commons.Files;
using Sollenix.Commons.Orm;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Settings;
using Sollenix.Service.Properties;
using Sollenix.Commons.Utils;

#nullable enable

namespace Sollenix.Service.Database;

/// <summary>
/// By default database open helper class
/// </summary>
public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
{
    #region  Public's constructor

    /// <summary>
    /// The constructor of the DatabaseOpenHelper class
    /// </summary>
    public DatabaseOpenHelper(string databasePath) : base(databasePath)
    {
        #region Locals
        #endregion
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// The OnCreate method from SQLiteOpenHelper class
    /// </summary>
    protected override void OnCreate()
    {
        #region Locals
        #endregion

        // The schema runs first so that the tables exist before MigratePreferences inserts rows
        // into them.
        ExecuteSql(Resources.schema);
        MigratePreferences();
        CheckIfFilterGroupSelected();
        // File protection comes after all of the schema and data writes have finished.
        AccessControlUtils.ProtectFile(Locations.DatabasePath);
        Logger.Info("Database created");
    }

    /// <summary>
    /// The OnUpgrade method from SQLiteOpenHelper class
    /// </summary>
    protected override void OnUpgrade(int oldVersion, int newVersion)
    {
        #region Locals
        #endregion
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Migrates preferences from the old database
    /// </summary>
    private void MigratePreferences()
    {
        #region Locals

        string? msg    = null;
        DefaultDatabaseOpenHelper? sourceDatabaseOpenHelper;

        #endregion

        Logger.Info("Migrate preferences from old db");

        // If the default database is missing, OnCreate stops here with an ApplicationException, so
        // no filter selection and no file protection take place.
        if (!File.Exists(Locations.DefaultDbPath))
        {
            msg = string.Format("Can't open default database: '{0}'", Locations.DefaultDbPath);
            Logger.Fatal(msg);
            throw new ApplicationException(msg);
        }

        sourceDatabaseOpenHelper = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);

        DataMapper<PreferenceEntry> sourcePreferencesMapper = sourceDatabaseOpenHelper.MappingController.GetMapper<PreferenceEntry>();
        MappingController.GetPreferencesMapper();
        DataMapper<PreferenceEntry> destinationPreferencesMapper = MappingController.GetMapper<PreferenceEntry>();

        List<PreferenceEntry> all = sourcePreferencesMapper.SelectAll();
        Logger.Info("Found '{0}' preferences", all.Count);
        // Entries are copied as they are, in a single batch. If the source table is empty, an
        // empty list is inserted and only the logged count shows it.
        destinationPreferencesMapper.InsertAll(all);
        Logger.Info("Preferences migrated");
    }

    /// <summary>
    /// Selects the default filter group and the filters for the application language
    /// </summary>
    private void CheckIfFilterGroupSelected()
    {
        #region Locals

        PreferencesMapper? preferencesMapper;
        List<FilterSubscription>? filterSubscriptions;
        FilterSubscription? filterSubscriptionGroup;

        #endregion

        Logger.Info("Check if default filter group is selected");

        preferencesMapper = MappingController.GetPreferencesMapper();

        filterSubscriptions = preferencesMapper.GetValues<FilterSubscription>();

        var shortCultureName = Localization.ApplicationLanguage.TwoLetterISOLanguageName;
        var fullCultureName = Localization.ApplicationLanguage.ToString();

        // The subscription with FilterId 2 is enabled for every language. If it is absent, the
        // null gets through the null-forgiving operator, and the first assignment in
        // SelectFilterSubscription throws.
        filterSubscriptionGroup = filterSubscriptions.FirstOrDefault(o => o.FilterId == 2);
        SelectFilterSubscription(preferencesMapper, filterSubscriptionGroup!);

        // With English, only the default group is enabled.
        if (shortCultureName == "en")
            return;

        // The full culture name is tried first. With "de-DE", subscriptions that list "de-DE" are
        // chosen. If none list it, the search falls back to those that list "de".
        var subsForAppLanguage = filterSubscriptions.Where(filterSubscription => filterSubscription.Languages != null && filterSubscription.Languages.Contains(fullCultureName));

        if (!subsForAppLanguage.Any())
            subsForAppLanguage = filterSubscriptions.Where(filterSubscription => filterSubscription.Languages != null && filterSubscription.Languages.Contains(shortCultureName));

        foreach (FilterSubscription subscription in subsForAppLanguage)
        {
            SelectFilterSubscription(preferencesMapper, subscription);
        }
    }

    /// <summary>
    /// Marks the subscription as enabled and installed, then writes it back under its FilterId,
    /// replacing the stored entry.
    /// </summary>
    private void SelectFilterSubscription(PreferencesMapper preferencesMapper, FilterSubscription filterSubscription)
    {
        filterSubscription.IsEnabled = true;
        filterSubscription.IsInstalled = true;
        preferencesMapper.SetValue(filterSubscription.FilterId, filterSubscription);
    }

    #endregion
}
