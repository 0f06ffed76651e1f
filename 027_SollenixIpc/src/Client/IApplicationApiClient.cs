using Sollenix.Ipc.Contract;

namespace Sollenix.Ipc.Client
{
    /// <summary>
    /// The UI's client: the connection (ICommunicationApiClient) and the UI operations.
    /// </summary>
    public interface IUiApplicationApiClient : ICommunicationApiClient, IUiApplicationApiFacade
    {
    }

    /// <summary>
    /// The browser-extension host's client: the connection and the host operations.
    /// </summary>
    public interface IHostApplicationApiClient : ICommunicationApiClient, IHostApplicationApiFacade
    {
    }
}
