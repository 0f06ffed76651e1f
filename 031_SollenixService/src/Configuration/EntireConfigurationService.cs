/*
 * Moves settings between the live SettingsConfiguration and an EntireConfiguration used for export
 * and import. On export, FromCurrentSettings copies every read/write property of the current
 * settings and derives the filter-list and userscript views from the filter subscriptions. On
 * import, ToCurrentSettings builds a fresh applied SettingsConfiguration. A full import starts
 * from the imported object and then merges and migrates it; a partial import starts from the
 * current settings and lays selected imported values over them. It then reconciles userscripts,
 * filter subscriptions and annoyance flags, and saves the applied object. Filter and userscript
 * changes go straight to their services, a filter update is queued on the thread pool, and an
 * ImportUserConfigurationException from the DNS, userscript or filter steps stops the rest of the
 * import, while a failed save is only logged.
 */
namespace Sollenix.Service.Configuration;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Json;
using SolleNix.Utils.SettingsUpgrade;
using SolleNix.Utils.SettingsUpgrade.Migration;

using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Global.Settings;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Exceptions;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Helper;
using Sollenix.Service.Settings;
using Sollenix.Service.Settings.SettingConfigurationHelpers;
using Sollenix.Service.Settings.SettingConfigurationHelpers.Impl;
using Sollenix.Service.Settings.SettingsTransfer.Impl;
using Sollenix.Service.Userscripts;

/// <summary>
/// Implements <see cref="IEntireConfigurationService"/>
/// </summary>
public class EntireConfigurationService : IEntireConfigurationService
{
    private readonly ISettingsConfigurationCreateHelper createHelper;
    private readonly ISettingsConfigurationSaveHelper saveHelper;
    private readonly IFilterSubscriptionService filterSubscriptionService;
    private readonly IFilterSubscriptionStateService filterSubscriptionStateService;
    private readonly IProtectionSettingsService protectionSettingsService;
    private readonly IFilterManagerService filterManagerService;
    /// <summary>
    /// Supplies subscriptions that are not in the installed list, so a filter id can be installed
    /// or enabled by id alone.
    /// </summary>
    private readonly IFilterManagerStateService filterManagerStateService;
    private readonly IUserscriptService userscriptService;
    /// <summary>
    /// Used only on a full import whose application version parses, to run migrations on the
    /// applied object in place.
    /// </summary>
    private readonly IMigrationManager<SettingsConfiguration> migrationManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="EntireConfigurationService"/> class.
    /// </summary>
    public EntireConfigurationService(
        ISettingsConfigurationCreateHelper createHelper,
        ISettingsConfigurationSaveHelper saveHelper,
        IFilterSubscriptionService filterSubscriptionService,
        IFilterSubscriptionStateService filterSubscriptionStateService,
        IProtectionSettingsService protectionSettingsService,
        IFilterManagerService filterManagerService,
        IFilterManagerStateService filterManagerStateService,
        IUserscriptService userscriptService,
        IMigrationManager<SettingsConfiguration> migrationManager)
    {
        this.createHelper = createHelper;
        this.saveHelper = saveHelper;
        this.filterSubscriptionService = filterSubscriptionService;
        this.filterSubscriptionStateService = filterSubscriptionStateService;
        this.protectionSettingsService = protectionSettingsService;
        this.filterManagerService = filterManagerService;
        this.filterManagerStateService = filterManagerStateService;
        this.userscriptService = userscriptService;
        this.migrationManager = migrationManager;
    }

    /// <inheritdoc/>
    public EntireConfiguration FromCurrentSettings()
    {
        // The current settings are the source for the property-by-property copy below.
        // EntireConfiguration is passed where a SettingsConfiguration is expected, so every
        // read/write property of the settings type lands on the export object.
        var currentSettings = this.createHelper.Create(Sollenix.Commons.Constants.SETTINGS_CONFIG_PROTOCOL_VERSION, false);

        var entireConfiguration = new EntireConfiguration();

        FillCurrentSettings(currentSettings, entireConfiguration);
        // Must run after the copy, because it reads the FilterSubscriptions, ProtectionSettings
        // and Userscripts that the copy has just filled in.
        FillFilterListsFromSubscriptions(entireConfiguration);

        return entireConfiguration;
    }

    /// <inheritdoc/>
    public void ToCurrentSettings(EntireConfiguration entireConfiguration)
    {
        Logger.InfoBeforeCall();

        // Actual settings configuration
        var settingsConfiguration = this.createHelper.Create(Sollenix.Commons.Constants.SETTINGS_CONFIG_PROTOCOL_VERSION, false);

        // [!] Note: settingConfiguration is synchronized later with internal object of SettingsServiceAgent
        var appliedSettingsConfiguration = new SettingsConfiguration();

        // A full import replaces the settings with the imported ones, plus migration. A partial
        // import keeps the current settings and takes over only the sections and flags picked out
        // in PartialSettingsUpdate.
        if (entireConfiguration.IsFullImport)
        {
            this.ToCurrentSettings(entireConfiguration, settingsConfiguration, appliedSettingsConfiguration);
        }
        else
        {
            this.PartialSettingsUpdate(entireConfiguration, settingsConfiguration, appliedSettingsConfiguration);
        }

        // Receives the current userscripts list and the applied one. An exception here leaves this
        // method before the filters and the save, so nothing is persisted.
        this.ApplyUserscriptsSettings(entireConfiguration, settingsConfiguration.Userscripts, appliedSettingsConfiguration.Userscripts);
        // Runs before the annoyances step and the save. Subscription state changes at once through
        // the filter manager, independently of the saved settings object.
        this.ApplyFilters(entireConfiguration);
        // Reads the RegularFilterList that the filter step has just applied and has an effect only
        // on a partial import.
        this.ApplyAnnoyancesFilterListFlagsToAnnoyancesSetting(entireConfiguration, appliedSettingsConfiguration);
        // Only the applied object is saved. The object created from the current settings serves as
        // a source for copies and defaults.
        this.SaveSettingsConfiguration(appliedSettingsConfiguration);

        Logger.InfoAfterCall();
    }

    private void ApplyFilters(EntireConfiguration e)
    {
        this.ApplyFiltersSubscriptionSettings(e);
        this.ApplyDnsFiltersSubscriptionSettings(e);
        // The filter update runs in the background. ToCurrentSettings goes on to the annoyances
        // step and the save without waiting for it.
        FastThreadPool.SubmitTask(new Action(this.UpdateFiltersInternal));
    }

    private void SaveSettingsConfiguration(SettingsConfiguration settingsConfiguration)
    {
        try
        {
            // Not an upgrade: the applied object is saved as built here, and the upgrade-only data
            // keep what they hold.
            this.saveHelper.SaveSettingsConfiguration(settingsConfiguration, false);
        }
        catch (Exception ex)
        {
            // The failure is logged and swallowed, so an import whose filter and userscript
            // changes already took effect still returns normally.
            Logger.Warn("Couldn't save applied settings: {0}", ex);
        }
    }

