/*
 * Backs the network settings screen with the shared network configuration held by
 * ServiceController, a WFP driver toggle guarded by a warning box, and three commands: restore
 * defaults, check the proxy asynchronously, and open the SSL exclusion dialog. A proxy check sets
 * IsProxyChecked to true and clears IsProxyOk when it starts, and its callback stores the outcome
 * in IsProxyOk. Initialize subscribes to configuration changes, and any change after a result
 * exists resets both flags. Both flags are always written on the UI dispatcher thread.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.UI;
using Sollenix.UI.Controllers;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.ViewModel.InnerDialogs;

#endregion

namespace Sollenix.ViewModel
{
    public sealed class NetworkSettingsViewModel : ViewModelBase
    {
        #region Private properties

        private bool isProxyChecked;
        /// <summary>
        /// Null means no result yet, either because no check has finished or because a result was
        /// cleared; true or false is the last check's outcome.
        /// </summary>
        private bool? isProxyOk;

        private ICommand restoreDefaultNetworkConfigurationCommand;
        private ICommand checkProxySettingsCommand;
        private ICommand showSslExclusionDialog;

        #endregion

        #region Private methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnShowSslExclusionDialogImpl()
        {
            var sslExclusionDialogViewModel = new SslExclusionDialogViewModel();
            // A new dialog view model is built on each call, so the dialog never reuses state from
            // an earlier opening.
            App.ShowInnerDialogView(sslExclusionDialogViewModel, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnRestoreDefaultNetworkConfigurationImpl()
        {
            var msgboxResult = App.ShowResteToDefaultsDialog();
            // Only OK restores the defaults; any other result leaves the configuration as it is.
            if (msgboxResult == MessageBoxResult.OK)
            {
                ServiceController.Instance.ConfigurationController.RestoreDefaultNetworkConfiguration();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object OnCheckProxySettingsImpl()
        {
            // Runs before CheckProxySettings so the screen shows a check in progress and drops any
            // earlier IsProxyOk result.
            SetProcessingHttpProxySettings(true);
            return ServiceController.Instance.ConfigurationController.CheckProxySettings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCheckProxySettingsCallbackImpl(object state)
        {
            // Only a boxed true counts as success; false, null or any non-bool state gives
            // IsProxyOk false.
            var isProxyChecked = state is bool && (bool) state;
            SetProcessingHttpProxySettings(true, isProxyChecked);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NetworkConfigurationPropertyChangedHandlerImpl(object sender, PropertyChangedEventArgs e)
        {
            // A non-null IsProxyOk is a result that no longer matches the edited settings, so both
            // flags go back to unchecked and null.
            if (IsProxyOk != null)
            {
                SetProcessingHttpProxySettings(false);
            }

            if (Equals(e.PropertyName, "IsProxyEnabled"))
            {
                // The setter returns early when this value already matches the configuration, so
                // no warning box appears from this path.
                IsWfpDriverEnabled = ServiceController.Instance.ConfigurationController.NetworkConfiguration.IsWfpDriverEnabled;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("ReSharper", "RedundantCheckBeforeAssignment")]
        private void SetProcessingHttpProxySettings(bool isProxyChecked, bool? isProxyOk = null)
        {
            // When called off the UI thread, the method re-invokes itself synchronously on the
            // dispatcher with the same arguments and returns, so the property change notifications
            // are raised on the UI thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(
                    new Action<bool, bool?>(SetProcessingHttpProxySettings),
                    isProxyChecked,
                    isProxyOk);
                return;
            }

            IsProxyChecked = isProxyChecked;
            IsProxyOk = isProxyOk;
        }

        #endregion

        #region Inherited ViewModelBase methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Initialize()
        {
            // When there is no connection, nothing subscribes, so configuration changes will not
            // reset the proxy check flags of this instance.
            if (!ServiceController.Instance.IsConnected)
            {
                return;
            }

            var networkConfiguration = ServiceController.Instance.ConfigurationController.NetworkConfiguration;
            networkConfiguration.PropertyChanged += NetworkConfigurationPropertyChangedHandlerImpl;
        }

        #endregion

        #region Public properties

        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return SollenixUi.HTTP_SERVER_SETTINGS; }
        }

        public bool IsProxyChecked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isProxyChecked; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The event is raised only on a real change, so setting the same value again
                // causes no rebinding.
                if (isProxyChecked != value)
                {
                    isProxyChecked = value;
                    OnPropertyChanged("IsProxyChecked");
                }
            }
        }

        public bool IsWfpDriverSupported
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Sollenix.Domain.Settings.ConfigurationDefaults.IsWfpDriverSupported; }
        }

        public bool IsWfpDriverEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ServiceController.Instance.ConfigurationController.NetworkConfiguration.IsWfpDriverEnabled; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Setting the current value skips the warning box. For example, if the driver is
                // enabled and true is set, the setter returns right away.
                if (value == ServiceController.Instance.ConfigurationController.NetworkConfiguration.IsWfpDriverEnabled)
                {
                    return;
                }

                var _ = MessageBox.Show(
                    Resources.MessageBoxWfpWarningText,
                    Resources.MessageBoxWfpWarningCaption,
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Warning);
                // Cancel leaves the configuration untouched, so the getter keeps returning the old
                // value.
                if (_ == MessageBoxResult.OK)
                {
                    ServiceController.Instance.ConfigurationController.NetworkConfiguration.IsWfpDriverEnabled = value;
                }
            }
        }

        public bool? IsProxyOk
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isProxyOk; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Nullable comparison treats null and false as different, so clearing a false
                // result still raises IsProxyOk.
                if (isProxyOk != value)
                {
                    isProxyOk = value;
                    OnPropertyChanged("IsProxyOk");
                }
            }
        }

        public NetworkConfigurationUI NetworkConfiguration
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (NetworkConfigurationUI)ServiceController.Instance.ConfigurationController.NetworkConfiguration; }
        }

        public ICommand RestoreDefaultNetworkConfigurationCommand
        {
            // The command is created on first access and cached in its field, so bindings share
            // one instance.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return restoreDefaultNetworkConfigurationCommand ?? (restoreDefaultNetworkConfigurationCommand = new DelegateCommand(OnRestoreDefaultNetworkConfigurationImpl)); }
        }

        public ICommand CheckProxySettingsCommand
        {
            // The check work and the result callback are passed together, and the two null
            // arguments leave the command's other parameters unset.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return checkProxySettingsCommand ?? (checkProxySettingsCommand = new AsyncDelegateCommand(OnCheckProxySettingsImpl, null, OnCheckProxySettingsCallbackImpl, null)); }
        }

        public ICommand ShowSslExclusionDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return showSslExclusionDialog ?? (showSslExclusionDialog = new DelegateCommand(OnShowSslExclusionDialogImpl)); }
        }

        #endregion
    }
}
