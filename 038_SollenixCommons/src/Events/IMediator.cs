using System;

namespace Sollenix.Commons.Events
{
    /// <summary>
    /// In-process publish/subscribe hub that <see cref="Mediator"/> implements.
    /// </summary>
    public interface IMediator
    {
        void Register<T>(object subscriptionCollegue, EventHandler<EventArgs> messageHandler) where T : EventArgs;

        void RegisterDefaultHandler(object collegue, EventHandler<EventArgs> messageHandler);

        void MessageSend<T>(object sender, T message) where T : EventArgs;

        void Unregister<T>(object subscriptionOwner) where T : EventArgs;

        void UnregisterDefaultHandler(object subscriptionOwner);

        void Unregister(object subscriptionOwner);
    }
}
