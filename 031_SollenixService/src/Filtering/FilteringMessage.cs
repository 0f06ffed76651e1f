using TinyMessenger;

namespace Sollenix.Service.Filtering
{
    /// <summary>
    /// The base class for all filtering messages
    /// </summary>
    public abstract class FilteringMessage : ITinyMessage
    {
        /// <summary>
        /// Sender of the message
        /// </summary>
        public object Sender { get { return null; } }
    }
}
