/*
 * Relays client tab changes to the Sciter UI. The constructor resolves the TinyMessenger hub and
 * subscribes to ClientTabChangedMessage. Each message's RouteItem is passed to OnTabChanged, which
 * calls the UI method named by this type's name followed by the tab-changed constant. Dispose
 * releases the subscription token.
 */
using System;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.Events;
using TinyMessenger;

namespace SolleNix.Sciter
{
    public class RouterCallbackService : BaseCallbackService, IRouterCallbackService, IDisposable
    {
        private ITinyMessengerHub m_Hub;

        private TinyMessageSubscriptionToken m_ClientTabChangedMessageToken;
        private readonly string m_CurrentTypeName;

        private void SubscribeToEvents()
        {
            // Keeps the token so Dispose can end the hub subscription.
            m_ClientTabChangedMessageToken = m_Hub.Subscribe<ClientTabChangedMessage>(OnClientTabChanged);
        }

        private void UnsubscribeFromEvents()
        {
            m_ClientTabChangedMessageToken?.Dispose();
        }

        private void ResolveServices()
        {
            m_Hub = IoC.Resolve<ITinyMessengerHub>();
        }

        private void OnClientTabChanged(ClientTabChangedMessage obj)
        {
            // Only the message's RouteItem is forwarded to the UI.
            OnTabChanged(obj.RouteItem);
        }

        public RouterCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? throw new InvalidOperationException();
            ResolveServices();
            // Must follow ResolveServices, because m_Hub is null until it runs.
            SubscribeToEvents();
        }


        /// <inheritdoc />
        public EmptyValue OnTabChanged(RouteItem obj)
        {
            const string methodName = MethodsNames.OnTabChanged;
            // The callback name combines the class name and the constant, the same scheme every
            // callback service here uses.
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