    private void ApplyAnnoyancesFilterListFlagsToAnnoyancesSetting(EntireConfiguration e, SettingsConfiguration settingsConfiguration)
    {
        // On a full import the annoyance settings come from the imported object, which was copied
        // wholesale.
        if (e.IsFullImport)
        {
            return;
        }

        if (e.RegularFilterList is null)
        {
            Logger.Warn("[{0}] There are no regular filter lists");
            return;
        }

        if (settingsConfiguration.AnnoyancesSettings is null)
        {
            Logger.Warn("[{0}]: AnnoyancesSettings is null!");
            return;
        }

        // Values are changed on a clone, which replaces the original only after every annoyance id
        // has been processed.
        var annoyancesSettingsClone = (AnnoyancesSettings)settingsConfiguration.AnnoyancesSettings.Clone();

        var somethingChanged = new List<int>();

        foreach (var annoyanceType in AnnoyancesFilterListCache.GetAnnoyancesFilterIds())
        {
            // Each annoyance id gets true or false depending on its presence in the imported list.
            // For example, with two cached ids of which only the first is listed, the first is set
            // true, the second false, and the collected list holds one id.
            var newValue = e.RegularFilterList.Contains(annoyanceType);
            AnnoyancesFilterListCache.SetChangedAnnoyanceValue(annoyanceType, annoyancesSettingsClone, newValue);

            // If the filter list is active, we'll enable the corresponding annoyance setting
            if (newValue)
            {
                // Holds the ids set to true, whether or not their value was different before.
                somethingChanged.Add(annoyanceType);
            }
        }

        settingsConfiguration.AnnoyancesSettings = annoyancesSettingsClone;
        this.EnableAnnoyanceBlockingIfSomethingChanged(settingsConfiguration, somethingChanged);
    }

    private void EnableAnnoyanceBlockingIfSomethingChanged(SettingsConfiguration settingsConfiguration, List<int> somethingChanged)
    {
        // Annoyance blocking is only ever switched on here, never off. With no selected annoyance
        // list, the current flag stays as it is.
        if (somethingChanged.Count == 0)
        {
            return;
        }

        if (settingsConfiguration.ProtectionSettings == null)
        {
            Logger.Warn("[{0}]: ProtectionSettings is null");
            return;
        }

        settingsConfiguration.ProtectionSettings.IsAnnoyancesBlockingEnabled = true;
    }

    private void ToCurrentSettings(EntireConfiguration e, SettingsConfiguration settingsConfiguration, SettingsConfiguration appliedSettingConfiguration)
    {
        // On a full import the applied object starts as an exact property copy of the imported
        // configuration.
        FillCurrentSettings(e, appliedSettingConfiguration);

        // With a missing or unparsable version, neither the old-format merge nor the migration
        // manager runs. Only the version fields, the anti-DPI move and the default gap-filling are
        // applied.
        if (!TryGetApplicationVersion(e, out var appVersion))
        {
            Migrate(settingsConfiguration, appliedSettingConfiguration);
            MigrateAntiDpiSettings(appliedSettingConfiguration);
            ApplyDefaultTrackingSettings(appliedSettingConfiguration, settingsConfiguration);
            return;
        }

        // TryGetApplicationVersion returned true, so appVersion is set. The merge runs only for
        // exports older than the last old-format version.
        if (appVersion != null && ShouldApplyObsoleteSettings(appVersion))
        {
            this.ApplyObsoleteSettingsBeforeFormatChanged(e, settingsConfiguration, appliedSettingConfiguration);
        }

        // The imported version is stamped on the applied object so the migrations below run on an
        // object carrying it. Migrate later replaces it with the current version.
        appliedSettingConfiguration.ApplicationVersion = e.ApplicationVersion;
        Logger.Info("Current settings application version: {0}", e.ApplicationVersion);

        // The same object is passed as both arguments, so the migrations rewrite the applied
        // settings in place.
        this.migrationManager.ApplyMigrations(appliedSettingConfiguration, appliedSettingConfiguration, false);

        // Overwrites the four version fields with those of the current settings, so the saved
        // result carries the current versions rather than the imported ones.
        Migrate(settingsConfiguration, appliedSettingConfiguration);
        MigrateAntiDpiSettings(appliedSettingConfiguration);
        // Any tracking, Windows advanced or annoyance section missing from an older export is
        // filled from the current settings.
        ApplyDefaultTrackingSettings(appliedSettingConfiguration, settingsConfiguration);
    }

    private static bool TryGetApplicationVersion(EntireConfiguration e, out Version? appVersion)
    {
        // Preset to null so both failure paths return false with a null version.
        appVersion = null;
        string? appVersionString = e.ApplicationVersion;

        if (string.IsNullOrEmpty(appVersionString))
        {
            Logger.Warn("[{*}.{0}] Application version is null or empty");
            return false;
        }

        // Version.TryParse accepts dotted numeric forms such as "7.9"; text like "abc" fails and
        // is treated like a missing version.
        if (!Version.TryParse(appVersionString, out appVersion))
        {
            Logger.Warn("[{0}.{1}] Couldn't convert application version to {2}: {3}", appVersionString);
            return false;
        }

        return true;
    }

    private static bool ShouldApplyObsoleteSettings(Version appVersion)
    {
        // If the constant does not parse, the old-format merge is skipped rather than risked.
        if (!Version.TryParse(SettingsUpgradeConstants.LastVersionWithOldCustomSettingsFormat, out var comparingVersion))
        {
            Logger.Warn("[{0}.{1}] Couldn't convert application version to {2}: {3}", SettingsUpgradeConstants.LastVersionWithOldCustomSettingsFormat);
            return false;
        }

        // Version compares component by component as numbers, so 7.9 < 7.10 is true, unlike a
        // string comparison. A version equal to the constant returns false.
        return appVersion < comparingVersion;
    }

    /// <summary>
    /// Applies some settings from previous Sollenix format, just before the format changed.
    /// </summary>
    /// <param name="entireConfiguration">Imported EntireConfiguration with already processed filter list.</param>
    /// <param name="currentSettingsConfiguration">Current settings.</param>
    /// <param name="appliedSettingConfiguration">Applied settings.</param>
    /// <remarks>
    /// Must be called before migration, because it's supposed to be a part of it.
    /// </remarks>
    private void ApplyObsoleteSettingsBeforeFormatChanged(EntireConfiguration entireConfiguration, SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration appliedSettingConfiguration)
    {
        // Merging JSON from config and JSON from UI. The point is not to lose any settings available in new versions or incorrectly imported/exported.
        // Exported JSON is the main, and configuration JSON is second, priority.
        var configurationJson = (Dictionary<string, object>)JsonUtilsExt.ToDictionary(currentSettingsConfiguration.ToString());
        // Both objects are turned into JSON text by ToString and parsed into dictionaries that
        // RawSettingsUpdateHelper can merge key by key.
        var exportedJson = (Dictionary<string, object>)JsonUtilsExt.ToDictionary(entireConfiguration.ToString());
#pragma warning disable CS8604
        // The conflicting-settings list from SettingsImportService is passed to the merge. The
        // merged dictionary is then deserialized back into a SettingsConfiguration.
        var settingsJobject = JsonUtilsExt.Deserialize<SettingsConfiguration>(RawSettingsUpdateHelper.UpdateSettings(configurationJson, exportedJson, false, SettingsImportService._conflictingSettingsList));
#pragma warning restore CS8604

        // On a failed parse the applied object keeps the plain copy of the import made at the
        // start of the full-import path.
        if (settingsJobject == null)
        {
            Logger.Warn("[{0}.{1}] Error parsing settings configuration from settings in exported JSON");
            return;
        }

        // Domain lists are taken from the current settings rather than from the merged JSON.
        ClearDomainLists(settingsJobject, currentSettingsConfiguration);
        UpdateUserscripts(settingsJobject, entireConfiguration);
        // The merged object overwrites every read/write property of the applied object, replacing
        // the earlier copy of the import.
        FillCurrentSettings(settingsJobject, appliedSettingConfiguration);
    }

