/*
 * The abstract base for every UI message here, letting them travel through TinyMessenger; Sender
 * always returns null, so receivers cannot tell who published a message.
 */
using TinyMessenger;

namespace Sollenix.UI.Events
{
    public abstract class ClientMessage: ITinyMessage
    {
        public object Sender { get { return null; } }
    }
}
