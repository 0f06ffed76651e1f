/*
 * Runs a user-configuration import as a progress dialog whose title and body follow its current
 * step. Two step maps hold the text and title for sending, success and failure, and a step missing
 * from a map falls back to its failure entry. Error looks up the exception message as an exact
 * error code and writes the matching description into the failure text. It then switches the step
 * to failure, which raises change notifications for every property derived from the step.
 */
using Sollenix.ViewModel.Dialogs;
using SolleNix.Utils.Commands;
using System;
using System.Collections.Generic;
using Sollenix.UI.Properties;
using Sollenix.UI.Command;
using AsyncDelegateCommand = Sollenix.UI.Command.AsyncDelegateCommand;

namespace ImportDialogs
{
    internal class ImportProgressDialogViewModel : ProgressDialogViewModel
    {
        private AsyncDelegateCommand m_CancelCommand;
        private ProgressSteps m_ProgressStep;

        // errorType to errorText matching map
        private static Dictionary<string, string> ERRORS_CODES_DESCRIPTION_MAP = new Dictionary<string, string>
        {
            { Sollenix.Commons.Model.UserConfiguration.ErrorCodes.APPLY_PREFS_ERROR_CODE, Resources.ImportUserConfigurationGeneralSettingsError },
            { Sollenix.Commons.Model.UserConfiguration.ErrorCodes.APPLY_IMPORT_FILTERS_ERROR_CODE, Resources.ImportUserConfigurationFiltersError },
            { Sollenix.Commons.Model.UserConfiguration.ErrorCodes.APPLY_DNS_FILERS_ERROR_CODE, Resources.ImportUserConfigurationDnsFiltersError },
            { Sollenix.Commons.Model.UserConfiguration.ErrorCodes.APPLY_EXTENSIONS_ERROR_CODE, Resources.ImportUserConfigurationUserscriptsError },
            { Sollenix.Commons.Model.UserConfiguration.ErrorCodes.APPLY_DNS_SERVERS_ERROR_CODE, Resources.ImportUserConfigurationDnsProviderError },
            { Sollenix.Commons.Model.UserConfiguration.ErrorCodes.BROKEN_URL_ERROR, Resources.ImportUserConfigurationUrlError }
        };

        private readonly Dictionary<ProgressSteps, string> m_StepTextMap;

        private readonly Dictionary<ProgressSteps, string> m_StepTitleMap;
        
        public ImportProgressDialogViewModel(Func<object> action) : base(action, null)
        {
            // The failure entry starts with the broken-URL description, so StepText has readable
            // text before any error occurs. Error overwrites this entry later.
            m_StepTextMap = new Dictionary<ProgressSteps, string>
            {
                { ProgressSteps.SuccessStep, Resources.ImportUserConfigurationSuccessDialogDescription },
                { ProgressSteps.FailStep, GetFullErrorDescription(ERRORS_CODES_DESCRIPTION_MAP[Sollenix.Commons.Model.UserConfiguration.ErrorCodes.BROKEN_URL_ERROR]) },
                { ProgressSteps.SendingStep, Resources.ImportUserConfigurationProcessDialogDescription }
            };

            m_StepTitleMap = new Dictionary<ProgressSteps, string>
            {
                { ProgressSteps.SuccessStep, Resources.ImportUserConfigurationSuccessDialogTitle },
                { ProgressSteps.FailStep, Resources.ImportUserConfigurationFailedDialogTitle },
                { ProgressSteps.SendingStep, Resources.ImportUserConfigurationProcessDialogTitle }
            };
            CloseCommand = new DelegateCommand(Close);
            // Cancelling only closes the dialog.
            CancelCommand = new AsyncDelegateCommand(() =>
            {
                Close();
                return null;
            });
        }

        public AsyncDelegateCommand CancelCommand
        {
            get
            {
                return m_CancelCommand;
            }
            set
            {
                m_CancelCommand = value;
                OnPropertyChanged(nameof(CancelCommand));
            }
        }

        public override string DisplayName => Resources.ImportUserConfigurationProcessDialogTitle;

        /// <summary>
        /// StepText, Title and IsSendingStep are computed from the step, so the setter raises their
        /// notifications too. Changing the step any other way would leave the bound text stale.
        /// </summary>
        public override ProgressSteps ProgressStep
        {
            get
            {
                return m_ProgressStep;
            }
            set
            {
                m_ProgressStep = value;
                OnPropertyChanged(nameof(ProgressStep));
                OnPropertyChanged(nameof(IsSendingStep));
                OnPropertyChanged(nameof(StepText));
                OnPropertyChanged(nameof(Title));
            }
        }

        public string StepText
        {
            get
            {
                // Any step other than success, failure or sending shows the failure text.
                if (!m_StepTextMap.TryGetValue(ProgressStep, out var stepText))
                {
                    return m_StepTextMap[ProgressSteps.FailStep];
                }

                return stepText;
            }
        }

        public bool IsSendingStep => ProgressStep == ProgressSteps.SendingStep;

        public override string Title
        {
            get
            {
                if (!m_StepTitleMap.TryGetValue(ProgressStep, out var title))
                {
                    return m_StepTitleMap[ProgressSteps.FailStep];
                }

                return title;
            }
        }

        protected override void Error(Exception exception)
        {
            // Lets the user close the dialog once it has failed.
            CanClose = true;
            // Unlike the substring matching in ErrorMapProgressDialogViewModel, the message must
            // equal a code exactly. Any other message, such as a plain exception text, is reported
            // as the broken-URL error.
            if (!ERRORS_CODES_DESCRIPTION_MAP.TryGetValue(exception.Message, out var errorDescription))
            {
                errorDescription = ERRORS_CODES_DESCRIPTION_MAP[Sollenix.Commons.Model.UserConfiguration.ErrorCodes.BROKEN_URL_ERROR];
            }

            // The text is replaced before the step changes, so the StepText notification raised by
            // the setter reads the new description. base.Error is not called, so the failure shows
            // only through the step switch.
            m_StepTextMap[ProgressSteps.FailStep] = GetFullErrorDescription(errorDescription);
            ProgressStep = ProgressSteps.FailStep;
        }

        private string GetFullErrorDescription(string errorDescription)
        {
            // Wraps a description in the shared error-body format string. For example, the filters
            // error text ends up inside the body template's placeholder.
            return string.Format(Resources.ImportUserConfigurationErrorBody, errorDescription);
        }
    }
}