    private static void UpdateUserscripts(SettingsConfiguration appliedConfiguration, EntireConfiguration entireConfiguration)
    {
        // A missing imported list becomes an empty list, so the merged configuration never carries
        // a null userscript list.
        appliedConfiguration.Userscripts = entireConfiguration.Userscripts ?? new List<UserscriptInfo>();
    }

    private static void ClearDomainLists(SettingsConfiguration newConfiguration, SettingsConfiguration settingsConfiguration)
    {
        // Replaced before the null check, so when the current settings have no domain lists the
        // result is an empty dictionary and the merged lists are dropped.
        newConfiguration.DomainsLists = new Dictionary<DomainsListType, DomainsList>();

        if (settingsConfiguration.DomainsLists == null)
        {
            Logger.Warn("[{0}.{1}] There are no domains lists");
            return;
        }

        foreach (var domainsList in settingsConfiguration.DomainsLists)
        {
            // Each entry is cloned so the new configuration does not share list objects with the
            // current settings. A null entry stays null.
            newConfiguration.DomainsLists[domainsList.Key] = domainsList.Value?.Clone();
        }

        SettingsConfigurationCreateHelper.InitializeDomainsListsIfNeeded(newConfiguration);
    }

    private static void ApplyDefaultTrackingSettings(SettingsConfiguration newConfiguration, SettingsConfiguration defaultConfiguration)
    {
        // Fills only sections that are null in the new configuration and present in the default
        // one. Sections already set are never overwritten.
        if (newConfiguration == null)
        {
            Logger.Warn("[{0}.{1}] There is no new settings configuration");
            return;
        }

        if (defaultConfiguration == null)
        {
            Logger.Warn("[{0}.{1}] Default settings configuration is null. We were unable to apply some settings");
            return;
        }

        if (newConfiguration.TrackingProtectionSettingsPreset == null && defaultConfiguration.TrackingProtectionSettingsPreset != null)
        {
            Logger.Warn("[{0}.{1}] Applying default TrackingProtectionSettingsPreset");
            // Cloned so the applied settings do not share these objects with the current settings.
            newConfiguration.TrackingProtectionSettingsPreset = defaultConfiguration.TrackingProtectionSettingsPreset.Clone();
        }

        if (newConfiguration.GeneralTrackingProtectionSettings == null && defaultConfiguration.GeneralTrackingProtectionSettings != null)
        {
            Logger.Warn("[{0}.{1}] Applying default GeneralTrackingProtectionSettings");
            newConfiguration.GeneralTrackingProtectionSettings = defaultConfiguration.GeneralTrackingProtectionSettings.Clone();
        }

        if (newConfiguration.WindowsAdvancedSettings == null && defaultConfiguration.WindowsAdvancedSettings != null)
        {
            Logger.Warn("[{0}.{1}] Applying default WindowsAdvancedSettings");
            newConfiguration.WindowsAdvancedSettings = defaultConfiguration.WindowsAdvancedSettings.Clone();
        }

        if (newConfiguration.AnnoyancesSettings == null && defaultConfiguration.AnnoyancesSettings != null)
        {
            Logger.Warn("[{0}.{1}] Applying default AnnoyancesSettings");
            newConfiguration.AnnoyancesSettings = (AnnoyancesSettings)defaultConfiguration.AnnoyancesSettings.Clone();
        }
    }

    /// <summary>
    /// Older versions kept the anti-DPI options in the advanced settings,
    /// so we take them from there and store them in <see cref="StealthModeSettings.AntiDpiConfiguration"/>.
    /// </summary>
    /// <param name="appliedConfiguration">The applied configuration.</param>
    private static void MigrateAntiDpiSettings(SettingsConfiguration appliedConfiguration)
    {
        // Nothing to move when either ProtectionSettings or its StealthModeSettings is null.
        var stealthModeSettings = appliedConfiguration.ProtectionSettings?.StealthModeSettings;
        if (stealthModeSettings == null)
        {
            Logger.Verbose("Old StealthModeSettings is null");
            return;
        }

        // A configuration that already has an anti-DPI object is left as is, so running this again
        // on imported or migrated settings changes nothing.
        if (stealthModeSettings.AntiDpiConfiguration is not null)
        {
            Logger.Verbose("New StealthModeSettings.AntiDpiConfiguration is already set");
            return;
        }

        var antiDpiConfiguration = new AntiDpiConfiguration
        {
            Enabled = stealthModeSettings.AntiDpiEnabled
        };

        // A key missing from AdvancedSettings gives null, and then the matching property keeps the
        // default of the new AntiDpiConfiguration.
        uint? clientHelloSplitFragmentSize = appliedConfiguration.AdvancedSettings?.GetUint(Sollenix.Commons.Constants.ADVANCED_SETTINGS_CLIENT_HELLO_SPLIT_FRAGMENT_SIZE);
        uint? httpSplitFragmentSize = appliedConfiguration.AdvancedSettings?.GetUint(Sollenix.Commons.Constants.ADVANCED_SETTINGS_HTTP_SPLIT_FRAGMENT_SIZE);
        bool? httpSpaceJugglingEnabled = appliedConfiguration.AdvancedSettings?.GetNullableBool(Sollenix.Commons.Constants.ADVANCED_SETTINGS_HTTP_SPACE_JUGGING, false);

        if (clientHelloSplitFragmentSize.HasValue)
        {
            antiDpiConfiguration.ClientHelloSplitFragmentSize = clientHelloSplitFragmentSize.Value;
        }

        if (httpSplitFragmentSize.HasValue)
        {
            antiDpiConfiguration.HttpSplitFragmentSize = httpSplitFragmentSize.Value;
        }

        if (httpSpaceJugglingEnabled.HasValue)
        {
            antiDpiConfiguration.HttpSpaceJuggling = httpSpaceJugglingEnabled.Value;
        }

        stealthModeSettings.AntiDpiConfiguration = antiDpiConfiguration;
    }

    private void PartialSettingsUpdate(EntireConfiguration e, SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration appliedSettingConfiguration)
    {
        // A partial import starts from the current settings. The copy shares the current objects
        // by reference.
        FillCurrentSettings(currentSettingsConfiguration, appliedSettingConfiguration);

        // These four sections are replaced with the values returned by the clone helpers, because
        // the Apply steps below write into them.
        appliedSettingConfiguration.WindowsAdvancedSettings = currentSettingsConfiguration.WindowsAdvancedSettings?.Clone();

        appliedSettingConfiguration.ProtectionSettings = SettingsCloneHelper.CloneCurrentSettings(currentSettingsConfiguration.ProtectionSettings);
        appliedSettingConfiguration.NetworkSettings = SettingsCloneHelper.CloneCurrentSettings(currentSettingsConfiguration.NetworkSettings);
        appliedSettingConfiguration.DnsSettings = SettingsCloneHelper.CloneCurrentSettings(currentSettingsConfiguration.DnsSettings);

        // Every non-null section of the import replaces the matching applied one, except the four
        // version fields. The specific Apply steps then set individual flags.
        RemoveDefaultSettings(appliedSettingConfiguration, e);

        this.ApplyProtectionSettings(e, appliedSettingConfiguration.ProtectionSettings);
        this.ApplyDnsSettings(e, appliedSettingConfiguration.DnsSettings);
        // Runs after ApplyProtectionSettings and before ApplyWebRtc, which copies the anti-DPI
        // configuration this step leaves on the stealth settings.
        this.ApplyStealthModeSettings(e, appliedSettingConfiguration.ProtectionSettings, appliedSettingConfiguration.WindowsAdvancedSettings);
        this.ApplyBrowsingSecuritySettings(e, appliedSettingConfiguration.ProtectionSettings);
        this.ApplyExtensionsSettings(e, appliedSettingConfiguration.ProtectionSettings);

        ApplyNetworkSettings(e, appliedSettingConfiguration.NetworkSettings);
        ApplyTrackingProtectionSettingsPreset(e, appliedSettingConfiguration);
        // Must come last so the preset gets the anti-DPI configuration as it stands after the
        // stealth mode step.
        ApplyWebRtc(appliedSettingConfiguration);
    }

