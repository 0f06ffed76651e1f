using TinyMessenger;

namespace Sollenix.Service.Communication
{
    /// <inheritdoc />
    /// <summary>
    /// Any message which will be sent via ICommunicationService should extend this class.
    /// </summary>
    public abstract class CommunicationMessage : ITinyMessage
    {
        /// <inheritdoc />
        /// <summary>
        /// Sender of the message. (Almost always should be null).
        /// </summary>
        public object Sender { get; protected set; }
    }
}
