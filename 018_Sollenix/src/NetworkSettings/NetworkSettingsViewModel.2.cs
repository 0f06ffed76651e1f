/*
 * Backs the network settings page by wrapping the settings service's NetworkSettingsUI object. Its
 * bound flags write through to that object, and risky changes ask for confirmation in a message
 * box first. Its commands are built lazily and open inner dialogs. SSL certificate reinstall and
 * proxy testing both run in a ProgressDialogViewModel whose work delegate calls the settings
 * service. Before a reinstall, the running process list is parsed to warn when a filtered default
 * browser is open.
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
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;

namespace NetworkSettings
{
	internal class NetworkSettingsViewModel : SettingsModelBase
	{
		private void ReinstallSslCertificate()
		{
			// The warning appears only when a default-type filtered application is running, and
			// Cancel aborts the reinstall. When HasActiveBrowsers returns false, including after
			// an error, the progress dialog opens directly.
			if (HasActiveBrowsers() && MessageBox.Show(Application.Current.MainWindow, Resources.NetworkSettingsReinstallCertificateAlertDescription, Resources.NetworkSettingsReinstallCertificateAlertTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
			{
				return;
			}
			ProgressDialogViewModel progressDialogViewModel = new ProgressDialogViewModel(() => this.DoReinstallSslCertificate(), this, null, 630, 435);
			progressDialogViewModel.Title = Resources.NetworkSettingsReinstallCertificateProgressTitle;
			progressDialogViewModel.InvokeButtonText = Resources.NetworkSettingsReinstallCertificateProgressButtonText;
			progressDialogViewModel.ProgressText = Resources.NetworkSettingsReinstallCertificateProgressText;
			progressDialogViewModel.SuccessText = Resources.NetworkSettingsReinstallCertificateProgressSuccessText;
			progressDialogViewModel.SuccessAction = () => App.ShowInnerDialogView(null, true);
			App.ShowInnerDialogView(progressDialogViewModel, true);
		}

		private bool HasActiveBrowsers()
		{
			List<string> processes;
			bool result;
			try
			{
				processes = this.GetRunningProcessNames();
				// Keeps applications whose ApplicationType is Default and returns true if any of
				// their ExecutableNames equals a running process name. The comparison is the
				// default string equality, so it is case-sensitive: "chrome.exe" does not match
				// "Chrome.exe".
				result = Enumerable.Any<FilteredApplicationUI>(Enumerable.Where<FilteredApplicationUI>(this.NetworkSettingsUI.FilteredApplications, (FilteredApplicationUI a) => a.ApplicationType == FilteredApplicationType.Default), (FilteredApplicationUI x) => Enumerable.Any<string>(Enumerable.Intersect<string>(x.ExecutableNames, processes)));
			}
			catch (Exception ex)
			{
				Logger.Error("Can't get active browsers for ssl message: {0}", new object[]
				{
					ex
				});
				// A failure while reading the task list or querying is logged and treated as no
				// active browsers, so the reinstall goes ahead without the warning.
				result = false;
			}
			return result;
		}

		private List<string> GetRunningProcessNames()
		{
			List<string> list = new List<string>();
			// Each line of the task list text contributes its first space-separated token. For
			// example, "chrome.exe    1234 Console" splits into at most two parts, giving
			// "chrome.exe". A line of only spaces splits into nothing, so FirstOrDefault adds
			// null.
			using (StringReader stringReader = new StringReader(WindowsTools.TaskList))
			{
				for (;;)
				{
					string text;
					// ReadLine returns null at the end of the text, and null differs from the
					// empty string. So the end is caught by the inner check, while blank lines are
					// skipped.
					if ((text = stringReader.ReadLine()) != string.Empty)
					{
						if (text == null)
						{
							break;
						}
						string item = Enumerable.FirstOrDefault<string>(text.Split(new string[]
						{
							" "
						}, 2, StringSplitOptions.RemoveEmptyEntries));
						list.Add(item);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// The HTTPS and EV exclusion dialogs get this view model and the settings service. They
		/// are shown through the same inner-dialog host as the other dialogs.
		/// </summary>
		private void ManageHttpsExclusion()
		{
			App.ShowInnerDialogView(new HttpsExclusionViewModel(this, null, this._clientSettingsService), true);
		}

		private void ManageEvFilterAnywayExclusion()
		{
			App.ShowInnerDialogView(new EvFilterAnywayExclusionViewModel(this, null, this._clientSettingsService), true);
		}

		public bool IsFilterHttpsEnabled
		{
			get
			{
				return this.NetworkSettingsUI.IsFilterHttpsEnabled;
			}
			set
			{
				// Enabling applies at once, but disabling needs OK in the confirmation. The change
				// notification is raised either way, so a bound checkbox reads back the unchanged
				// value after Cancel.
				if (value)
				{
					this.NetworkSettingsUI.IsFilterHttpsEnabled = true;
				}
				else if (MessageBox.Show(Application.Current.MainWindow, Resources.NetworkSettingsFilterHttpsConfirmationDescription, Resources.NetworkSettingsFilterHttpsConfirmationTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
				{
					this.NetworkSettingsUI.IsFilterHttpsEnabled = false;
				}
				this.OnPropertyChanged("IsFilterHttpsEnabled");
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
				// Both directions of the driver switch need confirmation. On Cancel the value
				// stays, and the notification resets the bound control.
				if (MessageBox.Show(Application.Current.MainWindow, Resources.NetworkSettingsSwitchDriverConfirmationDescription, Resources.NetworkSettingsSwitchDriverConfirmationTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
				{
					this.NetworkSettingsUI.IsWfpDriverEnabled = value;
				}
				this.OnPropertyChanged("IsWfpDriverEnabled");
			}
		}

		public bool IgnoreEvSslCertificates
		{
			get
			{
				return this.NetworkSettingsUI.IgnoreEvSslCertificates;
			}
			set
			{
				this.NetworkSettingsUI.IgnoreEvSslCertificates = value;
				this.OnPropertyChanged("IgnoreEvSslCertificates");
			}
		}

		public bool IsWfpDriverSupported
		{
			get
			{
				// Support comes only from the Windows version check.
				return WindowsTools.IsWindows7OrNewer;
			}
		}

		private void OpenBrowsersSettings()
		{
			App.ShowInnerDialogView(new ApplicationListDialogViewModel(this, null, this._clientSettingsService, this._windowsManagmentService), true);
		}

		private void TestProxy()
		{
			// The test runs only with a non-empty host and a nonzero port; otherwise the command
			// silently does nothing.
			if (string.IsNullOrEmpty(this.NetworkSettingsUI.ProxySettings.ProxyHost))
			{
				return;
			}
			if (this.NetworkSettingsUI.ProxySettings.ProxyPort == 0)
			{
				return;
			}
			ProgressDialogViewModel progressDialogViewModel = new ProgressDialogViewModel(() => this.DoCheckProxyConfiguration(), this, null, 630, 435);
			progressDialogViewModel.Title = Resources.NetworkSettingsProxyTitle;
			progressDialogViewModel.InvokeButtonText = Resources.NetworkSettingsCheckProxy;
			progressDialogViewModel.ProgressText = Resources.NetworkSettingsCheckingProxyConfig;
			progressDialogViewModel.SuccessText = Resources.NetworkSettingsCheckingProxySuccess;
			progressDialogViewModel.SuccessAction = () => App.ShowInnerDialogView(null, true);
			App.ShowInnerDialogView(progressDialogViewModel, true);
		}

		private object DoReinstallSslCertificate()
		{
			this._clientSettingsService.ReinstallSslCertificate();
			return null;
		}

		private object DoCheckProxyConfiguration()
		{
			// A successful check returns null as the delegate result. A failed one throws an
			// Exception carrying the localized error text, which is how the failure reaches the
			// progress dialog.
			if (this._clientSettingsService.CheckProxyConfiguration())
			{
				return null;
			}
			throw new Exception(Resources.NetworkSettingsCheckingProxyError);
		}

		public ICommand ReinstallSslCertificateCommand
		{
			get
			{
				ICommand result;
				// Each command is created on first access and cached, so later reads return the
				// same instance.
				if ((result = this._reinstallSslCertificateCommand) == null)
				{
					result = (this._reinstallSslCertificateCommand = new DelegateCommand(new Action(this.ReinstallSslCertificate)));
				}
				return result;
			}
		}

		public ICommand ManageHttpsExclusionCommand
		{
			get
			{
				ICommand result;
				if ((result = this._manageHttpsExclusionCommand) == null)
				{
					result = (this._manageHttpsExclusionCommand = new DelegateCommand(new Action(this.ManageHttpsExclusion)));
				}
				return result;
			}
		}

		public ICommand ManageEvFilterAnywayExclusionCommand
		{
			get
			{
				ICommand result;
				if ((result = this._manageEvFilterAnywayExclusionCommand) == null)
				{
					result = (this._manageEvFilterAnywayExclusionCommand = new DelegateCommand(new Action(this.ManageEvFilterAnywayExclusion)));
				}
				return result;
			}
		}

		public ICommand TestProxyCommand
		{
			get
			{
				ICommand result;
				if ((result = this._testProxyCommand) == null)
				{
					result = (this._testProxyCommand = new DelegateCommand(new Action(this.TestProxy)));
				}
				return result;
			}
		}

		public ICommand OpenBrowsersSettingsCommand
		{
			get
			{
				ICommand result;
				if ((result = this._openBrowsersSettingsCommand) == null)
				{
					result = (this._openBrowsersSettingsCommand = new DelegateCommand(new Action(this.OpenBrowsersSettings)));
				}
				return result;
			}
		}

		public ProxySettingsUI ProxySettingsUI
		{
			get
			{
				// Both casts assume the service exposes these concrete UI types. Any other type
				// throws InvalidCastException.
				return (ProxySettingsUI)this._clientSettingsService.NetworkSettingsUI.ProxySettings;
			}
		}

		public NetworkSettingsUI NetworkSettingsUI
		{
			get
			{
				return (NetworkSettingsUI)this._clientSettingsService.NetworkSettingsUI;
			}
		}

		public override string DisplayName
		{
			get
			{
				return "SettingsNetwork";
			}
		}

		/// <summary>
		/// Supplies the settings objects and the certificate and proxy operations, and is also
		/// passed to every dialog view model opened here.
		/// </summary>
		private readonly IClientSettingsService _clientSettingsService;

		/// <summary>
		/// In this code it is only passed to the browser list dialog.
		/// </summary>
		private IClientWindowsManagmentService _windowsManagmentService;

		private ICommand _manageHttpsExclusionCommand;

		private ICommand _manageEvFilterAnywayExclusionCommand;

		private ICommand _testProxyCommand;

		private ICommand _reinstallSslCertificateCommand;

		private ICommand _openBrowsersSettingsCommand;
	}
}
