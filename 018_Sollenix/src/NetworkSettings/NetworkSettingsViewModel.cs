using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Sollenix;
using Sollenix.UI.Command;
using Sollenix.UI.Helpers;
using Sollenix.UI.Logging;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.UI.ViewModel.Settings;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using SolleNix.Utils;
using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Windows;
using Sollenix.UI.Properties;

namespace NetworkSettings
{
	/// <summary>
	/// Represents model for network settings
	/// </summary>
	internal class NetworkSettingsViewModel : SettingsModelBase
	{
		#region Private fields

		readonly IClientSettingsService service;

		readonly IClientWindowsManagementService windowsManagementService;

		#endregion

		#region Commands

		/// <summary>
		/// Executes when the user click on the button to reinstall the SSL certificate
		/// </summary>
		public ICommand ReinstallSslCertificateCommand => reinstallSslCertificateCommand ?? (reinstallSslCertificateCommand = new DelegateCommand(ReinstallCertificateAction));
		private ICommand reinstallSslCertificateCommand;

		/// <summary>
		/// Executes when the user click on the button to manage https exclusion
		/// </summary>
		public ICommand ManageHttpsExclusionCommand => manageHttpsExclusionCommand ?? (manageHttpsExclusionCommand = new DelegateCommand(ManageHttpsExclusionExecute));
		private ICommand manageHttpsExclusionCommand;

		/// <summary>
		/// Executes when the user click on the button to manage EV cert exclusion
		/// </summary>
		public ICommand ManageEvFilterAnywayExclusionCommand => manageEvFilterAnywayExclusionCommand ?? (manageEvFilterAnywayExclusionCommand = new DelegateCommand(ManageEvFilterAnywayExclusionExecute));
		private ICommand manageEvFilterAnywayExclusionCommand;

		/// <summary>
		/// Executes when the user click on the button to check proxy configuration is correct
		/// </summary>
		public ICommand TestProxyCommand => testProxyCommand ?? (testProxyCommand = new DelegateCommand(TestProxyAction));
		private ICommand testProxyCommand;

		/// <summary>
		/// Open dialog for managing prefer network settings for browsers
		/// </summary>
		public ICommand OpenBrowsersSettingsCommand => openBrowsersSettingsCommand ?? (openBrowsersSettingsCommand = new DelegateCommand(OpenBrowsersSettingsActionExecute));
		private ICommand openBrowsersSettingsCommand;

		#endregion

		/// <summary>
		/// Get view model with proxy explanation text
		/// </summary>
		public FormattedTextViewModel ProxyDescriptionViewModel
		{
			get
			{
				// Created lazily and cached, so every binding shares one instance; the link action
				// in the text opens the certificate installation page.
				return proxyDescriptionViewModel ??
					(proxyDescriptionViewModel = new FormattedTextViewModel(Resources.NetworkSettingsProxyHelp, 
							new TextActionMap(null, OpenCertificateUrl)));
			}
		}
		private FormattedTextViewModel proxyDescriptionViewModel;

		/// <summary>
		/// Get view model with the manually install certificate text
		/// </summary>
		public FormattedTextViewModel ManuallyInstallCertificateViewModel
		{
			get
			{
				return manuallyInstallCertificateViewModel ??
					   (manuallyInstallCertificateViewModel = new FormattedTextViewModel(
							Resources.NetworkSettingsManuallyInstallCertificateText,
							new TextActionMap(null, OpenCertificateUrl)));
			}
		}
		private FormattedTextViewModel manuallyInstallCertificateViewModel;

		#region Private method

