using System.ServiceModel;

namespace Sollenix.Ipc.Contract
{
    /// <summary>
    /// The UI's view of the service: what UiApplicationApiClient opens its channel with.
    /// </summary>
    [NetDataContractFormat]
    [ServiceContract]
    public interface IUiApplicationApi : ICommunicationApi, IUiApplicationApiFacade
    {
    }

    /// <summary>
    /// The browser-extension host's view of the service: what HostApplicationApiClient opens its channel with.
    /// </summary>
    [NetDataContractFormat]
    [ServiceContract]
    public interface IHostApplicationApi : ICommunicationApi, IHostApplicationApiFacade
    {
    }

    /// <summary>
    /// The whole service contract that ApplicationApiServer publishes; its operations keep the
    /// actions of the interfaces that declare them, so both clients reach it.
    /// </summary>
    [NetDataContractFormat]
    [ServiceContract]
    public interface IApplicationApi : IUiApplicationApi, IHostApplicationApi
    {
    }
}
