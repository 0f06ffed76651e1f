/*
 * A ClientMessage with no constructor; PushNotificationToShow stays null until the publisher sets
 * it.
 */
using Sollenix.UI.Model;

namespace Sollenix.UI.Events
{
    public class ClientPushNotificationReadyToShowMessage : ClientMessage
    {
        public PushNotificationUI PushNotificationToShow { get; set; }
    }
}
