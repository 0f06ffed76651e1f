/*
 * Backs a dialog that shows the client's advanced settings, enables or disables dependent entries
 * when DNS drop-list choices change, and saves or resets the settings through the settings
 * service. The constructor reloads the service. The first read of AdvancedSettingsUI copies the
 * service's settings into a local observable collection and subscribes to each value that raises
 * PropertyChanged. Those change events are routed by the sender's runtime type to a handler that
 * sets IsEnabled on other entries, found by key. Saving and resetting each run inside a progress
 * dialog, and a successful reset reloads the service and opens a fresh copy of this dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using SolleNix.Utils.Common;
using SolleNix.Utils.Logging;
using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
using SolleNix.Utils.UI.Wpf;
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;

namespace Sollenix.ViewModel.Dialogs
{
    public class AdvancedSettingsEditDialogViewModel : DialogViewModel
    {
        #region Private members

        private readonly IClientSettingsService _clientSettingsService;
        private ICommand _resetSettingsCommand;
        /// <summary>
        /// Backing list wrapped by the view. It is filled only on the first read of
        /// AdvancedSettingsUI and emptied by OnDispose.
        /// </summary>
        private readonly ObservableCollection<AdvancedSettingUI> _advancedSettings;
        private ListCollectionView _advancedSettingsUI;
        /// <summary>
        /// Lookup uses the exact runtime type of the sender, so a value of any other type,
        /// including another generic argument, finds no handler and is ignored.
        /// </summary>
        private readonly Dictionary<Type, Action<object>> _actionsDictionary;

        #endregion

        public AdvancedSettingsEditDialogViewModel(
            ViewModelBase parentViewModel,
            DialogChain dialogChain,
            IClientSettingsService clientSettingsService)
            : base(parentViewModel, dialogChain, false)
        {
            _advancedSettings = new ObservableCollection<AdvancedSettingUI>();
            _clientSettingsService = clientSettingsService;

            _actionsDictionary = new Dictionary<Type, Action<object>>
            {
                { typeof(AdvancedSettingsDropListUI<DnsBlockingMode>), DnsBlockingMode_ChangedHandler },
                { typeof(AdvancedSettingsDropListUI<DnsFallbackMode>), DnsFallbackMode_ChangedHandler }
            };

            // Reloading here, before AdvancedSettingsUI is first read, means the collection built
            // later reflects the service's freshly loaded state.
            _clientSettingsService.Reload();
        }

        /// <summary>
        /// Created on first access and cached for later reads.
        /// </summary>
        public ICommand ResetSettingsCommand =>
                _resetSettingsCommand ?? (_resetSettingsCommand = new DelegateCommand(ResetSettings));

        public ListCollectionView AdvancedSettingsUI
        {
            get
            {
                if (_advancedSettingsUI == null)
                {
                    // Filling runs only while the view is still null, so the settings are copied
                    // and subscribed exactly once per instance.
                    CreateAdvancedSettingsCollection();
                    _advancedSettingsUI = new ListCollectionView(_advancedSettings);
                }

                // A new CustomSort is assigned on every read, not only the first, so each read
                // makes the view re-sort its entries.
                _advancedSettingsUI.CustomSort = new CustomSort();
                return _advancedSettingsUI;
            }
        }

        public override string DisplayName => "AdvancedSettingsEditDialog";

        protected override void Preferred()
        {
            // Saving runs through a progress dialog. Success and error both close this dialog,
            // because SuccessAction and ErrorAction are both Close.
            ProgressDialogViewModel saveAdvancedSettingsProgedureViewModel = new ProgressDialogViewModel(SaveAdvancedSettings, this)
            {
                Title = Resources.ProgressDialogSaveAdvancedSettings,
                InvokeButtonText = Resources.ProgressDialogSaveAdvancedSettingsTitle,
                ProgressText = Resources.ProgressDialogSavingAdvancedSettings,
                SuccessText = Resources.ProgressDialogAdvancedSettingsSaved,
                FailText = Resources.ProgressDialogAdvancedSettingsSavingError,
                AutoInvokeSuccess = true,
                SuccessAction = Close,
                ErrorAction = Close
            };

            App.ShowInnerDialogView(saveAdvancedSettingsProgedureViewModel, true);
        }

        private void ResetSettings()
        {
            try
            {
                // Any result other than OK, such as Cancel, leaves the settings untouched.
                if (MessageBoxEx.Show(Resources.TaskbarMenuResetSettings,
                    Resources.AdvancedSettingsResetSettingsToDefaultsConfirm, MessageBoxButton.OKCancel,
                    Application.Current.MainWindow, true) != MessageBoxResult.OK)
                {
                    return;
                }

                // Unlike Preferred, no ErrorAction is set, so a failed reset leaves this dialog
                // open.
                ProgressDialogViewModel resetSettingsProcedureViewModel = new ProgressDialogViewModel(ResetAdvancedSettings, this)
                {
                    Title = Resources.ProgressDialogResetSettingsToDefaults,
                    InvokeButtonText = Resources.ProgressDialogClose,
                    ProgressText = Resources.ProgressDialogResettingSettingsToDefaults,
                    SuccessText = Resources.ProgressDialogSettingsResetToDefaults,
                    FailText = Resources.ProgressDialogResettingSettingsToDefaultsError,
                    AutoInvokeSuccess = true,
                    SuccessAction = ResettingSettingsSucceessAction
                };

                App.ShowInnerDialogView(resetSettingsProcedureViewModel, true);
            }
            catch (Exception ex)
            {
                // Failures while showing the confirmation or the progress dialog are logged and
                // not rethrown.
                Logger.Error("Error while resetting advanced settings to defaults. Error:{0}", ex);
            }
        }

        #region Handlers

        /// <summary>
        /// The event args are never read, so any property change on a mapped value re-runs its
        /// handler, including the synthetic call with null args from
        /// CreateAdvancedSettingsCollection.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Action<object> actionHandler;
            var type = sender.GetType();

            if (_actionsDictionary.TryGetValue(type, out actionHandler))
            {
                actionHandler.Invoke(sender);
            }
        }

        private void DnsBlockingMode_ChangedHandler(object sender)
        {
            var setting = (AdvancedSettingsDropListUI<DnsBlockingMode>)sender;
            // Example: selecting CustomIp enables both custom address entries, and any other mode
            // disables both.
            switch (setting.SelectedItem.Item)
            {
                case DnsBlockingMode.CustomIp:
                    ChangeItemIsEnabledProperty("AdvancedSettingsDnsCustomIPv4Address", true);
                    ChangeItemIsEnabledProperty("AdvancedSettingsDnsCustomIPv6Address", true);
                    break;
                default:
                    ChangeItemIsEnabledProperty("AdvancedSettingsDnsCustomIPv4Address", false);
                    ChangeItemIsEnabledProperty("AdvancedSettingsDnsCustomIPv6Address", false);
                    break;
            }
        }

        private void DnsFallbackMode_ChangedHandler(object sender)
        {
            var setting = (AdvancedSettingsDropListUI<DnsFallbackMode>)sender;
            // The two switches run independently. Example: CustomIp enables both fallbacks and
            // timeout, None disables both, and any other mode disables fallbacks but enables
            // timeout.
            switch (setting.SelectedItem.Item)
            {
                case DnsFallbackMode.CustomIp:
                    ChangeItemIsEnabledProperty("AdvancedSettingsDnsCustomFallbacks", true);
                    break;
                default:
                    ChangeItemIsEnabledProperty("AdvancedSettingsDnsCustomFallbacks", false);
                    break;
            }
            switch (setting.SelectedItem.Item)
            {
                case DnsFallbackMode.None:
                    ChangeItemIsEnabledProperty("AdvancedSettingsDnsCustomTimeout", false);
                    break;
                default:
                    ChangeItemIsEnabledProperty("AdvancedSettingsDnsCustomTimeout", true);
                    break;
            }
        }

        private void ChangeItemIsEnabledProperty(string itemKey, bool value)
        {
            // Keys are matched ignoring case, and the first match wins. A key with no matching
            // entry is silently skipped.
            var foundedSetting = _advancedSettings.FirstOrDefault(it => StringUtils.EqualsIgnoreCase(it.Key, itemKey));
            if (foundedSetting == null)
                return;

            foundedSetting.IsEnabled = value;
        }

        #endregion

        #region Non-public methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateAdvancedSettingsCollection()
        {
            foreach (var setting in _clientSettingsService.AdvancedSettingsUI)
            {
                var abstractNotifyPropertyChanged = setting.Value as AbstractNotifyPropertyChanged;
                if (abstractNotifyPropertyChanged != null)
                {
                    abstractNotifyPropertyChanged.PropertyChanged += ViewModel_PropertyChanged;
                }
                _advancedSettings.Add(setting);
            }

            // The second pass runs after every entry has been added, so a handler can find its
            // dependent entries whatever order the service lists them in.
            foreach (var advancedSetting in _advancedSettings)
            {
                var abstractNotifyPropertyChanged = advancedSetting.Value as AbstractNotifyPropertyChanged;
                if (abstractNotifyPropertyChanged != null)
                {
                    // The initial enabled states are applied without waiting for a real change.
                    // Null args are acceptable because the handler ignores them.
                    ViewModel_PropertyChanged(abstractNotifyPropertyChanged, null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDispose()
        {
            base.OnDispose();

            // Unsubscribing stops setting values that came from the service from calling back into
            // this disposed view model.
            foreach (var advancedSetting in _advancedSettings)
            {
                var abstractNotifyPropertyChanged = advancedSetting.Value as AbstractNotifyPropertyChanged;
                if (abstractNotifyPropertyChanged != null)
                {
                    abstractNotifyPropertyChanged.PropertyChanged -= ViewModel_PropertyChanged;
                }
            }
            _advancedSettings.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object SaveAdvancedSettings()
        {
            _clientSettingsService.SaveAdvancedSettings();
            // The signature matches the progress dialog's work callback. The returned value is
            // always null.
            return null;
        }

        private object ResetAdvancedSettings()
        {
            _clientSettingsService.ResetAdvancedSettingsToDefaults();
            return null;
        }

        private void ResettingSettingsSucceessAction()
        {
            _clientSettingsService.Reload();
            // The new instance reuses the same parent and dialog chain. Its constructor and first
            // AdvancedSettingsUI read rebuild the list from the reloaded defaults.
            App.ShowInnerDialogView(new AdvancedSettingsEditDialogViewModel(ParentViewModel, DialogChain, _clientSettingsService), true);
        }

        #endregion
    }
}
