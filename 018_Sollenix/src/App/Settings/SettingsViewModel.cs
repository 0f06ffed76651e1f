/*
 * View model for the general settings page: it lets the user change the interface language and
 * export or import client settings through a file. Every read and write of settings goes through
 * the injected IClientSettingsService. Export and import first ask for a file path, then run the
 * service call inside a ProgressDialogViewModel shown as an inner dialog. A language change or a
 * successful import ends by restarting the application.
 */
using System;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Windows.Input;
using Sollenix.Command;
using Microsoft.Win32;
using System.Windows;
using Sollenix.Commons.Application;
using Sollenix.Commons.Utils;
using Sollenix.Helpers;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using Sollenix.Commons.Threading;

namespace App.Settings
{
	internal class SettingsViewModel : SettingsModelBase
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsViewModel"/> class.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">clientSettingsService</exception>
		public SettingsViewModel(IClientSettingsService clientSettingsService)
		{
			// Fails fast so that every later member can use the service without a null check.
			Contract.Requires<ArgumentNullException>(clientSettingsService != null, "clientSettingsService");

			this.clientSettingsService = clientSettingsService;
		}

		#endregion

        #region Public properties

        public ICommand ExportSettingsCommand
        {
            get
            {
                // The command is created on first access and cached, so bindings always get the
                // same instance.
                return exportSettingsCommand ?? (exportSettingsCommand = new DelegateCommand(ExportSettings));
            }
        }

        public ICommand ImportSettingsCommand
        {
            get
            {
                return importSettingsCommand ?? (importSettingsCommand = new DelegateCommand(ImportSettings));
            }
        }

        public CultureInfo SelectedLanguage
        {
            get
            {
                // Returns the cached field, not the service value.
                return selectedLanguage;
            }

            set
            {
                // ChangeLanguage decides whether the value is applied at all; a cancelled prompt
                // leaves both the field and the settings unchanged.
                ChangeLanguage(value);
                OnPropertyChanged("CultureInfo");
            }
        }

        /// <summary>
        /// Changes interface language on selected event
        /// </summary>
        private void ChangeLanguage(CultureInfo cultureInfo)
        {
            // When the flag is set, the change is applied to the field and the settings with no
            // prompt and no restart, and the flag is cleared so the next change prompts again.
            if (tempLanguageWarningDisplayed)
            {
                tempLanguageWarningDisplayed = false;
                selectedLanguage = cultureInfo;
                clientSettingsService.GeneralSettingsUI.SelectedLanguage = cultureInfo;
                return;
            }

            var messageBoxResult =
                MessageBoxHelper.MessageBoxShowTopmost(Resources.LanguageChangeWarningCaption,
                                                       Resources.LanguageChangeWarningDescription,
                                                       MessageBoxButton.OKCancel, MessageBoxImage.Warning);
            // Any answer other than OK, including closing the box, drops the change.
            if (messageBoxResult != MessageBoxResult.OK)
            {
                return;
            }

            // Only the stored setting is written here, not selectedLanguage; the restart is
            // scheduled three seconds later.
            clientSettingsService.GeneralSettingsUI.SelectedLanguage = cultureInfo;
            ThreadingUtils.Delay(() => Sollenix.App.RestartApp(), TimeSpan.FromSeconds(3));
        }

        public override string DisplayName
        {
            get
            {
                // The caption resource must never be null.
                Contract.Ensures(Contract.Result<string>() != null);

                return Resources.GeneralSettingsCaption;
            }
        }

