/*
 * Relays five detection results to the Sciter UI: filter subscriptions, extensions, DNS stamps,
 * DNS servers and licenses. Each public method builds a method name from the runtime type name and
 * the callback name, hands the payload to the mediator and returns a fresh EmptyValue. The class
 * subscribes to no events, so nothing is sent unless a caller invokes these methods, and Dispose
 * has nothing to undo.
 */
using Sollenix.UI;
using Sollenix.UI.Service;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using System;

namespace SolleNix.Sciter
{
    public class CustomProtocolCallbackService : BaseCallbackService, ICustomProtocolCallbackService, IDisposable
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

        public CustomProtocolCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? "Unknown";

            ResolveServices();
            SubscribeToEvents();
        }
        public EmptyValue OnFilterSubscriptionDetected(Filter obj)
        {
            // For example, a filter is sent to
            // "CustomProtocolCallbackServiceOnFilterSubscriptionDetected".
            var method = m_CurrentTypeName + "OnFilterSubscriptionDetected";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public EmptyValue OnExtensionDetected(ExtensionMeta obj)
        {
            var method = m_CurrentTypeName + "OnExtensionDetected";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        /// <summary>
        /// The DNS stamp and the license both arrive as a bare StringValue, so only the method name
        /// tells the UI which one it received.
        /// </summary>
        public EmptyValue OnDnsStampDetected(StringValue obj)
        {
            var method = m_CurrentTypeName + "OnDnsStampDetected";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public EmptyValue OnDnsDetected(DnsServerDetectedResult obj)
        {
            var method = m_CurrentTypeName + "OnDnsDetected";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public EmptyValue OnLicenseDetected(StringValue obj)
        {
            var method = m_CurrentTypeName + "OnLicenseDetected";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
