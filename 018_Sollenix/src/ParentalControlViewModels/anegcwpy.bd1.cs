/*
 * Exposes the parental-control part of a settings page by reading and writing straight through the
 * ProtectionSettingsUI held by the client settings service, so the enabled flag, managed users and
 * sensitivity live there and not in this class. Three commands are built lazily and each opens an
 * inner dialog that receives the same service and this view model. Service change notifications
 * trigger a refresh of every binding, and OnDispose unhooks that handler.
 */
namespace ParentalControlViewModels {
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;
  using System.Windows.Input;
  using Sollenix;
  using Sollenix.Helpers;
  using Sollenix.UI.Command;
  using Sollenix.UI.Model;
  using Sollenix.UI.Service;
  using Sollenix.ViewModel;
  using Sollenix.ViewModel.Dialogs;
  internal class ParentalControlSettingsViewModel : SettingsModelBase {
    private readonly IClientSettingsService clientSettingsService;
    private ICommand manageBlacklistCommand;
    private ICommand manageWhitelistCommand;
    private ICommand protectWithPasswordCommand;
    /// <summary>
    /// Keeps the sensitivity as display text for the binding; the setter converts it into the
    /// stored Sensitivity value.
    /// </summary>
    private string selectedParentalControlSensitivity;
    private List<string> parentalControlSensitivity;
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void OnDispose() {
      base.OnDispose();
      ((INotifyPropertyChanged)clientSettingsService).PropertyChanged -= OnClientSettingsPropertyChanged;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnClientSettingsPropertyChanged(object sender, PropertyChangedEventArgs e) {
      // Only a "Reload" notification copies the enabled flag into IsEnabled; any other property
      // name skips this step.
      if (e.PropertyName == "Reload") {
        IsEnabled = clientSettingsService.ProtectionSettingsUI.IsParentalControlEnabled;
      }

      // An empty property name tells WPF bindings that every property may have changed, so all
      // bound values are re-read after any service notification.
      OnPropertyChanged(string.Empty);
    }

    public override string DisplayName {
      [MethodImpl(MethodImplOptions.NoInlining)]get {
        return "SettingsParentalControl";
      }
    }

    /// <summary>
    /// Each command is created on the first get and cached, so later gets return the same instance.
    /// </summary>
    public ICommand ManageBlacklistCommand {
      [MethodImpl(MethodImplOptions.NoInlining)]get {
        if (manageBlacklistCommand == null) {
          manageBlacklistCommand = new DelegateCommand(ManageBlacklist);
        }

        return manageBlacklistCommand;
      }
    }

    public ICommand ManageWhitelistCommand {
      [MethodImpl(MethodImplOptions.NoInlining)]get {
        if (manageWhitelistCommand == null) {
          manageWhitelistCommand = new DelegateCommand(ManageWhitelist);
        }

        return manageWhitelistCommand;
      }
    }

    public List<string> ParentalControlSensitivity {
      [MethodImpl(MethodImplOptions.NoInlining)]get {
        return parentalControlSensitivity;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]set {
        parentalControlSensitivity = value;
      }
    }

    public bool IsParentalControlEnabled {
      [MethodImpl(MethodImplOptions.NoInlining)]get {
        // Reads through to the service on every get, so it reflects the current settings object.
        return ProtectionSettingsUI.IsParentalControlEnabled;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]set {
        // IsEnabled is updated before the settings object, keeping the base enabled state in step
        // with the flag.
        IsEnabled = new bool?(value);
        ProtectionSettingsUI.IsParentalControlEnabled = value;
        OnPropertyChanged("IsParentalControlEnabled");
      }
    }

    public ParentalControlSettingsUI ParentalControlSettingsUI {
      [MethodImpl(MethodImplOptions.NoInlining)]get {
        return clientSettingsService.ProtectionSettingsUI.ParentalControlSettings;
      }
    }

    public ProtectionSettingsUI ProtectionSettingsUI {
      [MethodImpl(MethodImplOptions.NoInlining)]get {
        return clientSettingsService.ProtectionSettingsUI;
      }
    }

    public ObservableCollection<ParentalControlUserUI> ParentalControlUsersUI {
      [MethodImpl(MethodImplOptions.NoInlining)]get {
        return clientSettingsService.ProtectionSettingsUI.ParentalControlSettings.ManagedUsers;
      }
    }

    public ICommand ProtectSollenixWithPasswordCommand {
      [MethodImpl(MethodImplOptions.NoInlining)]get {
        if (protectWithPasswordCommand == null) {
          protectWithPasswordCommand = new DelegateCommand(ProtectWithPassword);
        }

        return protectWithPasswordCommand;
      }
    }

    public string SelectedParentalControlSensitivity {
      [MethodImpl(MethodImplOptions.NoInlining)]get {
        return selectedParentalControlSensitivity;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]set {
        selectedParentalControlSensitivity = value;
        // GetSensitivityFromText maps the chosen text to the stored Sensitivity value, while the
        // field keeps the text itself.
        ProtectionSettingsUI.ParentalControlSettings.Sensitivity = ParentalControlHelper.GetSensitivityFromText(value);
        OnPropertyChanged("SelectedParentalControlSensitivity");
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ManageBlacklist() {
      // The dialog gets the shared service and this view model; true is passed to
      // ShowInnerDialogView as for the other dialogs.
      App.ShowInnerDialogView(new ParentalControlBlacklistDialogViewModel(clientSettingsService, this, null), true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ManageWhitelist() {
      App.ShowInnerDialogView(new ParentalControlWhitelistDialogViewModel(clientSettingsService, this, null), true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ProtectWithPassword() {
      App.ShowInnerDialogView(new PasswordProtectionDialogViewModel(clientSettingsService, this, null, false), true);
    }
  }
}
