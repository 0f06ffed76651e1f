using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Sollenix;
using Sollenix.Commons.Application;
using Sollenix.Global.Localization;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Windows;
using Microsoft.Win32;

namespace GeneralSettings
{
	/// <summary>
	/// General settings view model.
	/// </summary>
	internal class GeneralSettingsViewModel : SettingsModelBase
	{
		/// <summary>
		/// Statistic service.
		/// </summary>
		private readonly IClientStatisticService statisticService;

		/// <summary>
		/// Support service.
		/// </summary>
		private readonly IClientSupportService supportService;

		private ICommand resetStatisticsCommand;
		private ICommand resetSettingsCommand;
		private ICommand exportLogCommand;
		private ICommand exportSettingsCommand;
		private ICommand importSettingsCommand;
		private ICommand advancedSettingsCommand;

		/// <summary>
		/// General settings theme.
		/// </summary>
		private GeneralSettingsThemeUI theme;

		/// <summary>
		/// Creates general settings view model.
		/// </summary>
		/// <param name="selectedLanguage">Selected language.</param>
		/// <param name="settingsService">Settings service.</param>
		/// <param name="statisticService">Statistic service.</param>
		/// <param name="supportService">Support service.</param>
		public GeneralSettingsViewModel(
			CultureInfo selectedLanguage,
			IClientSettingsService settingsService,
			IClientStatisticService statisticService,
			IClientSupportService supportService)
		{
			this.selectedLanguage = selectedLanguage;
			SettingsService = settingsService;
			this.statisticService = statisticService;
			this.supportService = supportService;
			IsEnabled = true;
			IconKey = "GeneralSetting";
			int themeId = UserPreferences.ThemeId;
			// If no theme in the list matches the stored ThemeId, theme stays null until the user
			// picks one.
			theme = GeneralSettingsThemes.FirstOrDefault(it => it.ThemeId == themeId);
		}

		/// <summary>
		/// Gets general settings ui model.
		/// </summary>
		public GeneralSettingsUI GeneralSettingsUI => SettingsService.GeneralSettingsUI;

		/// <summary>
		/// Gets settings service.
		/// </summary>
		public IClientSettingsService SettingsService { get; }

		/// <summary>
		/// Gets language name.
		/// </summary>
		public string LanguageName
		{
			get
			{
				var name = Resources.GeneralSettingsLanguage;

				// A suffix is added to the label for any non-default language, so the setting can
				// still be found by someone who does not read the current interface language.
				if (!Localization.IsDefaultLanguage(null))
				{
					return name + " (Language)";
				}

				return name;
			}
		}

		/// <summary>
		/// Returns whether this instance is running on Windows 10.
		/// </summary>
		public bool IsRunningOnWindows10() => WindowsTools.IsWindows10;

		/// <summary>
		/// Gets available general settings themes.
		/// </summary>
		public List<GeneralSettingsThemeUI> GeneralSettingsThemes => GeneralSettingsThemeUI.GeneralSettingsThemes;

		/// <summary>
		/// Gets or sets general settings theme.
		/// </summary>
		public GeneralSettingsThemeUI Theme
		{
			get
			{
				return theme;
			}

			set
			{
				// Setting the current theme again returns early, so UserPreferences is not written
				// again. When no theme is selected yet, any value passes through, and the next
				// line reads value.ThemeId, so value must not be null.
				if (theme != null && theme.Equals(value))
				{
					return;
				}

				theme = value;
				UserPreferences.SetTheme(theme.ThemeId);
				OnPropertyChanged("Theme");
			}
		}

		/// <summary>
		/// Gets or sets whether debug mode enabled.
		/// </summary>
		public bool IsDebugMode
		{
			get
			{
				return GeneralSettingsUI.DebugMode;
			}

			set
			{
				if (!value)
				{
					SettingsService.GeneralSettingsUI.DebugMode = false;
					OnPropertyChanged("IsDebugMode");
					return;
				}

				var result = MessageBoxEx.Show(
					Resources.TaskbarMenuDebugLogHeader,
					Resources.TaskbarMenuDebugLogDescription,
					MessageBoxButton.YesNo,
					Application.Current.MainWindow,
					true);

				// DebugMode is set to true before the answer is checked, so a checkbox bound to
				// this property first shows the value the user just clicked, even when the answer
				// is No.
				GeneralSettingsUI.DebugMode = true;

				if (result != MessageBoxResult.Yes)
				{
					// A No answer turns debug mode back off through a dispatched callback instead
					// of inline, so the UI gets the reverting change notification only after the
					// current binding update is done.
					WpfUtils.RunOnUiThread(() =>
					{
						GeneralSettingsUI.DebugMode = false;
						OnPropertyChanged("IsDebugMode");
					}, true, true, DispatcherPriority.Normal);
				}

				// This raises a change notification for true even when the answer was No; the
				// dispatched callback above then raises the one that reverts it.
				OnPropertyChanged("IsDebugMode");
			}
		}

