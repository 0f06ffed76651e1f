/*
 * Backs the license-expired dialog. Every property re-reads the license state from the license
 * service, so bindings show whatever the service holds at the moment they are read. The header,
 * message and button text are chosen from the license status and from whether an application key
 * is present. The close command hands control back to App.
 */
using System;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.Commons.Extension;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.License;
using Sollenix.UI.Properties;
using Sollenix.Support;
using Sollenix.UI;
using Sollenix.UI.Model;
using Sollenix.UI.Service;

namespace Sollenix.ViewModel.License
{
    public class LicenseExpiredDialogViewModel : ViewModelBase
    {
        private readonly IClientLicenseService m_LicenseService;
        private readonly IClientStatisticService m_StatisticService;

        private ICommand m_CloseCommand;

        public LicenseExpiredDialogViewModel(IClientLicenseService licenseService, IClientStatisticService statisticService)
        {
            m_LicenseService = licenseService;
            m_StatisticService = statisticService;
        }

        #region Properties

        /// <summary>
        /// LicenseHelper.IsPurchase decides between the purchase caption and the prolongation
        /// caption.
        /// </summary>
        public string BuyButtonText
        {
            get
            {
                if (LicenseHelper.IsPurchase(LicenseInfoUI.Status, LicenseInfoUI.ApplicationKey))
                {
                    return string.Format(Resources.LicenseDialogPurchaseLicenseButton);
                }
                else
                {
                    return string.Format(Resources.LicenseDialogProlongateLicenseButton);
                }
            }
        }

        public ICommand CloseCommand
        {
            // Created on first access and reused afterwards.
            get { return m_CloseCommand ?? (m_CloseCommand = new DelegateCommand(Close)); }
        }

        public override string DisplayName
        {
            get
            {
                return "LicenseExpiredDialog";
            }
        }

        /// <summary>
        /// Passed through from the statistic service for display in the dialog.
        /// </summary>
        public FilteringStatisticUI FilteringStatisticUI
        {
            get
            {
                return this.m_StatisticService.FilteringStatisticUI;
            }
        }

        /// <summary>
        /// With an application key the header speaks of renewal; otherwise it speaks of an expired
        /// trial.
        /// </summary>
        public string LicenseExpiringHeader
        {
            get
            {
                if (IsRenew)
                {
                    return Resources.LicenseExpiredTitleRenew;
                }
                else
                {
                    return Resources.LicenseExpiredTitleTrialExpired;
                }
            }
        }

        public string LicenseExpiringMessage
        {
            get
            {
                // The span is positive while expiration is still ahead. If ExpirationDate is two
                // hours after now, the expiring message is shown with the formatted remaining
                // time. Once the date has passed, the span is zero or negative and the expired
                // message is used instead.
                TimeSpan timeSpan = LicenseInfoUI.ExpirationDate.Subtract(DateTime.Now);

                switch (LicenseInfoUI.Status)
                {
                    case LicenseStatus.LicenseExpired:

                        if (timeSpan.Ticks > 0)
                        {
                            // Within the formatted time, the Format_Minute1 resource text is
                            // swapped for Format_Minute1_2 before it is inserted.
                            return string.Format(Resources.License_LicenseExpiringMessage, LocalizationUtils.FormatTime(timeSpan).Replace(Resources.Format_Minute1, Resources.Format_Minute1_2));
                        }
                        else
                        {
                            return Resources.License_LicenseExpiredMessage;
                        }

                    case LicenseStatus.TrialExpired:

                        if (timeSpan.Ticks > 0)
                        {
                            return string.Format(Resources.License_TrialExpiringMessage, LocalizationUtils.FormatTime(timeSpan).Replace(Resources.Format_Minute1, Resources.Format_Minute1_2));
                        }
                        else
                        {
                            return Resources.License_TrialExpiredMessage;
                        }

                    // Blocked does not look at the remaining time; the presence of a key decides
                    // between license and trial wording.
                    case LicenseStatus.Blocked:

                        if (IsRenew)
                        {
                            return Resources.License_LicenseExpiredMessage;
                        }
                        else
                        {
                            return Resources.License_TrialExpiredMessage;
                        }

                    case LicenseStatus.AnotherHardware:

                        return Resources.License_MessageAlreadyActivated;

                    default:
                        // Any status not matched above falls to the wrong-license message.
                        return Resources.License_MessageWrongLicense;
                }
            }
        }
        
        public LicenseInfoUI LicenseInfoUI
        {
            get
            {
                return this.m_LicenseService.LicenseInfo;
            }
        }

        /// <summary>
        /// True when the license carries a non-empty application key. It is shared by the header
        /// and the Blocked message.
        /// </summary>
        private bool IsRenew
        {
            get
            {
                return !string.IsNullOrEmpty(LicenseInfoUI.ApplicationKey);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Invoked through CloseCommand; passes a null view and true to App.ShowInnerDialogView.
        /// </summary>
        private void Close()
        {
            App.ShowInnerDialogView(null, true);
        }

        #endregion
    }
}