		/// <summary>
		/// Open certificate installation url in the browser
		/// </summary>
		private void OpenCertificateUrl()
		{
			var url = service.NetworkSettingsUI.CertificateInstallUrl;
			// Nothing is opened when the service gives no URL.
			if (string.IsNullOrEmpty(url))
			{
				return;
			}

			App.OpenBrowser(url, null);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Get <see cref="ProxySettingsUI"/>
		/// </summary>
		public ProxySettingsUI ProxySettingsUI
		{
			// Always read through the service, so a replaced settings object is picked up on the
			// next read.
			get { return service.NetworkSettingsUI.ProxySettings; }
		}

		/// <summary>
		/// Gets <see cref="NetworkSettingsUI"/>
		/// </summary>
		public NetworkSettingsUI NetworkSettingsUI
		{
			get { return service.NetworkSettingsUI; }
		}

		/// <summary>
		/// Gets setting display name
		/// </summary>
		public override string DisplayName => "SettingsNetwork";

		#endregion

		#region Actions

		/// <summary>
		/// Reinstalls the SSL certificate
		/// </summary>
		private void ReinstallCertificateAction()
		{
			// The work runs inside a progress dialog; on success the inner dialog view is closed
			// by showing null in its place.
			var vm = new ProgressDialogViewModel(ReinstallCertificate, this, null, 640, 548)
			{
				Title = Resources.NetworkSettingsReinstallCertificateProgressTitle,
				InvokeButtonText = Resources.NetworkSettingsReinstallCertificateProgressButtonText,
				ProgressText = Resources.NetworkSettingsReinstallCertificateProgressText,
				SuccessText = Resources.NetworkSettingsReinstallCertificateProgressSuccessText,
				SuccessAction = () => App.ShowInnerDialogView(null, true)
			};

			App.ShowInnerDialogView(vm, true);
		}

		/// <summary>
		/// Reinstalls the SSL certificate through the settings service
		/// </summary>
		private object ReinstallCertificate()
		{
			service.ReinstallSslCertificate();

			// The progress dialog expects a result-returning delegate; the reinstall has no
			// result, so null is returned.
			return null;
		}

		/// <summary>
		/// Manages https exclusion
		/// </summary>
		private void ManageHttpsExclusionExecute()
		{
			App.ShowInnerDialogView(new HttpsExclusionViewModel(this, null, service), true);
		}

		/// <summary>
		/// Manages exclusion for EV filtering
		/// </summary>
		private void ManageEvFilterAnywayExclusionExecute()
		{
			App.ShowInnerDialogView(new EvFilterAnywayExclusionViewModel(this, null, service), true);
		}

		/// <summary>
		/// Enables / disables https filtering
		/// </summary>
		public bool IsFilterHttpsEnabled
		{
			get { return NetworkSettingsUI.IsFilterHttpsEnabled; }
			set
			{
				if (value)
				{
					OnEnableFilterHttps();
				}
				else
				{
					// Disabling goes through a confirmation prompt, so the stored value may stay
					// true after this setter returns.
					OnDisableFilterHttps();
				}

				// Raised whether or not the value changed, so a cancelled confirmation makes the
				// bound toggle re-read the getter and snap back to the stored state instead of
				// showing off.
				OnPropertyChanged(nameof(IsFilterHttpsEnabled));
			}
		}

		/// <summary>
		/// Enables / disables wfp driver
		/// </summary>
		public bool IsWfpDriverEnabled
		{
			get { return NetworkSettingsUI.IsWfpDriverEnabled; }
			set
			{
				// Written straight to the settings object without confirmation; the notification
				// keeps the view in step with the stored value.
				NetworkSettingsUI.IsWfpDriverEnabled = value;
				OnPropertyChanged(nameof(IsWfpDriverEnabled));
			}
		}

		/// <summary>
		/// Enables / disables filtering of all ev certificates
		/// </summary>
		public bool FilterEvCertificates
		{
			get { return NetworkSettingsUI.FilterEvCertificates; }
			set
			{
				NetworkSettingsUI.FilterEvCertificates = value;
				OnPropertyChanged(nameof(FilterEvCertificates));
			}
		}

		/// <summary>
		/// Indicates if the wfp driver is supported on the current system
		/// </summary>
		public bool IsWfpDriverSupported => WindowsTools.IsWindows7OrNewer;

		/// <summary>
		/// Open dialog for managing prefer network settings for browsers
		/// </summary>
		private void OpenBrowsersSettingsActionExecute()
		{
			// The dialog gets the window management service in addition to the settings service,
			// unlike the exclusion dialogs.
			App.ShowInnerDialogView(new ApplicationListDialogViewModel(this, null, service, windowsManagementService), true);
		}

		/// <summary>
		/// Checks that proxy configuration is correct
		/// </summary>
		private void TestProxyAction()
		{
			// Without a host and a non-zero port there is nothing to test, so no dialog is shown
			// at all.
			if (string.IsNullOrEmpty(NetworkSettingsUI.ProxySettings.ProxyHost) ||
				NetworkSettingsUI.ProxySettings.ProxyPort == 0)
			{
				return;
			}

			var vm = new ProgressDialogViewModel(CheckProxyConfiguration, this, null, 640, 548)
			{
				Title = Resources.NetworkSettingsProxyTitle,
				InvokeButtonText = Resources.NetworkSettingsCheckProxy,
				ProgressText = Resources.NetworkSettingsCheckingProxyConfig,
				SuccessText = Resources.NetworkSettingsCheckingProxySuccess,
				FailText = Resources.NetworkSettingsCheckingProxyError,
				SuccessAction = () => App.ShowInnerDialogView(null, true)
			};

			App.ShowInnerDialogView(vm, true);
		}

		/// <summary>
		/// Checks that the proxy configuration is correct
		/// </summary>
		private object CheckProxyConfiguration()
		{
			if (!service.CheckProxyConfiguration())
			{
				// Throwing is how a failed check is reported: the progress dialog is expected to
				// catch it and show FailText, while a normal return leads to SuccessText.
				throw new InvalidOperationException("Proxy configuration is not valid");
			}

			return null;
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Disables https filtering after the user confirms it
		/// </summary>
		private void OnDisableFilterHttps()
		{
			// Turning HTTPS filtering off needs an explicit OK; any other result, including
			// closing the box, leaves the setting enabled.
			if (MessageBoxEx.Show(Resources.NetworkSettingsFilterHttpsConfirmationTitle,
					Resources.NetworkSettingsFilterHttpsConfirmationDescription, MessageBoxButton.OKCancel,
					Application.Current.MainWindow, true) != MessageBoxResult.OK)
			{
				return;
			}

			NetworkSettingsUI.IsFilterHttpsEnabled = false;
		}

		/// <summary>
		/// Enables https filtering
		/// </summary>
		private void OnEnableFilterHttps()
		{
			NetworkSettingsUI.IsFilterHttpsEnabled = true;
		}

		#endregion

		#region .ctor

		/// <summary>
		/// Creates an instance of <see cref="NetworkSettingsViewModel"/>
		/// </summary>
		public NetworkSettingsViewModel()
		{
			service = UiServices.ClientSettingsService;
			// Both services are resolved once here and passed on to the dialogs opened from this
			// page.
			windowsManagementService = Ioc.Current.Get<IClientWindowsManagementService>();

			// Notify UI when NetworkSettingsUI object changed
			service.PropertyChanged += SettingsClient_PropertyChanged;
		}

		#endregion

		#region Dispose infrastructure

		/// <summary>
		/// Dispose managed resources.
		/// </summary>
		protected override void OnDispose()
		{
			// Detaches from the service, which outlives this view model; otherwise the handler
			// would keep this instance alive and keep raising notifications.
			service.PropertyChanged -= SettingsClient_PropertyChanged;
		}

		#region Events handlers

		/// <summary>
		/// Notifies UI when something has been changed in ClientSettings object
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SettingsClient_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any change on the service, whatever its property name, is reported as a change of
			// both wrappers, since they are read straight from the service and the sub-object may
			// have been replaced.
			OnPropertyChanged(nameof(NetworkSettingsUI));
			OnPropertyChanged(nameof(ProxySettingsUI));
		}

		#endregion

		#endregion
	}
}
