/*
 * A view model for the parental control settings page that reads and writes the parental control
 * part of the protection settings held by the injected settings service. The constructor loads the
 * sensitivity text list, starts the page disabled and subscribes to the service's change
 * notifications, and OnDispose unsubscribes. On a "Reload" notification IsEnabled is re-read from
 * the stored flag. Every notification from the service is re-raised with an empty name so bound
 * views refresh. Three lazily created commands open the blacklist, whitelist and password dialogs,
 * each given the service and this view model.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Sollenix;
using Sollenix.Helpers;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using System.Windows.Input;

namespace ParentalControlSettingsModels;

internal class ParentalControlSettingsViewModel : SettingsModelBase
{
    private readonly IClientSettingsService settingsService;
    private ICommand manageBlacklistCommand;
    private ICommand manageWhitelistCommand;
    private ICommand protectWithPasswordCommand;
    private string selectedSensitivity;
    private List<string> sensitivityLevels;

    public ParentalControlSettingsViewModel(IClientSettingsService settingsService)
    {
        this.settingsService = settingsService;
        ParentalControlSensitivity = ParentalControlHelper.GetSensitivityLevelTextRepresentations();
        IsEnabled = false;
        ((INotifyPropertyChanged)this.settingsService).PropertyChanged += OnSettingsServicePropertyChanged;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        ((INotifyPropertyChanged)settingsService).PropertyChanged -= OnSettingsServicePropertyChanged;
    }

    private void OnSettingsServicePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "Reload")
        {
            IsEnabled = settingsService.ProtectionSettingsUI.IsParentalControlEnabled;
        }

        // An empty property name means all properties changed, so bindings re-read every
        // pass-through property below, not just the one the service named.
        OnPropertyChanged(string.Empty);
    }

    public override string DisplayName
    {
        get
        {
            return "SettingsParentalControl";
        }
    }

    public ICommand ManageBlacklistCommand
    {
        get
        {
            // Created on first access and cached, so later reads return the same command instance.
            return manageBlacklistCommand ?? (manageBlacklistCommand = new DelegateCommand(ManageBlacklist));
        }
    }

    public ICommand ManageWhitelistCommand
    {
        get
        {
            return manageWhitelistCommand ?? (manageWhitelistCommand = new DelegateCommand(ManageWhitelist));
        }
    }

    public List<string> ParentalControlSensitivity
    {
        get
        {
            return sensitivityLevels;
        }
        set
        {
            sensitivityLevels = value;
        }
    }

    public bool IsParentalControlEnabled
    {
        get
        {
            return ProtectionSettingsUI.IsParentalControlEnabled;
        }
        set
        {
            // IsEnabled and the stored flag are updated together, so the page's enabled state
            // follows the toggle without waiting for a reload.
            IsEnabled = value;
            ProtectionSettingsUI.IsParentalControlEnabled = value;
            OnPropertyChanged("IsParentalControlEnabled");
        }
    }

    public ParentalControlSettingsUI ParentalControlSettingsUI
    {
        // Each read goes through the service, so this view model holds no copy of the settings.
        get
        {
            return settingsService.ProtectionSettingsUI.ParentalControlSettings;
        }
    }

    public ProtectionSettingsUI ProtectionSettingsUI
    {
        get
        {
            return settingsService.ProtectionSettingsUI;
        }
    }

    public ObservableCollection<ParentalControlUserUI> ParentalControlUsersUI
    {
        get
        {
            return settingsService.ProtectionSettingsUI.ParentalControlSettings.ManagedUsers;
        }
    }

    public ICommand ProtectSollenixWithPasswordCommand
    {
        get
        {
            return protectWithPasswordCommand ?? (protectWithPasswordCommand = new DelegateCommand(ProtectSollenixWithPassword));
        }
    }

    public string SelectedParentalControlSensitivity
    {
        // Returns only the text last assigned here, not a value read back from the stored
        // Sensitivity.
        get
        {
            return selectedSensitivity;
        }
        set
        {
            selectedSensitivity = value;
            // The chosen text is converted by the helper and written straight into the shared
            // settings held by the service.
            ProtectionSettingsUI.ParentalControlSettings.Sensitivity = ParentalControlHelper.GetSensitivityFromText(value);
            OnPropertyChanged("SelectedParentalControlSensitivity");
        }
    }

    private void ManageBlacklist()
    {
        App.ShowInnerDialogView(new ParentalControlBlacklistDialogViewModel(settingsService, this, null), true);
    }

    private void ManageWhitelist()
    {
        App.ShowInnerDialogView(new ParentalControlWhitelistDialogViewModel(settingsService, this, null), true);
    }

    private void ProtectSollenixWithPassword()
    {
        App.ShowInnerDialogView(new PasswordProtectionDialogViewModel(settingsService, this, null, false), true);
    }
}
