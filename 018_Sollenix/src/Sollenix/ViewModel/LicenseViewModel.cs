/*
 * Lets the user manage the license from a dialog: enter a key, drop the current key, refresh the
 * license status, or open the purchase page. Each action is an ICommand built on first access and
 * then reused, and each delegates the work to the application controller reached through
 * ServiceController.Instance. The asynchronous commands clear the inherited IsNotBusy flag when
 * their work starts, and set it back in both their completion and error delegates. Outcomes are
 * reported through App balloons.
 */
using Sollenix.Command;
using Sollenix.Domain.State;
using Sollenix.UI.Controllers;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using System;
using System.Globalization;
using System.Windows.Input;

namespace Sollenix.ViewModel
{
    public class LicenseViewModel : Sollenix.ViewModel.Dialogs.DialogViewModelBase
    {
        /// <summary>
        /// Backing fields for the lazily created commands; null until the matching property is
        /// first read.
        /// </summary>
        private ICommand m_buyLicenseKeyCommand;
        private ICommand m_checkLicenseKeyCommand;
        private ICommand m_refreshLicenseCommand;
        private ICommand m_resetLicenseKeyCommand;

        public override string DisplayName
        {
            get
            {
                return Resources.LicenseViewModel_Title;
            }
        }

        public override string WindowCaption
        {
            get
            {
                return Resources.DialogTitle_LicenseInfo;
            }
        }

        public LicenseInfoUI LicenseInfo
        {
            get
            {
                // Read through the controller on every get, so the view always binds to the
                // controller's current license object rather than a copy held here.
                return ServiceController.Instance.ApplicationController.LicenseInfo;
            }
        }

        public ICommand CheckLicenseKeyCommand
        {
            get
            {
                // The ?? assignment builds the command only once, so later gets return the same
                // instance and the bound view keeps a single command object.
                return this.m_checkLicenseKeyCommand ?? (this.m_checkLicenseKeyCommand = new AsyncDelegateCommand<string>(delegate(string e)
                    {
                        // Cleared before the key is sent to the controller; the completion and
                        // error delegates below both restore it, so every exit path ends with the
                        // dialog no longer busy.
                        base.IsNotBusy = false;
                        return ServiceController.Instance.ApplicationController.EnterLicenseKey(e);
                    }, null, delegate(object e)
                    {
                        base.IsNotBusy = true;
                        LicenseStatus licenseStatus;
                        // Any result that is not a LicenseStatus, including null, falls back to
                        // Invalid and therefore shows the wrong-key warning.
                        if (e is LicenseStatus)
                        {
                            licenseStatus = (LicenseStatus)e;
                        }
                        else
                        {
                            licenseStatus = LicenseStatus.Invalid;
                        }
                        LicenseStatus licenseStatus2 = licenseStatus;
                        // For example, MaximumDevicesExceeded shows the too-many-PCs warning,
                        // Valid shows the success balloon, and any other status falls through to
                        // the wrong-key warning.
                        if (licenseStatus2 == LicenseStatus.MaximumDevicesExceeded)
                        {
                            App.ShowWarningBalloon(Resources.LicenseBalloonActivation, Resources.LicenseBalloonActivationToManyPCs);
                            return;
                        }
                        if (licenseStatus2 == LicenseStatus.Valid)
                        {
                            App.ShowInfoBalloon(Resources.LicenseBalloonActivation, Resources.LicenseBalloonActivationOk);
                            return;
                        }
                        App.ShowWarningBalloon(Resources.LicenseBalloonActivation, Resources.LicenseBalloonActivationWrongKey);
                    }, delegate(Exception e)
                    {
                        base.IsNotBusy = true;
                        App.ShowErrorBalloon(Resources.LicenseBalloonActivationError, Resources.LicenseBalloonActivationErrorText, e);
                    }, new CultureInfo(ServiceController.Instance.ConfigurationController.CommonConfiguration.ApplicationLocale)));
            }
        }

        public ICommand ResetLicenseKeyCommand
        {
            get
            {
                return this.m_resetLicenseKeyCommand ?? (this.m_resetLicenseKeyCommand = new AsyncDelegateCommand(delegate
                {
                    base.IsNotBusy = false;
                    ServiceController.Instance.ApplicationController.ResetLicense();
                    // Reset produces no result, so null is returned and the completion delegate
                    // ignores its argument.
                    return null;
                }, null, delegate(object e)
                {
                    base.IsNotBusy = true;
                    App.ShowInfoBalloon(Resources.LicenseBalloonDropKey, Resources.LicenseBalloonDropKeyOk);
                }, delegate(Exception e)
                {
                    base.IsNotBusy = true;
                    App.ShowErrorBalloon(Resources.LicenseBalloonDropKeyError, Resources.LicenseBalloonDropKeyErrorText, e);
                }));
            }
        }

        public ICommand RefreshLicenseCommand
        {
            get
            {
                return this.m_refreshLicenseCommand ?? (this.m_refreshLicenseCommand = new AsyncDelegateCommand(delegate
                {
                    base.IsNotBusy = false;
                    ServiceController.Instance.ApplicationController.CheckLicenseStatus();
                    // As with reset, there is no result to pass on; the updated status is read
                    // afterwards through LicenseInfo.
                    return null;
                }, null, delegate(object e)
                {
                    base.IsNotBusy = true;
                    App.ShowInfoBalloon(Resources.LicenseBalloonUpdateLicense, Resources.LicenseBalloonUpdateLicenseOk);
                }, delegate(Exception e)
                {
                    base.IsNotBusy = true;
                    App.ShowErrorBalloon(Resources.LicenseBalloonUpdateLicenseError, Resources.LicenseBalloonUpdateLicenseErrorText, e);
                }));
            }
        }

        public ICommand BuyLicenseKeyCommand
        {
            get
            {
                return this.m_buyLicenseKeyCommand ?? (this.m_buyLicenseKeyCommand = new DelegateCommand(delegate
                        {
                            // The URL is read from the controller's current LicenseInfo at
                            // execution time. This command is synchronous and does not touch
                            // IsNotBusy.
                            App.OpenBrowser(ServiceController.Instance.ApplicationController.LicenseInfo.LicenseUrl);
                        }));
            }
        }

        /// <summary>
        /// Nothing is initialised here; every command is created on demand by its property getter.
        /// </summary>
        public LicenseViewModel()
        {
        }
    }
}
