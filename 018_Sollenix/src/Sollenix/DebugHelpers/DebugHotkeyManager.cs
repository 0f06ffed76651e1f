/*
 * Registers Ctrl+Alt+Shift debug hotkeys on a Sciter window hotkey manager. Each hotkey runs one
 * handler that drives a service directly. Four handlers push a made-up auth state and trial
 * license through the license callback service to bring up promo screens. The others run a
 * dependency check, open the add-filter dialog for a fixed filter URL, or report an adapter
 * exception carrying an empty value. Dispose also disposes the hotkey manager given to the
 * constructor.
 */
using System;
using System.Windows.Forms;
using System.Windows.Input;
using SolleNix.Sciter;
using SolleNix.Sciter.BaseApi.Helpers.HotkeysHelper;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Application;
using Sollenix.UI.Sciter;
using Sollenix.UI.Service;
using ModifierKeys = System.Windows.Input.ModifierKeys;

namespace Sollenix.DebugHelpers
{
    /// <summary>
    /// Because Dispose disposes the injected SciterWindowHotkeyManager, that manager is owned here
    /// from construction on and must not be used elsewhere once this object is disposed.
    /// </summary>
    public class DebugHotkeyManager : IDisposable
    {
        private const string DEBUG_CUSTOM_ADDED_FILTER_URL =
            "https://raw.githubusercontent.com/SollenixTeam/FiltersRegistry/master/filters/filter_224_Chinese/filter.txt";

        private readonly ILicenseCallbackService m_LicenseCallbackService;
        private readonly IClientUiWindowsService m_UiWindowsService;
        private readonly IClientFilterSubscriptionService m_FilterSubscriptionService;
        private readonly SciterWindowHotkeyManager m_SciterWindowHotkeyManager;
        private readonly IClientAdapterCrashService m_ClientAdapterCrashService;
        private bool m_Disposed;

        public DebugHotkeyManager(ILicenseCallbackService licenseCallbackService,
            IClientUiWindowsService uiWindowsService,
            IClientFilterSubscriptionService filterSubscriptionService,
            IClientAdapterCrashService clientAdapterCrashService,
            SciterWindowHotkeyManager sciterWindowHotkeyManager)
        {
            m_LicenseCallbackService = licenseCallbackService;
            m_UiWindowsService = uiWindowsService;
            m_ClientAdapterCrashService = clientAdapterCrashService;
            m_FilterSubscriptionService = filterSubscriptionService;
            m_SciterWindowHotkeyManager = sciterWindowHotkeyManager;
        }

        /// <summary>
        /// Update the State of entire dummy license manually by yourself
        /// </summary>
        private License DummyLicense => new License
        {
            TotalDevices = 3,
            ActiveDevices = 1,
            LicenseKey = string.Empty,
            LicenseInfo = new LicenseInfo
            {
                LicenseStatus = LicenseStatus.Active,
                SubscriptionInfo = new SubscriptionInfo
                {
                    NextBillDate = DateTime.Now.ToSciter(),
                    SubscriptionState = SubscriptionState.Active
                },
                LicenseType = LicenseType.Personal
            }
        };

        /// <summary>
        /// Also rebuilt on every access, so setting Email on one instance, as the authorized promo
        /// handler does, leaves the empty Email in place for the other handlers.
        /// </summary>
        private UserAuthState DummmyAuth => new UserAuthState
        {
            Email = string.Empty
        };

        /// <summary>
        /// All seven bindings share the same three modifiers, so only the final key tells them
        /// apart: T, E, Y, U, D, G and A.
        /// </summary>
        public void AddDebugHotkeys()
        {
            var controlAltShift = ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift;

            m_SciterWindowHotkeyManager.AddHotkey(controlAltShift, Keys.T,
                ShowUnauthorizedLicenseExpiredPromo, sendFeedback: true);
            m_SciterWindowHotkeyManager.AddHotkey(controlAltShift, Keys.E,
                ShowAuthorizedTrialOrLicenseExpiredPromo, sendFeedback: true);
            m_SciterWindowHotkeyManager.AddHotkey(controlAltShift, Keys.Y,
                ShowUnauthorizedTrialExpiredPromo, sendFeedback: true);
            m_SciterWindowHotkeyManager.AddHotkey(controlAltShift, Keys.U,
                ShowBasicTrialPromo, sendFeedback: true);
            m_SciterWindowHotkeyManager.AddHotkey(controlAltShift, Keys.D,
                RunDependencyCheck, sendFeedback: true);
            m_SciterWindowHotkeyManager.AddHotkey(controlAltShift, Keys.G,
                ShowFilterSubscriptionDetectedDialog, sendFeedback: true);
            m_SciterWindowHotkeyManager.AddHotkey(controlAltShift, Keys.A,
                SendSciterAdapterException, sendFeedback: true);
        }