    /// <summary>
    /// Each public property with both a getter and a setter is copied, null values included.
    /// Reference-type values are assigned as is, so the source and the destination share those
    /// objects.
    /// </summary>
    private static void FillCurrentSettings(SettingsConfiguration sourceSettings, SettingsConfiguration destinationSettings)
    {
        // Here is a simple reflection. We don't even try to not export the setting of basic property type.
        // Basic types
        foreach (var propInfo in typeof(SettingsConfiguration).GetProperties())
        {
            // PropertyInfo.SetValue throws on a property without a setter, and GetValue on one
            // without a getter, so both kinds are skipped.
            if (!propInfo.CanRead || !propInfo.CanWrite)
            {
                continue;
            }

            propInfo.SetValue(destinationSettings, propInfo.GetValue(sourceSettings));
        }
    }

    /// <summary>
    /// Despite the argument order, values flow from the second argument into the first. The caller
    /// passes the applied settings first and the import second.
    /// </summary>
    private static void RemoveDefaultSettings(SettingsConfiguration destinationSettings, SettingsConfiguration sourceSettings)
    {
        // Copies every property that is set in the source settings
        foreach (var propInfo in typeof(SettingsConfiguration).GetProperties())
        {
            if (!propInfo.CanRead || !propInfo.CanWrite)
            {
                continue;
            }

            // These properties are not needed
            if (propInfo.Name == nameof(SettingsConfiguration.SchemeVersion) ||
                propInfo.Name == nameof(SettingsConfiguration.ProtocolVersion) ||
                propInfo.Name == nameof(SettingsConfiguration.WizardVersion) ||
                propInfo.Name == nameof(SettingsConfiguration.ApplicationVersion))
            {
                // The version fields keep the values from the current settings.
                continue;
            }

            var sourceValue = propInfo.GetValue(sourceSettings);
            // A null section in the import means "keep the current one" rather than "clear it".
            if (sourceValue != null)
            {
                propInfo.SetValue(destinationSettings, sourceValue);
            }
        }
    }

    private static void ApplyNetworkSettings(EntireConfiguration e, NetworkSettings? networkSettings)
    {
        // With no imported network section, the current network settings stay unchanged.
        if (e.NetworkSettings is null)
        {
            return;
        }

        if (networkSettings is null)
        {
            Logger.Warn("[Global.{0}.{1}] NetworkSettings is null");
            return;
        }

        // Only the driver type is taken from the import; all other network values stay as they
        // are.
        networkSettings.DriverType = e.NetworkSettings.DriverType;
    }

    private static void ApplyTrackingProtectionSettingsPreset(EntireConfiguration e, SettingsConfiguration newConfiguration)
    {
        var presetSettings = newConfiguration.TrackingProtectionSettingsPreset;

        if (presetSettings == null)
        {
            Logger.Warn("[{0}.{1}] Tracking protection settings preset is null");
            return;
        }

        // Is Privacy Filter selected?
        var isTrackersEnabled = IsFilterSelected(e, 3);

        Logger.Verbose("[{0}.{1}]: Tracking and advertising detection enabled: {0}", isTrackersEnabled);
        // Both flags are set either way. For example, a RegularFilterList of {3} gives
        // BlockTrackers true and StripUrl false, and a null list makes both false.
        presetSettings.BlockTrackers = isTrackersEnabled;

        // Is Cookies filter selected?
        var isCookiesEnabled = IsFilterSelected(e, 17);

        Logger.Verbose("[{0}.{1}]: Strip tracking parameters enabled: {0}", isCookiesEnabled);
        presetSettings.StripUrl = isCookiesEnabled;
    }

    /// <summary>
    /// Checks if a filter list is selected.
    /// </summary>
    /// <param name="receivedConfiguration"> EntireConfiguration object.</param>
    /// <param name="filterId"> ID of a filter list to check.</param>
    private static bool IsFilterSelected(EntireConfiguration receivedConfiguration, int filterId)
    {
        // A null configuration or filter list counts as "not selected", so the caller turns the
        // flag off.
        if (receivedConfiguration?.RegularFilterList == null)
        {
            Logger.Verbose("[{0}.{1}] There are no regular filter lists");
            return false;
        }

        return receivedConfiguration.RegularFilterList.Any(f => f == filterId);
    }

    /// <summary>
    /// Copies the anti-DPI configuration of the stealth mode to the tracking protection preset.
    /// </summary>
    /// <param name="settingsConfiguration">Installed settings configuration.</param>
    private static void ApplyWebRtc(SettingsConfiguration settingsConfiguration)
    {
        var presetSettings = settingsConfiguration.TrackingProtectionSettingsPreset;

        if (presetSettings == null)
        {
            Logger.Warn("[{0}.{1}] Tracking protection settings preset is null");
            return;
        }

        var stealthModeSettings = settingsConfiguration.ProtectionSettings?.StealthModeSettings?.AntiDpiConfiguration;

        // The preset always ends up with its own anti-DPI object, either a copy of the stealth
        // mode one or a new default.
        presetSettings.AntiDpiConfiguration = stealthModeSettings?.Clone() ?? new AntiDpiConfiguration();
    }

