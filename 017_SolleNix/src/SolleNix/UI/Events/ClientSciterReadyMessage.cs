/*
 * A ClientMessage subtype with no payload, so subscribers can tell it apart only by its type.
 */
namespace Sollenix.UI.Events
{
    public class ClientSciterReadyMessage : ClientMessage
    {
    }
}
