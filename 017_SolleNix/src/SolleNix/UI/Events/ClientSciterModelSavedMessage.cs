/*
 * A payload-free ClientMessage whose type argument must be a protobuf message class, so each
 * TValue gives a separate message type to subscribe to.
 */
using Google.Protobuf;

namespace Sollenix.UI.Events
{
    public class ClientSciterModelSavedMessage<TValue> : ClientMessage where TValue : class, IMessage<TValue>, new()
    {
    }
}
