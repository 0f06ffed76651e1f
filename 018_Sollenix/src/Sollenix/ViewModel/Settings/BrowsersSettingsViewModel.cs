using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Sollenix.Global;
using Sollenix.Global.Model.Browser;
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using SolleNix.Utils.Logging;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Windows;

namespace Sollenix.ViewModel.Settings
{
    public class BrowsersSettingsViewModel : SettingsModelBase
    {
        private readonly IClientSettingsService _clientSettingsService;
        private readonly IClientBrowserService _clientBrowserService;
        private readonly IClientUserscriptService _clientUserscriptService;

        private ICommand _openExtensionStoreCommand;
        private FilteredBrowserUI _filteredBrowser;
        private FormattedTextViewModel _browsersDescriptionViewModel;
        private bool _isUnknownBrowser;

        public BrowsersSettingsViewModel(IClientSettingsService settingsService, IClientBrowserService clientBrowserService, IClientUserscriptService userscriptService)
        {
            _clientSettingsService = settingsService;
            _clientBrowserService = clientBrowserService;
            _clientUserscriptService = userscriptService;

            IsEnabled = true;

            // This subscription keeps the view model reachable from the service until OnDispose
            // removes it, so the two must stay paired.
            _clientBrowserService.BrowserConfigChanged += OnBrowserConfigChanged;

            // The only text action in the description opens the extension help link in a browser.
            _browsersDescriptionViewModel = new FormattedTextViewModel(Resources.AdvancedSettingsWindowBrowsersDescriptionLinkExtension, new[] { new TextActionMap(null, () => App.OpenBrowser(Global.Settings.ForwardLinks.BrowserExtensionHelp)) });

            IconKey = "BrowserExtensionSetting";
        }

        private void OnBrowserConfigChanged(object sender, EventArgs e)
        {
            UpdateManifest();
        }

        protected override void OnDispose()
        {
            _clientBrowserService.BrowserConfigChanged -= OnBrowserConfigChanged;

            base.OnDispose();
        }

        #region ICommands

        /// <summary>
        /// Opens store with current browser
        /// </summary>
        public ICommand OpenExtensionStoreCommand => _openExtensionStoreCommand ?? (_openExtensionStoreCommand = new DelegateCommand(() =>
        {
            // FilteredBrowser stays null until UpdateManifest has run, so the store URL may be
            // built from a null name.
            var url = BrowserExtensionUtils.GetExtensionUrl(FilteredBrowser?.MainAppInstance.Name);
            App.OpenBrowser(url);
        }));

        #endregion

        public override string DisplayName => "SettingsBrowsers";

        /// <summary>
        /// Allows you to determine whether the legacy assistant is activated
        /// </summary>
        public UserscriptUI LegacyAssistantUserscript => _clientUserscriptService.Userscripts
            .FirstOrDefault(a => string.Equals(a.Name, "SolleNix Assistant") || string.Equals(a.Name, "SolleNix Assistant (Beta)"));

        /// <summary>
        /// The getter returns false when neither assistant name matches. Each access searches the
        /// userscript list again, by exact name equality.
        /// </summary>
        public bool UseLegacyAssistantUserscript
        {
            get { return LegacyAssistantUserscript?.IsEnabled == true; }
            set
            {
                // With no matching userscript, the set is ignored and no change notification is
                // raised.
                if (LegacyAssistantUserscript == null) return;

                LegacyAssistantUserscript.IsEnabled = value;

                OnPropertyChanged(nameof(UseLegacyAssistantUserscript));
            }
        }

        public FilteredBrowserUI FilteredBrowser
        {
            get { return _filteredBrowser; }
            set
            {
                _filteredBrowser = value;
                // The setter always notifies, even for the same instance. The unknown-browser flag
                // and the legacy toggle are also re-announced because the view reads them
                // alongside the browser.
                OnPropertyChanged("FilteredBrowser");
                OnPropertyChanged("IsUnknownBrowser");
                OnPropertyChanged("UseLegacyAssistantUserscript");
            }
        }

        private FilteredBrowserUI GetFilteredBrowser()
        {
            // Get default browser
            string defaultBrowser;
            // A null or empty result is replaced by the localized "unknown" text. That text is
            // then used for matching, for the generated entry's name and for the support check.
            defaultBrowser = BrowserUtils.GetSystemDefaultBrowser();
            if (string.IsNullOrEmpty(defaultBrowser))
            {
                defaultBrowser = Resources.AdvancedSettingsWindowBrowsersUnknown;
            }

            var filteredApplications = _clientSettingsService.NetworkSettingsUI?.FilteredApplications;
            if (filteredApplications == null)
            {
                Logger.Verbose("NetworkSettingsUI/FilteredApplications are null");
            }

            // Try to find filter application by name
            var filteredApplicationUI = filteredApplications
                ?.FirstOrDefault(a => (a.Name == defaultBrowser
                                       || a.ExecutableNames != null
                                       && a.ExecutableNames.Any(b => b.Contains(defaultBrowser)))
                                      && a.ApplicationType == FilteredApplicationType.Classic);

            // A match needs Classic type plus either an exact name or an executable name
            // containing the browser string as a case-sensitive substring, so "chrome" matches
            // "chrome.exe". Null settings or no match land here and produce a generated entry.
            if (filteredApplicationUI == null)
            {
                // If filtered application is not exists - generate it
                filteredApplicationUI = new FilteredApplicationUI
                {
                    Name = defaultBrowser,
                    ApplicationType = FilteredApplicationType.Classic
                };
                // The flag is set before FilteredBrowser is assigned, and the FilteredBrowser
                // setter raises its notification once more afterwards.
                IsUnknownBrowser = true;
            }
            else
            {
                IsUnknownBrowser = false;
            }

            // Get default browser manifest
            var manifest = _clientBrowserService.GetDefaultBrowserManifest();

            // Create current browser configuration ui model
            var browser = new FilteredBrowserUI(filteredApplicationUI, manifest);

            // Support is checked against the raw default-browser string, not the matched entry. An
            // unsupported browser is forced to Uninstalled, overriding whatever state
            // FilteredBrowserUI derived.
            if (!_clientBrowserService.IsSupported(defaultBrowser))
            {
                // Current browser is not supported
                browser.BrowserState = BrowserApplicationState.Uninstalled;
            }

            return browser;
        }

        /// <summary>
        /// Every call rebuilds the whole model and replaces the instance, so bindings always see a
        /// fresh object rather than an updated one.
        /// </summary>
        public void UpdateManifest()
        {
            FilteredBrowser = GetFilteredBrowser();
        }

        public bool IsUnknownBrowser
        {
            get { return _isUnknownBrowser; }
            set
            {
                _isUnknownBrowser = value;
                OnPropertyChanged("IsUnknownBrowser");
            }
        }

        public FormattedTextViewModel BrowsersDescriptionViewModel
        {
            get { return _browsersDescriptionViewModel; }
            set
            {
                _browsersDescriptionViewModel = value;
                OnPropertyChanged(nameof(BrowsersDescriptionViewModel));
            }
        }
    }
}