		/// <summary>
		/// Language locale culture info.
		/// </summary>
		private CultureInfo selectedLanguage;

		/// <summary>
		/// Gets or sets selected language.
		/// </summary>
		public CultureInfo SelectedLanguage
		{
			get
			{
				return selectedLanguage;
			}

			set
			{
				// A cancelled change dialog leaves selectedLanguage as it was. The notification
				// below is still raised either way, so a bound selector snaps back to the kept
				// language.
				if (!object.Equals(value, selectedLanguage))
				{
					ChangeSelectedLanguage(value);
				}

				OnPropertyChanged("SelectedLanguage");
			}
		}

		/// <summary>
		/// Change selected language.
		/// </summary>
		/// <param name="value">Culture info value.</param>
		private void ChangeSelectedLanguage(CultureInfo value)
		{
			var changeRes = MessageBoxEx.Show(
				Resources.LanguageChangeWarningCaption,
				Resources.LanguageChangeWarningDescription,
				MessageBoxButton.OKCancel,
				null,
				true);

			if (changeRes != MessageBoxResult.OK)
			{
				return;
			}

			// Both fields are updated only after OK, so the view model and the settings model
			// always agree on the language.
			selectedLanguage = value;
			GeneralSettingsUI.SelectedLanguage = value;

			// The restart is delayed by three seconds and not run inline, so this setter can
			// return and the new language can be written before the process goes down.
			ThreadingUtils.Delay(() => App.RestartApp(), TimeSpan.FromSeconds(3));
		}

		/// <summary>
		/// Gets displayet view model name.
		/// </summary>
		public override string DisplayName => "SettingsGeneral";

		#region Commands

		/// <summary>
		/// Gets export log command.
		/// </summary>
		public ICommand ExportLogCommand
		{
			get
			{
				// Each command is created once, lazily, and then reused, so bindings always see
				// the same instance.
				return exportLogCommand ?? (exportLogCommand = new DelegateCommand(ExportLog));
			}
		}

		/// <summary>
		/// Gets export settings command.
		/// </summary>
		public ICommand ExportSettingsCommand
		{
			get
			{
				return exportSettingsCommand ?? (exportSettingsCommand = new DelegateCommand(ExportSettings));
			}
		}

		/// <summary>
		/// Gets import settings command.
		/// </summary>
		public ICommand ImportSettingsCommand
		{
			get
			{
				return importSettingsCommand ?? (importSettingsCommand = new DelegateCommand(ImportSettings));
			}
		}

		/// <summary>
		/// Gets advanced settings command.
		/// </summary>
		public ICommand AdvancedSettingsCommand
		{
			get
			{
				return advancedSettingsCommand ?? (advancedSettingsCommand = new DelegateCommand(ShowAdvancedSettings));
			}
		}

		/// <summary>
		/// Gets reset settings command.
		/// </summary>
		public ICommand ResetSettingsCommand
		{
			get
			{
				return resetSettingsCommand ?? (resetSettingsCommand = new DelegateCommand(ResetSettings));
			}
		}

		/// <summary>
		/// Gets reset statistics command.
		/// </summary>
		public ICommand ResetStatisticsCommand
		{
			get
			{
				return resetStatisticsCommand ?? (resetStatisticsCommand = new DelegateCommand(ResetStatistics));
			}
		}

		/// <summary>
		/// Exports settings to the selected file.
		/// </summary>
		private void ExportSettings()
		{
			try
			{
				var path = GetSaveFileDialogFileName();
				if (string.IsNullOrEmpty(path))
				{
					Logger.Verbose("Export settings was cancelled");
					return;
				}

				// The work delegate returns null as its result. On success the dialog only closes
				// itself, and nothing is restarted.
				var screen = new ProgressDialogViewModel(() =>
				{
					SettingsService.ExportSettings(path);
					return null;
				}, this, null, 640, 548)
				{
					Title = Resources.ProgressDialogExportSettings,
					InvokeButtonText = Resources.ProgressDialogClose,
					ProgressText = Resources.ProgressDialogExportingSettings,
					SuccessText = Resources.ProgressDialogSettingsExported,
					FailText = Resources.ProgressDialogExportingSettingsError,
					SuccessAction = () =>
					{
						App.ShowInnerDialogView(null, true);
					},
				};
				App.ShowInnerDialogView(screen, true);
			}
			catch (Exception ex)
			{
				// These catch blocks only cover building and showing the dialog. Errors raised by
				// the work delegate are handled by the progress dialog and shown as FailText.
				Logger.Error("Error while export settings. Error:{0}", ex);
			}
		}

