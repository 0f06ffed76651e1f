/*
 * Edits an extension's source code and saves it through a progress dialog. A new custom extension
 * starts from the service's default source, while an existing one has its code loaded on a
 * background thread. Saving parses the name from the text and checks the metadata through a
 * temporary file, then either updates the existing extension's code or installs a new one,
 * refusing a duplicate name. Failure messages are matched against an error map for display, and a
 * duplicate-name failure offers a button that repeats the install with the name check turned off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Sollenix.Commons;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Commands;
using SolleNix.Utils.Files;
using SolleNix.Utils.UI.Wpf;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Helpers;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.UI.Utilities;
using ImportDialogsSecondAction;
using Resources = Sollenix.UI.Properties.Resources;

namespace Sollenix.ViewModel.Dialogs
{
    public class ExtensionEditCodeDialogViewModel : ExtensionEditDialogViewModel
    {
        // Temp file for meta retrieving in order to check the source code for metadata validity
        private string EXTENSION_TEMP_FILE_NAME = "extension.code.user.js";

        /// <summary>
        /// Decides in ExtensionAction between updating the code stored under Extension.Name and
        /// installing a new extension from the edited text.
        /// </summary>
        private bool m_IsNewCustomExtension;

        public ExtensionEditCodeDialogViewModel(ViewModelBase parent, ExtensionUI extension, bool isNewCustomExtension, IClientExtensionService extensionService) : base(parent, extension, extensionService)
        {
            m_IsNewCustomExtension = isNewCustomExtension;

            if (isNewCustomExtension)
            {
                ExtensionSource = m_ExtensionService.GetDefaultExtensionSource(extension.IsStyle);
            }
            else
            {
                // The load runs on the thread pool, so ExtensionSource is set some time after
                // construction, not when the constructor returns.
                FastThreadPool.SubmitTask(() =>
                {
                    ExtensionSource = m_ExtensionService.GetExtensionCode(Extension.Name, true);
                });
            }
        }

        public void ShowChildDialog(ViewModelBase viewModel)
        {
            ShowDialog(viewModel);
        }

        public override string DisplayName => Resources.CodeEditorWindowTitle;

        protected override void SaveContent(string newText)
        {
            base.SaveContent(newText);
            // Regex.Match gives an empty Value when the pattern is not found, so extensionName is
            // then an empty string.
            var extensionName = Regex.Match(newText, Constants.EXTENSION_NAME_PATTERN).Value.Trim();
            // The flag decides whether a duplicate name is an error. The progress dialog runs this
            // with false, so a name clash fails and brings up the second-action buttons.
            var updatedExtension = new Func<bool, object>(ignoreSameExtensionNameError =>
            {
                ExtensionAction(newText, ignoreSameExtensionNameError, extensionName);
                m_ExtensionService.Reload();
                return null;
            });
            var secondActionButtonConfiguration = GetActionButtonConfiguration(extensionName, newText);
            var errorConfigurationsMap = GetErrorConfigurationsMap(extensionName, newText);
            var progressDialogViewModel = new SecondActionProgressDialogViewModel(secondActionButtonConfiguration, errorConfigurationsMap, () => updatedExtension(false), this)
            {
                Title = Resources.UserscriptInstallDialogTitle,
                InvokeButtonText = Resources.ProgressDialogSaveSourceCode,
                ProgressText = Resources.ProgressDialogUserscriptsProgressText,
                SuccessText = Resources.ProgressDialogUserscriptInstalled,
                ShowCancelButton = true,
                RetryButtonText = Resources.ProgressDialogUserscriptsFailedImportExtensionRetryButtonText,
                ButtonErrorText = Resources.ProgressDialogUserscriptsInvalidInputButtonText,
                SuccessAction = () =>
                {
                    // Both outcomes call ShowDialog with null, as the second-action commands also
                    // do once they finish.
                    ShowDialog(null);
                },
                ErrorAction = () => 
                {
                    ShowDialog(null);
                }
            };
            ShowDialog(progressDialogViewModel);
        }

        private SecondActionButtonConfiguration GetActionButtonConfiguration(string extensionName, string newText)
        {
            return new SecondActionButtonConfiguration
            {
                ErrorList = new List<string> { Constants.SAME_EXTENSION_NAME_ERROR },
                IsHorizontalButtonOrientation = true,
                ButtonText = Resources.ProgressDialogUserscriptsExtensionSameNameErrorFinishButton,
                MainButtonCommand = new DelegateCommand(() =>
                {
                    // Repeats the save with the duplicate-name check skipped; this path does not
                    // go through the progress dialog.
                    ExtensionAction(newText, true, extensionName);
                    ShowDialog(null);
                }),
                SecondButtonCommand = new DelegateCommand(() =>
                {
                    ShowDialog(null);
                })
            };
        }

        private Dictionary<string, ErrorDisplayInfo> GetErrorConfigurationsMap(string extensionName, string newText)
        {
            // ErrorMapProgressDialogViewModel matches these keys as substrings of the failure
            // message. The duplicate-name entry puts the parsed extension name into its
            // description.
            return new Dictionary<string, ErrorDisplayInfo>
            {
                {
                    Constants.UNSUPPORTED_USERSTYLE_ERROR, new ErrorDisplayInfo
                    {
                        ErrorDescription = Resources.ProgressDialogUserscriptsUnsupportedUserstyle,
                        ErrorTitle = Resources.ProgressDialogUserscriptsFailed
                    }
                },
                {
                    Constants.UNSUPORRTED_METADATA_ERROR, new ErrorDisplayInfo
                    {
                        ErrorDescription = Resources.ProgressDialogUserscriptsInvalidInputDescription,
                        ErrorTitle = Resources.ProgressDialogUserscriptsFailed
                    }
                },
                {
                    Constants.SAME_EXTENSION_NAME_ERROR, new ErrorDisplayInfo
                    {
                        ErrorTitle = Resources.ProgressDialogUserscriptsInvalidInputTitle,
                        ErrorDescription = string.Format(Resources.ProgressDialogUserscriptsExtensionSameNameErrorDescription, extensionName)
                    }
                },
                {
                    string.Empty, new ErrorDisplayInfo
                    {
                        ShouldShowRetryButton = true,
                        ErrorTitle = Resources.ProgressDialogUserscriptsFailedSaveExtension
                    }
                }
            };
        }

        private void ExtensionAction(string newText, bool ignoreSameExtensionNameError, string extensionName)
        {
            var metaObject = TryGetExtensionMeta(newText);
            // If the service cannot read metadata from the text, the save fails here, before any
            // update or install.
            if (metaObject == null)
            {
                throw new ArgumentException();
            }

            // For an existing extension the new code is stored under its current name; the parsed
            // name and the duplicate check are not used.
            if (!m_IsNewCustomExtension)
            {
                m_ExtensionService.UpdateExtensionCode(Extension.Name, newText);
                return;
            }

            if (!ignoreSameExtensionNameError && IsExtensionWithSameNameAlreadyExist(extensionName))
            {
                Logger.Verbose("Extension with name {!} already exist", extensionName);
                // The message is the constant itself, which is the text that both the
                // second-action error list and the error map search for.
                throw new ArgumentException(Constants.SAME_EXTENSION_NAME_ERROR);
            }

            // The download URL is set to the drive root of the system folder, so
            // C:\Windows\system32 gives C:\. The other fields come from the parsed name, the
            // edited text and the current extension.
            m_ExtensionService.InstallExtensionFromMeta(new UserscriptMeta
            {
                Name = extensionName,
                IsStyle = Extension.IsStyle,
                Version = Extension.Version,
                DownloadUrl = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)),
                Content = newText,
                IsCustom = Extension.IsCustom
            });
        }

        private bool IsExtensionWithSameNameAlreadyExist(string name)
        {
            // Names are compared with ordinal, case-sensitive equality.
            return m_ExtensionService.GetExtensions().FirstOrDefault(extension => extension.Name == name) != null;
        }

        private UserscriptMeta TryGetExtensionMeta(string text)
        {
            // The using declaration disposes the temporary directory when the method returns,
            // after GetUserscriptMeta has read the file.
            using var dir = TempDirectory.Create(false, "meta");
            // Save to temp file for meta retrieving
            var codeFile = Path.Combine(dir.Path, EXTENSION_TEMP_FILE_NAME);
            File.WriteAllText(codeFile, text);
            // get meta
            return m_ExtensionService.GetUserscriptMeta(codeFile);
        }
    }
}
