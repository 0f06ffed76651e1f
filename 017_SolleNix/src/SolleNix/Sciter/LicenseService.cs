/*
 * Lets the Sciter UI read and change the license through IClientLicenseService, wrapping each call
 * in OperationHelper.Run to produce its result. GetLicense converts the client license for Sciter.
 * On the first conversion only, it also publishes ClientSciterGotLicenseInfoMessage on the UI
 * thread, with m_SciterHasLicenseInfo recording that this happened. The three Cancel methods do
 * nothing and just return EmptyValue.
 */
using System.Windows.Threading;
using Sollenix.UI;
using Sollenix.UI.Events;
using Sollenix.UI.Sciter;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.Service;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.UI.Wpf;
using TinyMessenger;


namespace SolleNix.Sciter
{
    public class LicenseService : ILicenseService
    {
        private IClientLicenseService m_ClientLicenseService;
        private ITinyMessengerHub m_Hub;
        /// <summary>
        /// Set after the first-time message is requested, so later GetLicense calls skip
        /// publishing. It stays false if the conversion throws before that point, so the next call
        /// tries again.
        /// </summary>
        private bool m_SciterHasLicenseInfo;

        private void ResolveServices()
        {
            m_ClientLicenseService = ClientServiceLocator.IoC.Resolve<IClientLicenseService>();
            m_Hub = ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>();
        }

        public LicenseOperationalResult GetLicense(EmptyValue obj)
        {
            // A factory for a new License is passed to OperationHelper.Run as its second argument,
            // alongside the conversion lambda.
            return OperationHelper.Run(() =>
            {
                // The conversion runs on every call, before the flag check, so each call returns
                // fresh license data.
                var sciterLicense = SciterConversionHelper.ConvertLicenseToSciter(m_ClientLicenseService.LicenseInfo);

                if (m_SciterHasLicenseInfo)
                {
                    return sciterLicense;
                }
                
                Logger.Verbose("Sciter got license info for first time");

                // The publish is handed to the UI thread through WpfUtils.RunOnUiThread instead of
                // being made on the calling thread.
                WpfUtils.RunOnUiThread(() => m_Hub.Publish(new ClientSciterGotLicenseInfoMessage()), false, false, DispatcherPriority.Normal);
                m_SciterHasLicenseInfo = true;

                return sciterLicense;
            }, () => new License());
        }

        public OperationResult EnterLicenseKey(StringValue licenseKey)
        {
            return OperationHelper.Run(() => m_ClientLicenseService.EnterLicenseKey(licenseKey.Value));
        }

        public OperationResult ResetLicense(EmptyValue obj)
        {
            return OperationHelper.Run(() => m_ClientLicenseService.ResetLicense());
        }

        public OperationResult StartLongTrialActivationSession(EmptyValue obj)
        {
            // Method groups are passed directly, so starting the session and reporting its outcome
            // are left to the client license service.
            return OperationHelper.Run(m_ClientLicenseService.StartLongTrialActivationSession);
        }

        public OperationResult StartAuthSession(EmptyValue obj)
        {
            return OperationHelper.Run(m_ClientLicenseService.StartAuthSession);
        }

        public OperationResult StartBindSession(EmptyValue obj)
        {
            return OperationHelper.Run(m_ClientLicenseService.StartBindSession);
        }

        /// <summary>
        /// No cancellation reaches the client license service; the UI receives only an empty
        /// acknowledgement.
        /// </summary>
        public EmptyValue CancelLongTrialActivationSession(EmptyValue obj)
        {
            return EmptyValue.Instance;
        }

        public EmptyValue CancelAuthSession(EmptyValue obj)
        {
            return EmptyValue.Instance;
        }

        public EmptyValue CancelBindSession(EmptyValue obj)
        {
            return EmptyValue.Instance;
        }

        /// <summary>
        /// Updates the license using request to the backend, if license active.
        /// </summary>
        /// <returns><see cref="OperationResult"/></returns>
        public OperationResult UpdateLicenseFromBackend(EmptyValue obj)
        {
            return OperationHelper.Run(() => m_ClientLicenseService.CheckLicenseStatus());
        }

        public LicenseService()
        {
            ResolveServices();
        }
    }
}