        public GeneralSettingsUI GeneralSettingsUI
        {
            get
            {
                // Exposes the service's own settings object, so bindings edit the service's copy
                // directly.
                return this.clientSettingsService.GeneralSettingsUI;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Exports client settings to text file
        /// </summary>
        private void ExportSettings()
        {
            // The outer catch logs failures that occur while choosing the path or building and
            // showing the dialog.
            try
            {
                var path = GetFilePathExport();

                // A null path means the save dialog was cancelled, so nothing is exported.
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                // The action is handed to the progress dialog, which decides when it runs; it
                // returns null because export has no result.
                Func<object> exportAction = () =>
                {
                    try
                    {
                        clientSettingsService.ExportSettings(path);
                        return null;
                    }
                    catch
                    {
                        // Any service failure is rethrown as a new Exception carrying only the
                        // localized error text, so the original exception is not passed on.
                        throw new Exception(Resources.ProgressDialogExportingSettingsError);
                    }

                };

                ProgressDialogViewModel progressDialogViewModel = new ProgressDialogViewModel(exportAction, this, null, 630, 435)
                {
                    Title = Resources.ProgressDialogExportSettings,
                    InvokeButtonText = Resources.ProgressDialogClose,
                    ProgressText = Resources.ProgressDialogExportingSettings,
                    SuccessText = Resources.ProgressDialogSettingsExported,
                        SuccessAction = () => {
                            // Passing null as the view clears the inner dialog once the user
                            // acknowledges success.
                            Sollenix.App.ShowInnerDialogView(null, true);
                        }
                };
                Sollenix.App.ShowInnerDialogView(progressDialogViewModel, true);
            }
           catch (Exception ex)
            {
                Logger.Error(Resources.GeneralSettingsExportSettingsError, ex);
            }
        }

        /// <summary>
        /// Imports client settings from text file
        /// </summary>
        private void ImportSettings()
        {
            try
            {
                var path = GetFilePathImport();

                // An empty or null path means the open dialog was cancelled.
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                var messageBoxResult =
                    MessageBox.Show(Application.Current.MainWindow,
                                    Resources.GeneralSettingsImportSettingsDescription,
                                    Resources.GeneralSettingsImportSettingsButtonText,
                                    MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                // Import overwrites the current settings, so the user must confirm with OK first.
                if (messageBoxResult != MessageBoxResult.OK)
                {
                    return;
                }

                // Captured by both lambdas: the import action writes it and SuccessAction reads
                // it, so it only holds a value if the action ran first.
                string importedSettingsVersion = null;

                Func<object> importAction = () =>
                {
                    try
                    {
                        importedSettingsVersion = clientSettingsService.ImportSettings(path);
                        return null;
                    }
                    catch
                    {
                        throw new Exception(Resources.ProgressDialogImportingSettingsError);
                    }

                };

                ProgressDialogViewModel progressDialogViewModel = new ProgressDialogViewModel(importAction, this, null, 630, 435)
                {
                    Title = Resources.ProgressDialogImportSettings,
                    InvokeButtonText = Resources.ProgressDialogClose,
                    ProgressText = Resources.ProgressDialogImportingSettings,
                    SuccessText = Resources.ProgressDialogSettingsImported,
                        SuccessAction = () =>
                        {
                            Sollenix.App.ShowInnerDialogView(null, true);

                            // With no version returned by the service, the version message is
                            // skipped and the app simply restarts.
                            if (importedSettingsVersion != null)
                            {
                                // For example, an imported version 2.1 against a product version
                                // 2.0 picks the "greater" text if IsGreaterVersion reports it
                                // newer; any other result picks the "older" text. The format gets
                                // the imported version first, then the product version.
                                var description = VersionUtils.IsGreaterVersion(importedSettingsVersion, ApplicationUtils.ProductVersion) ? Resources.GeneralSettingsImportSettingsVersionGreater : Resources.GeneralSettingsImportSettingsVersionOlder;
                                MessageBox.Show(Application.Current.MainWindow, string.Format(description, importedSettingsVersion, ApplicationUtils.ProductVersion), Resources.GeneralSettingsImportSettingsButtonText, MessageBoxButton.OK, MessageBoxImage.Information);
                            }

                            // Restarts after every successful import, whether or not a version
                            // message was shown.
                            Sollenix.App.RestartApp();
                        }

                };
                Sollenix.App.ShowInnerDialogView(progressDialogViewModel, true);

            }
            catch (Exception ex)
            {
                Logger.Error(Resources.GeneralSettingsImportSettingsError, ex);
            }
        }

        /// <summary>
        /// Generates save export setting file path
        /// </summary>
        private string GetFilePathExport()
        {
            var saveFileDialog = new SaveFileDialog
            {
                Filter = Resources.GeneralSettingsOpenSettingsFilter,
                FileName = string.Format(Resources.GeneralSettingsExportedSettingsFileName, DateTime.Now, ApplicationUtils.ProductVersion, ".txt"),
            };

            var result = saveFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool, so both false and null (cancel or close) yield a
            // null path.
            return result != true ? null : saveFileDialog.FileName;
        }

        /// <summary>
        /// Generates seettings file open path
        /// </summary>
        private string GetFilePathImport()
        {
            var openFileDialog = new OpenFileDialog
            {
                Filter = Resources.GeneralSettingsOpenSettingsFilter,
                Multiselect = false
            };

            var result = openFileDialog.ShowDialog();
            // Same mapping as export: only true returns the chosen file, and Multiselect off
            // guarantees a single name.
            return result != true ? null : openFileDialog.FileName;
        }

        #endregion

        #region Private fields

        private readonly IClientSettingsService clientSettingsService;

        private CultureInfo selectedLanguage;

        /// <summary>
        /// Lets ChangeLanguage skip the warning and restart for one change.
        /// </summary>
        private bool tempLanguageWarningDisplayed;

        private ICommand exportSettingsCommand;

        private ICommand importSettingsCommand;

        #endregion
    }
}
