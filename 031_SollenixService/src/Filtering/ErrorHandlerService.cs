/*
 * Turns exceptions from the filtering layer into error codes for the UI. PublishErrorToUi looks up
 * the exception's runtime type in a fixed map and, when it is found, schedules a
 * ServiceErrorMessage through the communication service; unmapped types are only logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Sollenix.Commons.Platform;
using Sollenix.Core.Api.Certificate;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Api.ProxyServer.Exceptions;
using Sollenix.Ipc.Events;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;

namespace Sollenix.Service.Filtering
{
    /// <summary>
    /// Maps internal exceptions to error codes and sends them to the UI
    /// </summary>
    public class ErrorHandlerService : IErrorHandlerService
    {
        private readonly ICommunicationService _communicationService;

        /// <summary>
        /// Lookup is by exact runtime type, so subclasses do not match their base entry. For
        /// example, a FileNotFoundException, which derives from IOException, is not mapped and
        /// produces no message.
        /// </summary>
        private static readonly Dictionary<Type, ErrorCode> ServiceErrorCodeMap = new Dictionary<Type, ErrorCode>
        {
            {typeof(SocketException), ErrorCode.SOCKET_EXCEPTION},
            {typeof(IOException), ErrorCode.FILTERING_RESOURCE_ACCESS},
            {typeof(UnauthorizedAccessException), ErrorCode.FILTERING_PERMISSION_DENIED},
            {typeof(TimeoutException), ErrorCode.FILTERING_TIMEOUT_ERROR},
            {typeof(EventLoopErrorException), ErrorCode.EVENT_LOOP},
            {typeof(StartProxyInvalidCertException), ErrorCode.INVALID_CERT},
            {typeof(ListenAccessDeniedException), ErrorCode.LISTEN_ACCESS_DENIED},
            {typeof(StartDriverFailedException), ErrorCode.START_DRIVER_FAILED}
        };

        public ErrorHandlerService(ICommunicationService communicationService)
        {
            _communicationService = communicationService;
        }

        /// <summary>
        /// Publishes internal exceptions to the UI
        /// </summary>
        public void PublishErrorToUi(Exception exception)
        {
            // Only the top-level exception is checked, and inner exceptions are not examined.
            var type = exception.GetType();

            ErrorCode errorCode;
            if (!ServiceErrorCodeMap.TryGetValue(type, out errorCode))
            {
                Logger.Verbose("Exception type {0} is not mapped to errorCode", type);
                return;
            }

            _communicationService.Schedule(new ServiceErrorMessage(errorCode));
        }
    }
}
