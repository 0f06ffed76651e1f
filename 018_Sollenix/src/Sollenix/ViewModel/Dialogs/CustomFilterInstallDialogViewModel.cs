/*
 * Lets the user pick a filter file or type a path or URL, then installs it as a custom filter
 * through a progress dialog. InstallPath is set by the file picker or by binding, and IsPathValid
 * gates confirmation. On confirm, a ProgressDialogViewModel runs an action that checks the file
 * with FileTextContentValidationRule and reads subscription metadata from the service. When a main
 * subscription is found, the action replaces the progress dialog with a
 * FilterSubscriptionDetectedDialogViewModel. Declining, closing, or dismissing a failure sends
 * null to the shared show callback.
 */
using SolleNix.Utils.UI.Wpf;
using Sollenix.UI.Service;
using System;
using System.Windows.Input;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.UI.Command;
using Sollenix.UI.Properties;
using Sollenix.UI.Validators;
using SolleNix.Utils.Rules;
using SolleNix.Utils.Workaround;

namespace Sollenix.ViewModel.Dialogs
{
    public class CustomFilterInstallDialogViewModel : DialogViewModel
    {
        #region private fields

        private readonly IClientFilterSubscriptionService m_SubscriptionService;
        private readonly Action<ViewModelBase> m_ShowInnerDialogCommand;
        /// <summary>
        /// Passed unchanged to the detected-subscription dialog.
        /// </summary>
        private readonly FilterSubscriptionType m_FilterSubscriptionType;
        private string m_InstallPath;
        private ICommand m_SelectFileCommand;

        #endregion

        #region public methods

        /// <summary>
        /// Constructor 
        /// </summary>
        public CustomFilterInstallDialogViewModel(
            ViewModelBase parentViewModel, 
            IClientFilterSubscriptionService subscriptionService,
            Action<ViewModelBase> showInnerDialogCommand, FilterSubscriptionType filterSubscriptionType) : base(parentViewModel)
        {
            m_SubscriptionService = subscriptionService;
            m_ShowInnerDialogCommand = showInnerDialogCommand;
            m_FilterSubscriptionType = filterSubscriptionType;
        }

        #endregion

        #region public properties

        public ICommand SelectFileCommand
        {
            get
            {
                return m_SelectFileCommand ?? (m_SelectFileCommand = new DelegateCommand(SelectFile));
            }
        }

        /// <summary>
        /// Only a confirmed pick, where ShowDialog returns true, changes InstallPath. Cancelling
        /// keeps the previous value.
        /// </summary>
        private void SelectFile()
        {
            var dlgWindow = new Microsoft.Win32.OpenFileDialog
            {
                Title = Resources.CustomFilterSelectDialogTitle,
                Filter = $"{Resources.FilterFile} (.txt)|*.txt",
                Multiselect = false
            };

            bool? dlgResult = dlgWindow.ShowDialog();

            if (dlgResult == true)
            {
                InstallPath = dlgWindow.FileName;
            }
        }

        public string InstallPath
        {
            get { return m_InstallPath; }
            // Always raises both notifications, even when the value is unchanged, so the view
            // re-evaluates IsPathValid after every edit.
            set
            {
                m_InstallPath = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsPathValid));
            }
        }

         public bool IsPathValid => ValidationUtils.IsValidUrlOrFilePath(InstallPath);

        /// <summary>
        /// With an invalid path, confirming does nothing and this dialog stays open.
        /// </summary>
        protected override void Preferred()
        {
            if (!IsPathValid)
                return;

            InstallFilter(InstallPath);
        }

        protected override void NotPreferredAction()
        {
            m_ShowInnerDialogCommand(null);
        }

        /// <summary>
        /// Closing behaves like declining: the show callback receives null.
        /// </summary>
        protected override void Close()
        {
            NotPreferredAction();
        }


        [TempWorkaround("Throw exception when error occurred while reading the file (issue: AG-40768)")]
        private void InstallFilter(string installPath)
        {
            // Declared before construction so the action can reach the dialog.
            // ProgressDialogViewModel executes the action from inside its constructor, so the
            // action may run before this variable is assigned, which is why it checks for null.
            ProgressDialogViewModel progressDialog = null;
            // Passing null as the show callback makes the progress dialog fall back to its own
            // ShowDialog for its Close path.
            progressDialog = new ProgressDialogViewModel(() =>
            {
                if (!FileTextContentValidationRule.IsValidPath(InstallPath))
                {
                    if (progressDialog != null)
                    {
                        progressDialog.FailText = Resources.FileTextContentValidationError;
                    }

                    throw new InvalidOperationException("File is not valid");
                }

                var subscriptionInfo = m_SubscriptionService.GetSubscriptionMetaSet(installPath);

                // A result without a main subscription is treated as not being a filter.
                if (subscriptionInfo.Main == null)
                {
                    throw new InvalidOperationException("Invalid filter");
                }

                // On success, the detected dialog replaces the progress dialog and receives a null
                // parent.
                var detectedDialog = new FilterSubscriptionDetectedDialogViewModel(null, subscriptionInfo,
                    m_SubscriptionService, m_ShowInnerDialogCommand, m_FilterSubscriptionType);
                m_ShowInnerDialogCommand(detectedDialog);
                return null;
            }, this, null)
            {
                // Once FailText is set, Error keeps it instead of using the exception message.
                // After a failure, ErrorAction becomes the close command and hides the dialog.
                Title = Resources.ProgressDialogCustomFilter,
                InvokeButtonText = Resources.ProgressDialogInstallCustomFilterTitle,
                ProgressText = Resources.ProgressDialogInstallingCustomFilter,
                SuccessText = Resources.ProgressDialogCustomFilterInstalled,
                FailText = Resources.ProgressDialogUserscriptsInstalledError,
                ErrorAction = () => m_ShowInnerDialogCommand(null)
            };
            m_ShowInnerDialogCommand(progressDialog);
        }

        #endregion

        public override string DisplayName => string.Empty;
    }
}
