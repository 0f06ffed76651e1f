/*
 * Backs the dialog where the user enters a userscript path or URL, browses for a local file, or
 * cancels. The commands are built lazily and cached, and each one delegates to a private handler.
 * Install hands a validated path to a progress view model in Install state, which then takes over
 * the flow.
 */
using ValidationUtils = SolleNix.Utils.Rules.ValidationUtils;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.Commons.Lang;
using Sollenix.UI.Controllers;
using Sollenix.UI.Properties;
using Microsoft.Win32;

namespace Sollenix.ViewModel.InnerDialogs
{
    /// <summary>
    /// Represents userscript installation view model
    /// </summary>
    public class UserscriptInstallViewModel : ViewModelBase
    {        
        #region Fields

        private ICommand _cancelCommand;
        private ICommand _installCommand;
        private ICommand _selectFileCommand;
        private ICommand _moreExtensionsCommand;
        /// <summary>
        /// Backs InstallPath, whose setter raises no change notification, so code that assigns it
        /// must call OnPropertyChanged itself, as SelectFile does.
        /// </summary>
        private string _installPath;

        #endregion

        #region Properties

        public override string DisplayName
        {
            get { return Resources.UserscriptInstall; }
        }

        /// <summary>
        /// Path or url of the userscript to install
        /// </summary>
        public string InstallPath
        {
            get { return _installPath; }
            set { _installPath = value; }
        }

        /// <summary>
        /// Cancels installation
        /// </summary>
        public ICommand CancelCommand
        {
            // The first get creates the DelegateCommand and later gets return the same cached
            // instance, so bindings see a stable command object.
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(Cancel)); }
        }

        /// <summary>
        /// Starts installation
        /// </summary>
        public ICommand InstallCommand
        {
            get { return _installCommand ?? (_installCommand = new DelegateCommand(Install)); }
        }

        /// <summary>
        /// Opens file selection dialog
        /// </summary>
        public ICommand SelectFileCommand
        {
            get { return _selectFileCommand ?? (_selectFileCommand = new DelegateCommand(SelectFile)); }
        }

        /// <summary>
        /// Opens page with more extensions
        /// </summary>
        public ICommand MoreExtensionsCommand
        {
            get { return _moreExtensionsCommand ?? (_moreExtensionsCommand = new DelegateCommand(MoreExtensions)); }
        }

        #endregion
        
        #region Init
              
        /// <summary>
        /// Constructor
        /// </summary>
        public UserscriptInstallViewModel() { }

        #endregion

        #region Command handlers

        private void MoreExtensions()
        {
            // Opens the extensions page in a browser and leaves the dialog unchanged.
            App.OpenBrowser("https://extensions.example/");
        }

        private static void Cancel()
        {
            App.ShowView(InnerDialogType.UserscriptInstall);
        }

        private void Install()
        {
            // When the validator rejects the path, nothing happens: no message is shown and the
            // dialog keeps its input.
            if (ValidationUtils.IsValidUrlOrFilePath(InstallPath))
            {
                // The progress view model gets the path and the Install state, and its third
                // argument is null.
                App.ShowInnerDialogView(new UserscriptInstallProgressViewModel(InstallPath, UserscriptInstallProgressViewModel.ProgressState.Install, null), true);
            }
        }

        private void SelectFile()
        {
            var dialog = new OpenFileDialog();
            // The filter limits the dialog to .js files, and turning off multiselect means
            // FileName holds the single chosen file.
            dialog.Filter = "Userscripts (*.js)|*.js";
            dialog.Multiselect = false;

            bool? result = dialog.ShowDialog();
            // ShowDialog returns a nullable bool, so a cancelled or closed dialog leaves the
            // current path untouched.
            if (result == true)
            {
                InstallPath = dialog.FileName;
                OnPropertyChanged("InstallPath");
            }
        }

        #endregion
    }
}
