using TinyMessenger;

namespace Sollenix.BrowserExtensionHost.Events
{
    /// <summary>
    /// Base of the host's own hub messages; they carry no sender.
    /// </summary>
    public abstract class ClientMessage : ITinyMessage
    {
        public object Sender { get { return null; } }
    }

    /// <summary>
    /// The application's state changed (published by AppStateCacheService).
    /// </summary>
    public class ClientApplicationStateChangedMessage : ClientMessage
    {
    }

    /// <summary>
    /// The host's access to the application changed (published by AppStateCacheService).
    /// </summary>
    public class ClientAccessChangedMessage : ClientMessage
    {
    }
}
