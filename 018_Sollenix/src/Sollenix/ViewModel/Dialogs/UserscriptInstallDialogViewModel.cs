/*
 * Drives a dialog that installs a userscript from a path the user types or picks. The file-picker
 * command writes the chosen file into InstallPath, and its setter also announces IsPathValid so
 * bound controls re-evaluate it. On the preferred action, a path that passes validation opens a
 * progress dialog. That dialog's work delegate checks that the file holds text, reads the script's
 * metadata through the userscript service and shows a detection dialog. Otherwise the delegate
 * raises an exception with a text-content failure message.
 */
namespace Sollenix.ViewModel.Dialogs
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows.Input;

    using Sollenix.UI.Command;
    using AbstractNotifyPropertyChanged = global::SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
    using Sollenix.UI.Properties;
    using Sollenix.UI.Service;
    using Sollenix.UI.Validators;

    using global::SolleNix.Utils.Rules;
    using Microsoft.Win32;

    using global::SolleNix.Utils.UI.Wpf;

    public class UserscriptInstallDialogViewModel : DialogViewModel
    {
        /// <summary>
        /// File dialog command.
        /// </summary>
        private ICommand selectFileCommand;

        /// <summary>
        /// Sollenix userscript service.
        /// </summary>
        private readonly IClientUserscriptService userscriptService;

        /// <summary>
        /// Path to .user.js file.
        /// </summary>
        private string installPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserscriptInstallDialogViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">Parent view model</param>
        /// <param name="dialogChain">DialogChain</param>
        /// <param name="userscriptService">Sollenix userscript service</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserscriptInstallDialogViewModel(ViewModelBase parentViewModel, DialogChain dialogChain, IClientUserscriptService userscriptService)
            : base(parentViewModel, dialogChain)
        {
            // The service is kept for the install step, which reads metadata with it and then
            // hands it to the detection dialog.
            this.userscriptService = userscriptService;
        }

        /// <summary>
        /// Gets display name for view model
        /// </summary>
        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "UserscriptInstallDialog";
            }
        }

        /// <summary>
        /// Path to .user.js file.
        /// </summary>
        public string InstallPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.installPath;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.installPath = value;
                this.OnPropertyChanged("InstallPath");
                // IsPathValid is derived from InstallPath and has no setter, so it must be
                // announced here or bound views would keep the old validity.
                this.OnPropertyChanged("IsPathValid");
            }
        }

        /// <summary>
        /// Gets command that opens file select dialog
        /// </summary>
        public ICommand SelectFileCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Built on first read and cached in the field, so every later read returns the
                // same command object.
                return this.selectFileCommand ?? (this.selectFileCommand = new DelegateCommand(this.OpenFileDialog));
            }
        }

        /// <summary>
        /// Gets a value indicating whether path is valid.
        /// </summary>
        public bool IsPathValid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Recomputed from the current path on every read rather than stored.
                return ValidationUtils.IsValidUrlOrFilePath(this.InstallPath);
            }
        }

        /// <summary>
        /// Preferred actions
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Preferred()
        {
            // With an invalid path the preferred action does nothing: no progress dialog is
            // created and nothing is installed.
            if (!this.IsPathValid)
            {
                return;
            }

            this.InstallUserscript();
        }

        /// <summary>
        /// Install userscript.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InstallUserscript()
        {
            // Declared before it is assigned because the work delegate below refers to
            // inProgressView, and C# rejects reading a local inside its own initializer.
            ProgressDialogViewModel inProgressView = null;
            inProgressView = new ProgressDialogViewModel(
                 () =>
                     {
                         // Only a path whose content passes the text check reaches metadata
                         // reading; any other path ends in the exception below.
                         if (FileTextContentValidationRule.IsValidPath(this.InstallPath))
                         {
                             var userscriptMeta = this.userscriptService.GetUserscriptMeta(this.InstallPath);
                             // The detection dialog receives the metadata and the same service;
                             // null is the delegate's result on this branch.
                             App.ShowInnerDialogView(new UserscriptDetectedDialogViewModel(null, null, userscriptMeta, this.userscriptService), true);
                             return null;
                         }

                         if (inProgressView != null)
                         {
                             // If the delegate runs after the fail text is assigned below, this
                             // replaces the generic error with the text-content one. The null
                             // check covers a run while inProgressView is still unassigned.
                             inProgressView.FailText = Resources.FileTextContentValidationError;
                         }

                         // Binary file
                         throw new InvalidOperationException("Binary file instead of text user script");
                     },
                 this,
                 null,
                 640,
                 548)
                                 {
                                     Title = Resources.ProgressDialogUserscripts,
                                     InvokeButtonText = Resources.ProgressDialogInstallUserscriptTitle,
                                     ProgressText = Resources.ProgressDialogInstallingUserscript
                                 };

            // The success and fail texts are set after the initializer. The fail text here is the
            // default that the delegate may replace for non-text files.
            inProgressView.SuccessText = Resources.ProgressDialogUserscriptInstalled;
            inProgressView.FailText = Resources.ProgressDialogUserscriptsInstalledError;
            App.ShowInnerDialogView(inProgressView, true);
        }

        /// <summary>
        /// Opens file select dialog and set result to install path
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenFileDialog()
        {
            var dialog = new OpenFileDialog
                         {
                             Title = Resources.InstallUserscriptDialogImportTitle,
                             Filter = Resources.InstallUserscriptDialogFilter,
                             Multiselect = false
                         };

            // ShowDialog returns a nullable bool, so both false and null count as a cancel and
            // leave the current path unchanged.
            if (dialog.ShowDialog() == true)
            {
                // The value goes through the property rather than the field, so the InstallPath
                // and IsPathValid change notifications both fire.
                this.InstallPath = dialog.FileName;
            }
        }
    }
}