        private void RunDependencyCheck()
        {
            Logger.Info("Dependency check Debug Hotkey pressed");
            ApplicationUtils.CheckDependencyTreesForViolations();
        }

        private void SendSciterAdapterException()
        {
            // Passes a new EmptyValue as the exception payload, so the crash path runs without a
            // real adapter error.
            m_ClientAdapterCrashService.OnSciterAdapterException(new EmptyValue());
        }

        private void ShowFilterSubscriptionDetectedDialog()
        {
            // The subscription metadata comes from the service for the constant URL, and the
            // result goes unchanged into the dialog.
            var filterSubscriptionMetaSet = m_FilterSubscriptionService.GetSubscriptionMetaSet(DEBUG_CUSTOM_ADDED_FILTER_URL);
            m_UiWindowsService.OpenAddingFilterDialog(filterSubscriptionMetaSet);
        }


        private void ShowBasicTrialPromo()
        {
            // The four promo handlers follow one pattern: push auth first, then a license copied
            // from DummyLicense whose LicenseInfo is cleared and replaced by TrialInfo. Only the
            // trial fields and the email differ between them.
            Logger.Info("Show Basic Trial Promo");
            m_LicenseCallbackService.OnAuthUpdated(DummmyAuth);

            var license = new License(DummyLicense);
            // With LicenseInfo cleared, the Active license status and subscription set in
            // DummyLicense are not sent, and only the trial data reaches OnLicenseUpdated.
            license.LicenseInfo = null;
            license.TrialInfo = new TrialInfo
            {
                TrialType = TrialType.BasicLongVersion,
                TrialStatus = TrialStatus.Active,
                LongTrialEndDiscountPercent = 20
            };
            m_LicenseCallbackService.OnLicenseUpdated(license);
        }

        private void ShowUnauthorizedTrialExpiredPromo()
        {
            Logger.Info("Show unauthorized trial expired promo");
            m_LicenseCallbackService.OnAuthUpdated(DummmyAuth);

            var license = new License(DummyLicense);
            license.LicenseInfo = null;
            license.TrialInfo = new TrialInfo
            {
                TrialType = TrialType.BasicLongVersion,
                TrialStatus = TrialStatus.Expired,  // expired
                LongTrialEndDiscountPercent = 20
            };
            m_LicenseCallbackService.OnLicenseUpdated(license);
        }

        private void ShowAuthorizedTrialOrLicenseExpiredPromo()
        {
            Logger.Info("Show authorized trial or license expired promo");
            var auth = DummmyAuth;
            // Unlike the other handlers, this one sends a non-empty email, here the filter URL
            // constant.
            auth.Email = DEBUG_CUSTOM_ADDED_FILTER_URL;
            m_LicenseCallbackService.OnAuthUpdated(auth);

            var license = new License(DummyLicense);
            license.LicenseInfo = null;
            license.TrialInfo = new TrialInfo
            {
                TrialStatus = TrialStatus.Expired,
                TrialType = TrialType.UsualExtendedVersion,
                LongTrialEndDiscountPercent = 20
            };
            m_LicenseCallbackService.OnLicenseUpdated(license);
        }

        private void ShowUnauthorizedLicenseExpiredPromo()
        {
            Logger.Info("Show unauth license expired");
            m_LicenseCallbackService.OnAuthUpdated(DummmyAuth);

            var license = new License(DummyLicense);
            license.LicenseInfo = null;
            // Same trial data as ShowUnauthorizedTrialExpiredPromo (Expired, BasicLongVersion,
            // 20), with properties set in a different order, so both handlers send equal license
            // updates.
            license.TrialInfo = new TrialInfo
            {
                TrialStatus = TrialStatus.Expired,
                TrialType = TrialType.BasicLongVersion,
                LongTrialEndDiscountPercent = 20
            };
            m_LicenseCallbackService.OnLicenseUpdated(license);
        }

        public void Dispose()
        {
            // A second Dispose only logs and returns, so the hotkey manager is disposed once at
            // most.
            if (m_Disposed)
            {
                Logger.Verbose("DebugHotkeysManager was already disposed.");
                return;
            }

            // The flag is set before disposing the manager, so if that call throws, later Dispose
            // calls still return early.
            m_Disposed = true;
            m_SciterWindowHotkeyManager.Dispose();
        }
    }
}
