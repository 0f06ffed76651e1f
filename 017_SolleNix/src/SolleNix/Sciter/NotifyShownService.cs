/*
 * Lets the Sciter UI read and record which one-time notifications (VPN, assistant, trial) have
 * been shown. These are stored as flags on the client user preferences service. A read returns a
 * snapshot of all three flags, and a write marks one flag per request.
 */
using System;
using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.Service;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{

    public class NotifyShownService : INotifyShownService
    {
        private IClientUserPreferencesService m_ClientUserPreferencesService;

        private void ResolveServices()
        {
            m_ClientUserPreferencesService = ClientServiceLocator.IoC.Resolve<IClientUserPreferencesService>();
        }

        public NotifyShown GetNotifyShown(EmptyValue obj)
        {
            // A new snapshot is built on each call, so later flag changes do not show up in an
            // object already returned.
            return new NotifyShown
            {
                Vpn = m_ClientUserPreferencesService.IsVpnNotificationShown,
                Assistant = m_ClientUserPreferencesService.IsAssistantNotificationShown,
                Trial = m_ClientUserPreferencesService.IsTrialNotificationShown,
            };
        }

        public OperationResult SetNotifyShown(SetNotifyShownRequest obj)
        {
            return OperationHelper.Run(() => SetNotifyShownInner(obj));
        }

        private void SetNotifyShownInner(SetNotifyShownRequest request)
        {
            // Flags are only ever set to true here; for example, Type Trial sets
            // IsTrialNotificationShown. Any other value throws InvalidOperationException inside
            // OperationHelper.Run.
            switch (request.Type)
            {
                case NotifyShownType.Vpn:
                    m_ClientUserPreferencesService.IsVpnNotificationShown = true;
                    break;
                case NotifyShownType.Assistant:
                    m_ClientUserPreferencesService.IsAssistantNotificationShown = true;
                    break;
                case NotifyShownType.Trial:
                    m_ClientUserPreferencesService.IsTrialNotificationShown = true;
                    break;
                default:
                    throw new InvalidOperationException(
                        $"NotifyShownInner type isn't supported, type: {request.Type}.");
            }
        }

        public NotifyShownService()
        {
            ResolveServices();
        }
    }
}