    /// <summary>
    /// Fills the filter lists and userscripts meta from the filter subscriptions.
    /// </summary>
    /// <param name="entireConfiguration">Actual EntireConfiguration.</param>
    private static void FillFilterListsFromSubscriptions(EntireConfiguration entireConfiguration)
    {
        // The early return also skips the userscript part, so UserscriptsMeta and
        // IsExtensionsEnabled stay as copied.
        if (entireConfiguration.FilterSubscriptions == null)
        {
            return;
        }

        // Disabled subscriptions are left out of all four lists. Non-custom ones are listed by
        // filter id and custom ones by subscription URL.
        entireConfiguration.RegularFilterList = entireConfiguration.FilterSubscriptions
            .Where(f => f.FilterType == FilterSubscriptionType.Standard &&
                        f.IsEnabled && !f.IsCustom)
            .Select(f => f.FilterId)
            .ToArray();

        entireConfiguration.CustomFilterList = entireConfiguration.FilterSubscriptions
            .Where(f => f.FilterType == FilterSubscriptionType.Standard &&
                        f.IsEnabled && f.IsCustom)
            .Select(f => f.SubscriptionUrl)
            .ToList();

        // The same split as above for DNS subscriptions.
        entireConfiguration.DnsRegularFilterList = entireConfiguration.FilterSubscriptions
            .Where(f => f.FilterType == FilterSubscriptionType.Dns &&
                        f.IsEnabled && !f.IsCustom)
            .Select(f => f.FilterId)
            .ToArray();

        entireConfiguration.DnsCustomFilterList = entireConfiguration.FilterSubscriptions
            .Where(f => f.FilterType == FilterSubscriptionType.Dns &&
                        f.IsEnabled && f.IsCustom)
            .Select(f => f.SubscriptionUrl)
            .ToList();

        var isUserscriptsEnabled = entireConfiguration.ProtectionSettings?.IsExtensionsEnabled ?? false;
        // For example, with extensions enabled but both of two userscripts disabled,
        // hasUserscripts is false, the meta list becomes null and the flag below is cleared.
        var hasUserscripts = isUserscriptsEnabled && (entireConfiguration.Userscripts?.Any(x => x.IsEnabled) ?? false);

        entireConfiguration.UserscriptsMeta = hasUserscripts
            ? entireConfiguration.Userscripts?.Where(x => x.IsEnabled).Select(x => x.Meta).ToList()
            : null;

        // The exported extensions flag is turned off whenever no enabled userscript would be
        // exported with it.
        if (!hasUserscripts && entireConfiguration.ProtectionSettings != null)
        {
            entireConfiguration.ProtectionSettings.IsExtensionsEnabled = false;
        }
    }

    /// <summary>
    /// Copies the version fields from the current settings, so the applied settings keep them.
    /// </summary>
    private static void Migrate(SettingsConfiguration oldConfiguration, SettingsConfiguration newConfiguration)
    {
        newConfiguration.ApplicationVersion = oldConfiguration.ApplicationVersion;
        newConfiguration.ProtocolVersion = oldConfiguration.ProtocolVersion;
        newConfiguration.SchemeVersion = oldConfiguration.SchemeVersion;
        newConfiguration.WizardVersion = oldConfiguration.WizardVersion;
    }

    private void ApplyProtectionSettings(EntireConfiguration e, ProtectionSettings protectionSettings)
    {
        if (e.ProtectionSettings is null)
        {
            Logger.Warn("[Global.{0}.{1}] protection settings are null");
            return;
        }

        Logger.InfoBeforeCall();

        // Only the ad blocker flag is taken from the imported protection settings here. The other
        // flags go through the dedicated Apply methods.
        protectionSettings.IsAdBlockerEnabled = e.ProtectionSettings.IsAdBlockerEnabled;

        Logger.InfoAfterCall();
    }

    private void ApplyFiltersSubscriptionSettings(EntireConfiguration e)
    {
        Logger.InfoBeforeCall();

        // The overloads are chosen by argument type: the int[] list of regular ids goes to the
        // id-based one and the list of custom URLs to the URL-based one.
        this.ApplyRegularFilterSettings(e.RegularFilterList, FilterSubscriptionType.Standard);
        this.ApplyRegularFilterSettings(e.CustomFilterList, FilterSubscriptionType.Standard);

        Logger.InfoAfterCall();
    }

    private void ApplyDnsSettings(EntireConfiguration e, DnsSettings dnsSettings)
    {
        // The imported DNS section, here named currentDnsSettings, is the source; dnsSettings is
        // the applied section being edited.
        var currentDnsSettings = e.DnsSettings;
        if (currentDnsSettings is null)
        {
            Logger.Warn("[Global.{0}.{1}] current dns settings are null");
            return;
        }

        if (dnsSettings is null)
        {
            Logger.Warn("[Global.{0}.{1}] dns settings are null");
            return;
        }

        Logger.InfoBeforeCall();

        // Copied even when DNS protection is disabled in the import.
        dnsSettings.DnsFiltersEnabled = currentDnsSettings.DnsFiltersEnabled;

        // When the import has DNS disabled, the applied selected server and custom servers are
        // left unchanged.
        if (!currentDnsSettings.IsEnabled)
        {
            dnsSettings.IsEnabled = false;

            Logger.InfoAfterCall();
            return;
        }

        var selectedDnsServer = currentDnsSettings.SelectedDnsServer;
        if (selectedDnsServer == null)
        {
            // The exception leaves ToCurrentSettings before userscripts, filters or the save, so a
            // partial import with DNS enabled needs a selected server.
            throw new ImportUserConfigurationException("Configuration has empty dnsServer");
        }

        // Merges the import's custom servers into the applied list first, which can redirect the
        // imported selection to an existing entry.
        AddAbsentCustomDnsServers(currentDnsSettings, dnsSettings);

        dnsSettings.IsEnabled = true;
        // Set after the merge, so it may be an entry already in the applied list rather than the
        // imported object.
        dnsSettings.SelectedDnsServer = currentDnsSettings.SelectedDnsServer;

        Logger.InfoAfterCall();
    }

    private static void AddAbsentCustomDnsServers(DnsSettings currentDnsSettings, DnsSettings importedDnsSettings)
    {
        // Here the first argument is the imported DNS section and the second the applied one being
        // extended.
        var currentCustomDnsServers = currentDnsSettings.CustomDnsServers;
        if (currentCustomDnsServers == null || currentCustomDnsServers.Count == 0)
        {
            Logger.Verbose("[Global.{0}.{1}] There are no custom dns servers");
            return;
        }

        if (importedDnsSettings.CustomDnsServers == null)
        {
            Logger.Warn("[Global.{0}.{1}] Custom dns servers list is null");
            // A null target list is replaced with an empty one so the imported servers can be
            // added.
            importedDnsSettings.CustomDnsServers = new List<DnsServerExt>();
        }

        foreach (var currentCustomDnsServer in currentCustomDnsServers!)
        {
            // Servers are matched by address only, ignoring letter case.
            var duplicate = importedDnsSettings.CustomDnsServers.FirstOrDefault(e => string.Equals(e.Address, currentCustomDnsServer.Address, StringComparison.OrdinalIgnoreCase));
            if (duplicate == null)
            {
                // The imported server object itself is added to the applied list.
                importedDnsSettings.CustomDnsServers.Add(currentCustomDnsServer);
            }
            else
            {
                // If the skipped duplicate was the imported selection, the selection is pointed at
                // the entry already in the applied list. For example, an imported selected server
                // whose address differs from an applied one only in letter case ends up selecting
                // the applied entry.
                if (currentDnsSettings.SelectedDnsServer == currentCustomDnsServer)
                {
                    currentDnsSettings.SelectedDnsServer = duplicate;
                }
            }
        }
    }

    private void ApplyDnsFiltersSubscriptionSettings(EntireConfiguration e)
    {
        Logger.InfoBeforeCall();

        this.ApplyRegularFilterSettings(e.DnsRegularFilterList, FilterSubscriptionType.Dns);
        this.ApplyRegularFilterSettings(e.DnsCustomFilterList, FilterSubscriptionType.Dns);

        Logger.InfoAfterCall();
    }

