/*
 * Drives a settings window with ten tabs keyed 0 to 9, each a MenuItemViewModel given a factory
 * that resolves its services from ClientServiceLocator.IoC. A tab is chosen either by index
 * through SelectedMenuItemIndex or by name through OpenSettingsTab, which turns the name into an
 * index with a lazily built name-to-index map. Both routes end in OpenSettingsTabByIndex, which
 * swaps SettingsContentViewModel. The tab table must exist before the map or any selection is
 * used, and the constructor ensures this. Whether the menu is collapsed is kept in
 * UI.UserPreferences and toggled by SettingsExpanderSwitchCommand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Logging;

namespace Sollenix.ViewModel.Settings
{
    public class SettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Built on first read of SettingsTabNameMapping: each tab's DisplayName maps to that tab's
        /// key in settingsTabs.
        /// </summary>
        private Dictionary<string, int> settingsTabNameMapping;
        private Dictionary<int, MenuItemViewModel<SettingsModelBase>> settingsTabs;
        /// <summary>
        /// Cached content view: the constructor seeds it, OpenSettingsTabByIndex replaces it and
        /// OnDispose clears it.
        /// </summary>
        private ViewModelBase settingsContentViewModel;
        private int selectedMenuItemIndex;
        private ICommand settingsExpanderSwitchCommand;

        #region Trick methods

        private Dictionary<string, int> SettingsTabNameMapping
        {
            // Built from settingsTabs, so it must not be read before InitializeSettingsViewModel
            // has run; once built it is never rebuilt.
            get { return settingsTabNameMapping ?? (settingsTabNameMapping = GetSettingTabNameDictionary()); }
        }

        #endregion

        public SettingsViewModel()
        {
            // The tabs must exist before First is called, since First throws on a null source.
            InitializeSettingsViewModel();
            var firstTab = settingsTabs.First();
            // Assigned to the field, not the property, so no change notification is raised during
            // construction; selectedMenuItemIndex stays at its default of 0.
            settingsContentViewModel = firstTab.Value.Instance;
        }

        private void InitializeSettingsViewModel()
        {
            // Keeps a second call from replacing the table and its tab instances.
            if (settingsTabs != null)
                return;

            // Keys are the menu positions. GetGeneralSettings relies on key 0 holding the general
            // tab, and each factory resolves its services from the container when it is invoked.
            settingsTabs = new Dictionary<int, MenuItemViewModel<SettingsModelBase>>
            {
                {0, new MenuItemViewModel<SettingsModelBase>(() => new GeneralSettingsViewModel(Sollenix.Global.Localization.Localization.ApplicationLanguage, ClientServiceLocator.IoC.Resolve<IClientSettingsService>(), ClientServiceLocator.IoC.Resolve<IClientStatisticService>(), ClientServiceLocator.IoC.Resolve<IClientSupportService>())
                    , Resources.GeneralSettingsTitle, "SettingsGeneral")},
                {1, new MenuItemViewModel<SettingsModelBase>(() => new AdBlockerSettingsViewModel(ClientServiceLocator.IoC.Resolve<IClientSettingsService>(), ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>()), Resources.AdvancedSettingsWindowAdBlocker, "SettingsAdBlocker")},
                {2, new MenuItemViewModel<SettingsModelBase>(() => new StealthModeSettingsViewModel(ClientServiceLocator.IoC.Resolve<IClientSettingsService>()), Resources.StealthModeSettingsTitle, "SettingsStealthMode")},
                {3, new MenuItemViewModel<SettingsModelBase>(() => new BrowsingSecuritySettingsViewModel(ClientServiceLocator.IoC.Resolve<IClientSettingsService>()), Resources.AdvancedSettingsWindowBrowsingSecurity, "SettingsBrowsingSecurity")},
                {4, new MenuItemViewModel<SettingsModelBase>(() => new DnsSettingsViewModel(ClientServiceLocator.IoC.Resolve<IClientSettingsService>(), ClientServiceLocator.IoC.Resolve<IClientDnsService>(), ClientServiceLocator.IoC.Resolve<IClientDnsSettingsService>()), Resources.AdvancedSettingsWindowDns, "SettingsDns")},
                {5, new MenuItemViewModel<SettingsModelBase>(() => new ParentalControlSettingsViewModel(ClientServiceLocator.IoC.Resolve<IClientSettingsService>()), Resources.AdvancedSettingsWindowParentalControl, "SettingsParentalControl")},
                {6, new MenuItemViewModel<SettingsModelBase>(() => new BrowsersSettingsViewModel(ClientServiceLocator.IoC.Resolve<IClientSettingsService>(), ClientServiceLocator.IoC.Resolve<IClientBrowserService>(), ClientServiceLocator.IoC.Resolve<IClientUserscriptService>()), Resources.AdvancedSettingsWindowBrowsers, "SettingsBrowsers")},
                {7, new MenuItemViewModel<SettingsModelBase>(() => new UserscriptSettingsViewModel(ClientServiceLocator.IoC.Resolve<IClientUserscriptService>(), ClientServiceLocator.IoC.Resolve<IClientSettingsService>()), Resources.AdvancedSettingsWindowExtensions, "SettingsExtensions")},
                {8, new MenuItemViewModel<SettingsModelBase>(() => new NetworkSettingsViewModel(ClientServiceLocator.IoC.Resolve<IClientSettingsService>(), ClientServiceLocator.IoC.Resolve<IClientWindowsManagementService>(), ClientServiceLocator.IoC.Resolve<IClientProtectionService>()), Resources.AdvancedSettingsWindowNetwork, "SettingsNetwork")},
                {9, new MenuItemViewModel<SettingsModelBase>(() => new VpnPromoSettingsViewModel(ClientServiceLocator.IoC.Resolve<IClientSettingsService>()), "SolleNix VPN", "VpnPromoSetting")}
            };
        }

        public ICommand SettingsExpanderSwitchCommand
        {
            // Created on first read and then reused for every later binding.
            get { return settingsExpanderSwitchCommand ?? (settingsExpanderSwitchCommand = new DelegateCommand(OnSettingsSwitchExpanderCommand)); }
        }

        public Dictionary<int, MenuItemViewModel<SettingsModelBase>> SettingsTabs
        {
            get { return settingsTabs; }
        }

        public override string DisplayName { get { return "Settings"; } }

        internal GeneralSettingsViewModel GetGeneralSettings()
        {
            // The as cast yields null if key 0 holds another type; a missing key 0 throws
            // KeyNotFoundException.
            return settingsTabs[0].Instance as GeneralSettingsViewModel;
        }

        public int SelectedMenuItemIndex
        {
            get { return selectedMenuItemIndex; }
            set
            {
                // This check also ends the re-entry from OpenSettingsTabByIndex, which assigns
                // this property again with the value it already holds.
                if (SelectedMenuItemIndex == value)
                    return;

                selectedMenuItemIndex = value;
                // The field is set before the tab opens, so an unknown index is kept here while
                // the content stays on the previous tab.
                OpenSettingsTabByIndex(value);
                OnPropertyChanged("SelectedMenuItemIndex");
            }
        }

        public bool IsSettingsCollapsed
        {
            // Read from and written to user preferences rather than a field, so the state outlives
            // this view model.
            get { return UI.UserPreferences.IsSettingsCollapsed; }
            set
            {
                UI.UserPreferences.IsSettingsCollapsed = value;
                OnPropertyChanged("IsSettingsCollapsed");
            }
        }

        public ViewModelBase SettingsContentViewModel
        {
            get
            {
                if (settingsContentViewModel != null)
                    return settingsContentViewModel;

                MenuItemViewModel<SettingsModelBase> item;
                // Only reached when the cache is null, as after OnDispose; an unknown index logs
                // an error and the getter returns null.
                if (settingsTabs.TryGetValue(selectedMenuItemIndex, out item))
                    settingsContentViewModel = item.Instance;
                else
                    Logger.Error("SettingsViewModel.SettingsContentViewModel:Can't open settings tab because of invalid order:{0} in SettingsItems",
                        selectedMenuItemIndex);

                return settingsContentViewModel;
            }
            private set
            {
                settingsContentViewModel = value;
                OnPropertyChanged("SettingsContentViewModel");
            }
        }

        /// <summary>
        /// Open settings tab by index
        /// </summary>
        /// <param name="selectedTab">selected tab index</param>
        private void OpenSettingsTabByIndex(int selectedTab)
        {
            Logger.Verbose("Open settings tab {0}",selectedTab);
            MenuItemViewModel<SettingsModelBase> item;
            // On a miss TryGetValue sets item to null, which the check below catches.
            settingsTabs.TryGetValue(selectedTab, out item);
            if (item == null)
            {
                Logger.Error("Can't open settings tab because of invalid order:{0} in SettingsItems",selectedTab);
                return;
            }
            SettingsContentViewModel = item.Instance;
            // When OpenSettingsTab selects 4 while the index is 0, this assignment runs the
            // setter, which opens tab 4 a second time, re-enters here with 4, returns at its
            // equality check and then raises the change. When the call comes from the setter, the
            // value already matches and the setter returns at once.
            SelectedMenuItemIndex = selectedTab;
        }

        /// <summary>
        /// Open settings tab by name
        /// </summary>
        /// <param name="tabName">tab name</param>
        public void OpenSettingsTab(string tabName)
        {
            int selectedTab = GetSelectedTabIndex(tabName);
            // This comparison comes before the -1 check, so asking for the tab already shown
            // returns silently.
            if (selectedTab == SelectedMenuItemIndex)
                return;

            if (selectedTab == -1)
            {
                Logger.Error("Can't open settings tab with name:{0} because this name doesn't exist in SettingsItems", tabName);
                return;
            }

            OpenSettingsTabByIndex(selectedTab);
        }

        private int GetSelectedTabIndex(string tabName)
        {
            int selectedTab;
            // Unknown names give -1, which no tab key uses.
            if (SettingsTabNameMapping.TryGetValue(tabName, out selectedTab)) return selectedTab;
            return -1;
        }

        private Dictionary<string, int> GetSettingTabNameDictionary()
        {
            var settingTabNameDictionary = new Dictionary<string, int>();
            foreach (var settingsModelViewModelTab in settingsTabs)
            {
                // Uses the indexer, so a repeated display name keeps the later key instead of
                // throwing.
                settingTabNameDictionary[settingsModelViewModelTab.Value.DisplayName] = settingsModelViewModelTab.Key;
            }
            return settingTabNameDictionary;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Each tab's Instance is disposed and then set to null. After that the cache is
            // cleared, so a later read of SettingsContentViewModel looks the tab up again.
            foreach (var item in settingsTabs)
            {
                item.Value.Instance.Dispose();
                item.Value.Instance = null;
            }
            settingsContentViewModel = null;
        }

        private void OnSettingsSwitchExpanderCommand()
        {
            // The toggle goes through the property, so the new state is written to user
            // preferences and raises a change notification.
            IsSettingsCollapsed = !IsSettingsCollapsed;
        }
    }
}
