using TinyMessenger;

namespace Sollenix.Service.Filtering
{
    /// <summary>
    /// A message which is sent when the local filter manager state is changed
    /// </summary>
    public class FilterManagerStateChangedMessage : ITinyMessage
    {
        /// <summary>
        /// The sender of this message
        /// </summary>
        public object Sender { get; private set; }
    }
}
