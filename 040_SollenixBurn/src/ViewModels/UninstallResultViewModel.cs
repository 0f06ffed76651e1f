/*
 * Supplies the uninstall wording for the result page: the work type, the display name, and the
 * caption and text maps that the base class looks up by the tracker's operation result. Success
 * and Reboot share the same success wording. Error uses the formatted ErrorInfo caption and the
 * crash report text.
 */
using System.Collections.Generic;
using System.ComponentModel;

using SolleNix.Utils;

using Sollenix.Burn.Crash;
using Sollenix.Burn.Models;
using Sollenix.Burn.Properties;

namespace Sollenix.Burn.ViewModels
{
    internal class UninstallResultViewModel : BaseResultViewModel
    {
        public UninstallResultViewModel(INavigatorCallbacks navigatorCallbacks, CrashReporter crashReporter) : 
            base(navigatorCallbacks, crashReporter)
        { }

        public override string DisplayName
        {
            get
            {
                return Resources.SlideLastStepNameUninstall;
            }
        }

        protected override InstallerWorkType WorkType
        {
            get { return InstallerWorkType.Uninstallation; }
        }

        /// <summary>
        /// ErrorInfo is evaluated when this map is built, on the first read of Caption, and stays
        /// cached after that.
        /// </summary>
        protected override Dictionary<OperationResult, string> CreateOperationCaptions()
        {
            return new Dictionary<OperationResult, string>
            {
                {OperationResult.Cancelled, Resources.UninstallationResultCaptionFail},
                {OperationResult.Error, ErrorInfo},
                {OperationResult.Success, Resources.UninstallationResultCaptionSuccess},
                {OperationResult.Reboot, Resources.UninstallationResultCaptionSuccess},
            };
        }

        protected override Dictionary<OperationResult, string> CreateOperationTexts()
        {
            return new Dictionary<OperationResult, string>
            {
                {OperationResult.Cancelled, Resources.UninstallationResultTextFail},
                {OperationResult.Error, Resources.InstallationResultCrashReportText},
                {OperationResult.Success, Resources.UninstallationResultTextSuccess},
                {OperationResult.Reboot, Resources.UninstallationResultTextSuccess},
            };
        }
    }
}