		/// <summary>
		/// Exports log and system info to the selected file.
		/// </summary>
		public void ExportLog()
		{
			var logFilePath = GetExportLogFileName();

			if (string.IsNullOrEmpty(logFilePath))
			{
				Logger.Verbose("Log exporting was cancelled");
				return;
			}

			//show progress screen
			var screen = new ProgressDialogViewModel(() =>
			{
				supportService.ExportLogAndSystemInfo(logFilePath);
				return null;
			}, null, null, 640, 548)
			{
				Title = Resources.ProgressDialogExportLog,
				InvokeButtonText = Resources.ProgressDialogExportLogTitle,
				ProgressText = Resources.ProgressDialogExportingLog,
				SuccessText = Resources.ProgressDialogLogExported,
				FailText = Resources.ProgressDialogExportLogError,
				SuccessAction = () =>
				{
					App.ShowInnerDialogView(null, true);
				},
				AutoInvokeSuccess = true,
				Height = 480
			};

			App.ShowInnerDialogView(screen, true);
		}

		/// <summary>
		/// Imports settings from the selected file.
		/// </summary>
		private void ImportSettings()
		{
			try
			{
				var file = GetOpenedSettingsFile();

				if (string.IsNullOrEmpty(file))
				{
					Logger.Verbose("Import settings was cancelled");
					return;
				}

				var result = MessageBoxEx.Show(Resources.GeneralSettingsImportSettingsButtonText, Resources.GeneralSettingsImportSettingsDescription,
					MessageBoxButton.YesNo, Application.Current.MainWindow, true);

				if (result != MessageBoxResult.Yes)
				{
					return;
				}

				string version = null;
				// The import runs inside the progress dialog's work delegate and writes version
				// through the closure. SuccessAction reads version afterwards, so it relies on
				// success running only after the work delegate has returned.
				var screen = new ProgressDialogViewModel(() =>
				{
					version = SettingsService.ImportSettings(file);
					return null;
				}, this, null, 640, 548)
				{
					Title = Resources.ProgressDialogImportSettings,
					InvokeButtonText = Resources.ProgressDialogClose,
					ProgressText = Resources.ProgressDialogImportingSettings,
					SuccessText = Resources.ProgressDialogSettingsImported,
					FailText = Resources.ProgressDialogImportingSettingsError,
					SuccessAction = () =>
					{
						App.ShowInnerDialogView(null, true);

						// A null version skips the notice about the settings file's version and
						// goes straight to the restart.
						if (version != null)
						{
							string message;
							// Imported settings from a newer product version get the "greater"
							// message. Settings from an equal or older version get the "older"
							// message. Both are formatted with the file's version and the shown
							// app version.
							if (SolleNix.Utils.Application.VersionUtils.IsGreaterVersion(version, ApplicationUtils.ProductVersion))
							{
								message = Resources.GeneralSettingsImportSettingsVersionGreater;
							}
							else
							{
								message = Resources.GeneralSettingsImportSettingsVersionOlder;
							}

							var messageContent = string.Format(message, version, ApplicationUtils.ShownVersion);
							MessageBoxEx.Show(Resources.GeneralSettingsImportSettingsButtonText, messageContent, MessageBoxButton.OK, Application.Current.MainWindow, true);
						}

						// The app always restarts after a successful import, and this happens
						// after the version notice is closed because that message box is modal.
						App.RestartApp();
					}
				};

				App.ShowInnerDialogView(screen, true);
			}
			catch (Exception ex)
			{
				Logger.Error("Error while import settings. Error:{0}", ex);
			}
		}

		/// <summary>
		/// Shows advanced settings editor.
		/// </summary>
		private void ShowAdvancedSettings()
		{
			// The advanced editor gets the same settings service instance as this page, so its
			// edits apply to the shared settings.
			App.ShowInnerDialogView(new AdvancedSettingsEditDialogViewModel(null, null, SettingsService), true);
		}

