/*
 * Forwards update availability to the Sciter UI. The constructor resolves the hub and a mapper,
 * then subscribes to ClientUpdateAvailableMessage. Each message's UpdateInfo is mapped to an
 * ApplicationUpdateResult and passed to OnApplicationUpdateAvailable, which calls the UI method
 * named by this type's name followed by the constant. Dispose releases the subscription token.
 */
using System;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using Sollenix.Commons.Mapping;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.Events;
using SolleNix.Updater;
using TinyMessenger;

namespace SolleNix.Sciter
{
    public class UpdateCallbackService : BaseCallbackService, IUpdateCallbackService, IDisposable
    {
        /// <summary>
        /// The field is static, so it is shared by all instances, and each construction assigns it
        /// again with the resolved mapper.
        /// </summary>
        private static IMapper<UpdateInfo, ApplicationUpdateResult> m_UpdateInfoToApplicationUpdateResultMapper;

        private ITinyMessengerHub m_Hub;
        private TinyMessageSubscriptionToken m_UpdateMessageSubscriptionToken;

        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
            m_Hub = IoC.Resolve<ITinyMessengerHub>();

            m_UpdateInfoToApplicationUpdateResultMapper =
                IoC.Resolve<IMapper<UpdateInfo, ApplicationUpdateResult>>();
        }

        private void SubscribeToEvents()
        {
            m_UpdateMessageSubscriptionToken = m_Hub.Subscribe<ClientUpdateAvailableMessage>(OnUpdateAvailableMessage);
        }

        private void OnUpdateAvailableMessage(ClientUpdateAvailableMessage msg)
        {
            // Converts the updater's UpdateInfo into the result model that the UI callback
            // carries.
            var updateInfo = m_UpdateInfoToApplicationUpdateResultMapper.Map(msg.UpdateInfo);
            OnApplicationUpdateAvailable(updateInfo);
        }

        private void UnsubscribeFromEvents()
        {
            // Disposing the token ends the hub subscription; the null-conditional covers a token
            // that was never assigned.
            m_UpdateMessageSubscriptionToken?.Dispose();
        }
        
        public UpdateCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? throw new InvalidOperationException();
            ResolveServices();
            // Must follow ResolveServices, because m_Hub and the mapper are set there.
            SubscribeToEvents();
        }

        /// <inheritdoc />
        public EmptyValue OnApplicationUpdateAvailable(ApplicationUpdateResult obj)
        {
            const string methodName = MethodsNames.OnApplicationUpdateAvailable;
            var callback = m_CurrentTypeName + methodName;
            Mediator.CallSciterMethod(callback, obj);
            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
