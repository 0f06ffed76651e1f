/*
 * Settings view model that exposes configuration, the assistant switch, the interface language and
 * the "useful ad" filter toggle to a WPF settings view, mostly by passing reads and writes
 * straight through to the controllers of the ServiceController singleton. Only ShowUsefulAd keeps
 * its own state: a nullable cache that is loaded on first read, updated by its setter and reloaded
 * when the protection controller raises filter events. Those event handlers are attached in
 * OnConnected and detached in OnDisconnected. Changing the language and restoring defaults both
 * ask the user through a message box before anything is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.Commons.Culture;
using Sollenix.Domain.Settings;
using Sollenix.Domain.State;
using Sollenix.UI.Controllers;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Windows;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel
{
    public class SettingsViewModel : ViewModelBase
    {
        #region Private fields

        // Using as a lazy cache to retrieving value of ShowUsefulAd property directly from configuration.
        // If field is null, we will retrieve value the first time.
        private bool? showUsefulAd;

        // Reference to the Main Window view model
        private readonly MainWindowViewModel mainWindowViewModel;

        #endregion

        #region Public properties

        public CommonConfigurationUI CommonConfiguration
        {
            get { return ServiceController.Instance.ConfigurationController.CommonConfiguration; }
        }

        public bool IsAssistantEnabled
        {
            get { return ServiceController.Instance.UserscriptController.AssistantStatus; }
            set { ServiceController.Instance.UserscriptController.AssistantStatus = value; }
        }

        public IUserscriptController UserscriptController
        {
            get { return ServiceController.Instance.UserscriptController; }
        }
        
        public AntibannerConfigurationUI AntibannerConfiguration
        {
            get { return ServiceController.Instance.ConfigurationController.AntibannerConfiguration; }
        }

        public ProtectionStatusUI ProtectionStatus
        {
            get { return ServiceController.Instance.ProtectionController.ProtectionStatus; }
        }

        public override String DisplayName
        {
            get { return Resources.TabForwardButtonSettings; }
        }

        public List<LocaleInfoUI> Languages
        {
            get
            {
                // Builds a new list on every read, wrapping each locale in a LocaleInfoUI.
                return Localization.Locales.ConvertAll(e => new LocaleInfoUI(e));
            }
        }

        public String SelectedLocaleFlagUri
        {
            get
            {
                // If no locale's FullName equals SelectedLanguage, for example an unrecognised
                // stored value, the default locale's flag is returned instead.
                var selectedLocale = new LocaleInfoUI(Localization.Locales.Find(e => e.FullName == SelectedLanguage) ?? Localization.DefaultLocale);
                return selectedLocale.FlagPath;
            }
        }

        public bool ShowUsefulAd
        {
            get
            {
                // A null cache means the value has not been read yet, so only the first read asks
                // the protection controller.
                if (showUsefulAd == null)
                {
                    showUsefulAd = ServiceController.Instance.ProtectionController.GetAntibannerFilterStateById(10);
                }
                // GetValueOrDefault turns a cache that is still null into false.
                return showUsefulAd.GetValueOrDefault();
            }
            set
            {
                // Filter 10 is handled in one of three ways: if installed, only its enabled state
                // is written; if not installed and the value is true, it is installed; if not
                // installed and the value is false, nothing is written to the controllers.
                AntibannerFilterUI usefulAdFilter = ServiceController.Instance.AntibannerController.GetAntibannerFilterUI(10);
                // The cache is updated before the controller calls, so the getter returns the new
                // value even in the uninstalled-and-false case, where nothing else changes.
                showUsefulAd = value;

                if (usefulAdFilter.IsInstalled)
                {
                    // Set filter state in configuration
                    ServiceController.Instance.ProtectionController.SetAntibannerFilterStateById(usefulAdFilter.FilterId, value);
                }
                else if (value)
                {
                    // If filter is uninstalled, we have to install it 
                    ServiceController.Instance.AntibannerController.InstallFilter(usefulAdFilter);
                }

                OnPropertyChanged("ShowUsefulAd");
            }
        }

        public string SelectedLanguage
        {
            get { return ServiceController.Instance.ConfigurationController.SelectedLanguage; }
            set
            {
                // Assigning the current language again does nothing; a different value only takes
                // effect after OK, and Cancel leaves the stored language as it was.
                if (value != ServiceController.Instance.ConfigurationController.SelectedLanguage)
                {
                    MessageBoxResult result = System.Windows.MessageBox.Show(Resources.SettingsViewLanguageMessageText,
                                                Resources.SettingsViewLanguageMessageCaption,
                                                MessageBoxButton.OKCancel,
                                                MessageBoxImage.Exclamation);

                    if (result == MessageBoxResult.OK)
                    {
                        ServiceController.Instance.ConfigurationController.SelectedLanguage = value;
                        // After the new language is stored, the main window is hidden.
                        Application.Current.MainWindow.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Get MainWindowViewModel
        /// </summary>
        public MainWindowViewModel MainWindowViewModel
        {
            get
            {
                return this.mainWindowViewModel;
            }
        }

        #region RestoreDefaultConfigurationCommand

        private ICommand restoreDefaultConfigurationCommand;

        public ICommand RestoreDefaultConfigurationCommand
        {
            get
            {
                // The command is created on first access and the same instance is reused
                // afterwards.
                return restoreDefaultConfigurationCommand ?? (restoreDefaultConfigurationCommand = new DelegateCommand(() =>
                {
                    MessageBoxResult result = App.ShowResteToDefaultsDialog();
                    if(result == MessageBoxResult.OK)
                    {
                        // Auto update, run on startup, the assistant and filter auto-detection are
                        // copied from the default application state, while WOT and the useful-ad
                        // filter are set to true directly.
                        CommonConfiguration.AutoUpdate = ConfigurationDefaults.DefaultApplicationState.Configuration.CommonConfiguration.AutoUpdate;
                        CommonConfiguration.IsRunOnStartup = ConfigurationDefaults.DefaultApplicationState.Configuration.CommonConfiguration.IsRunOnStartup;
                        IsAssistantEnabled = ConfigurationDefaults.DefaultApplicationState.Configuration.AntibannerConfiguration.IsAssistantEnabled;
                        AntibannerConfiguration.IsFiltersAutoDetect = ConfigurationDefaults.DefaultApplicationState.Configuration.AntibannerConfiguration.IsFilterDetectionEnabled;
                        UserscriptController.WotStatus = true;
                        ShowUsefulAd = true;

                        // These properties return controller-owned objects, so change
                        // notifications are raised explicitly so that bound controls read them
                        // again.
                        OnPropertyChanged("CommonConfiguration");
                        OnPropertyChanged("UserscriptController");
                        OnPropertyChanged("IsAssistantEnabled");
                        OnPropertyChanged("AntibannerConfiguration");
                        OnPropertyChanged("ShowUsefulAd");
                    }
                }));
            }
        }

        #endregion

        #region SwitchToExtendedInterfaceCommand

        private ICommand switchToExtendedInterfaceCommand;

        public ICommand SwitchToExtendedInterfaceCommand
        {
            get { return switchToExtendedInterfaceCommand ?? (switchToExtendedInterfaceCommand = new DelegateCommand(SwitchToExtendedInterfaceCommandHandler)); }
        }

        private void SwitchToExtendedInterfaceCommandHandler()
        {
            // Sets the expandable-menu flag on the main window view model returned by the
            // MainWindowViewModel property.
            this.MainWindowViewModel.IsMenuExpandable = true;
        }

        #endregion

        #endregion

        #region Connection

        protected override void OnConnected()
        {
            base.OnConnected();
            // An empty property name tells WPF bindings that every property may have changed, so
            // the whole view refreshes when the view model is connected.
            OnPropertyChanged(string.Empty);

            // Both the single-filter event and the collection event use the same handler, because
            // either can change the state of filter 10.
            ServiceController.Instance.ProtectionController.AntibannerFilterChanged += AntibannerFilterChangedCallback;
            ServiceController.Instance.ProtectionController.AntibannerFiltersCollectionChanged += AntibannerFilterChangedCallback;
            ServiceController.Instance.UserscriptController.AssistantStatusChanged += UserscriptAssistantStatusChangedCallback;
        }

        private void UserscriptAssistantStatusChangedCallback()
        {
            OnPropertyChanged("IsAssistantEnabled");
        }

        /// <summary>
        /// Removes the handlers added in OnConnected, so that controller events no longer reach
        /// this instance after it is disconnected.
        /// </summary>
        protected override void OnDisconnected()
        {
            if (ServiceController.Instance.ProtectionController != null)
            {
                ServiceController.Instance.ProtectionController.AntibannerFilterChanged -= AntibannerFilterChangedCallback;
                ServiceController.Instance.ProtectionController.AntibannerFiltersCollectionChanged -= AntibannerFilterChangedCallback;
            }

            if (ServiceController.Instance.ConfigurationController != null)
            {
                ServiceController.Instance.UserscriptController.AssistantStatusChanged -= UserscriptAssistantStatusChangedCallback;
            }
        }

        private void AntibannerFilterChangedCallback()
        {
            // The value is written to the cache directly rather than through the setter, so a
            // refresh never installs the filter or writes its state back; it only reads the state
            // again and raises the notification.
            showUsefulAd = ServiceController.Instance.ProtectionController.GetAntibannerFilterStateById(10);
            OnPropertyChanged("ShowUsefulAd");
        }

        #endregion
    }
}
