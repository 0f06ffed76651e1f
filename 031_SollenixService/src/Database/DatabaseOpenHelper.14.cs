/*
 * On first creation of the service database, runs the schema script, copies every preference row
 * from the default database file into it, then marks the base filter and the filters for the
 * application language as enabled and installed. OnCreate runs these steps in order, and the order
 * matters: filter subscriptions are read from the preferences that the copy step has just
 * inserted. OnUpgrade does nothing.
 */
using System;
using System.IO;
using System.Linq;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Settings;

using Sollenix.Service.Properties;

namespace Sollenix.Service.Database
{
	public class DatabaseOpenHelper : DefaultDatabaseOpenHelper//NO :OBF
	{
		private const string BaseFilterLanguage = "base-filter-language";

		//NO :OBF
		public DatabaseOpenHelper(string databasePath)
            : base(databasePath )//NO :OBF
		{
		}

		//NO :OBF
		protected override void OnCreate()
		{
			ExecuteSql(Resources.schema);
			CopyDefaultPreferences();
			InstallDefaultFilters();
			Logger.Info("Database is created!");
		}

		//NO :OBF
#pragma warning disable 672
		protected override void OnUpgrade(int oldVersion, int newVersion)
#pragma warning restore 672
		{
		}

		private void CopyDefaultPreferences()
		{
			Logger.Info("Copying preferences from the default database");
			// A missing default database logs a fatal error and throws, so creation stops before
			// any filter is installed.
			if(!File.Exists(Locations.DefaultDbPath))
			{
				string error = string.Format("Default database {0} is not found", Locations.DefaultDbPath);
				Logger.Fatal(error);
				throw new ApplicationException(error);
			}

			// The base helper's OnCreate is empty, so opening the default file this way runs no
			// schema or copy on it.
			var database = new DefaultDatabaseOpenHelper(Locations.DefaultDbPath);
			var defaultMapper = database.MappingController.GetMapper<PreferenceEntry>();
			MappingController.GetPreferencesMapper();
			var mapper = MappingController.GetMapper<PreferenceEntry>();
			var entries = defaultMapper.SelectAll();
			Logger.Info("{0} entries found", entries.Count);
			// Every row read from the default database is inserted into this database's preference
			// table.
			mapper.InsertAll(entries);
			Logger.Info("Copy successful");
		}

		private void InstallDefaultFilters()
		{
			Logger.Info("Installing default filters");
			var preferencesMapper = MappingController.GetPreferencesMapper();
			var dbFilterSubscriptions = preferencesMapper.GetValues<FilterSubscription>();
			string shortCultureName = Localization.ApplicationLanguage.TwoLetterISOLanguageName;
			string fullCultureName = Localization.ApplicationLanguage.ToString();

			// If no subscription has FilterId 2, FirstOrDefault gives null and EnableAndInstall
			// throws when it sets IsEnabled.
			EnableAndInstall(preferencesMapper, dbFilterSubscriptions.FirstOrDefault(filterSubscription => filterSubscription.FilterId == 2/*Sollenix Base filter*/));//NO :OBF
			if(shortCultureName == BaseFilterLanguage)
			{
				return;
			}

			// The full culture name, for example "de-DE", is matched first. Where is lazy, so the
			// Any check and the loop each run the query again.
			var currentLanguageInstalledFilters = dbFilterSubscriptions.Where(filterSubscription => filterSubscription.Languages != null &&
			                                                                                        filterSubscription.Languages.Contains(fullCultureName));//NO :OBF
			// Only when nothing lists the full name does it fall back to the two-letter name, for
			// example "de".
			if(!currentLanguageInstalledFilters.Any())
			{
				currentLanguageInstalledFilters = dbFilterSubscriptions.Where(filterSubscription => filterSubscription.Languages != null &&
				                                                                                    filterSubscription.Languages.Contains(shortCultureName));//NO :OBF
			}

			foreach(var filterSubscription in currentLanguageInstalledFilters)
			{
				EnableAndInstall(preferencesMapper, filterSubscription);
			}
		}

		/// <summary>
		/// Sets both flags and writes the subscription back under its FilterId key, replacing the
		/// stored value.
		/// </summary>
		private void EnableAndInstall(PreferencesMapper preferencesMapper, FilterSubscription filterSubscription)
		{
			filterSubscription.IsEnabled = true;
			filterSubscription.IsInstalled = true;
			preferencesMapper.SetValue(filterSubscription.FilterId, filterSubscription);
		}
	}
}
