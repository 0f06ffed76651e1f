/*
 * Serves the VPN settings page. Settings are read from the resolved VPN promo service, and
 * RunVpnApp starts the VPN app through VpnUtils. The constructor resolves the promo service.
 */
using SolleNix.Sciter.Types;
using Sollenix.Commons;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.Service;

namespace SolleNix.Sciter
{
    public class SollenixVpnSettingsService : ISollenixVpnSettingsService
    {
        private IClientVpnPromoService m_ClientVpnPromoService;

        private void ResolveServices()
        {
            m_ClientVpnPromoService = IoC.Resolve<IClientVpnPromoService>();
        }

        /// <inheritdoc />
        public SollenixVpnSettings GetSollenixVpnSettings(EmptyValue obj)
        {
            // Returns the promo service's current settings object directly.
            return m_ClientVpnPromoService.SollenixVpnSettings;
        }

        /// <inheritdoc />
        public OperationResult SetSollenixVpnSettings(SollenixVpnSettings obj)
        {
            return new OperationResult();
        }

        /// <inheritdoc />
        public OperationResult RunVpnApp(EmptyValue obj)
        {
            VpnUtils.RunVpn();
            // Reports Ok once RunVpn returns. This method has no OperationHelper.Run wrapper, so
            // an exception from RunVpn reaches the caller.
            return new OperationResult { ErrorCode = ErrorCode.Ok };
        }

        public SollenixVpnSettingsService()
        {
            ResolveServices();
        }
    }
}
