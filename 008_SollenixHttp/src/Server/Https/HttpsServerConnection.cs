/*
 * HTTPS connection type that HttpServerContext tests for to report SSL.
 */
namespace Sollenix.Http.Server.Https
{
    public class HttpsServerConnection : ServerConnection
    {
        internal HttpsServerConnection(ConnectionData connectionData) : base(connectionData)
        {
        }
    }
}
