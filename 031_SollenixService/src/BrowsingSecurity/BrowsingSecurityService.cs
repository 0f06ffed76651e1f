/*
 * Turns request-filtered events from the in-process message hub into unsafe-request notifications
 * for clients. The constructor subscribes a handler to the hub and keeps the returned token. For
 * each message, the handler checks the current protection settings and the request's safebrowsing
 * result, then publishes through the communication service. Dispose removes the subscription using
 * the stored token.
 */
using System;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using Sollenix.Ipc.Events;
using Sollenix.Network.Messages;
using Sollenix.Service.Settings;
using TinyMessenger;

namespace Sollenix.Service.BrowsingSecurity
{
    /// <inheritdoc cref="IBrowsingSecurityService"/>
    /// <summary>
    /// Service responsible for safebrowsing-related actions.
    /// </summary>
    public class BrowsingSecurityService : IBrowsingSecurityService, IDisposable
    {
        private readonly IProtectionSettingsService protectionSettingsService;
        private readonly ICommunicationService communicationService;
        private readonly TinyMessageSubscriptionToken requestFilteredMessageSubscriptionToken;
        private readonly ITinyMessengerHub hub;

        /// <inheritdoc cref="IBrowsingSecurityService"/>
        /// <summary>
        /// Constructor.
        /// </summary>
        public BrowsingSecurityService(
            IProtectionSettingsService protectionSettings,
            ITinyMessengerHub hub,
            ICommunicationService communicationService)
        {
            Logger.InfoStartCreating(this);
            protectionSettingsService = protectionSettings;
            this.communicationService = communicationService;

            this.hub = hub;

            // The token is stored because Dispose needs it to unsubscribe this handler.
            requestFilteredMessageSubscriptionToken = hub.Subscribe<RequestFilteredMessage>(OnRequestFiltered);

            Logger.InfoCompleteCreating(this);
        }

        /// <summary>
        /// Called when request is filtered.
        /// </summary>
        /// <param name="message">Request filtered message.</param>
        private void OnRequestFiltered(RequestFilteredMessage message)
        {
            // Settings are read on every message, not cached. Toggling browsing security or popup
            // notifications therefore affects the next filtered request without resubscribing.
            if (!protectionSettingsService.ProtectionSettings.IsBrowsingSecurityEnabled)
            {
                return;
            }

            if (!protectionSettingsService.ProtectionSettings.IsPopupNotificationsEnabled)
            {
                return;
            }

            // Only requests flagged as safebrowsing hits go on; other filtered requests produce no
            // notification.
            if (!message.RequestProcessedEventArgsWithId.Value.SafebrowsingHit)
            {
                return;
            }

            // A hit without a URL is dropped because the outgoing message carries the URL.
            if (string.IsNullOrEmpty(message.RequestProcessedEventArgsWithId.Value.RequestUrl))
            {
                return;
            }

            // The earlier check has already returned for non-hits, so the hit flag passed here is
            // always true.
            var unsafeRequestMessage = new ServiceUnsafeRequestBlockedMessage(
                message.RequestProcessedEventArgsWithId.Value.RequestUrl,
                message.RequestProcessedEventArgsWithId.Value.SafebrowsingHit);

            communicationService.Publish(unsafeRequestMessage);
        }

        /// <inheritdoc cref="IDisposable"/>
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // After this call the handler receives no more messages, so no further notifications
            // are published.
            hub.Unsubscribe<RequestFilteredMessage>(requestFilteredMessageSubscriptionToken);
        }
    }
}
