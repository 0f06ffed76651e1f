/*
 * Presents the browsing-security setting and its notification options, reading and writing them
 * through the client settings service's ProtectionSettingsUI. The constructor subscribes to the
 * service's PropertyChanged so that IsEnabled follows the stored flag, and OnDispose removes that
 * subscription. The sound option depends on the popup option: it reads false whenever popups are
 * off.
 */
using System.ComponentModel;
using Sollenix.UI.Service;
using Sollenix.UI.Model;
using Sollenix.ViewModel;
using Sollenix.UI;

namespace Protection.Settings
{
    class BrowsingSecuritySettingsViewModel : SettingsModelBase
    {
        public BrowsingSecuritySettingsViewModel(IClientSettingsService clientSettingsService)
        {
            this.clientSettingsService = clientSettingsService;
            ((INotifyPropertyChanged)this.clientSettingsService).PropertyChanged += this.OnClientSettingsChanged;
            // Copies the flag once at construction, so IsEnabled is correct before any change
            // notification arrives.
            this.IsEnabled = new bool?(this.clientSettingsService.ProtectionSettingsUI.IsBrowsingSecurityEnabled);
            this.IconKey = "BrowserSecuritySetting";
        }

        // Handle this.clientSettingsService changes
        private void OnClientSettingsChanged(object obj, PropertyChangedEventArgs e)
        {

            // The handler ignores which property changed, so every notification from the service
            // re-reads the flag.
            this.IsEnabled = new bool?(this.clientSettingsService.ProtectionSettingsUI.IsBrowsingSecurityEnabled);
        }

        /// <summary>
        /// Removes the handler so the service's event no longer holds a reference to this view
        /// model.
        /// </summary>
        protected override void OnDispose()
        {
            ((INotifyPropertyChanged)this.clientSettingsService).PropertyChanged -= this.OnClientSettingsChanged;
        }

        /// <summary>
        /// Gets the display name
        /// </summary>
        public override string DisplayName => "SettingsBrowsingSecurity";

        /// <summary>
        /// Popup notification checkbox state
        /// </summary>
        public bool IsPopupNotificationsEnabled
        {
            get => this.clientSettingsService.ProtectionSettingsUI.IsPopupNotificationsEnabled;
            set
            {
                this.clientSettingsService.ProtectionSettingsUI.IsPopupNotificationsEnabled = value;
                // Sound is announced again because its getter reads the popup value: turning
                // popups off makes sound read false even when its stored flag is true.
                this.OnPropertyChanged(nameof(IsSoundNotificationsEnabled));
                this.OnPropertyChanged(nameof(IsPopupNotificationsEnabled));
            }
        }

        /// <summary>
        /// Sound notification checkbox state
        /// </summary>
        public bool IsSoundNotificationsEnabled
        {
            // The stored sound flag is not changed while popups are off; only the value this
            // getter returns is masked.
            get => this.IsPopupNotificationsEnabled && this.clientSettingsService.ProtectionSettingsUI.IsSoundNotificationsEnabled;
            set
            {
                this.clientSettingsService.ProtectionSettingsUI.IsSoundNotificationsEnabled = value;
                this.OnPropertyChanged(nameof(IsSoundNotificationsEnabled));
            }
        }

        /// <summary>
        /// Gets protection settings
        /// </summary>
        public ProtectionSettingsUI ProtectionSettingsUI => this.clientSettingsService.ProtectionSettingsUI;

        readonly IClientSettingsService clientSettingsService;
    }
}
