/*
 * Passes the user's answer from the rate-us dialog to the client rate-us service's SetResult, run
 * through OperationHelper.Run; that client service is resolved from the service locator in the
 * constructor.
 */
using SolleNix.Sciter.Types;
using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.Service;
using Sollenix.UI.Utils;

namespace SolleNix.Sciter
{
    public class RateUsService: IRateUsService
    {
        private IClientRateUsService m_ClientRateUsService;

        private void ResolveServices()
        {
            m_ClientRateUsService = ClientServiceLocator.IoC.Resolve<IClientRateUsService>();
        }

        public RateUsService()
        {
            ResolveServices();
        }
        public OperationResult SetUserRateUsDialogResult(RateUsDialogResult obj)
        {
            return OperationHelper.Run(() => m_ClientRateUsService.SetResult(obj));
        }

    }
}
