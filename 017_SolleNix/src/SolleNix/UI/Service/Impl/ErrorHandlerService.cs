using System;
using Sollenix.Ipc.Events;
using SolleNix.Utils.Base.Logging;
using TinyMessenger;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// The UI's end of the service's ErrorHandlerService: takes the errors the service sends (ServiceErrorMessage)
    /// and logs them. ClientServiceLocator builds it at start, so it listens from then on.
    /// </summary>
    public class ErrorHandlerService : IErrorHandlerService, IDisposable
    {
        private readonly ITinyMessengerHub m_Hub;
        private readonly TinyMessageSubscriptionToken m_ServiceErrorToken;

        public ErrorHandlerService(ITinyMessengerHub hub)
        {
            m_Hub = hub;
            m_ServiceErrorToken = hub.Subscribe<ServiceErrorMessage>(OnServiceError);
        }

        private static void OnServiceError(ServiceErrorMessage message)
        {
            Logger.Error("The service reported an error: {0}", message.ErrorCode);
        }

        public void Dispose()
        {
            m_Hub.Unsubscribe<ServiceErrorMessage>(m_ServiceErrorToken);
        }
    }
}
