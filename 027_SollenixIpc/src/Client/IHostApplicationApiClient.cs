using Sollenix.Ipc.Contract;

namespace Sollenix.Ipc.Client
{
    /// <summary>
    /// The browser-extension host's client: the connection and the host operations.
    /// </summary>
    public interface IHostApplicationApiClient : ICommunicationApiClient, IHostApplicationApiFacade
    {
    }
}
