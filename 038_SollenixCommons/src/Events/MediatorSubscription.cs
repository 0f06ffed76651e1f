/*
 * Holds one colleague's handlers for the mediator, keyed by message type. RegisterMessageHandler
 * adds or replaces the handler for a type, and UnregisterMessageType drops one. MessageSend calls
 * at most one handler per message: the one for the message's exact runtime type, or else the one
 * keyed by EventArgs. Each method locks the instance's own object.
 */
using System;
using System.Collections.Generic;

namespace Sollenix.Commons.Events
{
    internal class MediatorSubscription
    {
        private readonly object m_SyncRoot = new object();
        private readonly object m_Collegue;

        /// <summary>
        /// Created lazily by the first RegisterMessageHandler call, so it stays null until then;
        /// MessageSend and UnregisterMessageType treat null the same as empty.
        /// </summary>
        private Dictionary<Type, EventHandler<EventArgs>> m_MessageSubscription;

        internal MediatorSubscription(object collegue)
        {
            m_Collegue = collegue;
        }

        public object Collegue
        {
            get { return m_Collegue; }
        }

        public void MessageSend<T>(object sender, T message) where T : EventArgs
        {
            lock (m_SyncRoot)
            {
                if (m_MessageSubscription == null || m_MessageSubscription.Count == 0)
                {
                    return;
                }

                // Lookup uses the runtime type, not T, and does not walk base classes. A
                // DerivedArgs sent as T = EventArgs still reaches a DerivedArgs handler, while a
                // handler registered for its base type is skipped unless that base is EventArgs
                // itself.
                if (m_MessageSubscription.ContainsKey(message.GetType()))
                {
                    m_MessageSubscription[message.GetType()]( sender, message);
                }
                else if (m_MessageSubscription.ContainsKey(typeof(EventArgs)))
                {
                    m_MessageSubscription[typeof(EventArgs)](sender, message);
                }
            }
        }

        internal void RegisterMessageHandler<T>(EventHandler<EventArgs> messageHandler) where T : EventArgs
        {
            lock (m_SyncRoot)
            {
                if (m_MessageSubscription == null)
                {
                    m_MessageSubscription = new Dictionary<Type, EventHandler<EventArgs>>();
                }
                if (m_MessageSubscription.ContainsKey(typeof(T)))
                {
                    m_MessageSubscription[typeof(T)] = messageHandler;
                    return;
                }
                m_MessageSubscription.Add(typeof(T), messageHandler);
            }
        }

        internal void UnregisterMessageType(Type messageType)
        {
            lock (m_SyncRoot)
            {
                if (messageType == null)
                {
                    throw new ArgumentException("messageType is null", "messageType");
                }

                if (m_MessageSubscription == null || m_MessageSubscription.Count <= 0)
                {
                    return;
                }

                if (m_MessageSubscription.ContainsKey(messageType))
                {
                    m_MessageSubscription.Remove(messageType);
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (MediatorSubscription)) return false;
            return Equals((MediatorSubscription) obj);
        }

        public bool Equals(MediatorSubscription other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Dictionary does not override Equals, so two subscriptions are equal only when they
            // share the colleague and the same handler dictionary instance. GetHashCode uses just
            // the colleague, so equal instances hash alike.
            return Equals(other.m_Collegue, m_Collegue) && Equals(other.m_MessageSubscription, m_MessageSubscription);
        }

        public override int GetHashCode()
        {
            return m_Collegue != null ? m_Collegue.GetHashCode() : 0;
        }
    }
}
