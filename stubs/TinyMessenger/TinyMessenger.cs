// Stand-in for the TinyMessenger message hub (not served by a registry). Written from this tree's
// calls: publish (now or on the thread pool), subscribe with an optional filter, and unsubscribe
// by token or by disposing the token.
namespace TinyMessenger
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>A message the hub carries.</summary>
    public interface ITinyMessage
    {
        object Sender { get; }
    }

    public abstract class TinyMessageBase : ITinyMessage
    {
        protected TinyMessageBase(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }

    /// <summary>Names one subscription; disposing it unsubscribes.</summary>
    public sealed class TinyMessageSubscriptionToken : IDisposable
    {
        private readonly WeakReference hub;

        public TinyMessageSubscriptionToken(ITinyMessengerHub hub, Type messageType)
        {
            if (!typeof(ITinyMessage).IsAssignableFrom(messageType))
            {
                throw new ArgumentOutOfRangeException(nameof(messageType));
            }

            this.hub = new WeakReference(hub);
            MessageType = messageType;
        }

        public Type MessageType { get; }

        public void Dispose()
        {
            (hub.Target as ITinyMessengerHub)?.Unsubscribe(this);
        }
    }

    public interface ITinyMessengerHub
    {
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage;

        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter)
            where TMessage : class, ITinyMessage;

        void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage;

        void Unsubscribe(TinyMessageSubscriptionToken subscriptionToken);

        void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage;

        void PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage;
    }

    public sealed class TinyMessengerHub : ITinyMessengerHub
    {
        private readonly object sync = new object();
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
        {
            return Subscribe(deliveryAction, _ => true);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter)
            where TMessage : class, ITinyMessage
        {
            if (deliveryAction == null)
            {
                throw new ArgumentNullException(nameof(deliveryAction));
            }

            if (messageFilter == null)
            {
                throw new ArgumentNullException(nameof(messageFilter));
            }

            var token = new TinyMessageSubscriptionToken(this, typeof(TMessage));
            lock (sync)
            {
                subscriptions.Add(new Subscription(token, m => m is TMessage t && messageFilter(t), m => deliveryAction((TMessage)m)));
            }

            return token;
        }

        public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage
        {
            Unsubscribe(subscriptionToken);
        }

        public void Unsubscribe(TinyMessageSubscriptionToken subscriptionToken)
        {
            if (subscriptionToken == null)
            {
                throw new ArgumentNullException(nameof(subscriptionToken));
            }

            lock (sync)
            {
                subscriptions.RemoveAll(s => ReferenceEquals(s.Token, subscriptionToken));
            }
        }

        /// <summary>
        /// Delivers the message on this thread to every subscriber of its type (or a base type)
        /// whose filter accepts it. A subscriber that throws does not stop the others.
        /// </summary>
        public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            List<Subscription> current;
            lock (sync)
            {
                current = subscriptions.ToList();
            }

            foreach (var subscription in current)
            {
                try
                {
                    if (subscription.Accepts(message))
                    {
                        subscription.Deliver(message);
                    }
                }
                catch (Exception)
                {
                    // One failing subscriber must not keep the message from the rest.
                }
            }
        }

        public void PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            Task.Run(() => Publish(message));
        }

        private sealed class Subscription
        {
            public Subscription(TinyMessageSubscriptionToken token, Func<ITinyMessage, bool> accepts, Action<ITinyMessage> deliver)
            {
                Token = token;
                Accepts = accepts;
                Deliver = deliver;
            }

            public TinyMessageSubscriptionToken Token { get; }

            public Func<ITinyMessage, bool> Accepts { get; }

            public Action<ITinyMessage> Deliver { get; }
        }
    }
}
