/*
 * Presents stealth-mode settings by passing the client settings service's protection settings
 * through to bindings, keeping IsEnabled in step with the service's stealth flag, and opening a
 * URL-parameters dialog on request.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Interfaces;
using SolleNix.Utils.Categories;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.ViewModel.Dialogs;
using SolleNix.Utils.Windows;

namespace Sollenix.ViewModel.Settings
{
    public class StealthModeSettingsViewModel : SettingsModelBase
    {
        private readonly IClientSettingsService clientSettingsService;
        private ICommand configureUrParametersCommand;

        /// <summary>
        /// The command is built once on first read and then reused; each run creates a fresh
        /// StealthUrlParametersViewModel with this view model and the shared service.
        /// </summary>
        public ICommand ConfigureUrlParametersCommand =>
            configureUrParametersCommand ??
            (configureUrParametersCommand = new DelegateCommand(() =>
            {
                var stealthUrlParametersViewModel = new StealthUrlParametersViewModel(this, null, clientSettingsService);
                App.ShowInnerDialogView(stealthUrlParametersViewModel, true);
            }));

        protected override void OnDispose()
        {
            // Detaches the handler so the service stops calling into this disposed view model.
            clientSettingsService.PropertyChanged -= OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any service property change re-reads the stealth flag, then re-raises
            // ProtectionSettingsUI so bindings fetch it again.
            IsEnabled = clientSettingsService.ProtectionSettingsUI.IsStealthModeEnabled;
            this.OnPropertyChanged("ProtectionSettingsUI");
        }

        public ProtectionSettingsUI ProtectionSettingsUI => clientSettingsService.ProtectionSettingsUI;

        public bool IsWindowsTrackingAvailable => WindowsTools.IsWindows10;

        public override string DisplayName => "SettingsStealthMode";
    }
}
