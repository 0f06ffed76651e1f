/*
 * Shows a "filtering reloaded" notification whenever network filtering starts or reloads. The hub
 * delivers both message types to handlers that share one throttle key. When the throttle fires,
 * SendNotification waits a few more seconds on a background delay before sending a message to the
 * tray, so a burst of start and reload events should lead to a single notification. Dispose
 * unsubscribes from both messages and sets a flag so late handler calls are ignored.
 */
using System;
using Sollenix.Network.Messages;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Threading;
using SolleNix.Utils.Windows;
using TinyMessenger;
using ServiceResources;

namespace Sollenix.Service.VpnNotification
{
    public class VpnNotificationService : IVpnNotificationService, IDisposable
    {
        #region Fields

        /// <summary>
        /// Notification delay
        /// </summary>
        private static readonly TimeSpan NotificationDelay = TimeSpan.FromSeconds(NotificationDelayInSeconds);

        /// <summary>
        /// Window passed to ThrottleEvent for grouping repeated start and reload messages.
        /// </summary>
        private static readonly TimeSpan ThrottleDelay = TimeSpan.FromSeconds(ThrottleDelayInSeconds);

        /// <summary>
        /// Notification delay in seconds
        /// </summary>
        private const int NotificationDelayInSeconds = 3;

        /// <summary>
        /// Throttle period in seconds
        /// </summary>
        private const int ThrottleDelayInSeconds = 3;


        /// <summary>
        /// Message text, identifier and timeout sent through CommunicationUtils. Any change here
        /// must match the receiving side.
        /// </summary>
        private const string NotificationMessage = "FILTERING_RELOADED";
        private const string NotificationIdentifier = "FilteringReload";
        private const int NotificationTimeout = 500;

        /// <summary>
        /// VPN reloaded message subscription token
        /// </summary>
        private readonly TinyMessageSubscriptionToken _reloadedMessageSubscriptionToken;

        /// <summary>
        /// VPN started message subscription token
        /// </summary>
        private readonly TinyMessageSubscriptionToken _startedMessageSubscriptionToken;

        /// <summary>
        /// Disposed
        /// </summary>
        private bool _disposed;

        #endregion

        #region Constructor

        /// <summary>
        /// The hub is used only here to subscribe. Only the two tokens are kept for later
        /// unsubscription.
        /// </summary>
        public VpnNotificationService(ITinyMessengerHub hub)
        {
            Logger.Info(ServiceResources.InitTmplMsgs.VpnNotificationServiceCreate);

            _reloadedMessageSubscriptionToken = hub.Subscribe<NetworkFilteringReloadedMessage>(StartReloadingNotification);

            // Both message types use overloads of one handler name, so both share one throttle
            // key.
            _startedMessageSubscriptionToken = hub.Subscribe<NetworkFilteringStartedMessage>(StartReloadingNotification);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Called on VPN reloaded message
        /// </summary>
        private void StartReloadingNotification(NetworkFilteringReloadedMessage message)
        {
            // Guards against messages that arrive while Dispose is running or after it has
            // finished.
            if (_disposed)
            {
                return;
            }

            // nameof gives the string "StartReloadingNotification" for both overloads, so reload
            // and start events share one throttle entry.
            ThrottleEvent.Throttle(nameof(StartReloadingNotification), SendNotification, ThrottleDelay);
        }

        /// <summary>
        /// Called on VPN started message
        /// </summary>
        private void StartReloadingNotification(NetworkFilteringStartedMessage message)
        {
            if (_disposed)
            {
                return;
            }

            ThrottleEvent.Throttle(nameof(StartReloadingNotification), SendNotification, ThrottleDelay);
        }

        /// <summary>
        /// Prepares and sends VPN reloaded message
        /// </summary>
        private void SendNotification()
        {
            // Sending starts only after NotificationDelay, which is applied after the throttle has
            // already fired.
            ThreadingUtils.Delay(() =>
            {
                try
                {
                    Logger.Verbose("Try to send Toast notification to tray");
                    CommunicationUtils.SendMessage(NotificationIdentifier, NotificationMessage, NotificationTimeout);
                    Logger.Verbose("Sending Toast notification to tray done");
                }
                catch (Exception ex)
                {
                    Logger.Verbose("VpnNotificationService.Reloading notification failed with message: {0}", ex.Message);
                }
            }, NotificationDelay);
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            // Repeated calls return here, so the tokens are disposed only once.
            if (_disposed)
            {
                return;
            }

            // The flag is set before the subscriptions are released, so a handler that is already
            // being delivered sees disposal and returns.
            _disposed = true;

            _reloadedMessageSubscriptionToken?.Dispose();

            _startedMessageSubscriptionToken?.Dispose();

            Logger.Info(ServiceResources.KillingTmplMsgs.VpnNotificationServiceDispose);
        } 
        #endregion
    }
}
