/*
 * Routes proxy server callbacks into managed code. Most connection and filtering callbacks only
 * forward the native context and info pointers to OnConnectionEvent, tagged with a name that
 * identifies the event. OnNewConnection is handled directly instead. It converts the native
 * connection info, times the conversion and the configured handler with a StopwatchLogger, and
 * returns a filter action. OnCertificate forwards certificate events to the callback configuration
 * unchanged.
 */
namespace Sollenix.Core.ProxyServer
{
    using System;

    using Sollenix.Core.Api.ProxyServer;
    using Sollenix.Core.Api.ProxyServer.EventArgs;
    using static Sollenix.Core.AGApi.AGCApi;
    using Sollenix.Core.Common.Helpers;

    using SolleNix.Utils.Interop;

    using Sollenix.Core.Common.Exceptions;

    internal partial class CallbacksWrapper
    {
        /// <summary>
        /// Proxy callbacks.
        /// </summary>
        internal AGProxyServerCallbacks ProxyServerCallbacks { get; private set; }

        /// <summary>
        /// Callback configuration.
        /// </summary>
        private readonly IProxyServerCallbackConfiguration callbackConfiguration;

        /// <summary>
        /// Proxy server.
        /// </summary>
        private readonly global::Sollenix.Core.ProxyServer.IProxyServer proxyServer;

        /// <summary>
        /// Timeout given to the StopwatchLogger that OnNewConnection creates, so each timed step
        /// there is logged against the same limit.
        /// </summary>
        private readonly int callbacksTimeoutMs;

        /// <summary>
        /// Passes the original sender and args straight through, so any changes the configuration
        /// makes to args are visible to the caller.
        /// </summary>
        private void OnCertificate(object sender, CertificateEventArgs args)
        {
            this.callbackConfiguration.OnCertificate(sender, args);
        }

        #region OnConnection callbacks

        /// <summary>
        /// OnConnectionOpen callback.
        /// </summary>
        /// <param name="ctx">Connection context.</param>
        /// <param name="info">Connection info.</param>
        private void OnConnectionOpen(IntPtr ctx, IntPtr info)
        {
            // The string is the only thing that tells the shared handler which event fired, since
            // every forwarded callback has the same pointer signature.
            this.OnConnectionEvent("OnConnectionOpen", ctx, info);
        }

        /// <summary>
        /// OnNewConnection callback.
        /// </summary>
        private AGFilterAction OnNewConnection(IntPtr ctx, IntPtr info)
        {
            // Created outside the try block, and one instance is reused, via Restart, for each
            // timed step below.
            var stopwatch = new StopwatchLogger(callbacksTimeoutMs);
            try
            {
                var agConnectionInfo = MarshalUtils.PtrToStructure<AGConnectionInfo>(info);
                // Started only after PtrToStructure, so the logged time covers the conversion to
                // event args and not the native read.
                stopwatch.Start();
                var connectionEventArgs = agConnectionInfo.ToNewConnectionEventArgs();
                stopwatch.Stop();
                stopwatch.LogElapsed("Converting connection event args");
                stopwatch.Restart();
                // The configuration receives the proxy server and the converted args and decides
                // the action. That decision can still be overridden below.
                var result = this.callbackConfiguration.OnNewConnection(this.proxyServer, connectionEventArgs);
                
                stopwatch.Stop();
                stopwatch.LogElapsed("Executing of OnNewConnection");
                stopwatch.Restart();
                
                // If the handler changed the session id in the event args, the connection is
                // rejected whatever result was returned. For example, a native sessionId of 5 and
                // an args SessionId of 7 give FA_REJECT.
                if (agConnectionInfo.sessionId != connectionEventArgs.SessionId)
                {
                    return AGFilterAction.FA_REJECT;
                }

                return result;
            }
            catch (Exception e)
            {
                // Any exception from the conversion or the handler is reported here and ends as a
                // rejection, so it never leaves the callback.
                CoreExceptionHandler.HandleManagedException(e);
                return AGFilterAction.FA_REJECT;
            }
        }

        /// <summary>
        /// OnConnectionClose callback.
        /// </summary>
        private void OnConnectionClose(IntPtr ctx, IntPtr info)
        {
            this.OnConnectionEvent("OnConnectionClose", ctx, info);
        }

        /// <summary>
        /// OnRequest callback.
        /// </summary>
        private void OnRequest(IntPtr ctx, IntPtr info)
        {
            this.OnConnectionEvent("OnRequest", ctx, info);
        }

        /// <summary>
        /// OnResponse callback.
        /// </summary>
        private void OnResponse(IntPtr ctx, IntPtr info)
        {
            this.OnConnectionEvent("OnResponse", ctx, info);
        }

        /// <summary>
        /// OnConnectionError.
        /// </summary>
        private void OnConnectionError(IntPtr ctx, IntPtr info)
        {
            this.OnConnectionEvent("OnConnectionError", ctx, info);
        }

        #endregion

        #region OnFilteringEvent, OnFilteringCounter, OnStatistics, OnLogData, OnCounter

        /// <summary>
        /// OnFilteringEvent callback.
        /// </summary>
        private void OnFilteringEvent(IntPtr ctx, IntPtr info)
        {
            // The filtering, statistics, log and counter callbacks follow the same pattern,
            // handing their pointers to OnConnectionEvent under their own name.
            this.OnConnectionEvent("OnFilteringEvent", ctx, info);
        }

        /// <summary>
        /// OnFilteringCounter callback.
        /// </summary>
        private void OnFilteringCounter(IntPtr ctx, IntPtr info)
        {
            this.OnConnectionEvent("OnFilteringCounter", ctx, info);
        }

        /// <summary>
        /// OnStatistics callback.
        /// </summary>
        private void OnStatistics(IntPtr ctx, IntPtr info)
        {
            this.OnConnectionEvent("OnStatistics", ctx, info);
        }

        /// <summary>
        /// OnLogData callback.
        /// </summary>
        private void OnLogData(IntPtr ctx, IntPtr info)
        {
            this.OnConnectionEvent("OnLogData", ctx, info);
        }

        /// <summary>
        /// OnCounter callback.
        /// </summary>
        private void OnCounter(IntPtr ctx, IntPtr info)
        {
            this.OnConnectionEvent("OnCounter", ctx, info);
        }

        #endregion
    }
}
