/*
 * Exposes the network settings held by an IClientSettingsService to a WPF settings page as
 * bindable properties and commands. Property setters write straight into the service's
 * NetworkSettingsUI object and then raise change notifications, except that turning HTTPS
 * filtering off first asks the user to confirm. Commands are created lazily and open inner
 * dialogs: exclusion and application list editors, or progress dialogs that run a service call.
 * The constructor subscribes to the service's PropertyChanged event and OnDispose removes that
 * handler, so while the view model lives, each service change re-raises notifications for
 * NetworkSettingsUI and ProxySettingsUI.
 */
namespace NetworkSettingsPages
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Input;

	using Sollenix;
	using Sollenix.Commons.Application;
	using Sollenix.UI.Command;
	using Sollenix.UI.Model;
	using Sollenix.UI.Properties;
	using Sollenix.UI.Service;
	using Sollenix.ViewModel;
	using Sollenix.ViewModel.Dialogs;

	using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
	using SolleNix.Utils.UI.Wpf;
	using SolleNix.Utils.Windows;

	/// <summary>
	/// Network settings viewmodel
	/// </summary>
	internal class NetworkSettingsViewModel : SettingsModelBase
	{
		#region Private fields

		private readonly IClientSettingsService service;

		private readonly IClientWindowsManagementService windowsManagementService;

		private readonly bool isTdiAllowed;

		private ICommand _manageHttpsExclusionCommand;

		private ICommand _manageEvFilterAnywayExclusionCommand;

		private ICommand _testProxyCommand;

		private ICommand _openBrowsersSettingsCommand;

		private ICommand _reinstallSslCertificateCommand;

		private FormattedTextViewModel _manuallyInstallCertificateViewModel;

		private FormattedTextViewModel _proxyDescriptionViewModel;

		#endregion

		#region Constructors

		internal NetworkSettingsViewModel(IClientSettingsService service, IClientWindowsManagementService windowsManagementService)
		{
			this.service = service;
			this.windowsManagementService = windowsManagementService;

			// Read once here, so IsTdiAllowed keeps this value for the lifetime of the view model.
			isTdiAllowed = ApplicationUtils.IsTdiAllowed;

			// The service's event holds a reference to this instance until OnDispose removes the
			// handler, so the two calls must stay paired.
			this.service.PropertyChanged += this.ServicePropertyChanged;
		}

		#endregion

		#region Commands

		public ICommand ReinstallSslCertificateCommand
		{
			get
			{
				// The ?? assignment builds the command on first read and caches it, so every
				// binding gets the same instance.
				return _reinstallSslCertificateCommand ??
					(_reinstallSslCertificateCommand = new DelegateCommand(() =>
					{
						var viewModel = new ProgressDialogViewModel(
							() =>
							{
								// The work delegate returns null once the reinstall call finishes;
								// an exception thrown by the service is left to the progress
								// dialog.
								this.service.ReinstallSslCertificate();
								return null;
							},
							this,
							null,
							640,
							548)
						{
							Title = Resources.NetworkSettingsReinstallCertificateProgressTitle,
							InvokeButtonText = Resources.NetworkSettingsReinstallCertificateProgressButtonText,
							ProgressText = Resources.NetworkSettingsReinstallCertificateProgressText,
							SuccessText = Resources.NetworkSettingsReinstallCertificateProgressSuccessText,
							SuccessAction = () => App.ShowInnerDialogView(null, true)
						};

						App.ShowInnerDialogView(viewModel, true);
					}));
			}
		}

		public ICommand ManageHttpsExclusionCommand
		{
			get
			{
				return _manageHttpsExclusionCommand ??
					(_manageHttpsExclusionCommand = new DelegateCommand(
						() => App.ShowInnerDialogView(new HttpsExclusionViewModel(this, null, this.service), true)));
			}
		}

		public ICommand ManageEvFilterAnywayExclusionCommand
		{
			get
			{
				return _manageEvFilterAnywayExclusionCommand ??
					(_manageEvFilterAnywayExclusionCommand = new DelegateCommand(
						() => App.ShowInnerDialogView(new EvFilterAnywayExclusionViewModel(this, null, this.service), true)));
			}
		}

		public ICommand TestProxyCommand
		{
			get
			{
				return _testProxyCommand ??
					(_testProxyCommand = new DelegateCommand(
						() =>
					{
						// The test silently does nothing when the port is 0 or the host is null or
						// empty; both values come from the same ProxySettings object.
						if (this.service.NetworkSettingsUI.ProxySettings.ProxyPort == 0)
						{
							return;
						}

						if (string.IsNullOrEmpty(this.ProxySettingsUI.ProxyHost))
						{
							return;
						}

						var viewModel = new ProgressDialogViewModel(
							() =>
							{
								// A false check is turned into an exception, because the delegate
								// otherwise always returns null and throwing is its only way to
								// report failure. FailText is set on this dialog but not on the
								// reinstall dialog.
								if (this.service.CheckProxyConfiguration() == false)
								{
									throw new InvalidOperationException("Proxy configuration is not valid");
								}

								return null;
							},
							this,
							null,
							640,
							548)
						{
							Title = Resources.NetworkSettingsProxyTitle,
							InvokeButtonText = Resources.NetworkSettingsCheckProxy,
							ProgressText = Resources.NetworkSettingsCheckingProxyConfig,
							SuccessText = Resources.NetworkSettingsCheckingProxySuccess,
							FailText = Resources.NetworkSettingsCheckingProxyError,
							SuccessAction = () => App.ShowInnerDialogView(null, true)
						};

						App.ShowInnerDialogView(viewModel, true);
					}));
			}
		}

		public ICommand OpenBrowsersSettingsCommand
		{
			get
			{
				return _openBrowsersSettingsCommand ??
					(_openBrowsersSettingsCommand = new DelegateCommand(
						() => App.ShowInnerDialogView(new ApplicationListDialogViewModel(this, null, this.service, this.windowsManagementService), true)));
			}
		}

		#endregion

		#region Public properties

		public ProxySettingsUI ProxySettingsUI
		{
			get
			{
				return this.service.NetworkSettingsUI.ProxySettings;
			}
		}

		public NetworkSettingsUI NetworkSettingsUI
		{
			get
			{
				return this.service.NetworkSettingsUI;
			}
		}

		public bool IsFilterHttpsEnabled
		{
			get
			{
				return this.NetworkSettingsUI.IsFilterHttpsEnabled;
			}

			set
			{
				// Enabling HTTPS filtering applies at once with no prompt; only disabling needs
				// confirmation.
				if (value)
				{
					this.NetworkSettingsUI.IsFilterHttpsEnabled = true;
					this.OnPropertyChanged(nameof(this.IsFilterHttpsEnabled));
					return;
				}

				var result = MessageBoxEx.Show(
					Resources.NetworkSettingsFilterHttpsConfirmationTitle,
					Resources.NetworkSettingsFilterHttpsConfirmationDescription,
					MessageBoxButton.OKCancel,
					Application.Current.MainWindow,
					true);

				// Any result other than OK, such as Cancel or closing the box, leaves filtering
				// enabled.
				if (result == MessageBoxResult.OK)
				{
					this.NetworkSettingsUI.IsFilterHttpsEnabled = false;
				}

				// Raised even when the user cancels, so a toggle that was already switched off in
				// the view reads the value again and shows it as on.
				this.OnPropertyChanged(nameof(this.IsFilterHttpsEnabled));
			}
		}

		public bool IsWfpDriverEnabled
		{
			get
			{
				return this.NetworkSettingsUI.IsWfpDriverEnabled;
			}

			set
			{
				this.NetworkSettingsUI.IsWfpDriverEnabled = value;
				this.OnPropertyChanged(nameof(this.IsWfpDriverEnabled));
			}
		}

		public bool IsTdiAllowed
		{
			get
			{
				return isTdiAllowed;
			}
		}

		public bool FilterEvCertificates
		{
			get
			{
				return this.NetworkSettingsUI.FilterEvCertificates;
			}

			set
			{
				this.NetworkSettingsUI.FilterEvCertificates = value;
				this.OnPropertyChanged(nameof(this.FilterEvCertificates));
			}
		}

		public bool IsWfpDriverSupported
		{
			get
			{
				// WFP support depends only on the Windows version, not on any setting.
				return WindowsTools.IsWindows7OrNewer;
			}
		}

		public FormattedTextViewModel ProxyDescriptionViewModel
		{
			get
			{
				// Both formatted texts carry one action that opens CertificateInstallUrl. The URL
				// is read when the link is clicked, not when the view model is built, so later
				// changes are picked up, and a null or empty URL does nothing.
				return _proxyDescriptionViewModel ??
					(_proxyDescriptionViewModel =
							new FormattedTextViewModel(
								Resources.NetworkSettingsProxyHelp,
								new[]
								{
									new TextActionMap(null, () =>
									{
										var url = this.NetworkSettingsUI.CertificateInstallUrl;

										if (string.IsNullOrEmpty(url))
										{
											return;
										}

										App.OpenBrowser(url, null);
									})
								}));
			}
		}

		public FormattedTextViewModel ManuallyInstallCertificateViewModel
		{
			get
			{
				return _manuallyInstallCertificateViewModel ??
					(_manuallyInstallCertificateViewModel =
							new FormattedTextViewModel(
								Resources.NetworkSettingsManuallyInstallCertificateText,
								new[]
								{
									new TextActionMap(null, () =>
									{
										var url = this.NetworkSettingsUI.CertificateInstallUrl;

										if (string.IsNullOrEmpty(url))
										{
											return;
										}

										App.OpenBrowser(url, null);
									})
								}));
			}
		}

		#endregion

		#region Methods

		public override string DisplayName
		{
			get
			{
				// Returns the name of the resource key, not the localized text.
				return nameof(Resources.SettingsNetwork);
			}
		}

		protected override void OnDispose()
		{
			this.service.PropertyChanged -= this.ServicePropertyChanged;
		}

		/// <summary>
		/// The handler ignores the sender and the property name: any change on the service
		/// re-raises both wrapper properties, so bindings read the current objects again.
		/// </summary>
		private void ServicePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.NetworkSettingsUI));
			this.OnPropertyChanged(nameof(this.ProxySettingsUI));
		}

		#endregion
	}
}
