using Sollenix.Ipc.Contract;

namespace Sollenix.Ipc.Client
{
    /// <summary>
    /// The UI's client: the connection (ICommunicationApiClient) and the UI operations.
    /// </summary>
    public interface IUiApplicationApiClient : ICommunicationApiClient, IUiApplicationApiFacade
    {
    }
}
