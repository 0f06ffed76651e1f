/*
 * Drives a dialog shown after repeated failed connection attempts, offering retry, exit and a
 * proxy check against the shared network configuration. Retry closes with DialogResult true, and
 * Exit sets ShouldExit and closes with false. The proxy check runs asynchronously through the
 * configuration controller and reports back through HandleIsCheckingProxyOk, which moves each
 * state update onto the UI dispatcher before IsProxyChecked and IsProxyOk raise change
 * notifications.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.UI.Controllers;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel.Dialogs
{
    public class NetworkSettingsDialogViewModel : DialogViewModelBase
    {
        private bool m_IsProxyChecked;

        private bool? m_IsProxyOk;

        private ICommand _checkProxySettingsCommand;

        private ICommand _exitCommand;

        private ICommand _retryCommand;

        private bool m_ShouldExit;

        /// <summary>
        /// Resets the proxy state to unchecked with an unknown result, but only once a result
        /// exists; while IsProxyOk is still null nothing changes.
        /// </summary>
        private void OnNetworkConfigurationControllerIsCheckingProxyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            var isProxyOk = IsProxyOk;
            if (isProxyOk == null)
            {
                return;
            }

            HandleIsCheckingProxyOk(false, null);
        }

        private void HandleIsCheckingProxyOk(bool value, bool? isProxyOk)
        {
            // Invoke is synchronous, so a background caller waits until the properties are set on
            // the UI thread, where the repeated call then passes this check.
            if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(
                    (Action<bool, bool?>) HandleIsCheckingProxyOk, value, isProxyOk);
                return;
            }

            IsProxyChecked = value;
            IsProxyOk = isProxyOk;
        }

        public bool IsProxyChecked
        {
            get => m_IsProxyChecked;
            set
            {
                if (m_IsProxyChecked == value)
                {
                    return;
                }
                m_IsProxyChecked = value;
                OnPropertyChanged(nameof(IsProxyChecked));
            }
        }

        public bool? IsProxyOk
        {
            get => m_IsProxyOk;
            set
            {
                if (m_IsProxyOk == value)
                {
                    return;
                }

                m_IsProxyOk = value;
                OnPropertyChanged(nameof(IsProxyOk));
            }
        }

        public NetworkConfigurationUI NetworkConfiguration => ServiceController.Instance.ConfigurationController.NetworkConfiguration;

        public bool ShouldExit
        {
            get => m_ShouldExit;
            set => m_ShouldExit = value;
        }

        /// <summary>
        /// Hides the base OK/Close button panel, since this dialog closes through RetryCommand and
        /// ExitCommand instead.
        /// </summary>
        public override bool IsButtonPanelVisible => false;

        public ICommand RetryCommand => _retryCommand ??
            (_retryCommand = new DelegateCommand(
                () =>
                {
                    DialogResult = true;
                }));

        public ICommand ExitCommand => _exitCommand ??
            (_exitCommand = new DelegateCommand(
                () =>
                {
                    // ShouldExit is set first so anything reacting to the DialogResult change
                    // notification already sees it as true.
                    ShouldExit = true;
                    DialogResult = false;
                }));

        public ICommand CheckProxySettingsCommand => _checkProxySettingsCommand ??
            (_checkProxySettingsCommand = new AsyncDelegateCommand(
                () =>
                {
                    // Marks the check as started with an unknown result before the controller call
                    // begins.
                    HandleIsCheckingProxyOk(true, null);
                    return ServiceController.Instance.ConfigurationController.CheckProxySettings();
                },
                null, 
                e =>
                {
                    // Only a boxed true counts as success; false, null or any non-bool value
                    // yields false.
                    var isProxyOk = e is bool && (bool)e;
                    HandleIsCheckingProxyOk(true, isProxyOk);
                },
                null));

        public override string DisplayName => @"Many connection attempts failed. Do you want to continue trying?";

        public override string WindowCaption => Resources.NetworkDialogWindowCaption;
    }
}
