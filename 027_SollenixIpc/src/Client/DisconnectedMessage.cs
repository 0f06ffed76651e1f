using TinyMessenger;

namespace Sollenix.Ipc.Client
{
    /// <summary>
    /// Message, that service has been disconnected
    /// </summary>
    public class DisconnectedMessage : TinyMessageBase
    {
        /// <summary>
        /// Published whenever the client finishes disconnecting, for any reason.
        /// </summary>
        public DisconnectedMessage(object sender) : base(sender)
        {
        }
    }
}