    private void ApplyStealthModeSettings(EntireConfiguration e, ProtectionSettings protectionSettings, WindowsAdvancedSettings? windowsAdvancedSettings)
    {
        if (e.ProtectionSettings is null)
        {
            Logger.Warn("[Global.{0}.{1}] protection settings are null");
            return;
        }

        protectionSettings.IsStealthModeEnabled = e.ProtectionSettings.IsStealthModeEnabled;
        // With stealth mode off, the stealth settings and the Flash and Java flags keep their
        // current values.
        if (!protectionSettings.IsStealthModeEnabled)
        {
            Logger.Verbose("StealthModeEnabled is false in UI");
            return;
        }

        var stealthModeSettings = e.ProtectionSettings.StealthModeSettings;

        if (stealthModeSettings != null)
        {
            // The imported stealth settings object is installed, but with the anti-DPI
            // configuration of the applied settings attached, so that part is never taken from the
            // import here.
            stealthModeSettings.AntiDpiConfiguration = protectionSettings.StealthModeSettings?.AntiDpiConfiguration;
            protectionSettings.StealthModeSettings = stealthModeSettings;
        }

        if (e.WindowsAdvancedSettings == null)
        {
            Logger.Warn("[Global.{0}.{1}] stealth mode settings are null");
            return;
        }

        // Only a non-null imported flag is copied; null leaves the applied value unchanged.
        var isBrowserFlashBlocked = e.WindowsAdvancedSettings.BlockBrowserFlash;
        if (isBrowserFlashBlocked is not null)
        {
            var _ = isBrowserFlashBlocked.Value;
            windowsAdvancedSettings!.BlockBrowserFlash = isBrowserFlashBlocked;
        }

        var isJavaBlocked = e.WindowsAdvancedSettings.BlockJava;
        if (isJavaBlocked is not null)
        {
            var _ = isJavaBlocked.Value;
            windowsAdvancedSettings!.BlockJava = isJavaBlocked;
        }
    }

    private void ApplyBrowsingSecuritySettings(EntireConfiguration e, ProtectionSettings protectionSettings)
    {
        if (e.ProtectionSettings is null)
        {
            Logger.Warn("[Global.{0}.{1}] protection settings are null");
            return;
        }

        // The browsing security flag is always taken from the import when the import has
        // protection settings.
        protectionSettings.IsBrowsingSecurityEnabled = e.ProtectionSettings!.IsBrowsingSecurityEnabled;

        var currentProtectionSettings = this.protectionSettingsService?.ProtectionSettings;
        // Gated on the live ProtectionSettings from the service, not on the imported or applied
        // flag. With browsing security off or unknown there, the statistics flag keeps its applied
        // value.
        if (currentProtectionSettings == null || !currentProtectionSettings!.IsBrowsingSecurityEnabled)
        {
            Logger.Verbose("[{0}.{1}] Browsing Security disabled in current settings");
            return;
        }

        protectionSettings.IsAnonymousStatisticEnabled = e.ProtectionSettings.IsAnonymousStatisticEnabled;
    }

    private void ApplyExtensionsSettings(EntireConfiguration e, ProtectionSettings protectionSettings)
    {
        if (e.ProtectionSettings is null)
        {
            Logger.Warn("[Global.{0}.{1}] protection settings are null");
            return;
        }

        protectionSettings.IsExtensionsEnabled = e.ProtectionSettings.IsExtensionsEnabled;
    }

    private void ApplyUserscriptsSettings(EntireConfiguration e, List<UserscriptInfo>? currentUserscripts, List<UserscriptInfo>? appliedUserscripts)
    {
        try
        {
            Logger.InfoBeforeCall();

            // Without imported protection settings, no userscript is installed, removed or
            // disabled.
            if (e.ProtectionSettings is null)
            {
                Logger.Warn("[Global.{0}.{1}] protection settings are null");
                return;
            }

            if (e.IsFullImport)
            {
                // An empty meta list counts the same as null and removes every current userscript.
                if (e.UserscriptsMeta == null || e.UserscriptsMeta.Count == 0)
                {
                    // If UserscriptsMeta is null on full import, uninstall all userscripts
                    Logger.Info("[{0}.{1}] UserscriptsMeta is null on full import, uninstall all userscripts");
                    this.UninstallUserscripts(currentUserscripts);
                    return;
                }
            }

            // Runs on partial imports too. The installed userscripts returned here drive the
            // reconciliation that follows.
            var importedUserscripts = this.userscriptService.InstallUserscriptsFromMeta(e.UserscriptsMeta);
            this.ApplyUserscriptsSettingsState(importedUserscripts, currentUserscripts, appliedUserscripts, e.IsFullImport);

            Logger.InfoAfterCall();
        }
        catch (Exception ex)
        {
            Logger.QuietWarn(ex, "[{0}.{1}] Failed to load userscripts from IDs: ");
            // Any failure, including from the reconciliation, is rethrown as an import exception
            // that ends ToCurrentSettings before the filters and the save.
            throw new ImportUserConfigurationException("Failed to load previous userscripts", ex);
        }
    }

    /// <summary>
    /// Uninstall userscripts.
    /// </summary>
    /// <param name="userscripts">List of userscript infos</param>
    private void UninstallUserscripts(List<UserscriptInfo>? userscripts)
    {
        // With nothing current, uninstalling is skipped.
        if (userscripts == null || userscripts.Count == 0)
        {
            Logger.Info("Nothing to Uninstall.");
            return;
        }

        // Userscripts are uninstalled by their meta name.
        var userscriptIds = userscripts.Select(u => u.Meta.Name).ToList();

        this.userscriptService.Uninstall(userscriptIds);
    }

    /// <summary>
    /// Applies userscripts settings. This is done to ensure that no unnecessary userscript will be applied.
    /// </summary>
    /// <param name="newUserscripts">Newest ones to install.</param>
    /// <param name="currentUserscripts">Current settings userscripts list.</param>
    /// <param name="appliedUserscripts">Applied settings userscripts list.</param>
    /// <param name="isFullImport">Is import full.</param>
    private void ApplyUserscriptsSettingsState(List<UserscriptInfo> newUserscripts, List<UserscriptInfo>? currentUserscripts, List<UserscriptInfo>? appliedUserscripts, bool isFullImport)
    {
        // With a null current list, the newly installed userscripts stay, but nothing is removed
        // or disabled.
        if (currentUserscripts == null)
        {
            Logger.Warn("[{0}.{1}] currentUserscripts is null, should not be so.");
            return;
        }

        var idsToBeRemoved = new List<string>();
        var idsToBeDisabled = new List<string>();

        foreach (var currentUserscript in currentUserscripts)
        {
            // A current userscript is kept when its DownloadUrl is a substring of a new one's. For
            // example, a new URL that only adds a query suffix to the current URL still matches.
            if (newUserscripts.Any(x => x.Meta.DownloadUrl.Contains(currentUserscript.Meta.DownloadUrl)))
            {
                currentUserscript.IsEnabled = true;
                continue;
            }

            if (isFullImport)
            {
                // On a full import, a current userscript that is not newly installed survives only
                // if the applied list has one with the same name; otherwise it is uninstalled.
                if (appliedUserscripts != null && appliedUserscripts.Any(x => StringUtils.Equals(x.Meta.Name, currentUserscript.Meta.Name)))
                {
                    continue;
                }

                idsToBeRemoved.Add(currentUserscript.Meta.Name);
                continue;
            }

            // On a partial import, unmatched userscripts are never removed, only disabled, and
            // ones already disabled are skipped.
            if (!currentUserscript.IsEnabled)
            {
                continue;
            }

            currentUserscript.IsEnabled = false;
            idsToBeDisabled.Add(currentUserscript.Meta.Name);
        }

        // The List<string> overload is chosen here, so the collected names go directly to the
        // service.
        this.UninstallUserscripts(idsToBeRemoved);
        this.DisableUserscripts(idsToBeDisabled);
    }

