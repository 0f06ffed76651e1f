/*
 * Forwards browsing-security settings to the Sciter UI only when OnBrowsingSecuritySettingsUpdated
 * is called directly. The resolve, subscribe and unsubscribe hooks have no body, so the class
 * listens to nothing and Dispose does no work.
 */
using System;
using Sollenix.UI;
using Sollenix.UI.Service;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Threading;

namespace SolleNix.Sciter
{
    public class BrowsingSecuritySettingsCallbackService : BaseCallbackService, IBrowsingSecuritySettingsCallbackService, IDisposable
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

        public BrowsingSecuritySettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? "Unknown";

            ResolveServices();
            SubscribeToEvents();
        }

        public EmptyValue OnBrowsingSecuritySettingsUpdated(BrowsingSecuritySettings obj)
        {
            // The Sciter method name is the runtime type name plus the callback name, e.g.
            // "BrowsingSecuritySettingsCallbackServiceOnBrowsingSecuritySettingsUpdated".
            var method = m_CurrentTypeName + "OnBrowsingSecuritySettingsUpdated";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
