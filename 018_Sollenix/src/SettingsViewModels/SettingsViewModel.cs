/*
 * Backs the general settings page, covering the interface language, settings export and settings
 * import. Changing the language asks the user first unless a pending answer flag is set, then
 * schedules an app restart. Export and import both start with a file dialog. Each then runs the
 * service call inside a progress dialog view model shown through App.ShowInnerDialogView, and
 * closes that dialog from its success action. Import also restarts the app once it finishes.
 */
namespace SettingsViewModels;

using Sollenix.ViewModel.Dialogs;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Globalization;
using Microsoft.Win32;

using Sollenix;
using Sollenix.Commons.Application;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Threading;
using Sollenix.ViewModel;
using Sollenix.Command;
using Sollenix.Helpers;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using System.Diagnostics.CodeAnalysis;

internal class SettingsViewModel : SettingsModelBase
{
    private readonly IClientSettingsService _clientSettingsService;

    /// <summary>
    /// Typed as object and cast back to CultureInfo by the getter, so any value stored here must be
    /// a CultureInfo or null.
    /// </summary>
    private object _selectedLanguage;

    /// <summary>
    /// Indicates that the next language change is applied without asking the user
    /// </summary>
    private bool _questionAnswered;

    private ICommand exportSettingsCommand;

    private ICommand importSettingsCommand;

    public ICommand ExportSettingsCommand
    {
        get
        {
            // The command is created on first access and cached, so every later read returns the
            // same instance.
            return this.exportSettingsCommand ?? (this.exportSettingsCommand = new DelegateCommand(ExportSettingsExecute));
        }
    }

    public ICommand ImportSettingsCommand
    {
        get
        {
            return this.importSettingsCommand ?? (this.importSettingsCommand = new DelegateCommand(ImportSettingsExecute));
        }
    }

    public CultureInfo SelectedLanguage
    {
        get
        {
            return (CultureInfo)_selectedLanguage;
        }
        set
        {
            // Whether the prompt is confirmed or cancelled, the change notification below still
            // fires. On the prompt path the field is left alone, so the getter keeps returning the
            // previous culture.
            UpdateSelectedLanguage(value);
            OnPropertyChanged("SelectedLanguage");
        }
    }

    /// <summary>
    /// Updates selected language
    /// </summary>
    /// <param name="culture">New language</param>
    private void UpdateSelectedLanguage(CultureInfo culture)
    {
        // A pending answer applies the culture at once and clears the flag, so it covers exactly
        // one change. It updates both the backing field and the general settings model.
        if (_questionAnswered)
        {
            _questionAnswered = false;
            _selectedLanguage = culture;
            this.GeneralSettingsUI.SelectedLanguage = culture;
            return;
        }

        // Without a pending answer the user must confirm. A result other than OK leaves both the
        // field and the settings model unchanged.
        var result = MessageBoxHelper.MessageBoxShowTopmost(
            Resources.LanguageChangeWarningCaption,
            Resources.LanguageChangeWarningDescription,
            MessageBoxButton.OKCancel,
            MessageBoxImage.Exclamation);

        if (result != MessageBoxResult.OK)
        {
            return;
        }

        // Only the settings model gets the new culture here. The running view keeps the old value
        // until the restart below.
        this.GeneralSettingsUI.SelectedLanguage = culture;

        // The restart is delayed by three seconds rather than done immediately.
        ThreadingUtils.Delay(App.RestartApp, TimeSpan.FromSeconds(3));
    }

    /// <summary>
    /// Gets display name of the view model
    /// </summary>
    public override string DisplayName => Resources.ViewToggleButtonGeneral;

    /// <summary>
    /// Gets the general settings UI model
    /// </summary>
    public GeneralSettingsUI GeneralSettingsUI => this._clientSettingsService.GeneralSettingsUI;

    /// <summary>
    /// Exports settings to file
    /// </summary>
    private void ExportSettingsExecute()
    {
        // Only failures while choosing the file or building and showing the dialog reach the outer
        // catch below, which logs them. The export delegate runs inside the progress dialog.
        try
        {
            // Firstly showing dialog for saving file
            string exportPath = SelectFileToSaveSettings();
            // A null or empty path means the save dialog was closed without confirming, so nothing
            // is exported.
            if (String.IsNullOrEmpty(exportPath))
            {
                // thoose the export process was aborted
                return;
            }

            // creating the progress dialog with async export operation
            var progressDialogViewModel = new ProgressDialogViewModel(() =>
            {
                // Any exception from the export is replaced by a new Exception carrying only the
                // localized error text. The original exception is not passed on as an inner
                // exception.
                try
                {
                    this._clientSettingsService.ExportSettings(exportPath);

                    return null;
                }
                catch
                {
                    throw new Exception(Resources.ProgressDialogExportingSettingsError);
                }
            }, this, null, 630, 435)
            {
                Title = Resources.ProgressDialogExportSettings,
                ProgressText = Resources.ProgressDialogExportingSettings,
                SuccessText = Resources.ProgressDialogSettingsExported,
                InvokeButtonText = Resources.ProgressDialogClose,
                SuccessAction = () => App.ShowInnerDialogView(null, true)
            };

            App.ShowInnerDialogView(progressDialogViewModel, true);
        }
        catch (Exception ex)
        {
            Logger.Error("Export asynchronous operation failed.", ex);
        }
    }

