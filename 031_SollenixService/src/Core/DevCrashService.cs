/*
 * Runs one of three developer crash actions, chosen by port number, but only when a developer
 * setting allows it. The constructor maps each report constant to an action. TryInvokeByProxyPort
 * checks the setting, looks up the port and calls the matching action. InvokeDevNativeCrash goes
 * through the same path using the native-service port. The actions either ask the developer config
 * for a native crash, publish a crash message to the client, or abort with an exception, and all
 * of them use the shared delay.
 */
using System;
using System.Collections.Generic;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using Sollenix.Commons;
using Sollenix.CoreApi;
using Sollenix.CoreApi.Driver;
using Sollenix.Ipc.Events;
using Sollenix.Network.Core;

namespace Sollenix.Service.Core
{
    /// <inheritdoc />
    public class DevCrashService : IDevCrashService
    {
        private readonly ICommunicationService _communicationService;

        /// <summary>
        /// Keys are the three report constants below. Any other port makes TryInvokeByProxyPort
        /// return false without doing anything.
        /// </summary>
        private readonly Dictionary<int, Action> _portActionMap;

        /// <summary>
        /// Shared by all three actions: it is slept before publishing the client message and before
        /// the exception abort, and passed along with the native crash request.
        /// </summary>
        private static readonly TimeSpan ClientCrashDelay = TimeSpan.FromSeconds(5);

        private const int NativeServiceReport = 6666;
        private const int ServiceExceptionReport = 6667;
        private const int ClientNativeReport = 6670;

        public DevCrashService(
            ICommunicationService communicationService)
        {
            _communicationService = communicationService;

            _portActionMap = new Dictionary<int, Action>
            {
                { NativeServiceReport, InvokeNativeCrash },
                { ServiceExceptionReport, InvokeExceptionInService },
                { ClientNativeReport, InvokeNativeCrashInClient }
            };
        }

        /// <inheritdoc />
        public bool TryInvokeByProxyPort(int port)
        {
            // The setting defaults to false when absent, so nothing runs unless a developer turns
            // it on.
            var enabled = DeveloperConfigUtils.GetConfigPropertyValue<bool>(DeveloperSettingKeys.DevCrashReportingServiceClient, false);

            if (!enabled)
            {
                Logger.Verbose(StubStrings.DevCrashReportingServiceClient_Disabled);
                return false;
            }

            if (!_portActionMap.TryGetValue(port, out Action action))
            {
                Logger.Verbose(StubStrings.DevCrashReportingServiceClient_NoCrashForPort, port);
                return false;
            }

            // Runs synchronously on the caller's thread, so the client and exception actions block
            // it for the 5-second delay.
            action();

            return true;
        }

        /// <inheritdoc />
        public void InvokeDevNativeCrash()
        {
            Logger.Info(StubStrings.DevCrashService_NativeCrashRequested);

            // The result is discarded; when the setting is off, this call only logs.
            TryInvokeByProxyPort(NativeServiceReport);
        }

        /// <summary>
        /// Invokes native crash in the service
        /// </summary>
        private void InvokeNativeCrash()
        {
            Logger.InfoBeforeCall(null, StubStrings.DevCrashService_NativeInService, StubStrings.NativeCrashWasRequested);

            (DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils)?.CallDevNativeCrashIfNeeded(CoreUtils.InvokeNativeCrash, ClientCrashDelay);

            // Reached only if the crash call returns, or if Config is not an
            // InstanceDeveloperConfigUtils, in which case the ?. skips the call.
            Logger.InfoAfterCall(null, StubStrings.DevCrashService_NativeInService, StubStrings.NativeCrashWasRequested);
        }

        /// <summary>
        /// Causes native crash in the client
        /// </summary>
        private void InvokeNativeCrashInClient()
        {
            Logger.InfoBeforeCall(null, StubStrings.DevCrashService_NativeInClient, StubStrings.NativeCrashWasRequested);

            System.Threading.Thread.Sleep(ClientCrashDelay);

            var message = new ServiceClientCrashInvokedMessage();
            // The service only publishes the message here and does not crash itself.
            _communicationService.Publish(message);

            Logger.InfoAfterCall(null, StubStrings.DevCrashService_NativeInClient, StubStrings.NativeCrashWasRequested);
        }

        /// <summary>
        /// Causes exception in the service
        /// </summary>
        private void InvokeExceptionInService()
        {
            Logger.InfoBeforeCall(null, StubStrings.DevCrashService_ExceptionInService, StubStrings.ExceptionCrashWasRequested);

            System.Threading.Thread.Sleep(ClientCrashDelay);

            (DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils)?.AbortWithExceptionAction();

            Logger.InfoAfterCall(null, StubStrings.DevCrashService_ExceptionInService, StubStrings.ExceptionCrashWasRequested);
        }
    }
}
