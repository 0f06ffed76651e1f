using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Communication
{
    /// <summary>
    /// The push channel's messages (ApiClient reads them as Resources.*); the texts are written from their names,
    /// and a template logs itself with Info(args).
    /// </summary>
    internal static class Resources
    {
        internal const string SERVICE_MESSAGE_SEND_ERROR = "Cannot send the service message: the client mutex was abandoned";

        internal const string ERR_SERVICE_API_CLIENT_SEND_MESSAGE_FAILED = "The API client failed to send the message: the client does not hold its mutex";

        internal const string SERVICE_API_CLIENT_DISPOSED = "API client {0} disposed";

        internal static void Info(this string template, params object[] args)
        {
            Logger.Info(template, args);
        }
    }
}
