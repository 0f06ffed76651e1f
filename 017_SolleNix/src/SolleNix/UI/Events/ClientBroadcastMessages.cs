namespace Sollenix.UI.Events
{
    /// <summary>
    /// The message for the purpose the main view needs to be brough to the top
    /// </summary>
    public class ClientBringMainWindowToTopMessage : ClientMessage
    {
    }

    /// <summary>
    /// The event is occured when the session have been failed
    /// </summary>
    public class ClientAuthSessionFailedMessage : ClientMessage
    {
    }

    /// <summary>
    /// The event is occured when our browsers changed
    /// </summary>
    public class ClientBrowsersChangedMessage : ClientMessage
    {
    }

    /// <summary>
    /// The event is occured when the client want to close
    /// </summary>
    public class ClientCloseApplicationMessage : ClientMessage
    {
    }

    /// <summary>
    /// The event is occured when the internet becomes unavailable
    /// </summary>
    public class ClientInternetIsUnavailableMessage : ClientMessage
    {
    }

    /// <summary>
    /// The event is occured when the language changed
    /// </summary>
    public class ClientLanguageChangedMessage : ClientMessage
    {
    }

    /// <summary>
    /// The event is occured when the log level is changed to vebose in the tray
    /// </summary>
    public class ClientLogLevelChangedToVerboseInTrayMessage : ClientMessage
    {
    }

    /// <summary>
    /// The event is occured when the list of filters and regions changed on the server side
    /// </summary>
    public class ClientRegionsListChangedMessage : ClientMessage
    {
    }

    /// <summary>
    /// Broadcast when the client hits a connection error. Like the other messages here it carries
    /// no data, so receivers react to the message type alone. Subscribers must listen for this
    /// exact class.
    /// </summary>
    public class ClientConnectionErrorMessage : ClientMessage
    {
    }
}