    /// <summary>
    /// Uninstall userscripts.
    /// </summary>
    /// <param name="ids"> Userscripts identifiers to uninstall.</param>
    private void UninstallUserscripts(List<string>? ids)
    {
        if (ids == null || ids.Count == 0)
        {
            return;
        }

        // Called with an empty list, it returns before logging or calling the service.
        Logger.Info("[{0}.{1}] Removing {0} userscripts: {1}", ids.Count, string.Join(", ", ids));
        this.userscriptService.Uninstall(ids);
    }

    /// <summary>
    /// Disables userscripts.
    /// </summary>
    /// <param name="ids"> Userscripts identifiers to disable.</param>
    private void DisableUserscripts(List<string>? ids)
    {
        if (ids == null || ids.Count == 0)
        {
            return;
        }

        Logger.Info("[{0}.{1}] Disabling {0} userscripts: {1}", ids.Count, string.Join(", ", ids));

        foreach (var id in ids)
        {
            // Scripts are disabled one by one by name through the service.
            this.userscriptService.SetUserscriptStatus(id, false);
        }
    }

    private void ApplyRegularFilterSettings(int[]? filterIds, FilterSubscriptionType filterType)
    {
        try
        {
            // A null or empty id list changes nothing, so no regular filter is disabled, unlike
            // the URL overload, which disables custom subscriptions on an empty list.
            if (filterIds == null || !filterIds.Any())
            {
                Logger.Verbose("[{0}.{1}] There are no filters to apply");
                return;
            }

            // A snapshot of installed subscriptions that the install step extends in place.
            var filterSubscriptions = this.filterSubscriptionStateService.GetInstalledFilterSubscriptions(true, filterType).ToList();

            // The order matters: installing appends newly found subscriptions to the list, so the
            // disable and enable passes also see them.
            this.InstallUtilizedFilters(filterSubscriptions, filterType, filterIds);
            this.DisableNotUtilizedFilters(filterSubscriptions, filterType, filterIds);
            this.EnableUtilizedFilters(filterSubscriptions, filterType, filterIds);
        }
        catch (Exception ex)
        {
            Logger.QuietWarn(ex, "[{0}.{1}]: error applying regular filter settings");
            throw new ImportUserConfigurationException("Unable to apply subscription settings", ex);
        }
    }

    /// <summary>
    /// Maps its single URL key to a filter id. Custom-list URLs found here are installed by id as
    /// regular filters instead of as custom subscriptions.
    /// </summary>
    private static readonly Dictionary<string, int> DefaultFilter = new()
    {
        { "https://filters.adtidy.org/windows/filters/3_optimized.txt", 1 }
    };

    private void ApplyRegularFilterSettings(List<string>? subscriptionUrls, FilterSubscriptionType filterType)
    {
        try
        {
            Logger.InfoBeforeCall();

            // Taken before any custom subscription is installed. The disable step below works on
            // this snapshot.
            var filterSubscriptions = this.filterSubscriptionStateService.GetInstalledFilterSubscriptions(true, filterType).ToList();

            if (subscriptionUrls == null || !subscriptionUrls.Any())
            {
                Logger.Verbose("[{0}.{1}] There are no filters to apply of the type {0}", filterType);
                // An empty URL list disables every installed custom subscription of this type
                // except the user filter.
                this.DisableNotUtilizedSubscriptionFilters(filterSubscriptions, new List<string>(), filterType);
                return;
            }

            // Removes matched URLs from the passed list, which is the imported configuration's own
            // list, so later steps no longer see them.
            this.InstallDefaultTrackingSubscriptionFilterIfNeeded(subscriptionUrls, filterType);
            this.InstallYetNotInstalledCustomFilterSubscriptions(subscriptionUrls, filterType);

            // Refresh after installing custom subscriptions
            var allInstalledFilterSubscriptions = this.filterSubscriptionStateService.GetInstalledFilterSubscriptions(false, filterType).ToList();

            // Uses the pre-install snapshot for exact matches and the refreshed list for suffix
            // matches, so newly installed subscriptions can also be enabled.
            this.ApplyAlreadyAddedFilters(filterSubscriptions, allInstalledFilterSubscriptions, subscriptionUrls, filterType);
            // Works on the snapshot, so a subscription installed during this call is never
            // disabled by it.
            this.DisableNotUtilizedSubscriptionFilters(filterSubscriptions, subscriptionUrls, filterType);

            Logger.InfoAfterCall();
        }
        catch (Exception ex)
        {
            Logger.QuietWarn(ex, "[{0}.{1}] Error applying subscription filter settings");
            throw new ImportUserConfigurationException("Unable to apply subscription settings", ex);
        }
    }

    private void InstallDefaultTrackingSubscriptionFilterIfNeeded(List<string> subscriptionUrls, FilterSubscriptionType filterType)
    {
        var trackingFilterIds = new List<int>();

        // Iterates over a copy because removing from a List<T> during its own foreach throws
        // InvalidOperationException.
        foreach (var subscriptionUrl in subscriptionUrls.ToList())
        {
            if (!DefaultFilter.TryGetValue(subscriptionUrl, out var filterId))
            {
                continue;
            }

            subscriptionUrls.Remove(subscriptionUrl);
            trackingFilterIds.Add(filterId);
        }

        var filterSubscriptions = this.filterSubscriptionStateService.GetInstalledFilterSubscriptions(true, filterType).ToList();
        // With no matching URL the id array is empty, and InstallUtilizedFilters calls
        // InstallFilters with an empty list.
        this.InstallUtilizedFilters(filterSubscriptions, filterType, trackingFilterIds.ToArray());
    }

    private void ApplyAlreadyAddedFilters(
        List<FilterSubscription> installedSubscriptions,
        List<FilterSubscription> subscriptionsForFiltration,
        List<string> importSubscriptionUrls,
        FilterSubscriptionType filterType)
    {
        // already added filters (so we have a filter id) + matches imported list => leave
        foreach (var importSubscriptionUrl in importSubscriptionUrls)
        {
            // Exact, case-sensitive URL equality against the pre-install snapshot; an enabled
            // match needs nothing.
            var detectedFilter = installedSubscriptions.FirstOrDefault(f => f.SubscriptionUrl == importSubscriptionUrl);

            if (detectedFilter is { IsEnabled: true })
            {
                Logger.Verbose("[{0}.{1}] Filter '{0}'is filled and is enabled", importSubscriptionUrl);
                continue;
            }

            // Falls back to a case-insensitive suffix match against the refreshed list, which also
            // holds subscriptions installed earlier in this call.
            var detectedSubscription = subscriptionsForFiltration.FirstOrDefault(f => StringUtils.EndsWithIgnoreCase(f.SubscriptionUrl, importSubscriptionUrl));

            if (detectedSubscription == null && detectedFilter == null)
            {
                Logger.Verbose("[{0}.{1}] Filter subscription '{0}' is not yet installed", importSubscriptionUrl);
                continue;
            }

            var oldFilterType = filterType.ToFilterListType();

            if (detectedSubscription != null)
            {
                this.filterManagerService.SetFiltersState(detectedSubscription.FilterId, oldFilterType, true);
            }
            else
            {
                // A subscription found only in the snapshot, disabled, is not enabled by this
                // method.
                Logger.Verbose("[{0}.{1}]: Filter subscription '{0}' are not yet installed", importSubscriptionUrl);
            }
        }
    }

