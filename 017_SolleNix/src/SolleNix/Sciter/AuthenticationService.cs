/*
 * Exposes the client's current user authentication state to the Sciter UI by reading it from an
 * authentication state service that is resolved once from the client service locator.
 */
using Sollenix.UI;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    public class AuthenticationService : IAuthenticationService
    {
        private IClientAuthenticationStateService m_ClientAuthenticationStateService;

        private void ResolveServices()
        {
            // Services
            m_ClientAuthenticationStateService = ClientServiceLocator.IoC.Resolve<IClientAuthenticationStateService>();
        }

        public UserAuthStateOperationalResult GetAuth(EmptyValue obj)
        {
            return OperationHelper.Run(() => m_ClientAuthenticationStateService.UserAuthState, () => new UserAuthState());
        }
        
        /// <summary>
        /// Services are resolved here, so the locator must already hold a registration for the
        /// state service when this class is created; GetAuth reads the field without a null check.
        /// </summary>
        public AuthenticationService()
        {
            ResolveServices();
        }
    }
}
