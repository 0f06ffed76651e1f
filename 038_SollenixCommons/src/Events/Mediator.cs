/*
 * Routes messages from senders to registered colleagues. Each colleague has one
 * MediatorSubscription, which holds at most one handler per message type; the EventArgs key serves
 * as the default handler. MessageSend walks the subscriptions in the order colleagues first
 * registered, and each subscription picks its handler by the message's runtime type. Every public
 * call takes the same private lock, so registration, removal and dispatch never interleave across
 * threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sollenix.Commons.Events
{
    /// <summary>
    /// Simple implementation of mediator pattern
    /// </summary>
    public class Mediator : IMediator
    {
        private readonly object m_SyncRoot = new object();
        /// <summary>
        /// Colleagues are matched by Equals, and Register adds only when no match exists, so each
        /// colleague has exactly one entry.
        /// </summary>
        private readonly List<MediatorSubscription> m_Subscriptions = new List<MediatorSubscription>();

        /// <summary>
        /// Subscribes to message of specific type
        /// </summary>
        public void Register<T>(object subscriptionCollegue, EventHandler<EventArgs> messageHandler) where T : EventArgs
        {
            lock (m_SyncRoot)
            {
                var subscription = m_Subscriptions.Find(match => match.Collegue.Equals(subscriptionCollegue));
                if (subscription != null)
                {
                    // A null handler is ignored for known and new colleagues alike, so nothing is
                    // created or replaced.
                    if (messageHandler == null)
                    {
                        return;
                    }
                    // Registering the same T again replaces the colleague's earlier handler for T.
                    subscription.RegisterMessageHandler<T>(messageHandler);
                    return;
                }

                if (messageHandler == null)
                {
                    return;
                }
                var newSubscription = new MediatorSubscription(subscriptionCollegue);
                newSubscription.RegisterMessageHandler<T>(messageHandler);
                m_Subscriptions.Add(newSubscription);
            }
        }

        /// <summary>
        /// Registers default handler
        /// </summary>
        public void RegisterDefaultHandler(object collegue, EventHandler<EventArgs> messageHandler)
        {
            Register<EventArgs>(collegue, messageHandler);
        }

        /// <summary>
        /// Sends message to all subscribers
        /// </summary>
        public void MessageSend<T>(object sender, T message) where T : EventArgs
        {
            lock (m_SyncRoot)
            {
                // Handlers run while the lock is held. The lock is reentrant on the same thread,
                // but a handler that adds or removes a colleague changes the list during this
                // foreach, and List rejects that with InvalidOperationException.
                foreach (var mediatorSubscription in m_Subscriptions)
                {
                    mediatorSubscription.MessageSend(sender, message);
                }
            }
        }
        /// <summary>
        /// Unregister from the specified event type
        /// </summary>
        public void Unregister<T>(object subscriptionOwner) where T : EventArgs
        {
            lock (m_SyncRoot)
            {
                var subscription = m_Subscriptions.Find(subscription1 => subscription1.Collegue.Equals(subscriptionOwner));
                if (subscription == null)
                {
                    return;
                }
                // Only the T entry goes; the subscription stays in the list. If the colleague has
                // a default handler, it now receives T messages.
                subscription.UnregisterMessageType(typeof(T));
            }
        }

        /// <summary>
        /// Unregisters the default handler
        /// </summary>
        public void UnregisterDefaultHandler(object subscriptionOwner)
        {
            lock (m_SyncRoot)
            {
                var subscription = m_Subscriptions.Find(subscription1 => subscription1.Collegue.Equals(subscriptionOwner));
                if (subscription == null)
                {
                    return;
                }
                subscription.UnregisterMessageType(typeof(EventArgs));
            }
        }

        /// <summary>
        /// Unregisters everyrhing what subscribed by colleague
        /// </summary>
        public void Unregister(object subscriptionOwner)
        {
            lock (m_SyncRoot)
            {
                var subscription = m_Subscriptions.Find(subscription1 => subscription1.Collegue.Equals(subscriptionOwner));
                if (subscription == null)
                {
                    return;
                }
                m_Subscriptions.Remove(subscription);
            }
        }
    }
}
