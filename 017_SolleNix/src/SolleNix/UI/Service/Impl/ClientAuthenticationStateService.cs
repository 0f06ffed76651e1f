using Sollenix.Commons.Mapping;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Events;
using Sollenix.UI.Events;
using TinyMessenger;
using ServiceUserAuthState = Sollenix.Service.Models.UserAuthState;
using UserAuthState = SolleNix.Sciter.Types.UserAuthState;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// The user's sign-in state as the service holds it: read over IPC when Sciter starts, after a licence
    /// change and whenever the service reports a new state; the UI learns of it by ClientUserAuthStateChangedMessage.
    /// </summary>
    public sealed class ClientAuthenticationStateService : IClientAuthenticationStateService
    {
        private readonly IUiApplicationApiClient m_ApiClient;
        private readonly ITinyMessengerHub m_Hub;
        private readonly IMapper<ServiceUserAuthState, UserAuthState> m_Mapper;
        private readonly TinyMessageSubscriptionToken m_ServiceUserAuthStateChangedToken;

        public ClientAuthenticationStateService(IUiApplicationApiClient apiClient, ITinyMessengerHub hub, IMapper<ServiceUserAuthState, UserAuthState> mapper)
        {
            m_ApiClient = apiClient;
            m_Hub = hub;
            m_Mapper = mapper;
            m_ServiceUserAuthStateChangedToken = m_Hub.Subscribe<ServiceUserAuthStateChangedMessage>(message => Reload());
        }

        /// <inheritdoc />
        public UserAuthState UserAuthState { get; private set; }

        /// <summary>
        /// Reads the state from the service and tells the UI
        /// </summary>
        public void Reload()
        {
            var userAuthState = m_ApiClient.GetUserAuthState();
            UserAuthState = userAuthState == null ? new UserAuthState() : m_Mapper.Map(userAuthState);
            m_Hub.Publish(new ClientUserAuthStateChangedMessage());
        }

        public void Dispose()
        {
            m_ServiceUserAuthStateChangedToken.Dispose();
        }
    }
}
