/*
 * Backs the parental control page: it exposes the protection and parental control settings held by
 * the client settings service, a list of sensitivity texts for a selector, and three commands
 * opening blacklist, whitelist and password dialogs. The constructor reloads the service and
 * subscribes to its PropertyChanged; OnDispose removes that handler. Any service change is
 * forwarded as a change of every property, so all bindings re-read from the service. The
 * sensitivity selector works in display text, converted to the enum by ParentalControlHelper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Sollenix.Commons.Threading;
using Sollenix.Commons.Utils;
using Sollenix.Command;
using Sollenix.Global.Model.Enums;
using Sollenix.Helpers;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.ViewModel.Dialogs;

namespace Sollenix.ViewModel.Settings
{
    /// <summary>
    /// Parental control settings view model.
    /// </summary>
    internal class ParentalControlSettingsViewModel : SettingsModelBase
    {
        #region Fields

        private readonly IClientSettingsService m_SettingsService;

        private ICommand m_ManageBlacklistCommand;

        private ICommand m_ManageWhitelistCommand;

        private string m_SelectedParentalControlSensitivity;

        private ICommand m_ShowPasswordProtectionDialogCommand;

        #endregion

        #region Constructor

        public ParentalControlSettingsViewModel(IClientSettingsService settingsService)
        {
            this.m_SettingsService = settingsService;
            // Reload runs before the subscription below, so any notifications it raises do not
            // reach this view model.
            this.m_SettingsService.Reload();

            // One text per enum value in declaration order, so list positions follow the enum.
            var values = Enum.GetValues(typeof(ParentalControlSensitivity));
            this.ParentalControlSensitivity = new List<string>();

            foreach (var item in values)
            {
                this.ParentalControlSensitivity.Add(ParentalControlHelper.GetSensitivityLevelTextRepresentation((ParentalControlSensitivity)item));
            }

            // Paired with the unsubscribe in OnDispose; while attached, the service holds a
            // reference to this view model through the handler.
            this.m_SettingsService.PropertyChanged += OnSettingsServicePropertyChanged;
        }

        #endregion

        #region Overrided methods

        protected override void OnDispose()
        {
            base.OnDispose();
            this.m_SettingsService.PropertyChanged -= OnSettingsServicePropertyChanged;
        }


        private void OnSettingsServicePropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // An empty property name tells WPF bindings that all properties changed.
            OnPropertyChanged(string.Empty);
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Display name
        /// </summary>
        public override string DisplayName
        {
            get { return "SettingsParentalControl"; }
        }

        /// <summary>
        /// Open blacklist dialog.
        /// </summary>
        public ICommand ManageBlacklistCommand
        {
            get { return m_ManageBlacklistCommand ?? (m_ManageBlacklistCommand = new DelegateCommand(ManageBlacklist)); }
        }

        /// <summary>
        /// Open whitelist dialog.
        /// </summary>
        public ICommand ManageWhitelistCommand
        {
            get { return m_ManageWhitelistCommand ?? (m_ManageWhitelistCommand = new DelegateCommand(ManageWhitelist)); }
        }

        /// <summary>
        /// Filled once in the constructor; assigning a new list raises no PropertyChanged.
        /// </summary>
        public List<string> ParentalControlSensitivity { get; set; }

        public bool IsParentalControlEnabled
        {
            get
            {
                return ProtectionSettingsUI.IsParentalControlEnabled;
            }
            set
            {
                // Writes straight through to the service's protection settings.
                ProtectionSettingsUI.IsParentalControlEnabled = value;
                OnPropertyChanged(nameof(IsParentalControlEnabled));
            }
        }

        /// <summary>
        /// Parental control settings.
        /// </summary>
        public ParentalControlSettingsUI ParentalControlSettingsUI
        {
            get
            {
                return m_SettingsService.ProtectionSettingsUI.ParentalControlSettings;
            }
        }

        /// <summary>
        /// Parental control settings.
        /// </summary>
        public ProtectionSettingsUI ProtectionSettingsUI
        {
            get
            {
                return m_SettingsService.ProtectionSettingsUI;
            }
        }

        public ObservableCollection<ParentalControlUserUI> ParentalControlUsersUI
        {
            get
            {
                // Returns the service's own collection, so its ObservableCollection notifications
                // reach the view directly.
                return m_SettingsService.ProtectionSettingsUI.ParentalControlSettings.ManagedUsers;
            }
        }

        /// <summary>
        /// Show protection with password dialog.
        /// </summary>
        public ICommand ProtectSollenixWithPasswordCommand
        {
            get { return m_ShowPasswordProtectionDialogCommand ?? (m_ShowPasswordProtectionDialogCommand = new DelegateCommand(ShowPasswordProtectionDialog)); }
        }

        public string SelectedParentalControlSensitivity
        {
            get
            {
                // Holds only the text last assigned here; it is not filled from the stored
                // sensitivity, so it is null until the selector sets it.
                return m_SelectedParentalControlSensitivity;
            }
            set
            {
                m_SelectedParentalControlSensitivity = value;
                // The text is mapped back to the enum and written to the parental control
                // settings.
                ProtectionSettingsUI.ParentalControlSettings.Sensitivity = ParentalControlHelper.GetSensitivityFromText(value);
                OnPropertyChanged(nameof(SelectedParentalControlSensitivity));
            }
        }
        #endregion

        /// <summary>
        /// Open blacklist dialog.
        /// </summary>
        private void ManageBlacklist()
        {
            // Each dialog command passes the shared settings service and this view model, then
            // shows the dialog through App.ShowInnerDialogView with true.
            var dialog = new ParentalControlBlacklistDialogViewModel(m_SettingsService, this, null);
            App.ShowInnerDialogView(dialog, true);
        }

        /// <summary>
        /// Open whitelist dialog.
        /// </summary>
        private void ManageWhitelist()
        {
            var dialog = new ParentalControlWhitelistDialogViewModel(m_SettingsService, this, null);
            App.ShowInnerDialogView(dialog, true);
        }

        /// <summary>
        /// Show password protection dialog.
        /// </summary>
        private void ShowPasswordProtectionDialog()
        {
            var dialog = new PasswordProtectionDialogViewModel(m_SettingsService, this, null, false);
            App.ShowInnerDialogView(dialog, true);
        }
    }
}
