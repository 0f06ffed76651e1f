/*
 * Forwards a notification-shown signal to the Sciter UI when OnNotifyShownChanged is called. The
 * class subscribes to nothing, so its hooks and Dispose do no work.
 */
using Sollenix.UI;
using Sollenix.UI.Service;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using System;

namespace SolleNix.Sciter
{
    public class NotifyShownCallbackService : BaseCallbackService, INotifyShownCallbackService, IDisposable
    {
        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
        }

        private void SubscribeToEvents()
        {
        }

        private void UnsubscribeFromEvents()
        {
        }

        public NotifyShownCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? "Unknown";

            ResolveServices();
            SubscribeToEvents();
        }
        public EmptyValue OnNotifyShownChanged(EmptyValue obj)
        {
            // The payload is an EmptyValue, so the UI learns only that the change happened,
            // through "NotifyShownCallbackServiceOnNotifyShownChanged".
            var method = m_CurrentTypeName + "OnNotifyShownChanged";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
