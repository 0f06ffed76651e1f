/*
 * Backs the parental-control settings page by reading and writing the client settings service's
 * protection settings, keeping only the chosen sensitivity text and the list of sensitivity labels
 * itself. The constructor subscribes to the service's PropertyChanged and OnDispose removes that
 * handler. Any service change raises a notification with an empty name, which WPF bindings treat
 * as every property changing. A "Reload" change also resyncs IsEnabled. Three lazily built
 * commands each open an inner dialog, handing it the service and this view model.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Input;

using Sollenix;
using Sollenix.UI.Command;
using Sollenix.Helpers;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;

using SolleNix.Utils.UI.Wpf;

namespace ParentalControlSettings
{
    internal class ParentalControlSettingsViewModel : SettingsModelBase
    {
        public bool IsParentalControlEnabled
        {
            get
            {
                return this.ProtectionSettingsUI.IsParentalControlEnabled;
            }
            set
            {
                // Keeps the base IsEnabled flag equal to the stored setting, the same rule the
                // constructor and the Reload handler follow.
                IsEnabled = new bool?(value);
                this.ProtectionSettingsUI.IsParentalControlEnabled = value;
                base.OnPropertyChanged("IsParentalControlEnabled");
            }
        }

        public ParentalControlSettingsUI ParentalControlSettingsUI
        {
            get
            {
                // The cast throws InvalidCastException if the service holds parental settings of a
                // different type.
                return (ParentalControlSettingsUI)((IClientSettingsService)this.settingsService).ProtectionSettingsUI.ParentalControlSettings;
            }
        }

        public ProtectionSettingsUI ProtectionSettingsUI
        {
            get
            {
                return ((IClientSettingsService)this.settingsService).ProtectionSettingsUI;
            }
        }

        public ObservableCollection<ParentalControlUserUI> ParentalControlUsersUI
        {
            get
            {
                // Read from the service on every get, so this has no cached collection to go
                // stale.
                return ((IClientSettingsService)this.settingsService).ProtectionSettingsUI.ParentalControlSettings.ManagedUsers;
            }
        }

        public ICommand ManageBlacklistCommand
        {
            get
            {
                // Built on first get and kept in the field, so every binding gets the same command
                // instance.
                return (ICommand)(this.manageBlacklistCommand ?? (this.manageBlacklistCommand = new DelegateCommand(this.ShowBlacklistDialog)));
            }
        }

        public ICommand ManageWhitelistCommand
        {
            get
            {
                return (ICommand)(this.manageWhitelistCommand ?? (this.manageWhitelistCommand = new DelegateCommand(this.ShowWhitelistDialog)));
            }
        }

        public ICommand ProtectSollenixWithPasswordCommand
        {
            get
            {
                return (ICommand)(this.protectWithPasswordCommand ?? (this.protectWithPasswordCommand = new DelegateCommand(this.ShowPasswordProtectionDialog)));
            }
        }

        public override string DisplayName
        {
            get
            {
                return "SettingsParentalControl";
            }
        }

        public List<string> ParentalControlSensitivity
        {
            get
            {
                return this.parentalControlSensitivity;
            }
            set
            {
                this.parentalControlSensitivity = value;
            }
        }

        public string SelectedParentalControlSensitivity
        {
            get
            {
                // The field is only assigned from this setter's string value, so the cast holds,
                // and it returns null until a choice is made.
                return (string)this.selectedParentalControlSensitivity;
            }
            set
            {
                this.selectedParentalControlSensitivity = value;
                // The label is turned back into the service's sensitivity value by the same helper
                // that produced the labels in the constructor, so any item from
                // ParentalControlSensitivity maps back.
                ProtectionSettingsUI.ParentalControlSettings.Sensitivity = ParentalControlHelper.GetSensitivityFromText(value);
                base.OnPropertyChanged("SelectedParentalControlSensitivity");
            }
        }

        private void ShowPasswordProtectionDialog()
        {
            // Opens as an inner dialog with the same final flag the blacklist and whitelist
            // dialogs use.
            App.ShowInnerDialogView(new PasswordProtectionDialogViewModel((IClientSettingsService)this.settingsService, this, null, false), true);
        }

        private void ShowBlacklistDialog()
        {
            App.ShowInnerDialogView(new ParentalControlBlacklistDialogViewModel((IClientSettingsService)this.settingsService, this, null), true);
        }

        private void ShowWhitelistDialog()
        {
            App.ShowInnerDialogView(new ParentalControlWhitelistDialogViewModel((IClientSettingsService)this.settingsService, this, null), true);
        }

        public ParentalControlSettingsViewModel(IClientSettingsService clientSettingsService)
        {

            this.settingsService = clientSettingsService;
            ((IClientSettingsService)this.settingsService).PropertyChanged += this.OnClientSettingsPropertyChanged;
            // Seeds IsEnabled from the stored setting before any binding reads it.
            IsEnabled = new bool?(((IClientSettingsService)this.settingsService).ProtectionSettingsUI.IsParentalControlEnabled);
            this.IconKey = "ParentalSetting";
            this.ParentalControlSensitivity = ParentalControlHelper.GetSensitivityLevelTextRepresentations();
        }

        private void OnClientSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a reload replaces the stored flag under us, so only then is IsEnabled
            // refreshed.
            if (e.PropertyName == "Reload")
            {
                IsEnabled = new bool?(((IClientSettingsService)this.settingsService).ProtectionSettingsUI.IsParentalControlEnabled);
            }
            base.OnPropertyChanged(string.Empty);
        }

        protected override void OnDispose()
        {
            // Removing the handler stops the service's event from keeping this disposed view model
            // reachable.
            base.OnDispose();
            ((IClientSettingsService)this.settingsService).PropertyChanged -= this.OnClientSettingsPropertyChanged;
        }

        /// <summary>
        /// Typed as object, so each use casts it back; the constructor only ever stores an
        /// IClientSettingsService.
        /// </summary>
        private readonly object settingsService;

        private object manageBlacklistCommand;

        private object manageWhitelistCommand;

        private object protectWithPasswordCommand;

        private object selectedParentalControlSensitivity;

        private List<string> parentalControlSensitivity;
    }
}
