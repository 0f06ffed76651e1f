/*
 * Keeps the UI's copy of the service settings and passes settings actions through to the service
 * API client. Five reloadable storages feed the general, network, protection, userscript and
 * Windows advanced settings properties through their Reloaded events. Each of those property
 * setters raises a change only when the value really differs. The tracking protection and wizard
 * settings are instead fetched from the API client on first read, cached, and written back through
 * it on set. Hub messages trigger preset reloads, filter count refreshes and a traffic mode
 * change, while reset and file import end by restarting the app.
 */
using System;
using System.Linq;
using System.Windows;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Ipc.Events;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Wpf;
using SolleNix.Utils.UI.Wpf;
using Sollenix.Global.Model.Enums;
using Sollenix.Commons.Settings;
using Sollenix.Ipc.Client;
using Sollenix.UI.Sciter;
using TinyMessenger;
using Exception = System.Exception;
using LogLevel = SolleNix.Utils.Base.Logging.LogLevel;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// Class is implementing IClientSettingsService
    /// </summary>
    public class ClientSettingsService : AbstractNotifyPropertyChanged, IClientSettingsService
    {
        /// <summary>
        /// Subscriptions in group 2 count as other privacy filters unless their filter id is 3 or
        /// 17, the two filters that have their own switches in the preset.
        /// </summary>
        private const int TrackingFilterGroupId = 2;
        private const int TrackingFilterId = 3;
        private const int StealthModeFilterId = 17;

        /// <summary>
        /// The hub is used both ways: the constructor subscribes to service messages, and the
        /// methods publish filter-refresh and reset messages.
        /// </summary>
        private readonly ITinyMessengerHub m_Hub;
        private readonly IUiApplicationApiClient m_ApiClient;

        /// <summary>
        /// Each storage raises Reloaded with a fresh value, which the matching handler copies into
        /// a property. This class disposes all five storages in Dispose.
        /// </summary>
        private readonly IReloadableStorage<Global.Model.Settings.GeneralSettings> m_GeneralSettingsStorage;
        private readonly IReloadableStorage<Global.Model.Settings.NetworkSettings> m_NetworkSettingsStorage;
        private readonly IReloadableStorage<Global.Model.Settings.ProtectionSettings> m_ProtectionSettingsStorage;
        private readonly IReloadableStorage<Global.Model.Settings.UserscriptSettings> m_UserscriptSettingsStorage;
        private readonly IReloadableStorage<Global.Model.Protobuf.WindowsAdvancedSettings> m_WindowsAdvancedSettingsStorage;

        private readonly IClientUserPreferencesService m_ClientUserPreferencesService;
        private readonly IClientAppStateControlService m_ClientAppStateControlService;
        private readonly IClientFilterSubscriptionService m_FilterSubscriptionService;
        
        /// <summary>
        /// The tokens are kept only so that Dispose can end the three hub subscriptions.
        /// </summary>
        private readonly TinyMessageSubscriptionToken m_ServiceWrongProxyPortMessageToken;
        private readonly TinyMessageSubscriptionToken m_TrackingFilterCounterUpdateRequiredToken;
        private readonly TinyMessageSubscriptionToken m_TrackingPresetChangedToken;

        /// <summary>
        /// The constructor reads no settings itself, so the five storage-backed properties stay
        /// null until the matching storage raises Reloaded.
        /// </summary>
        public ClientSettingsService(
            ITinyMessengerHub hub,
            IUiApplicationApiClient apiClient,
            IReloadableStorage<Global.Model.Settings.GeneralSettings> generalSettingsStorage,
            IReloadableStorage<Global.Model.Settings.NetworkSettings> networkSettingsStorage,
            IReloadableStorage<Global.Model.Settings.ProtectionSettings> protectionSettingsStorage,
            IReloadableStorage<Global.Model.Settings.UserscriptSettings> userscriptSettingsStorage,
            IReloadableStorage<Global.Model.Protobuf.WindowsAdvancedSettings> windowsAdvancedSettingsStorage,
            IClientUserPreferencesService clientUserPreferencesService,
            IClientAppStateControlService clientAppStateControlService,
            IClientFilterSubscriptionService filterSubscriptionService)
        {
            m_Hub = hub;
            m_ApiClient = apiClient;

            m_GeneralSettingsStorage = generalSettingsStorage;
            m_NetworkSettingsStorage = networkSettingsStorage;
            m_ProtectionSettingsStorage = protectionSettingsStorage;
            m_UserscriptSettingsStorage = userscriptSettingsStorage;
            m_WindowsAdvancedSettingsStorage = windowsAdvancedSettingsStorage;

            m_ClientUserPreferencesService = clientUserPreferencesService;
            m_ClientAppStateControlService = clientAppStateControlService;

            m_FilterSubscriptionService = filterSubscriptionService;
            
            // The subscriptions are made after every field is assigned, so a message that arrives
            // at once already finds the services and storages in place.
            m_ServiceWrongProxyPortMessageToken = hub.Subscribe<ServiceWrongProxyPortMessage>(OnServiceWrongProxyPort);
            m_TrackingFilterCounterUpdateRequiredToken = hub.Subscribe<TrackingProtectionFiltersCounterUpdateRequiredMessage>(OnTrackingFilterCounterUpdateRequired);
            m_TrackingPresetChangedToken = hub.Subscribe<ServiceTrackingProtectionPresetChangedMessage>(OnServiceTrackingProtectionPresetChanged);

            m_GeneralSettingsStorage.Reloaded += OnGeneralSettingsReloaded;
            m_NetworkSettingsStorage.Reloaded += OnNetworkSettingsReloaded;
            m_ProtectionSettingsStorage.Reloaded += OnProtectionSettingsReloaded;
            m_UserscriptSettingsStorage.Reloaded += OnUserscriptSettingsReloaded;
            m_WindowsAdvancedSettingsStorage.Reloaded += OnWindowsAdvancedSettingsReloaded;
        }

        /// <summary>
        /// The message carries no data that is used here. The preset is reloaded from the service
        /// in non-silent mode, so listeners get a PropertyChanged.
        /// </summary>
        private void OnServiceTrackingProtectionPresetChanged(ServiceTrackingProtectionPresetChangedMessage obj)
        {
            ReloadTrackingProtectionSettingsCustomPreset();
        }

        private void OnTrackingFilterCounterUpdateRequired(TrackingProtectionFiltersCounterUpdateRequiredMessage obj)
        {
            // This counts only standard, enabled subscriptions in the tracking group, leaving out
            // the main tracking filter and the stealth-mode filter. For example, five enabled
            // standard filters in group 2 that include filters 3 and 17 give a count of 3.
            // GetOtherPrivacyFiltersEnabledCountInternal applies the same rule, and the two must
            // stay in step.
            var count = m_FilterSubscriptionService.InstalledFilterSubscriptions.Count(it => it.Type == FilterSubscriptionType.Standard
                                                                                         && it.FilterSubscriptionGroup.GroupId == TrackingFilterGroupId
                                                                                         && it.IsEnabled
                                                                                         && it.FilterId != TrackingFilterId
                                                                                         && it.FilterId != StealthModeFilterId);

            // The count is written into the cached preset object in place, and a change of the
            // whole preset property is then raised so that bindings read it again.
            m_TrackingProtectionSettingsCustomPreset.General.OtherPrivacyFiltersCount = count;
            OnPropertyChanged(nameof(TrackingProtectionSettingsCustomPreset));
        }

        /// <summary>
        /// Unlike the other handlers, this one converts the protobuf value to the UI type with
        /// ToSciter before storing it.
        /// </summary>
        private void OnWindowsAdvancedSettingsReloaded(object sender, Global.Model.Protobuf.WindowsAdvancedSettings windowsAdvancedSettings)
        {
            WindowsAdvancedSettings = windowsAdvancedSettings.ToSciter<Global.Model.Protobuf.WindowsAdvancedSettings,
                WindowsAdvancedSettings>();
        }

        private void OnUserscriptSettingsReloaded(object sender, Global.Model.Settings.UserscriptSettings userscriptSettings)
        {
            UserscriptSettings = userscriptSettings;
        }

        private void OnProtectionSettingsReloaded(object sender, Global.Model.Settings.ProtectionSettings protectionSettings)
        {
            ProtectionSettings = protectionSettings;
        }

        private void OnNetworkSettingsReloaded(object sender, Global.Model.Settings.NetworkSettings networkSettings)
        {
            NetworkSettings = networkSettings;
        }

        /// <summary>
        /// SetLogLevel reads the GeneralSettings property, so it has to run after the assignment to
        /// see the new values.
        /// </summary>
        private void OnGeneralSettingsReloaded(object sender, Global.Model.Settings.GeneralSettings generalSettings)
        {
            GeneralSettings = generalSettings;
            SetLogLevel();
        }

        #region Methods to handle public messages
        /// <summary>
        /// When the service reports a wrong proxy port, traffic monitoring is switched off in the
        /// network settings and the result is saved.
        /// </summary>
        private void OnServiceWrongProxyPort(ServiceWrongProxyPortMessage obj)
        {
            // The getter returns the cached object itself, so the flag change below also alters
            // the value that NetworkSettings holds before the save.
            var networkSettings = NetworkSettings;
            // The mask clears only the MonitorTraffic bit and keeps every other bit. For example,
            // a mode holding MonitorTraffic plus one other flag is left with just the other flag.
            networkSettings.FilteringMode &= ~FilteringMode.MonitorTraffic; // NOT FilteringMode.MonitorTraffic
            m_NetworkSettingsStorage.SaveValue(networkSettings);
        }

        #endregion

        #region All properties of settings (GeneralSettings, ProtectionSettings, NetworkSettings, WindowsAdvancedSettings)

        /// <summary>
        /// The first five fields are filled by the storage handlers. The tracking preset, the
        /// general tracking settings and the wizard settings are filled lazily from the API client
        /// on first read.
        /// </summary>
        private Global.Model.Settings.GeneralSettings m_GeneralSettings;
        private Global.Model.Settings.UserscriptSettings m_UserscriptSettings;
        private WindowsAdvancedSettings m_WindowsAdvancedSettings;
        private Global.Model.Settings.NetworkSettings m_NetworkSettings;
        private Global.Model.Settings.ProtectionSettings m_ProtectionSettings;
        private CustomTrackingProtectionSettings m_TrackingProtectionSettingsCustomPreset;
        private GeneralTrackingProtectionSettings m_GeneralTrackingProtectionSettings;
        private WizardSettings m_WizardSettings;

        /// <summary>
        /// <see cref="IClientSettingsService.GeneralSettings"/>
        /// </summary>
        public Global.Model.Settings.GeneralSettings GeneralSettings
        {
            get => m_GeneralSettings;
            private set
            {
                // The update and the notification are skipped only when both values are non-null
                // and equal. Assigning null, or any value while the field is null, always stores
                // it and notifies. The four setters below use the same guard.
                if (m_GeneralSettings != null && value != null && m_GeneralSettings.Equals(value)) return;

                m_GeneralSettings = value;
                OnPropertyChanged(nameof(GeneralSettings));
            }
        }

        /// <summary>
        /// <see cref="IClientSettingsService.UserscriptSettings"/>
        /// </summary>
        public Global.Model.Settings.UserscriptSettings UserscriptSettings
        {
            get => m_UserscriptSettings;
            private set
            {
                if (m_UserscriptSettings != null && value != null && m_UserscriptSettings.Equals(value)) return;

                m_UserscriptSettings = value;
                OnPropertyChanged(nameof(UserscriptSettings));
            }
        }

        /// <summary>
        /// <see cref="IClientSettingsService.WindowsAdvancedSettings"/>
        /// </summary>
        public WindowsAdvancedSettings WindowsAdvancedSettings
        {
            get => m_WindowsAdvancedSettings;
            private set
            {
                if (m_WindowsAdvancedSettings != null && value != null && m_WindowsAdvancedSettings.Equals(value)) return;

                m_WindowsAdvancedSettings = value;
                OnPropertyChanged(nameof(WindowsAdvancedSettings));
            }
        }

        /// <summary>
        /// <see cref="IClientSettingsService.NetworkSettings"/>
        /// </summary>
        public Global.Model.Settings.NetworkSettings NetworkSettings
        {
            get => m_NetworkSettings;
            private set
            {
                if (m_NetworkSettings != null && value != null && m_NetworkSettings.Equals(value)) return;

                m_NetworkSettings = value;
                OnPropertyChanged(nameof(NetworkSettings));
            }
        }


        /// <summary>
        /// <see cref="IClientSettingsService.ProtectionSettings"/>
        /// </summary>
        public Global.Model.Settings.ProtectionSettings ProtectionSettings
        {
            get => m_ProtectionSettings;
            private set
            {
                if (m_ProtectionSettings != null && value != null && m_ProtectionSettings.Equals(value)) return;

                m_ProtectionSettings = value;
                OnPropertyChanged(nameof(ProtectionSettings));
            }
        }

        /// <summary>
        /// <see cref="IClientSettingsService.TrackingProtectionSettingsCustomPreset"/>
        /// </summary>
        public CustomTrackingProtectionSettings TrackingProtectionSettingsCustomPreset
        {
            get
            {
                // The first read fetches the preset in silent mode, so reading the getter does not
                // itself raise PropertyChanged.
                if (m_TrackingProtectionSettingsCustomPreset == null)
                {
                    ReloadTrackingProtectionSettingsCustomPreset(true);
                }

                return m_TrackingProtectionSettingsCustomPreset;
            }
            set
            {
                // The save method raises no notification, so the setter raises it afterwards.
                // Callers that must not notify call the save method directly.
                SaveTrackingProtectionSettingsCustomPresetSilent(value);
                OnPropertyChanged(nameof(TrackingProtectionSettingsCustomPreset));
            }
        }
        #endregion
        /// <summary>
        /// The method caches the preset, converts it to protobuf, saves it through the API client
        /// and asks filter settings to refresh. It raises no PropertyChanged itself.
        /// </summary>
        [CreatesMappingFor(typeof(AnnoyancesBlockingSettings))]
        public void SaveTrackingProtectionSettingsCustomPresetSilent(CustomTrackingProtectionSettings trackingProtectionSettings)
        {
            // The cache is set before the service call, so if the save throws, the cache still
            // holds the new value.
            m_TrackingProtectionSettingsCustomPreset = trackingProtectionSettings;
            var trackingProtectionSettingsPreset = trackingProtectionSettings.FromSciter<CustomTrackingProtectionSettings,
                Global.Model.Protobuf.TrackingProtectionSettingsPreset>();

            // The preset is always saved to the service. Only the protection storage reload below
            // depends on the active level.
            m_ApiClient.SaveTrackingProtectionSettingsPreset(trackingProtectionSettingsPreset);

            m_Hub.Publish(new ClientTrackingProtectionFiltersSettingsUpdateRequiredMessage());

            // The protection settings storage is reloaded only when the active level is Custom,
            // because only then does the saved custom preset change the effective protection
            // settings. Reading GeneralTrackingProtectionSettings here may first fetch it from the
            // service.
            if (GeneralTrackingProtectionSettings.Level != TrackingSettingsLevel.Custom)
            {
                return;
            }
            m_ProtectionSettingsStorage.Reload();
        }

        /// <summary>
        /// The method fetches the custom preset from the service and converts it to the UI type. It
        /// then fills in the privacy filter count from the locally installed subscriptions.
        /// </summary>
        private void ReloadTrackingProtectionSettingsCustomPreset(bool isSilent = false)
        {
            var presetProto = m_ApiClient.GetTrackingProtectionSettingsCustomPreset();
            m_TrackingProtectionSettingsCustomPreset = presetProto.ToSciter<Global.Model.Protobuf.TrackingProtectionSettingsPreset,
                CustomTrackingProtectionSettings>();

            // This overwrites whatever count the converted preset carried. The same rule is used
            // by the hub handler for counter updates.
            m_TrackingProtectionSettingsCustomPreset.General.OtherPrivacyFiltersCount = GetOtherPrivacyFiltersEnabledCountInternal();

            m_Hub.Publish(new ClientTrackingProtectionFiltersSettingsUpdateRequiredMessage());

            // The lazy getter and the reset-to-level path both use silent mode. The hub message
            // above is published in either mode.
            if (isSilent)
            {
                return;
            }

            OnPropertyChanged(nameof(TrackingProtectionSettingsCustomPreset));
        }

        /// <summary>
        /// <see cref="IClientSettingsService.GeneralTrackingProtectionSettings"/>
        /// </summary>
        public GeneralTrackingProtectionSettings GeneralTrackingProtectionSettings
        {
            get
            {
                // The lazy load goes through ReloadGeneralTrackingProtectionSettings, which raises
                // PropertyChanged even during this first read, unlike the lazy preset getter.
                if (m_GeneralTrackingProtectionSettings == null)
                {
                    ReloadGeneralTrackingProtectionSettings();
                }
                return m_GeneralTrackingProtectionSettings;
            }
            set
            {
                // The value is cached, converted and saved to the service, and then the protection
                // storage is always reloaded. The preset save, by contrast, reloads it only when
                // the level is Custom.
                m_GeneralTrackingProtectionSettings = value;
                var generalTrackingProtectionSettings = value.FromSciter<GeneralTrackingProtectionSettings,
                    Global.Model.Protobuf.GeneralTrackingProtectionSettings>();

                m_ApiClient.SaveGeneralTrackingProtectionSettings(generalTrackingProtectionSettings);

                m_ProtectionSettingsStorage.Reload();

                m_Hub.Publish(new ClientTrackingProtectionFiltersSettingsUpdateRequiredMessage());

                OnPropertyChanged(nameof(GeneralTrackingProtectionSettings));
            }
        }

        /// <summary>
        /// <see cref="IClientSettingsService.WizardSettings"/>
        /// </summary>
        public WizardSettings WizardSettings
        {
            // GetWizardSettings always returns a new object or throws, so after one successful
            // read later reads do not call the service.
            get => m_WizardSettings ?? (m_WizardSettings = GetWizardSettings());
            set
            {
                // The value is saved to the service before the cache is updated, so if the save
                // throws, the old cached value remains.
                SetWizardSettings(value);
                m_WizardSettings = value;
            }
        }

        /// <summary>
        /// Proxies call from IClientSettingsService.
        /// </summary>
        public string CreateExportUrlForShareSettings()
        {
            // Failures are logged and rethrown, so the caller still sees the exception.
            try
            {
                Logger.InfoBeforeCall();
                var url = m_ApiClient.CreateExportUrlForShareSettings();
                Logger.InfoAfterCall();
                return url;
            }
            catch (Exception ex)
            {
                Logger.Error("[Sollenix.Service.ClientSettingsService.CreateExportUrlForShareSettings]: error in CreateExportUrlForShareSettings", ex);
                throw;
            }
        }

        /// <summary>
        /// Only IsWizardNeeded is copied from the service model into the UI model.
        /// SetWizardSettings copies the same single field back.
        /// </summary>
        private WizardSettings GetWizardSettings()
        {
            Global.Model.Settings.WizardSettings serviceWizardSettings = m_ApiClient.GetWizardSettings();
            return new WizardSettings
            {
                IsWizardNeeded = serviceWizardSettings.IsWizardNeeded
            };
        }

        private void SetWizardSettings(WizardSettings wizardSettings)
        {
            Global.Model.Settings.WizardSettings serviceWizardSettings = new Global.Model.Settings.WizardSettings
            {
                IsWizardNeeded = wizardSettings.IsWizardNeeded
            };

            m_ApiClient.SaveWizardSettings(serviceWizardSettings);
        }

        /// <summary>
        /// Unlike the preset reload, this method publishes no hub message. It does always raise
        /// PropertyChanged.
        /// </summary>
        private void ReloadGeneralTrackingProtectionSettings()
        {
            var generalTrackingProtectionSettings = m_ApiClient.GetGeneralTrackingProtectionSettings();
            m_GeneralTrackingProtectionSettings = generalTrackingProtectionSettings.ToSciter<Global.Model.Protobuf.GeneralTrackingProtectionSettings,
                GeneralTrackingProtectionSettings>();

            OnPropertyChanged(nameof(GeneralTrackingProtectionSettings));
        }

        /// <summary>
        /// Reset current level of custom preset settings to initial state (by level)
        /// </summary>
        public void ResetTrackingProtectionSettingsCustomPresetToLevel(TrackingSettingsLevel trackingSettingsLevel)
        {
            // The UI level enum is mapped to the protobuf enum before the call.
            var convertedLevel = BidirectionalMappingHelper.Convert<TrackingSettingsLevel, Global.Model.Protobuf.TrackingSettingsLevel>(trackingSettingsLevel);
            m_ApiClient.ResetTrackingProtectionSettingsCustomPresetToLevel(convertedLevel);
            // The preset is reloaded silently, so no PropertyChanged is raised for it here. The
            // protection storage is then reloaded to pick up the reset preset.
            ReloadTrackingProtectionSettingsCustomPreset(true);
            m_ProtectionSettingsStorage.Reload();
        }

        #region Proxied methods of the Backend service

        /// <summary>
        /// <see cref="IClientSettingsService.CheckProxyConfiguration"/>
        /// </summary>
        public bool CheckProxyConfiguration()
        {
            // The result from the service is returned unchanged, with entry and exit logged.
            Logger.Info(">>>");
            var result = m_ApiClient.CheckProxyConfiguration();
            Logger.Info("<<<");
            return result;
        }

        /// <summary>
        /// <see cref="IClientSettingsService.ResetSettingsToDefaults"/>
        /// </summary>
        public void ResetSettingsToDefaults()
        {
            // Failures are logged and not rethrown. The reset marker file is deleted in that case
            // so that it does not stay behind after a failed reset.
            try
            {
                Logger.InfoBeforeCall();
                ResetSettingsToDefaultsInner();
                Logger.InfoAfterCall();
            }
            catch (Exception ex)
            {
                FileUtils.DeleteQuietly(Locations.SettingsResetToDefaultsFile);
                Logger.Error("[Sollenix.Service.ClientSettingsService.ResetSettingsToDefaults]: Error in ResetSettingsToDefaults: {0}.", ex);
            }
        }

        private void ResetSettingsToDefaultsInner()
        {
            // The marker file is created first. Then the local user preferences and the service
            // settings are reset, and the app restarts last.
            FileUtils.Touch(Locations.SettingsResetToDefaultsFile);
            m_ClientUserPreferencesService.ResetToDefaults();
            m_ApiClient.ResetSettingsToDefaults();
            HideMainWindowAndRestartApp();
        }

        private MessageBoxResult ShowRestartAppPrompt(string promptTitle, string promptDescription)
        {
            // The dialog shows only Yes and No buttons, so callers compare the result with Yes.
            return MessageBoxEx.Show(promptTitle, promptDescription, MessageBoxButton.YesNo);
        }

        /// <summary>
        /// <see cref="IClientSettingsService.ResetAdvancedSettingsToDefaults"/>
        /// </summary>
        public void ResetAdvancedSettingsToDefaults()
        {
            // After the service resets, the fresh Windows advanced settings are fetched back and
            // saved through the storage.
            Logger.Info(">>>");
            m_ApiClient.ResetAdvancedSettingsToDefaults();
            var windowsAdvancedSettings = m_ApiClient.GetWindowsAdvancedSettings();
            m_WindowsAdvancedSettingsStorage.SaveValue(windowsAdvancedSettings);
            Logger.Info("<<<");
        }

        /// <summary>
        /// <see cref="IClientSettingsService.ExportSettings"/>
        /// </summary>
        public void ExportSettings(string exportPath)
        {
            try
            {
                Logger.Info(">>>");
                m_ApiClient.ExportSettings(exportPath);
                Logger.Info("<<<");
            }
            catch (Exception ex)
            {
                Logger.Error("[Sollenix.Service.ClientSettingsService.ExportSettings]: Error in ExportSettings: {0}.", ex);
                throw;
            }
        }

        /// <summary>
        /// <see cref="IClientSettingsService.ImportSettings"/>
        /// </summary>
        public bool ImportSettings(string importPath)
        {
            // The result starts as true, so both a finished import and a declined prompt return
            // true. Only an empty path or an exception returns false.
            var isImported = true;

            try
            {
                if (string.IsNullOrEmpty(importPath))
                {
                    Logger.Warn("importPath is null or empty");
                    return false;
                }

                // The user is asked first. Importing and restarting happen only on Yes.
                var result = ShowRestartAppPrompt(Resources.GeneralSettingsImportSettingsButtonText, Resources.GeneralSettingsImportSettingsDescription);
                if (result != MessageBoxResult.Yes)
                {
                    Logger.Verbose("Canceling import");
                    return isImported;
                }

                ImportSettingsInner(importPath);
                HideMainWindowAndRestartApp();
            }
            catch (Exception ex)
            {
                Logger.Error("[Sollenix.Ui.Impl.ClientSettingsService.ImportSettings]: An error occurred when importing settings {0}", ex);
                isImported = false;
            }

            return isImported;
        }

        /// <summary>
        /// <see cref="IClientSettingsService.ImportSettingsFromUrl"/>
        /// </summary>
        public bool ImportSettingsFromUrl(string settingsUrl)
        {
            // Unlike ImportSettings, this method shows no prompt and does not restart. It reloads
            // all settings in place, and an exception from Reload is caught below and turned into
            // false.
            try
            {
                if (string.IsNullOrEmpty(settingsUrl))
                {
                    Logger.Warn("Filter settings url is null or empty");
                    return false;
                }

                ImportSettingsInner(settingsUrl);
                Reload();
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("[Sollenix.Ui.Impl.ClientSettingsService.ImportSettingsFromUrl]: An error occurred when importing settings from URL {0}", ex);
                return false;
            }
        }

        private void HideMainWindowAndRestartApp()
        {
            // The reset message is published before the restart is requested, so subscribers
            // handle it while the app is still running.
            m_Hub.Publish(new ClientResetToDefaultsMessage());
            m_ClientAppStateControlService.RestartApp();
        }

        private void ImportSettingsInner(string importPath)
        {
            try
            {
                Logger.InfoBeforeCall();
                // The tracking caches are cleared before the service import, so the next read of
                // either tracking property fetches it again. They stay cleared even if the import
                // throws.
                ResetTrackingProtectionCache();
                m_ApiClient.ImportSettings(importPath);
                Logger.InfoAfterCall();
            }
            catch (Exception ex)
            {
                Logger.Error("[Sollenix.Service.ClientSettingsService.ImportSettings]: Error in ImportSettings: {0}.", ex);
                throw;
            }
        }

        private void ResetTrackingProtectionCache()
        {
            // we don't know if privacy settings customized
            // so we need to reset cached values
            
            m_GeneralTrackingProtectionSettings = null;
            m_TrackingProtectionSettingsCustomPreset = null;
        }
        
        /// <summary>
        /// <see cref="IClientSettingsService.ReinstallSslCertificate"/>
        /// </summary>
        public void ReinstallSslCertificate()
        {
            Logger.InfoBeforeCall();
            m_ApiClient.ReinstallSslCertificate();
            Logger.InfoAfterCall();
        }

        /// <summary>
        /// <see cref="IClientSettingsService.ApplyWizardSettings"/>
        /// </summary>
        public void ApplyWizardSettings(WizardViewModelSettings wizardSettings)
        {
            // Each nullable wizard value replaces the current setting only when it has a value,
            // and null keeps the current setting. All changes are made in place on the cached
            // settings objects.
            ProtectionSettings.IsAdBlockerEnabled = wizardSettings.IsAdBlockerEnabled ?? ProtectionSettings.IsAdBlockerEnabled;
            ProtectionSettings.IsLanguagesFiltersAutoDetectionEnabled =
                wizardSettings.IsLanguagesFiltersAutoDetectionEnabled ?? ProtectionSettings.IsLanguagesFiltersAutoDetectionEnabled;

            // This value is assigned without a fallback, unlike the ones around it.
            NetworkSettings.IsFilterHttpsEnabled = wizardSettings.IsFilterHttpsEnabled;
            NetworkSettings.FilterEvCertificates = wizardSettings.FilterEvCertificates ?? NetworkSettings.FilterEvCertificates;

            ProtectionSettings.IsBrowsingSecurityEnabled = wizardSettings.IsBrowsingSecurityEnabled ?? ProtectionSettings.IsBrowsingSecurityEnabled;

            ProtectionSettings.IsPopupNotificationsEnabled = wizardSettings.IsPopupNotificationsEnabled ?? ProtectionSettings.IsPopupNotificationsEnabled;

            // Turning popups off also turns sound notifications off. Turning popups on leaves the
            // sound setting as it was.
            if (!ProtectionSettings.IsPopupNotificationsEnabled) ProtectionSettings.IsSoundNotificationsEnabled = false;

            ProtectionSettings.IsStealthModeEnabled = wizardSettings.IsStealthModeEnabled ?? ProtectionSettings.IsStealthModeEnabled;
            ProtectionSettings.IsExtensionsEnabled = wizardSettings.IsExtensionsEnabled ?? ProtectionSettings.IsExtensionsEnabled;
            // The chained assignment sets all three stealth options to the same ultimate-mode
            // value, whether that value is true or false.
            ProtectionSettings.StealthModeSettings.BlockFirstPartyCookies =
                ProtectionSettings.StealthModeSettings.BlockBrowserPushApi =
                    ProtectionSettings.StealthModeSettings.BlockBrowserLocationApi = wizardSettings.IsUltimateModeEnabled;
        }

        /// <summary>Updates safebrowsing.</summary>
        public Global.Model.Protobuf.EntityUpdateStatus PerformSafebrowsingUpdate()
        {
            // The update status from the service is returned as it is.
            Logger.Verbose("[Sollenix.Ui.Impl.ClientSettingsService.PerformSafebrowsingUpdate]:");
            return m_ApiClient.PerformSafebrowsingUpdate();
        }

        /// <summary>Updates CRLite.</summary>
        public Global.Model.Protobuf.EntityUpdateStatus PerformCrliteUpdate()
        {
            Logger.Verbose("[Sollenix.Ui.Impl.ClientSettingsService.PerformCrliteUpdate]:");
            return m_ApiClient.PerformCrliteUpdate();
        }

        /// <summary>
        /// Null settings give Debug. Trace logs win over debug mode, and otherwise the level is
        /// Debug or Info. For example, EnableTraceLogs true with DebugMode true gives Trace, and
        /// both false gives Info.
        /// </summary>
        private void SetLogLevel()
        {
            var generalSettings = GeneralSettings;
            if (generalSettings == null)
            {
                Logger.Level = LogLevel.Debug;
                return;
            }

            if (generalSettings.EnableTraceLogs)
            {
                Logger.Level = LogLevel.Trace;
                return;
            }

            Logger.Level = generalSettings.DebugMode
                               ? LogLevel.Debug
                               : LogLevel.Info;
        }

        private int GetOtherPrivacyFiltersEnabledCountInternal()
        {
            // The filter here must stay identical to the one in
            // OnTrackingFilterCounterUpdateRequired, or the count will differ between a preset
            // reload and a counter update.
            return m_FilterSubscriptionService.InstalledFilterSubscriptions.Count(it => it.Type == FilterSubscriptionType.Standard 
                                                                                   && it.FilterSubscriptionGroup.GroupId == TrackingFilterGroupId
                                                                                   && it.IsEnabled
                                                                                   && it.FilterId != TrackingFilterId
                                                                                   && it.FilterId != StealthModeFilterId);
        }

        #endregion

        #region IDisposable implementation
        public void Dispose()
        {
            // The Reloaded handlers are detached before the storages are disposed. The tokens
            // afterwards end the hub subscriptions.
            m_GeneralSettingsStorage.Reloaded -= OnGeneralSettingsReloaded;
            m_NetworkSettingsStorage.Reloaded -= OnNetworkSettingsReloaded;
            m_UserscriptSettingsStorage.Reloaded -= OnUserscriptSettingsReloaded;
            m_WindowsAdvancedSettingsStorage.Reloaded -= OnWindowsAdvancedSettingsReloaded;
            m_ProtectionSettingsStorage.Reloaded -= OnProtectionSettingsReloaded;

            m_GeneralSettingsStorage?.Dispose();
            m_NetworkSettingsStorage?.Dispose();
            m_ProtectionSettingsStorage?.Dispose();
            m_UserscriptSettingsStorage?.Dispose();
            m_WindowsAdvancedSettingsStorage?.Dispose();

            m_ServiceWrongProxyPortMessageToken?.Dispose();
            m_TrackingFilterCounterUpdateRequiredToken?.Dispose();
            m_TrackingPresetChangedToken?.Dispose();
        }
        #endregion

        #region IReloadable implementation
        public void Reload()
        {
            try
            {
                // The storages are reloaded first, then both tracking settings are fetched from
                // the service. The preset reload is non-silent, so it raises PropertyChanged.
                // Errors are logged and rethrown.
                m_GeneralSettingsStorage?.Reload();
                m_NetworkSettingsStorage?.Reload();
                m_ProtectionSettingsStorage?.Reload();
                m_UserscriptSettingsStorage?.Reload();
                m_WindowsAdvancedSettingsStorage?.Reload();
                ReloadGeneralTrackingProtectionSettings();
                ReloadTrackingProtectionSettingsCustomPreset();
            }
            catch (Exception ex)
            {
                Logger.Error("[Sollenix.Service.ClientSettingsService.Reload]: error when reload settings", ex);
                throw;
            }
        }
        #endregion
    }
}
