/*
 * Publishes a ClientSalesScreenRequiredMessage on the messenger hub when the client license
 * service reports an expired LicenseInfo. It reacts to two triggers. One is PropertyChanged from
 * the license service, which publishes only when the expired flag differs from the last seen info.
 * The other is ClientSciterGotLicenseInfoMessage from the hub, which publishes at most once per
 * instance. Both handlers share m_CurrentLicenseInfo and m_SalesScreenShownOnStartup and run under
 * m_SyncRoot, so reading and replacing that state is atomic. Dispose releases the hub subscription
 * token.
 */
using System;
using System.ComponentModel;
using Sollenix.Global.Model.License;
using Sollenix.UI.Events;
using SolleNix.Utils.Base.Logging;
using TinyMessenger;

namespace Sollenix.UI.Service.Impl
{
    /// <inheritdoc cref="IClientExpiredSalesScreenService"/>
    public class ClientExpiredSalesScreenService : IClientExpiredSalesScreenService, IDisposable
    {
        /// <summary>
        /// Guards both handlers, which can run on different threads, so each check-then-update on
        /// the shared fields happens as one step.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        private readonly ITinyMessengerHub m_Hub;

        private readonly IClientLicenseService m_ClientLicenseService;

        /// <summary>
        /// Last LicenseInfo read by either handler. It stays null until the first event, and a null
        /// value makes the next property change count as a change.
        /// </summary>
        private LicenseInfo m_CurrentLicenseInfo;

        private readonly TinyMessageSubscriptionToken m_ClientSciterHasLicenseInfoMessageToken;

        /// <summary>
        /// Set only by the hub path, and only when it publishes. Once set, later
        /// ClientSciterGotLicenseInfoMessage messages are ignored, while property changes can still
        /// publish.
        /// </summary>
        private bool m_SalesScreenShownOnStartup;

        public ClientExpiredSalesScreenService(ITinyMessengerHub hub, IClientLicenseService clientLicenseService)
        {
            m_Hub = hub;
            m_ClientLicenseService = clientLicenseService;
            m_ClientLicenseService.PropertyChanged += ClientLicenseServiceOnPropertyChanged;
            m_ClientSciterHasLicenseInfoMessageToken = 
                m_Hub.Subscribe<ClientSciterGotLicenseInfoMessage>(OnClientSciterGotLicenseInfoMessage);
        }

        /// <summary>
        /// Reacts to any property name, because e is not inspected. The new info is stored before
        /// the checks, so the next comparison is against it even when nothing is published.
        /// Example: previous IsExpired=false and new true publishes; a later change that is still
        /// true logs "not changed" and stops.
        /// </summary>
        private void ClientLicenseServiceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            lock (m_SyncRoot)
            {
                LicenseInfo newLicenseInfo = m_ClientLicenseService.LicenseInfo;
                LicenseInfo previousLicenseInfo = m_CurrentLicenseInfo;
                m_CurrentLicenseInfo = newLicenseInfo;

                // The requirement check runs first, which also keeps a null new info away from
                // IsLicenseInfoChanged.
                if (!IsLicenseInfoRequiresSalesScreen(newLicenseInfo))
                {
                    Logger.Verbose("ClientExpiredSalesScreenService. Sales screen is not required.");
                    return;
                }

                if (!IsLicenseInfoChanged(previousLicenseInfo, newLicenseInfo))
                {
                    Logger.Verbose("ClientExpiredSalesScreenService. License info is not changed.");
                    return;
                }

                SendSalesScreenRequiredMessage();
            }
        }

        private void OnClientSciterGotLicenseInfoMessage(ClientSciterGotLicenseInfoMessage message)
        {
            OnClientMessage();
        }

        /// <summary>
        /// Does not compare with the previous info, so on the first expired reading it publishes
        /// whether or not the property-change path has already done so.
        /// </summary>
        private void OnClientMessage()
        {
            lock (m_SyncRoot)
            {
                if (m_SalesScreenShownOnStartup)
                {
                    Logger.Verbose("ClientExpiredSalesScreenService. Sales screen was shown on startup.");
                    return;
                }

                LicenseInfo newLicenseInfo = m_ClientLicenseService.LicenseInfo;
                // Updating the shared field here makes later property changes compare against this
                // reading.
                m_CurrentLicenseInfo = newLicenseInfo;

                if (!IsLicenseInfoRequiresSalesScreen(newLicenseInfo))
                {
                    Logger.Verbose("ClientExpiredSalesScreenService. Sales screen is not required.");
                    return;
                }

                // Set only on the expired branch. If the license is not expired, the flag stays
                // false and a later hub message can still show the screen.
                m_SalesScreenShownOnStartup = true;

                SendSalesScreenRequiredMessage();
            }
        }

        /// <summary>
        /// A null previous value counts as changed. newLicenseInfo is not null-checked because the
        /// only caller has already rejected null.
        /// </summary>
        private static bool IsLicenseInfoChanged(LicenseInfo currentLicenseInfo, LicenseInfo newLicenseInfo)
        {
            if (currentLicenseInfo == null)
            {
                Logger.Verbose("ClientExpiredSalesScreenService. Current license info is null.");
                return true;
            }

            bool isExpiredFlagIsChanged = currentLicenseInfo.IsExpired != newLicenseInfo.IsExpired;

            Logger.Verbose("ClientExpiredSalesScreenService. Expired flags is changed: {0}.", isExpiredFlagIsChanged);

            return isExpiredFlagIsChanged;
        }

        /// <summary>
        /// Null info means "no sales screen", so a missing license never triggers the message on
        /// its own.
        /// </summary>
        private static bool IsLicenseInfoRequiresSalesScreen(LicenseInfo newLicenseInfo)
        {
            if (newLicenseInfo == null)
            {
                Logger.Verbose("ClientExpiredSalesScreenService. New license info is null.");
                return false;
            }

            bool isExpired = newLicenseInfo.IsExpired;
            
            Logger.Verbose("ClientExpiredSalesScreenService. Is license info is expired: {0}.", isExpired);
            
            return isExpired;
        }

        private void SendSalesScreenRequiredMessage()
        {
            var message = new ClientSalesScreenRequiredMessage();
            m_Hub.Publish(message);
        }

        public void Dispose()
        {
            // Ends the hub subscription; the PropertyChanged handler attached in the constructor
            // is left as it is.
            m_ClientSciterHasLicenseInfoMessageToken?.Dispose();
        }
    }
}
