/*
 * Exposes the parental control settings to WPF bindings by reading and writing the shared
 * ParentalControlConfiguration on ServiceController.Instance, with no local copy of its values.
 * Each setter writes only when the new value differs and then raises OnPropertyChanged, so
 * bindings refresh only on real changes. Commands and the blacklist and whitelist views are each
 * built lazily on first access and cached for this view model's lifetime.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.Domain.ParentalControl;
using Sollenix.Domain.Settings;
using Sollenix.UI.Controllers;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.ViewModel.InnerDialogs;

namespace Sollenix.ViewModel {
	public class ParentalControlSettingsViewModel : ViewModelBase {

		private readonly List<string> _sensitivityLevels;
		private ICommand _restoreDefaultParentalControlCommand;
		private ICommand _protectSollenixWithPasswordCommand;
		private CollectionViewSource _parentalControlBlacklist;
		private CollectionViewSource _parentalControlWhitelist;

		public override string DisplayName {
			get {
				return Resources.SettingsWindow_Header_ParentalControlSettings;
			}
		}


		public ICommand ProtectSollenixWithPasswordCommand {
			get {
				// The ??= style assignment builds the command only once, so bindings that read the
				// property repeatedly get the same instance.
				return this._protectSollenixWithPasswordCommand ?? (this._protectSollenixWithPasswordCommand = new DelegateCommand(() => {
					// The using block disposes the dialog's view model once ShowInnerDialogView
					// returns.
					using (PasswordProtectionViewModel inner = new PasswordProtectionViewModel(null)) {
						inner.AfterCloseScreen = Resources.PasswordProtection_AfterCloseScreenParentalControl;
						App.ShowInnerDialogView(inner, true);
					}
				}));
			}
		}

		public ICommand RestoreDefaultParentalControlCommand {
			get {
				return _restoreDefaultParentalControlCommand ?? (
					_restoreDefaultParentalControlCommand = new DelegateCommand(() => {
						MessageBoxResult result = App.ShowResteToDefaultsDialog();
						// Only the blacklist and whitelist contents depend on the dialog answer.
						if (result == MessageBoxResult.OK) {
							ParentalControlController.Blacklist.Clear();
							ParentalControlController.Whitelist.Clear();
						}
						// These resets go through this class's own setters, so values that already
						// match the defaults raise no notification.
						SelectedSensitivityLevel = App.GetSensitivityLevelTextRepresentation(ConfigurationDefaults.DefaultApplicationState.Configuration.ParentalControlConfiguration.SelectedSensitivityLevel);
						IsSafeSearchEnabled = ConfigurationDefaults.DefaultApplicationState.Configuration.ParentalControlConfiguration.IsSafeSearchEnabled;
						IsBlockDownloadExecutable = ConfigurationDefaults.DefaultApplicationState.Configuration.ParentalControlConfiguration.IsBlockDownloadExecutable;
					})
				);
			}
		}

		public bool IsSafeSearchEnabled {
			get {
				return ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.IsSafeSearchEnabled;
			}
			set {
				// Comparing first avoids a redundant configuration write and change event when a
				// binding pushes back the current value.
				if (ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.IsSafeSearchEnabled != value) {
					ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.IsSafeSearchEnabled = value;
					this.OnPropertyChanged("IsSafeSearchEnabled");
				}
			}
		}

		public bool IsBlockDownloadExecutable {
			get {
				return ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.IsBlockDownloadExecutable;
			}
			set {
				if (ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.IsBlockDownloadExecutable != value) {
					ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.IsBlockDownloadExecutable = value;
					this.OnPropertyChanged("IsBlockDownloadExecutable");
				}
			}
		}

		public string SelectedSensitivityLevel {
			get {
				// The stored level is converted to text for the view, and the setter converts the
				// text back, so bound values must be strings that GetSensitivityFromText accepts.
				return App.GetSensitivityLevelTextRepresentation(ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.SelectedSensitivityLevel);
			}
			set {
				// The incoming text is converted to a level and compared with the stored level, so
				// two texts that map to the same level cause no write.
				if (ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.SelectedSensitivityLevel != App.GetSensitivityFromText(value)) {
					ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.SelectedSensitivityLevel = App.GetSensitivityFromText(value);
					this.OnPropertyChanged("SelectedSensitivityLevel");
				}
			}
		}

		public IEnumerable<string> SensitivityLevels {
			get {
				return this._sensitivityLevels;
			}
		}

		/// <summary>
		/// Reads the controller from ServiceController.Instance on each access rather than caching
		/// it.
		/// </summary>
		public IParentalControlController ParentalControlController {
			get {
				return ServiceController.Instance.ParentalControlController;
			}
		}

		public CollectionViewSource ParentalControlBlacklist {
			get {
				// Created once, so every caller gets the same view over the controller's
				// Blacklist, and sorting or filtering set on it persists between reads.
				if(_parentalControlBlacklist == null)
					_parentalControlBlacklist = new CollectionViewSource() { Source = ServiceController.Instance.ParentalControlController.Blacklist };
				return _parentalControlBlacklist;
			}
		}

		public CollectionViewSource ParentalControlWhitelist {
			get {
				// Same lazy caching as the blacklist, wrapping the controller's Whitelist.
				if(_parentalControlWhitelist == null)
					_parentalControlWhitelist = new CollectionViewSource() { Source = ServiceController.Instance.ParentalControlController.Whitelist };
				return _parentalControlWhitelist;
			}
		}
	}
}