    private void DisableNotUtilizedSubscriptionFilters(
        List<FilterSubscription> subscriptionsForFiltration,
        List<string> subscriptionUrlsForFiltration,
        FilterSubscriptionType filterType)
    {
        foreach (var filter in subscriptionsForFiltration)
        {
            // Non-custom subscriptions are managed by id through the int[] overload and are never
            // disabled here.
            if (filter.IsCustom is false)
            {
                Logger.Verbose("[{0}.{1}] Ignoring already installed filter subscription that is not custom: {0}", filter.FilterId);
                continue;
            }

            // URL membership is exact and case-sensitive. For example, with custom subscriptions A
            // and B installed and only A imported, B is disabled.
            if (subscriptionUrlsForFiltration.Contains(filter.SubscriptionUrl))
            {
                Logger.Verbose("[{0}.{1}] Filter subscription {0} is in the list of URLs", filter.FilterId);
                continue;
            }

            if (filter.FilterId == RustConstants.UserFilterId)
            {
                Logger.Info("[{0}.{1}] Ignoring already installed filter subscription that is UserFilter: {0}", filter.FilterId);
                continue;
            }

            var oldFilterType = filterType.ToFilterListType();
            // The subscription type is converted to the filter-list type the filter manager
            // expects.
            this.filterManagerService.SetFiltersState(filter.FilterId, oldFilterType, false);
        }
    }

    private void InstallUtilizedFilters(
        List<FilterSubscription> installedSubscriptions,
        FilterSubscriptionType filterType,
        int[] installedFilterIds)
    {
        var filtersListType = filterType.ToFilterListType();
        var filtersForInstall = new List<int>();

        foreach (var filterId in installedFilterIds)
        {
            // Looks first in the installed list, matching both id and type, then asks the filter
            // manager state for the subscription.
            var installedFilter = installedSubscriptions.FirstOrDefault(f => f.FilterId == filterId && f.FilterType == filterType);
            var availableFilterSubscription = installedFilter ?? this.filterManagerStateService.GetFilterSubscription(filterId, filtersListType);

            if (availableFilterSubscription is null)
            {
                // An id neither service knows is skipped.
                Logger.Info("[{0}.{1}] Filter subscription {0} can not be installed", filterId);
                continue;
            }

            if (availableFilterSubscription.IsEnabled)
            {
                Logger.Verbose("[{0}.{1}] Filter subscription '{0}' is already installed", filterId);
                continue;
            }

            // An unknown-to-install subscription is queued for installation. One that is installed
            // but disabled is only appended, and the enable pass switches it on.
            if (!availableFilterSubscription.IsInstalled)
            {
                filtersForInstall.Add(filterId);
                Logger.Info("[{0}.{1}] Filter subscription '{0}' of type {0} should be installed internally", filterId, filtersListType);
            }

            // Appended even when it came from this same list. The list belongs to the caller and
            // is read again by the disable and enable passes.
            installedSubscriptions.Add(availableFilterSubscription);
        }

        // Every queued id is installed in one call after the loop, possibly with an empty list.
        this.filterManagerService.InstallFilters(filtersForInstall, filtersListType, false, true);
    }

    private void DisableNotUtilizedFilters(
        List<FilterSubscription> installedSubscriptions,
        FilterSubscriptionType filterType,
        int[] filterIds)
    {
        foreach (var filter in installedSubscriptions)
        {
            if (filterType != filter.FilterType)
            {
                Logger.Verbose("Skipping filter {0} of another type", filter.FilterId);
                continue;
            }

            // Custom subscriptions are left to the URL-based path.
            if (filter.IsCustom)
            {
                Logger.Verbose("Skipping custom filter {0}", filter.FilterId);
                continue;
            }

            // Regular filters of this type that are absent from the imported ids get disabled,
            // except the user rules list.
            if (filterIds.Contains(filter.FilterId))
            {
                Logger.Verbose("[{0}.{1}] Filter subscription {0} is in the list of URLs", filter.FilterId);
                continue;
            }

            if (filter.FilterId == RustConstants.FilterListManagerConstants.UserRulesId)
            {
                Logger.Info("[{0}.{1}] Ignoring already installed filter subscription that is UserFilter: {0}", filter.FilterId);
                continue;
            }

            this.filterManagerService.SetFiltersState(filter.FilterId, filterType.ToFilterListType(), false);
        }
    }

    private void EnableUtilizedFilters(
        List<FilterSubscription> installedSubscriptions,
        FilterSubscriptionType filterType,
        int[] filterIds)
    {
        foreach (var filter in installedSubscriptions)
        {
            // Only disabled filters of this type whose id is in the import and that are not the
            // user rules list get enabled.
            if (filter.IsEnabled)
            {
                Logger.Verbose("Filter {0} is already enabled", filter.FilterId);
                continue;
            }

            if (filterType != filter.FilterType)
            {
                Logger.Verbose("Skipping filter {0} of another type", filter.FilterId);
                continue;
            }

            if (!filterIds.Contains(filter.FilterId))
            {
                Logger.Verbose("Filter {0} is not in the imported list", filter.FilterId);
                continue;
            }

            if (filter.FilterId == RustConstants.FilterListManagerConstants.UserRulesId)
            {
                Logger.Info("[{0}.{1}] Ignoring already installed filter subscription that is UserFilter: {0}", filter.FilterId);
                continue;
            }

            // Uses the filter's own type, which the check above has already made equal to
            // filterType.
            this.filterManagerService.SetFiltersState(filter.FilterId, filter.FilterType.ToFilterListType(), true);
        }
    }

    private void InstallYetNotInstalledCustomFilterSubscriptions(
        List<string> filterSubscriptionUrlsToCheckAndInstall,
        FilterSubscriptionType filterType)
    {
        // Covers subscriptions of every type and state, so a URL already present under either type
        // is not installed again.
        var allInstalledFilterSubscriptions = this.filterSubscriptionStateService.GetAllFilterSubscriptions().ToList();

        foreach (var url in filterSubscriptionUrlsToCheckAndInstall)
        {
            try
            {
                // The URL match is exact and case-sensitive.
                if (allInstalledFilterSubscriptions.Any(e => e.SubscriptionUrl == url))
                {
                    Logger.Verbose("[{0}.{1}] Custom filter subscription {0} is already installed", url);
                    continue;
                }

                var subscription = this.filterSubscriptionStateService.GetSubscriptionsMetaSet(url);
                this.filterSubscriptionService.InstallCustomFilterSubscription(subscription, filterType);
            }
            catch (Exception ex)
            {
                // A failure affects only this URL; the loop goes on and the import is not aborted.
                Logger.QuietWarn(ex, "[{0}.{1}] Unable to install custom filter subscription {0}", url);
            }
        }
    }

    private void UpdateFiltersInternal()
    {
        try
        {
            // Updates both standard and DNS filter lists in one call.
            this.filterManagerService.UpdateFilters(false, false, FilterSubscriptionType.Standard.ToFilterListType(), FilterSubscriptionType.Dns.ToFilterListType());
        }
        catch (Exception ex)
        {
            // Runs on a pool thread that no caller waits on, so a failure is only logged.
            Logger.Warn("filterManager.UpdateFilters() error: {0}", ex);
        }
    }
}