		/// <summary>
		/// Resets settings to defaults and restarts the application.
		/// </summary>
		public void ResetSettings()
		{
			try
			{
				var result = MessageBoxEx.Show(
							Resources.TaskbarMenuResetSettings,
							Resources.TaskbarMenuResetSettingsDescription,
							MessageBoxButton.YesNo,
							Application.Current.MainWindow,
							true);

				if (result != MessageBoxResult.Yes)
				{
					return;
				}

				var screen = new ProgressDialogViewModel(() =>
				{
					// User preferences are reset before the service settings. Both have to be
					// finished before SuccessAction triggers the restart.
					UserPreferences.ResetToDefaults();
					SettingsService.ResetSettingsToDefaults();
					return null;
				}, this, null, 640, 548)
				{
					Title = Resources.ProgressDialogResetSettingsToDefaults,
					InvokeButtonText = Resources.ProgressDialogClose,
					ProgressText = Resources.ProgressDialogResettingSettingsToDefaults,
					SuccessText = Resources.ProgressDialogSettingsResetToDefaults,
					FailText = Resources.ProgressDialogResettingSettingsToDefaultsError,
					SuccessAction = () =>
					{
						App.ShowInnerDialogView(null, true);
						// The dialog is closed before the restart is requested.
						App.RestartApp();
					}
				};

				App.ShowInnerDialogView(screen, true);
			}
			catch (Exception ex)
			{
				Logger.Error("Error while resetting settings to defaults. Error:{0}", ex);
			}
		}

		/// <summary>
		/// Resets statistics.
		/// </summary>
		public void ResetStatistics()
		{
			var result = MessageBoxEx.Show(Resources.TaskbarMenuResetStatisticsTitle,
				Resources.TaskbarMenuResetStatisticsDescription,
				MessageBoxButton.OKCancel,
				Application.Current.MainWindow,
				true);
			if (result != MessageBoxResult.OK)
			{
				return;
			}
			// There is no error handling here, unlike the other actions. An exception from the
			// statistics service reaches the command caller, and the success box is not shown.
			statisticService.ResetStatistic();

			MessageBoxEx.Show(
				Resources.TaskbarMenuResetStatisticsSuccessTitle,
				Resources.TaskbarMenuResetStatisticsSuccessDescription,
				MessageBoxButton.OK,
				Application.Current.MainWindow,
				true);
		}

		/// <summary>
		/// Gets file path for saving log.
		/// </summary>
		/// <returns>Selected file path.</returns>
		private string GetExportLogFileName()
		{
			// This gives a name such as cyvinix_logs_{version}_0315_1402.zip for a run on 15 March at
			// 14:02. It has minute precision, so two exports in the same minute propose the same
			// name.
			var fileName = string.Format("cyvinix_logs_{0}_{1:MMdd_HHmm}.zip", ApplicationUtils.ProductVersion, DateTime.Now);

			//show SaveFileDialog for log writing
			var dlg = new SaveFileDialog
			{
				Title = Resources.GeneralSettingsExportLogTitle,
				FileName = fileName,
				DefaultExt = "zip",
				Filter = Resources.GeneralSettingsExportLogFileType + " | *.zip"
			};

			var dialogResult = dlg.ShowDialog();

			// ShowDialog returns bool?. Only an explicit true counts as a choice, and cancel or
			// close gives null, which callers treat as cancelled.
			return dialogResult == true ? dlg.FileName : null;
		}

		/// <summary>
		/// Determines whether file is selected and read it.
		/// </summary>
		/// <returns>Opened file.</returns>
		private string GetOpenedSettingsFile()
		{
			var openFileDialog = new OpenFileDialog
			{
				Title = Resources.GeneralSettingsImportSettingsTitle,
				Filter = Resources.GeneralSettingsOpenSettingsFilter,
				Multiselect = false
			};

			var result = openFileDialog.ShowDialog();

			return result == true ? openFileDialog.FileName : null;
		}

		/// <summary>
		/// Gets file path for saving settings.
		/// </summary>
		/// <returns>Selected file path.</returns>
		private string GetSaveFileDialogFileName()
		{
			var saveFileDialog = new SaveFileDialog
			{
				Title = Resources.GeneralSettingsExportSettingsTitle,
				FileName = $"{DateTime.Now:yyyyMMdd_HHmmss}_cyvinix_settings_{ApplicationUtils.ProductVersion}.cyvinix",
				Filter = Resources.GeneralSettingsOpenSettingsFilter
			};

			var result = saveFileDialog.ShowDialog();

			return result == true ? saveFileDialog.FileName : null;
		}
		#endregion
	}
}
