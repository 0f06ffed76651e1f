/*
 * Moves settings and userscripts in and out of zip archives, and merges nested property
 * dictionaries. Import unzips into a temporary directory, reads and checks settings.json, has
 * SettingConfigurationHelper import the userscripts from the Userscripts folders, then reads the
 * current settings and passes both sets on. Export fills an "Unzipped" subfolder of a temporary
 * directory, zips it to the target path and then updates time and checksum. MergeProperties strips
 * the keys held in FAbHIgFEPb, runs one of two recursive merges and returns the result as JSON.
 */
namespace Sollenix.Service.Helper
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.IO;
	using global::System.Linq;
	using global::System.Runtime.CompilerServices;
	using global::System.ServiceModel;
	using global::Sollenix.Commons.Files;
	using global::Sollenix.Commons.Utils;
	using global::Sollenix.Filter.Userscripts;
	using global::Sollenix.Global.Model.Settings;
	using global::Sollenix.Global.Model.Userscripts;
	using global::Sollenix.Service.Database;
	using global::Sollenix.Service.Userscripts;

	using JsonUtils = global::Sollenix.Commons.Utils.JsonUtils;

	public partial class SettingsTransferService : ISettingsTransferService
	{
		/// <summary>
		/// Imports default userscripts from the given archive
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ImportDefaultUserscripts(string importPath)
		{
			// The temporary directory is disposed when this block ends, whether import succeeds or
			// throws.
			using (var tempDirectory = new TempDirectory(false))
			{
				Logger.Info("Start importing userscript from {0}...", importPath);

				// A false result from Unzip aborts the import with a ZlibException before any
				// settings are read.
				if (!ZipUtils.Unzip(importPath, tempDirectory.Value, null))
				{
					var message = string.Format("Importing userscript from {0} failed with error: file doesn't contain valid settings files", importPath);
					throw new ZlibException(message);
				}

				// The JSON must be non-empty; LoadSettings then rejects content that won't
				// deserialize or has an unaccepted protocol version.
				var settingsJson = this.ReadSettingsJson(tempDirectory);

				var importedSettings = this.LoadSettings(settingsJson);

				var helper = new SettingConfigurationHelper(importedSettings);
				// The three folder paths are relative to the extracted archive: the Userscripts
				// folder and its Requires and Resources subfolders.
				helper.ImportUserscripts(
					Path.Combine(tempDirectory.Value, "Userscripts"),
					Path.Combine(tempDirectory.Value, "Userscripts", "Requires"),
					Path.Combine(tempDirectory.Value, "Userscripts", "Resources"));

				// The current settings are fetched only after the helper has imported the
				// archive's userscripts, and are then passed on with the imported settings in this
				// fixed order.
				var currentSettings = (SettingsConfiguration)this.UlAHGMoiKm.Get("1", true);

				this.wMPOPdsitS(importedSettings, currentSettings, false);
				this.xqMOaTeOTW(currentSettings);
				this.wOXOEPK34l(importedSettings);

				Logger.Info("Importing userscript has been successfully completed");
			}
		}

		/// <summary>
		/// Export current settings into certain file, that can be loaded on this or another machine.
		/// </summary>
		/// <param name="exportPath">Path to export file including file name and extension</param>
		/// <param name="exportedPreferencesService">Another preference service, settings of which should be exported</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Export(string exportPath, IPreferencesService exportedPreferencesService = null)
		{
			// The export is assembled in the temporary directory, which is disposed even if
			// zipping fails.
			using (var tempDirectory = new TempDirectory(false))
			{
				Logger.Info("Start exporting settings to {0}...", exportPath);

				var unzippedTempDireccoryPath = Path.Combine(tempDirectory.Value, "Unzipped");
				Directory.CreateDirectory(unzippedTempDireccoryPath);

				// With no preferences service passed in, the export uses this service's own
				// UlAHGMoiKm.
				var actualPreferencesService = exportedPreferencesService ?? this.UlAHGMoiKm;
				var exportedSettings = this.G3POrPdJKi(actualPreferencesService, unzippedTempDireccoryPath);

				this.UaFOnLwTQo(actualPreferencesService, unzippedTempDireccoryPath);

				this.s6rOcaWGsS(exportedSettings, unzippedTempDireccoryPath);

				var sourceFiles = new List<string>
					{
						unzippedTempDireccoryPath
					};

				// A false result from Zip throws, so UpdateTimeAndChecksum runs only after the
				// archive is written.
				if (!ZipUtils.Zip(sourceFiles, exportPath))
				{
					var message = string.Format("Saving settings in {0} failed with an error", exportPath);
					throw new ZlibException(message);
				}

				this.UpdateTimeAndChecksum(exportPath);
				Logger.Info("Exporting settings has been successfully completed");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool IsEnabledFlag(object e)
		{
			// Uses the static object.Equals, so only the string "1" matches; a boxed integer 1 or
			// null returns false.
			return Equals(e, "1");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ReadSettingsJson(TempDirectory tempDirectory)
		{
			var settingsFilePath = Path.Combine(tempDirectory.Value, "settings.json");
			// File.ReadAllText throws if the archive held no settings.json; an existing but empty
			// file is caught just below.
			var settingsJson = File.ReadAllText(settingsFilePath);

			if (string.IsNullOrEmpty(settingsJson))
			{
				throw new IOException("Getting settings failed with an error: can't obtain/update imported settings");
			}

			return settingsJson;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string MergeProperties(Dictionary<string, object> currentProperties, Dictionary<string, object> importedProperties, bool compareByKeys)
		{
			if (currentProperties == null)
			{
				throw new ArgumentNullException("currentProperties");
			}

			if (importedProperties == null)
			{
				throw new ArgumentNullException("importedProperties");
			}

			// Filtered copies of both inputs are built so that keys listed in FAbHIgFEPb take no
			// part in the merge.
			var importedProps = new Dictionary<string, object>();
			var currentProps = new Dictionary<string, object>();

			foreach (var item in importedProperties)
			{
				if (!FAbHIgFEPb.Contains(item.Key))
				{
					importedProps.Add(item.Key, item.Value);
				}
			}

			foreach (var item in currentProperties)
			{
				if (!FAbHIgFEPb.Contains(item.Key))
				{
					currentProps.Add(item.Key, item.Value);
				}
			}

			// compareByKeys true keeps only keys that exist in both sets and prefers current
			// scalars; false keeps every current key and prefers imported scalars.
			var mergedProps = compareByKeys ? this.MergeWithImportedProperties(importedProps, currentProps) : this.MergeWithCurrentProperties(importedProps, currentProps);

			// An empty merge yields null rather than "{}", so a caller can tell there was nothing
			// to merge.
			if (mergedProps == null || mergedProps.Count == 0)
			{
				return null;
			}

			// This loop reads the unfiltered imported dictionary, so imported keys missing from
			// the result, including the excluded FAbHIgFEPb keys, are added back with their
			// imported values.
			foreach (var key in importedProperties.Keys)
			{
				if (!mergedProps.ContainsKey(key))
				{
					mergedProps[key] = importedProperties[key];
				}
			}

			return JsonUtils.JsonStringify(mergedProps);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Dictionary<string, object> MergeWithCurrentProperties(Dictionary<string, object> importedProperties, Dictionary<string, object> currentProperties)
		{
			var properties = new Dictionary<string, object>();

			foreach (var item in currentProperties)
			{
				// Keys found only in the current set are kept; keys found only in the imported set
				// are left out here.
				if (!importedProperties.ContainsKey(item.Key))
				{
					Logger.Verbose("Pull property {0} from current to imported settings because importProperties don't contain such property", item.Key);
					properties[item.Key] = item.Value;
					continue;
				}

				var itemDict = importedProperties[item.Key] as Dictionary<string, object>;
				if (itemDict == null)
				{
					// Type tests use exact GetType equality, so only Dictionary<string, object>
					// and List<object> themselves count as nested values.
					if (item.Value == null || item.Value.GetType() != typeof(Dictionary<string, object>))
					{
						// A current list is kept when the imported value is null; any other
						// non-dictionary pair takes the imported value.
						if (item.Value != null && item.Value.GetType() == typeof(List<object>) && importedProperties[item.Key] == null)
						{
							Logger.Verbose("Pull {0} from current to imported settings because importProperties contain such property, but it is a 'scalar' value whereas currentProperties contain 'list' based property for it ", item.Key);
							properties[item.Key] = item.Value;
							continue;
						}

						properties[item.Key] = importedProperties[item.Key];
					}
					else
					{
						Logger.Verbose("Pull {0} from current to imported settings because importProperties contain such property, but it is a 'scalar' value whereas currentProperties contain 'dict' based property for it ", item.Key);
						properties[item.Key] = item.Value;
					}
					continue;
				}

				// If imported holds a dictionary but current does not, the current value is kept
				// rather than the imported one.
				if (item.Value == null || item.Value.GetType() != typeof(Dictionary<string, object>))
				{
					Logger.Verbose("Pull {0} from current to imported settings because importProperties contain such property, but it is a 'dict' based property value whereas currentProperties contain 'scalar' property for it ", item.Key);
					properties[item.Key] = item.Value;
					continue;
				}
				properties[item.Key] = this.MergeWithCurrentProperties(itemDict, (Dictionary<string, object>)item.Value);
			}

			return properties;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Dictionary<string, object> MergeWithImportedProperties(Dictionary<string, object> importedProperties, Dictionary<string, object> currentProperties)
		{
			var properties = new Dictionary<string, object>();

			foreach (var item in currentProperties)
			{
				if (!importedProperties.ContainsKey(item.Key))
				{
					Logger.Verbose("ImportProperties don't contain property {0}, ignore it as obsolete", item.Key);
					continue;
				}

				var itemDict = importedProperties[item.Key] as Dictionary<string, object>;
				if (itemDict == null)
				{
					if (item.Value == null || item.Value.GetType() != typeof(Dictionary<string, object>))
					{
						// The imported value replaces the current one only when the imported value
						// is a list and the current value is null or a list.
						if (item.Value == null || item.Value.GetType() == typeof(List<object>))
						{
							if (importedProperties[item.Key] != null && importedProperties[item.Key].GetType() == typeof(List<object>))
							{
								Logger.Verbose("We should simply set property {0} equals to importedProperty, and pull current properties further", item.Key);
								properties[item.Key] = importedProperties[item.Key];
								continue;
							}
						}
						properties[item.Key] = item.Value;
					}
					else
					{
						Logger.Verbose("ImportProperties contain property {0}, but it is a 'scalar' value whereas currentProperties contain 'dict' based property for it. Use importedProperty value", item.Key);
						properties[item.Key] = importedProperties[item.Key];
					}
					continue;
				}

				// Whenever the two sides differ in shape, one a dictionary and the other not, this
				// mode takes the imported value.
				if (item.Value == null || item.Value.GetType() != typeof(Dictionary<string, object>))
				{
					Logger.Verbose("ImportProperties contain property {0}, but it is a 'dict' based property value whereas currentProperties contain 'scalar' property for it. Use importedProperty value", item.Key);
					properties[item.Key] = importedProperties[item.Key];
					continue;
				}
				properties[item.Key] = this.MergeWithImportedProperties(itemDict, (Dictionary<string, object>)item.Value);
			}

			return properties;
		}

		/// <summary>
		/// Parses imported settings and checks their protocol version.
		/// </summary>
		/// <param name="settingsJson"> settings file content. </param>
		/// <returns> final verified settings for further overwriting current settings. </returns>
		/// <exception cref="NullReferenceException"> File doesn't contain valid preferences settings. </exception>
		/// <exception cref="ProtocolException"> Settings file has invalid protocol version. </exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private SettingsConfiguration LoadSettings(string settingsJson)
		{
			if (string.IsNullOrEmpty(settingsJson))
			{
				const string Message = "Can't copy settings from file because .json file is empty";
				throw new ArgumentNullException("settings", Message);
			}

			// Deserialization returning null is reported as a NullReferenceException, as the
			// summary's exception list states.
			SettingsConfiguration settingsFromFile = JsonUtils.Deserialize<SettingsConfiguration>(settingsJson);

			if (settingsFromFile == null)
			{
				const string Message = "Can't copy settings from file because .json file cannot be deserealized";
				throw new NullReferenceException(Message);
			}

			string settingsProtocolVersion = settingsFromFile.ProtocolVersion;

			Logger.Debug("Settings with protocol version {0} have been successfully loaded: \n{1}", settingsProtocolVersion, settingsFromFile);

			// Parsing succeeds but the import stops here if
			// SettingsConfiguration.CheckNewProtocolVersion refuses the file's version.
			if (!SettingsConfiguration.CheckNewProtocolVersion(settingsProtocolVersion))
			{
				var message = string.Format("Cannot import settings from file because of invalid protocol version  - {0}", settingsProtocolVersion);
				throw new ProtocolException(message);
			}

			return settingsFromFile;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsNewerRevision(SettingsConfiguration settings, SettingsConfiguration otherSettings)
		{
			// Both revisions go through Convert.ToInt32, and the comparison is strict, so equal
			// revisions return false.
			int revision = Convert.ToInt32(settings.Revision);
			int otherRevision = Convert.ToInt32(otherSettings.Revision);
			return revision > otherRevision;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpgradeAssistantSettings(SettingsConfiguration settings)
		{
			Logger.Info("Start checking for upgrade Assistant settings...");

			// Settings from version 6.2.356.1877 or later are left untouched; only older versions
			// go through the steps below.
			if (VersionUtils.IsVersionGreaterOrEqual(settings.AppVersion, "6.2.356.1877"))
			{
				Logger.Debug("Previously installed version already contains Assistant 4, not need to upgrade its settings.");
				return;
			}

			if (settings.Userscripts == null)
			{
				Logger.Debug("Current settings don't contain any userscripts");
				return;
			}

			var userscripts = settings.Userscripts;
			// The predicate is assigned from mmlHsp4wlo on first use and reused on later calls.
			if (np3HZBbr1g == null)
			{
				np3HZBbr1g = mmlHsp4wlo;
			}

			var assistantUserscript = userscripts.FirstOrDefault(np3HZBbr1g);
			if (assistantUserscript == null)
			{
				Logger.Debug("Current settings don't contain Sollenix assistant.");
				return;
			}

			var gmStorage = (IGmStorage)this.o9AHj0vxRq.GmStorage;
			Dictionary<string, string> props = gmStorage.GetUserscriptProperties(assistantUserscript.Metadata.Name);

			string settingsJson;
			// A missing "settings" property leaves settingsJson null, which the empty check below
			// catches.
			props.TryGetValue("settings", out settingsJson);

			if (string.IsNullOrEmpty(settingsJson))
			{
				Logger.Debug("Can't get settings for {0}.", assistantUserscript.Metadata.Name);
				return;
			}

			// Only exact "showWarnings":true or false text with no spaces is removed. Example:
			// {"a":1,"showWarnings":true,"b":2} becomes {"a":1,,"b":2}, and the comma collapse
			// below turns it into {"a":1,"b":2}.
			settingsJson = settingsJson.Replace("\"showWarnings\":true", string.Empty);
			settingsJson = settingsJson.Replace("\"showWarnings\":false", string.Empty);
			settingsJson = settingsJson.Replace(",,", ",");

			// The edited JSON is written back under the same userscript name and "settings" key it
			// was read from.
			this.o9AHj0vxRq.GmStorage.SetUserscriptProperty(assistantUserscript.Metadata.Name, "settings", settingsJson);

			Logger.Info("Checking for upgrade Assistant settings has been successfully completed.");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CopyVersionInfo(SettingsConfiguration settings, SettingsConfiguration sourceSettings)
		{
			// Only AppVersion, ProtocolVersion and Revision are copied; every other field of the
			// target settings stays as it was.
			settings.AppVersion = sourceSettings.AppVersion;
			settings.ProtocolVersion = sourceSettings.ProtocolVersion;
			settings.Revision = sourceSettings.Revision;
		}
	}
}
