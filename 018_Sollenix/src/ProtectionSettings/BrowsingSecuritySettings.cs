/*
 * Exposes browsing-security and notification toggles to the UI by reading and writing
 * clientSettingsService.ProtectionSettingsUI, and raises change notifications for bindings.
 * OnClientSettingsPropertyChanged copies the service's browsing-security flag into IsEnabled when
 * the service raises PropertyChanged, and OnDispose detaches that handler. Sound notifications
 * depend on popups: the sound getter reports false while popups are off, so changing the popup
 * setting also raises a change for the sound property.
 */
namespace ProtectionSettings
{
    using System.ComponentModel;
    using Sollenix.UI.Model;
    using Sollenix.ViewModel;
    using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
    using System.Runtime.CompilerServices;
    using Sollenix.UI.Service;

    /// <summary>
    /// View model for the browsing security settings.
    /// </summary>
    internal class BrowsingSecuritySettings : SettingsModelBase
    {
        private readonly IClientSettingsService clientSettingsService;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnClientSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change on the service refreshes IsEnabled, whatever property e names,
            // and the flag is wrapped as a nullable bool.
            IsEnabled = new bool?(clientSettingsService.ProtectionSettingsUI.IsBrowsingSecurityEnabled);
        }

        /// <summary>
        /// Removing the handler means the service's event no longer holds a reference to this
        /// instance after disposal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDispose()
        {
            ((INotifyPropertyChanged)clientSettingsService).PropertyChanged -= this.OnClientSettingsPropertyChanged;
        }

        /// <summary>
        /// Gets the display name of the view model.
        /// </summary>
        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "SettingsBrowsingSecurity";
            }
        }

        /// <summary>
        /// Show notifications popups (toasts)
        /// </summary>
        public bool IsPopupNotificationsEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.clientSettingsService.ProtectionSettingsUI.IsPopupNotificationsEnabled;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                clientSettingsService.ProtectionSettingsUI.IsPopupNotificationsEnabled = value;
                // Sound is raised too because its getter reads the popup value: turning popups off
                // makes IsSoundNotificationsEnabled read false even though the stored sound
                // setting is unchanged.
                OnPropertyChanged("IsSoundNotificationsEnabled");
                OnPropertyChanged("IsPopupNotificationsEnabled");
            }
        }

        /// <summary>
        /// Play sound when the popup is shown.
        /// </summary>
        public bool IsSoundNotificationsEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Example: with popups off and the stored sound value true, this returns false;
                // with popups on, it returns the stored value.
                if (!IsPopupNotificationsEnabled)
                {
                    return false;
                }

                return this.clientSettingsService.ProtectionSettingsUI.IsSoundNotificationsEnabled;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The value is stored even while popups are off, so it shows again once popups are
                // turned back on.
                clientSettingsService.ProtectionSettingsUI.IsSoundNotificationsEnabled = value;
                OnPropertyChanged("IsSoundNotificationsEnabled");
            }
        }

        /// <summary>
        /// Gets the protection settings model.
        /// </summary>
        public ProtectionSettingsUI ProtectionSettingsUI
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns the service's own object, so changes made through it do not go through
                // this class's setters or their notifications.
                return this.clientSettingsService.ProtectionSettingsUI;
            }
        }
    }
}