    private void ImportSettingsExecute()
    {
        try
        {
            // Captured by both lambdas: the import delegate writes the version, and the success
            // action reads it later.
            string importedSettingsVersion = null;

            // Firstly showing dialog for loading file
            var importPath = SelectSettingsFileToImportSettings();
            if (String.IsNullOrEmpty(importPath))
            {
                // thoose the import process was aborted
                return;
            }

            // dialog with the warning about importing settings
            var importResult = MessageBox.Show(App.Current.MainWindow, Resources.GeneralSettingsImportSettingsDescription, Resources.GeneralSettingsImportSettingsButtonText, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
            // Import goes ahead only on OK. Cancel or closing the warning stops before any
            // settings are touched.
            if (importResult != MessageBoxResult.OK)
            {
                // if user cancels the warning dialog, import process will be abort
                return;
            }

            // creating the progress dialog with async import operation
            var progressDialogViewModel = new ProgressDialogViewModel(() =>
            {
                try
                {
                    // get version of settings file
                    importedSettingsVersion = this._clientSettingsService.ImportSettings(importPath);

                    return null;
                }
                catch
                {
                    // As with export, the underlying exception is swapped for the localized import
                    // error message.
                    throw new Exception(Resources.ProgressDialogImportingSettingsError);
                }
            }, this, null, 630, 435)
            {
                Title = Resources.ProgressDialogImportSettings,
                ProgressText = Resources.ProgressDialogImportingSettings,
                SuccessText = Resources.ProgressDialogSettingsImported,
                InvokeButtonText = Resources.ProgressDialogClose,
                SuccessAction = () =>
                {
                    // the success action will be started after successfull import settings
                    // close default progress wondow
                    App.ShowInnerDialogView(null, true);

                    // than we should show an alert with the versions of settings and application
                    if (importedSettingsVersion != null)
                    {
                        // If the file reports a greater version than the running product, the
                        // "greater" message is shown. Every other case, including a version that
                        // cannot be compared as greater, gets the "older" message. A null version
                        // skips both messages.
                        if (VersionUtils.IsGreaterVersion(importedSettingsVersion, ApplicationUtils.ProductVersion))
                        {
                            MessageBox.Show(App.Current.MainWindow, string.Format(Resources.GeneralSettingsImportSettingsVersionGreater, importedSettingsVersion, ApplicationUtils.ProductVersion), Resources.GeneralSettingsImportSettingsButtonText, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(App.Current.MainWindow, string.Format(Resources.GeneralSettingsImportSettingsVersionOlder, importedSettingsVersion, ApplicationUtils.ProductVersion), Resources.GeneralSettingsImportSettingsButtonText, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }

                    // Restarts the app after any success, even when no version was returned.
                    App.RestartApp();
                }
            };

            App.ShowInnerDialogView(progressDialogViewModel, true);
        }
        catch (Exception ex)
        {
            Logger.Error("Import asynchronous operation failed.", ex);
        }
    }

    /// <summary>
    /// Shows the dialog for select file to import settings
    /// </summary>
    [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
    private string SelectSettingsFileToImportSettings()
    {
        var openFileDialog = new OpenFileDialog
        {
            Multiselect = false,
            Filter = Resources.GeneralSettingsOpenSettingsFilter,
        };

        bool? showDialogResult = openFileDialog.ShowDialog();
        // ShowDialog returns a nullable bool. Both null and false are treated as cancellation and
        // produce null, which callers check with IsNullOrEmpty.
        if (!showDialogResult.HasValue || (bool)!showDialogResult)
        {
            return null;
        }

        return openFileDialog.FileName;
    }

    /// <summary>
    /// Shows the dialog for enter the file name to export settings
    /// </summary>
    [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
    private string SelectFileToSaveSettings()
    {
        var saveFileDialog = new SaveFileDialog
        {
            FileName = string.Format("{0}-{1}-{2}", DateTime.Now, ApplicationUtils.ProductVersion, ""),
            Filter = Resources.GeneralSettingsOpenSettingsFilter,
        };

        bool? showDialogResult = saveFileDialog.ShowDialog();
        // Same cancellation rule as the open dialog: only an explicit true returns the chosen
        // path.
        if (!showDialogResult.HasValue || (bool)!showDialogResult)
        {
            return null;
        }

        return saveFileDialog.FileName;
    }
}
