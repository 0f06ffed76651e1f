/*
 * Holds the choices made in a first-run setup wizard and applies them to the client's settings,
 * filter subscriptions and assistant userscript. Each bound property setter raises PropertyChanged
 * only on a real change. The class handles its own event and looks up an action in
 * mapPropertyToSetting that copies the new value into the WizardViewModelSettings object or into
 * one of the two filter-status dictionaries. Nothing reaches the services until Apply is called.
 * Apply then hands the staged object and dictionaries over, at once when the client locator is
 * connected or on a pool thread after waiting for a connection.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SolleNix.Utils.Common;
using SolleNix.Utils.Logging;
using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Windows;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.Helpers;
using Sollenix.UI;
using Sollenix.UI.Model;
using Sollenix.UI.Service;

#endregion

namespace Sollenix.ViewModel.Wizard
{
    /// <summary>
    /// Changes are staged in three places (vm, FilterIdsStatuses, GroupIdsStatuses) and committed
    /// only by ApplySettings. The event subscription made in the constructor is what keeps the
    /// staging in step with the bound properties.
    /// </summary>
    public class WizardViewModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// Number of seconds to wait for sollenix client locator service
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private const int WAIT_SOLLENIX_SERVICE_IS_CONNECTED_SECONDS = 90;

        /// <summary>
        /// Url to assistant userscript
        /// </summary>
        private const string AssistantScriptUrl = "https://userscripts.adtidy.org/release/assistant/";

        /// <summary>
        /// Url to beta assistant userscript
        /// </summary>
        private const string AssistantBetaScriptUrl = "https://userscripts.adtidy.org/beta/assistant/";

        #endregion

        #region Private fields

        /// <summary>
        /// Receives only values mirrored through mapPropertyToSetting. A property whose value never
        /// changes leaves its counterpart here at this object's own default. The whole object is
        /// passed to ApplyWizardSettings.
        /// </summary>
        private readonly WizardViewModelSettings vm;

        /// <summary>
        /// Contains filter identifiers from wizard pages
        /// </summary>
        private readonly Dictionary<int, bool?> FilterIdsStatuses;

        /// <summary>
        /// Contains group identifiers from wizard pages
        /// </summary>
        private readonly Dictionary<int, bool?> GroupIdsStatuses;

        /// <summary>
        /// Sollenix Client Settings service
        /// </summary>
        private readonly IClientSettingsService clientSettingsService;

        /// <summary>
        /// Sollenix Client Browser service
        /// </summary>
        private readonly IClientBrowserService clientBrowserService;

        /// <summary>
        /// Sollenix Client Settings service
        /// </summary>
        private readonly IClientSettingsService aguardSettings;

        /// <summary>
        /// Userscripts settings service
        /// </summary>
        private readonly IClientUserscriptService _clientUserscriptService;

        /// <summary>
        /// Filter subscription service
        /// </summary>
        private readonly IClientFilterSubscriptionService _clientFilterSubscriptionService;

        /// <summary>
        /// Contains changes that needs to be made to AG settings
        /// will be stored in WizardViewModelSettings
        /// </summary>
        private readonly Dictionary<string, Action> mapPropertyToSetting;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navigator">Navigator</param>
        public WizardViewModel(Navigator navigator)
        {
            vm = new WizardViewModelSettings();

            // A null value means the wizard never changed that filter. An entry becomes true or
            // false only when the matching property's map action runs.
            FilterIdsStatuses = new Dictionary<int, bool?>() {
               { 10, null}, //useful
               { 4, null}, //social
               { 14, null}, //anoyances
               { 3, null} //spyware
            };

            // The only write to this entry is the HTTPS action in the map, which always stores
            // true.
            GroupIdsStatuses = new Dictionary<int, bool?>() {
                { 15, null } //language
            };

            Navigator = navigator;
            // aguardSettings and clientSettingsService both resolve IClientSettingsService.
            // Property initialisation and ApplySettings use aguardSettings, while DefaultBrowser
            // reads from clientSettingsService.
            aguardSettings = ClientServiceLocator.IoC.Resolve<IClientSettingsService>();
            _clientUserscriptService = ClientServiceLocator.IoC.Resolve<IClientUserscriptService>();
            clientSettingsService = ClientServiceLocator.IoC.Resolve<IClientSettingsService>();
            clientBrowserService = ClientServiceLocator.IoC.Resolve<IClientBrowserService>();
            _clientFilterSubscriptionService = ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>();

            // Settings map
            mapPropertyToSetting = new Dictionary<string, Action>() {
                { nameof(IsAdBlockerEnabled), () => vm.IsAdBlockerEnabled = IsAdBlockerEnabled },
                { nameof(IsFiltersAutoDetectEnabled), () => vm.IsLanguagesFiltersAutoDetectionEnabled = IsFiltersAutoDetectEnabled },
                { nameof(FilterEvCertificates), () => vm.FilterEvCertificates = FilterEvCertificates },
                { nameof(IsFilterHttpsEnabled), () =>
                {
                    // Runs on every change of IsFilterHttpsEnabled, on to false as well as off to
                    // true.
                    vm.IsFilterHttpsEnabled = IsFilterHttpsEnabled;
                    // Marks group 15 as true regardless of the new HTTPS value, so after the first
                    // change the group is no longer null.
                    GroupIdsStatuses[15] = true;
                } },
                { nameof(IsBrowsingSecurityEnabled), () => vm.IsBrowsingSecurityEnabled = IsBrowsingSecurityEnabled },
                { nameof(IsNotifyEnabled), () => vm.IsPopupNotificationsEnabled = IsNotifyEnabled },
                { nameof(IsStealthModeEnabled), () => vm.IsStealthModeEnabled = IsStealthModeEnabled },

                { nameof(IsUltimateModeEnabled), () => vm.IsUltimateModeEnabled = IsUltimateModeEnabled },
                { nameof(IsExtensionsEnabled), () => vm.IsExtensionsEnabled = IsExtensionsEnabled },

                { nameof(IsShowUsefulAdEnabled), () => FilterIdsStatuses[10] = IsShowUsefulAdEnabled },
                { nameof(IsSocialFilterEnabled), () => FilterIdsStatuses[4] = IsSocialFilterEnabled },
                { nameof(IsAnnoyancesRemoved), () => FilterIdsStatuses[14] = IsAnnoyancesRemoved },
                { nameof(IsSpywareFilterEnabled), () => FilterIdsStatuses[3] = IsSpywareFilterEnabled },
            };

            // Must be subscribed before InitializeProperties runs, otherwise the initial
            // assignments would change the fields without being mirrored into vm or the
            // dictionaries.
            PropertyChanged += WizardViewModel_PropertyChanged;

            InitializeProperties();
        }

        /// <summary>
        /// Seeds the properties from defaults and, when connected, from current client settings.
        /// Only assignments that differ from the current field value raise events and so reach the
        /// staging objects.
        /// </summary>
        private void InitializeProperties()
        {
            // The backing field starts false, so this assignment raises a change and stores
            // vm.IsFilterHttpsEnabled = true and GroupIdsStatuses[15] = true. The three false
            // assignments after it match their fields, hit the setters' early return and leave
            // FilterIdsStatuses[4] and [3] null.
            IsFilterHttpsEnabled = true;
            IsSocialFilterEnabled = false;
            IsSpywareFilterEnabled = false;
            IsUltimateModeEnabled = false;

            // The release path prefix is checked before the beta one, so a release script wins
            // when both are installed.
            var assistantUserscript = GetUserscript(AssistantScriptUrl)
                ?? GetUserscript(AssistantBetaScriptUrl);

            // With neither script installed the checkbox starts unchecked.
            IsAssistantEnabled = assistantUserscript?.IsEnabled ?? false;

            // When disconnected, the settings-backed properties below keep their false defaults
            // and their map actions do not run.
            if (!ClientServiceLocator.IsConnected) return;

            // Initialize properties
            IsAdBlockerEnabled = aguardSettings.ProtectionSettingsUI.IsAdBlockerEnabled;
            // Each of these mirrors into vm only when the loaded value is true, because a false
            // value equals the untouched backing field.
            IsFiltersAutoDetectEnabled = aguardSettings.ProtectionSettingsUI.IsLanguagesFiltersAutoDetectionEnabled;
            IsShowUsefulAdEnabled = aguardSettings.GeneralSettingsUI.IsShowUsefulAdEnabled;
            FilterEvCertificates = aguardSettings.NetworkSettingsUI.FilterEvCertificates;
            IsBrowsingSecurityEnabled = aguardSettings.ProtectionSettingsUI.IsBrowsingSecurityEnabled;
            IsNotifyEnabled = aguardSettings.ProtectionSettingsUI.IsPopupNotificationsEnabled;
            IsStealthModeEnabled = aguardSettings.ProtectionSettingsUI.IsStealthModeEnabled;
            IsExtensionsEnabled = aguardSettings.ProtectionSettingsUI.IsExtensionsEnabled;
        }

        /// <summary>
        /// Handles this object's own PropertyChanged and dispatches to the staging action for the
        /// changed property.
        /// </summary>
        private void WizardViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propertyName = e.PropertyName;
            // Names with no map entry, such as IsAssistantEnabled, are ignored here.
            // IsAssistantEnabled is read directly in ApplySettings instead.
            if (!mapPropertyToSetting.TryGetValue(propertyName, out var action)) return;

            action();
        }

        /// <summary>
        /// Applies the settings chosen in the wizard
        /// </summary>
        public void Apply()
        {
            // Applies at once when connected. Otherwise it defers the work and returns before
            // anything is applied.
            Logger.Info("Applying settings from the initial wizard");

            if (!ClientServiceLocator.IsConnected)
            {
                Logger.Info(
                    "Client locator isn't connected. Trying to connect within {0} seconds", 
                    WAIT_SOLLENIX_SERVICE_IS_CONNECTED_SECONDS);

                // The wait runs on a pool thread so the caller is not blocked. ApplySettings
                // therefore runs on that thread, and it reads the staged values as they are at
                // that later time.
                FastThreadPool.SubmitTask(() =>
                {
                    // Succeeds only if IsConnected becomes true within
                    // WAIT_SOLLENIX_SERVICE_IS_CONNECTED_SECONDS. If it does not, the wizard's
                    // choices are discarded apart from the warning in the log.
                    if (ThreadingUtils.WaitFor(() => ClientServiceLocator.IsConnected,
                        TimeSpan.FromSeconds(WAIT_SOLLENIX_SERVICE_IS_CONNECTED_SECONDS)))
                    {
                        ApplySettings();
                    }
                    else
                    {
                        Logger.Warn("Client locator is still not connected. Wizard settings will not be applied");
                    }
                });

                // Returning here keeps the synchronous call below from running against a
                // disconnected locator.
                return;
            }

            ApplySettings();
        }

        /// <summary>
        /// Commits the staged state in a fixed order: filter and group statuses first, then the vm
        /// settings object, then the assistant userscript flag.
        /// </summary>
        private void ApplySettings()
        {
            // Apply filter statuses
            _clientFilterSubscriptionService.ApplyFilterStatusesFromWizard(FilterIdsStatuses, GroupIdsStatuses);

            // Passes the same vm instance that the map actions have been writing to.
            aguardSettings.ApplyWizardSettings(vm);
            // Looked up again here rather than kept from InitializeProperties, using the same
            // release-then-beta order.
            var assistantUserscript = GetUserscript(AssistantScriptUrl)
                ?? GetUserscript(AssistantBetaScriptUrl);

            // If no assistant script matches either prefix, the user's IsAssistantEnabled choice
            // is not stored anywhere.
            if (assistantUserscript != null)
            {
                assistantUserscript.IsEnabled = IsAssistantEnabled;
            }

            Logger.Info("Settings were applied successfully");
        }

        /// <summary>
        /// Returns the first userscript whose Path begins with the given prefix, or null when none
        /// does or the list is empty.
        /// </summary>
        private UserscriptUI GetUserscript(string pathPrefix)
        {
            return _clientUserscriptService.Userscripts.FirstOrDefault(x => StringUtils.StartsWith(x.Path, pathPrefix));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets view model name
        /// </summary>
        public override string DisplayName => "Wizard";

        /// <summary>
        /// Gets the navigator
        /// </summary>
        public Navigator Navigator { get; }

        /// <summary>
        /// Gets or sets whether ad blocking is enabled
        /// </summary>
        public bool IsAdBlockerEnabled
        {
            get => _isAdBlockerEnabled;
            set
            {
                // This equality guard means assigning the current value raises no event, so the
                // matching map action runs only on an actual change.
                if (value == _isAdBlockerEnabled) return;

                _isAdBlockerEnabled = value;
                // Raised as a literal string rather than nameof. It must still equal the map key
                // nameof(IsAdBlockerEnabled), or ad-blocker changes would not be staged.
                OnPropertyChanged("IsAdBlockerEnabled");
            }
        }

        /// <summary>
        /// Gets or sets whether auto detection of user language is enabled
        /// </summary>
        public bool IsFiltersAutoDetectEnabled
        {
            get => _isFiltersAutoDetectEnabled;
            set
            {
                if (value == _isFiltersAutoDetectEnabled) return;

                _isFiltersAutoDetectEnabled = value;
                OnPropertyChanged(nameof(IsFiltersAutoDetectEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether useful ads are enabled
        /// </summary>
        public bool IsShowUsefulAdEnabled
        {
            get => _isShowUsefulAdEnabled;
            set
            {
                if (value == _isShowUsefulAdEnabled) return;

                _isShowUsefulAdEnabled = value;
                OnPropertyChanged(nameof(IsShowUsefulAdEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether browsing security is enabled
        /// </summary>
        public bool IsBrowsingSecurityEnabled
        {
            get => _isBrowsingSecurityEnabled;
            set
            {
                if (value == _isBrowsingSecurityEnabled) return;

                _isBrowsingSecurityEnabled = value;
                OnPropertyChanged(nameof(IsBrowsingSecurityEnabled));
            }
        }

        /// <summary>
        /// Sets whether user has chosen ultimate mode
        /// </summary>
        public bool IsUltimateModeEnabled
        {
            // Mapped to vm.IsUltimateModeEnabled. Because InitializeProperties assigns false to a
            // field that is already false, that action runs only if the user changes the value
            // later.
            get => _isUltimateModeEnabled;
            set
            {
                if (value == _isUltimateModeEnabled) return;

                _isUltimateModeEnabled = value;
                OnPropertyChanged(nameof(IsUltimateModeEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether notifications are enabled
        /// </summary>
        public bool IsNotifyEnabled
        {
            get => _isNotifyEnabled;
            set
            {
                if (value == _isNotifyEnabled) return;

                _isNotifyEnabled = value;
                OnPropertyChanged(nameof(IsNotifyEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether social filter is enabled
        /// </summary>
        public bool IsSocialFilterEnabled
        {
            get => _isSocialFilterEnabled;
            set
            {
                if (value == _isSocialFilterEnabled) return;

                _isSocialFilterEnabled = value;
                OnPropertyChanged(nameof(IsSocialFilterEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether annoyances are filtered
        /// </summary>
        public bool IsAnnoyancesRemoved
        {
            get => _isAnnoyancesRemoved;
            set
            {
                if (value == _isAnnoyancesRemoved) return;

                _isAnnoyancesRemoved = value;
                OnPropertyChanged(nameof(IsAnnoyancesRemoved));
            }
        }

        /// <summary>
        /// Gets or sets whether spyware filter is enabled
        /// </summary>
        public bool IsSpywareFilterEnabled
        {
            get => _isSpywareFilterEnabled;
            set
            {
                if (value == _isSpywareFilterEnabled) return;

                _isSpywareFilterEnabled = value;
                OnPropertyChanged(nameof(IsSpywareFilterEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether stealth mode is enabled
        /// </summary>
        public bool IsStealthModeEnabled
        {
            // Backed by _stealthModeEnable. The raised name is still nameof(IsStealthModeEnabled),
            // which is the name the map looks up.
            get => _stealthModeEnable;
            set
            {
                if (value == _stealthModeEnable) return;

                _stealthModeEnable = value;
                OnPropertyChanged(nameof(IsStealthModeEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether extensions are enabled
        /// </summary>
        public bool IsExtensionsEnabled
        {
            get => _isExtensionsEnabled;
            set
            {
                if (value == _isExtensionsEnabled) return;

                _isExtensionsEnabled = value;
                OnPropertyChanged(nameof(IsExtensionsEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether assistant userscript is enabled
        /// </summary>
        public bool IsAssistantEnabled
        {
            // Has no map entry. Its value takes effect only when ApplySettings copies it onto the
            // matching userscript.
            get => _isAssistantEnabled;
            set
            {
                if (value == _isAssistantEnabled) return;

                _isAssistantEnabled = value;
                OnPropertyChanged(nameof(IsAssistantEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether https filtering is enabled
        /// </summary>
        public bool IsFilterHttpsEnabled
        {
            get => _isFilterHttpsEnabled;
            set
            {
                if (value == _isFilterHttpsEnabled) return;

                _isFilterHttpsEnabled = value;
                OnPropertyChanged(nameof(IsFilterHttpsEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether ev certificates are filtered
        /// </summary>
        public bool FilterEvCertificates
        {
            get => _filterEvCertificates;
            set
            {
                if (value == _filterEvCertificates) return;

                _filterEvCertificates = value;
                OnPropertyChanged(nameof(FilterEvCertificates));
            }
        }

        /// <summary>
        /// Gets default browser if it is supported
        /// </summary>
        public FilteredApplicationUI DefaultBrowser
        {
            get
            {
                // Only a found browser is cached. A null result from any check below is recomputed
                // on every read.
                if (_defaultBrowser != null) 
                    return _defaultBrowser;

                // Get default browser executable name
                string execName = BrowserUtils.GetSystemDefaultBrowser(null);
                // No default browser name from the system means nothing to match against the
                // filtered applications.
                if (string.IsNullOrEmpty(execName))
                    return null;

                // Check if it is supported
                if (!clientBrowserService.IsSupported(execName))
                {
                    // An unsupported browser yields null before the filtered-application list is
                    // searched.
                    return null;
                }

                // Requires an exact Name match with the executable name and the Browser
                // application type. If no entry matches, null is cached, so the lookup repeats on
                // the next read.
                _defaultBrowser = clientSettingsService.NetworkSettingsUI.FilteredApplications
                    .FirstOrDefault(application => application.Name == execName 
                        && application.ApplicationType == FilteredApplicationType.Browser);

                return _defaultBrowser;
            }
        }

        #region Private fields

        /// <summary>
        /// All backing fields start false. The setters' equality checks compare against these,
        /// which decides whether an initial assignment is staged.
        /// </summary>
        private bool _isAdBlockerEnabled;
        private bool _isFiltersAutoDetectEnabled;
        private bool _isShowUsefulAdEnabled;
        private bool _isBrowsingSecurityEnabled;
        private bool _isNotifyEnabled;
        private bool _isAnnoyancesRemoved;
        private bool _isSocialFilterEnabled;
        private bool _isSpywareFilterEnabled;
        private bool _isUltimateModeEnabled;
        private bool _stealthModeEnable;
        private bool _isExtensionsEnabled;
        private bool _isAssistantEnabled;
        private bool _isFilterHttpsEnabled;
        private bool _filterEvCertificates;
        /// <summary>
        /// Lazily filled by DefaultBrowser and kept once a non-null match has been found.
        /// </summary>
        private FilteredApplicationUI _defaultBrowser;

        #endregion

        #endregion
    }
}
