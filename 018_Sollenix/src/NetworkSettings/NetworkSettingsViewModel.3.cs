/*
 * Backs the network settings tab by exposing the settings held in the client settings service's
 * network settings model, so that edits go straight into that shared model. Setters for the HTTPS
 * filtering, WFP driver and EV certificate flags ask the user to confirm before changing the
 * model. They always raise a change notification afterwards, so a cancelled change shows the
 * stored value again. Three commands are created on first use. Two of them run service calls
 * inside a progress dialog shown through App.ShowInnerDialogView, and the third opens the HTTPS
 * exclusion dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Sollenix;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;
using Sollenix.Command;
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.UI.Properties;
using Sollenix.ViewModel.Dialogs;

namespace NetworkSettings
{
	/// <summary>
	/// Model for the network settings tab
	/// </summary>
	internal class NetworkSettingsViewModel:SettingsModelBase
	{
		#region Private fields

        /// <summary>
        /// Every public property reads and writes through this service's NetworkSettingsUI rather
        /// than a local copy, so changes made here are visible to anything else holding the same
        /// service.
        /// </summary>
        private readonly IClientSettingsService _service;
				#endregion

		#region Public members

		/// <summary>
		/// Reinstall SSL certificate command
		/// </summary>
		public ICommand ReinstallSslCertificateCommand
		{
			get
			{
				// Built on first read and kept in the backing field, so every binding gets the
				// same command instance.
				return
					_reinstallSslCertificateCommand ??
					(_reinstallSslCertificateCommand = new DelegateCommand(ReinstallSslCertificate));
			}
		}

		/// <summary>
		/// Exclude sites from HTTPS inspection command
		/// </summary>
		public ICommand ManageHttpsExclusionCommand
		{
			get
			{
				return
					_manageHttpsExclusionCommand ??
					(_manageHttpsExclusionCommand = new DelegateCommand(ManageHttpsExclusion));
			}
		}

        /// <summary>
        /// Test proxy command
        /// </summary>
        public ICommand TestProxyCommand
        {
            get
            {
                return
                    _testProxyCommand ??
                    (_testProxyCommand = new DelegateCommand(TestProxy));
            }
        }

		/// <summary>
		/// Outgoing proxy settings
		/// </summary>
		public ProxySettingsUI ProxySettingsUI
		{
			// Shortcut to the proxy part of the same model that NetworkSettingsUI returns.
			get { return _service.NetworkSettingsUI.ProxySettings; }
		}

		/// <summary>
		/// Network settings UI model
		/// </summary>
		public NetworkSettingsUI NetworkSettingsUI
		{
			get { return _service.NetworkSettingsUI; }
		}

		/// <summary>
		/// Tab's header
		/// </summary>
		public override string DisplayName
		{
			get { return "NetworkSettings"; }
		}

		public bool IsFilterHttpsEnabled
		{
			get { return NetworkSettingsUI.IsFilterHttpsEnabled; }
			set 
			{
				// Only turning filtering off needs confirmation; turning it on is applied at once.
				if (!value)
				{
					var result = MessageBox.Show(Application.Current.MainWindow,
						Resources.NetworkSettingsFilterHttpsConfirmationDescription,
						Resources.NetworkSettingsFilterHttpsConfirmationTitle,
						MessageBoxButton.OKCancel, MessageBoxImage.Warning);

					if (result == MessageBoxResult.OK)
					{
						NetworkSettingsUI.IsFilterHttpsEnabled = false;
					}
				}
				else
				{
					NetworkSettingsUI.IsFilterHttpsEnabled = true;
				}

				// Raised even when the user cancels, so the bound control reads the getter again
				// and goes back to the unchanged value.
				OnPropertyChanged("IsFilterHttpsEnabled");
			}
		}

		public bool IsWfpDriverEnabled
		{
			get { return NetworkSettingsUI.IsWfpDriverEnabled; }
			set
			{
				// The prompt appears on every set, whichever direction the value changes, and even
				// if it equals the current value.
				var result = MessageBox.Show(Application.Current.MainWindow,
					Resources.NetworkSettingsSwitchDriverConfirmationDescription,
					Resources.NetworkSettingsSwitchDriverConfirmationTitle,
					MessageBoxButton.OKCancel, MessageBoxImage.Warning);

				if (result == MessageBoxResult.OK)
				{
					NetworkSettingsUI.IsWfpDriverEnabled = value;
				}

				OnPropertyChanged("IsWfpDriverEnabled");
			}
		}

		public bool IgnoreEvSslCertificates
		{
			get { return NetworkSettingsUI.IgnoreEvSslCertificates; }
			set
			{
                // Same confirm-then-notify pattern as the WFP driver switch: the model changes
                // only on OK.
                var result = MessageBox.Show(Application.Current.MainWindow,
                    Resources.NetworkSettingsIgnoreEvConfirmationDescription,
                    Resources.NetworkSettingsIgnoreEvConfirmationTitle,
                    MessageBoxButton.OKCancel, MessageBoxImage.Warning);

                if (result == MessageBoxResult.OK)
                {
                    NetworkSettingsUI.IgnoreEvSslCertificates = value;
                }                               

				OnPropertyChanged("IgnoreEvSslCertificates");
			}
		}

		public bool IsWfpDriverSupported
		{
			// The driver option is offered only on Windows 7 or newer, as reported by
			// WindowsTools.
			get { return Sollenix.Commons.Windows.WindowsTools.IsWindows7OrNewer; }
		}
		#region Command actions

        /// <summary>
        /// Reinstall SSL certificate
        /// </summary>
	    private void ReinstallSslCertificate()
	    {
	        // A warning is needed only while a filtered browser is open; if none is detected, the
	        // reinstall starts without any prompt.
	        if (IsAnyFilteredBrowserRunning())
	        {
	            var reinstallCertificateConfirmation = MessageBox.Show(Application.Current.MainWindow,
	                        Resources.NetworkSettingsReinstallCertificateAlertDescription,
	                        Resources.NetworkSettingsReinstallCertificateAlertTitle,
	                        MessageBoxButton.OKCancel, MessageBoxImage.Warning);

	            if (reinstallCertificateConfirmation != MessageBoxResult.OK)
	            {
	                return;
	            }
	        }

	        // The progress dialog expects a function with a result, so the void service call is
	        // wrapped and returns null.
	        var action = new Func<object>(() =>
	            {
	                _service.ReinstallSslCertificate();
	                return null;
	            });

	        var progressModel = new ProgressDialogViewModel(action, this, null, 630, 435) {Title = Resources.NetworkSettingsReinstallCertificateProgressTitle};

	        progressModel.InvokeButtonText = Resources.NetworkSettingsReinstallCertificateProgressButtonText;
	        progressModel.ProgressText = Resources.NetworkSettingsReinstallCertificateProgressText;
	        progressModel.SuccessText = Resources.NetworkSettingsReinstallCertificateProgressSuccessText;
	        // After success, null is passed to ShowInnerDialogView in place of the progress view.
	        progressModel.SuccessAction = () => App.ShowInnerDialogView(null, true);

	        App.ShowInnerDialogView(progressModel, true);
	    }

        /// <summary>
        /// Checks whether any filtered browser is currently running
        /// </summary>
	    private bool IsAnyFilteredBrowserRunning()
	    {
	        try
	        {
	            var processNames = GetRunningProcessNames();
	            // Only entries typed as Browser count; other filtered applications never trigger
	            // the reinstall warning.
	            var filteredBrowsers = _service.NetworkSettingsUI.FilteredApplications
	                .Where(application => application.ApplicationType == FilteredApplicationType.Browser);

	            // Matches if any executable name of a browser equals a running process name
	            // exactly, using the default case-sensitive string comparison; for example,
	            // "chrome.exe" matches only the token "chrome.exe".
	            return filteredBrowsers.Any(filteredBrowser => filteredBrowser.ExecutableNames.Intersect(processNames).Any());
	        }
	        catch (Exception ex)
	        {
	            Logger.Error("Error while checking running browsers: {0}", ex);
	            // Any failure is logged and treated as "no browser running", so the reinstall then
	            // goes ahead without a warning.
	            return false;
	        }
	    }

        /// <summary>
        /// Gets names of the running processes
        /// </summary>
	    private List<string> GetRunningProcessNames()
	    {
	        var processNames = new List<string>();
	        using (var reader = new StringReader(WindowsTools.TaskList))
	        {
	            while (true)
	            {
	                // Reads WindowsTools.TaskList one line at a time; ReadLine returns null at the
	                // end of the text, which ends the loop.
	                var line = reader.ReadLine();
	                // Blank lines are skipped before the null check; a null line is never equal to
	                // string.Empty, so the loop still ends.
	                if (line == string.Empty)
	                {
	                    continue;
	                }

	                if (line == null)
	                {
	                    break;
	                }

	                // Takes the first space-separated token: "chrome.exe   1234 Console" splits
	                // into "chrome.exe" and the rest. A line containing only spaces gives no
	                // entries, so null is added.
	                var processName = line.Split(new[] {" "}, 2, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
	                processNames.Add(processName);
	            }

	            return processNames;
	        }
	    }

		/// <summary>
		/// Exclude sites from HTTPS inspection command action
		/// </summary>
		private void ManageHttpsExclusion()
		{
            // Passes the same service, so exclusions edited in the dialog act on the shared
            // settings model.
            var viewModel = new HttpsExclusionViewModel(this, null, _service);
            App.ShowInnerDialogView(viewModel, true);
		}

        /// <summary>
        /// Test proxy settings
        /// </summary>
	    private void TestProxy()
	    {
	        // An empty host or port 0 means no proxy is set up, so no test dialog is shown.
	        if (string.IsNullOrEmpty(NetworkSettingsUI.ProxySettings.ProxyHost) ||
	            NetworkSettingsUI.ProxySettings.ProxyPort == 0)
	        {
	            // Proxy is disabled
	            return;
	        }

	        var progressModel = new ProgressDialogViewModel(() =>
	            {
	                var result = _service.CheckProxyConfiguration();
                    if(result)
                    { 
                        return null;
                    }

                    // A false check result becomes an exception carrying the localized error text;
                    // returning null is the success path.
                    throw new Exception(Resources.NetworkSettingsCheckingProxyError);
	            }, this, null, 630, 435) { Title = Resources.NetworkSettingsProxyTitle };

	        progressModel.InvokeButtonText = Resources.NetworkSettingsCheckProxy;
	        progressModel.ProgressText = Resources.NetworkSettingsCheckingProxyConfig;
	        progressModel.SuccessText = Resources.NetworkSettingsCheckingProxySuccess;
	        // As with the certificate reinstall, success passes null to ShowInnerDialogView.
	        progressModel.SuccessAction = () => App.ShowInnerDialogView(null, true);

            App.ShowInnerDialogView(progressModel, true);
	    }

		#endregion

		#region Command definitions

		/// <summary>
		/// Lazily filled caches for the command properties above; they stay null until the matching
		/// getter is first read.
		/// </summary>
		private ICommand _reinstallSslCertificateCommand;

		private ICommand _manageHttpsExclusionCommand;

        private ICommand _testProxyCommand;		

		#endregion

		#endregion
	}
}
