using System;
using SolleNix.Utils.Base.Logging;
using Sollenix.BrowserExtensionHost.AssistantApi;
using Sollenix.BrowserExtensionHost.Messages;

namespace Sollenix.BrowserExtensionHost.Host
{
    /// <summary>
    /// This host is connecting with browser extension which is 'assistant' WebExtension in edge-chromium or webkit browser-extension
    /// Data flow as follows:
    /// 1. extension -> {extension name}.NativeMessagingHost.exe -> pipe server: request from extension
    /// 2. pipe server -> host: request message from extension is processed by host
    /// 3. host: process message
    /// 4. host -> pipe server: put response message to pipe stream
    /// 5. pipe server -> {extension name}.NativeMessagingHost.exe -> extension: response to extension
    /// 
    /// How does it works
    /// 1. Start -> client calls Start to run host and to subscribe received requests
    /// 2. when host got request message it raises event NewRequestMessageReceived
    /// 3. OnRequestMessageProcessed -> response message is sent back to browser
    /// </summary>
    public class AssistantHost : BasicHost, IHost
    {
        #region Fields

        /// <summary>
        /// Serializes ProcessRequestMessage so subscribers of NewRequestMessageReceived see one
        /// request at a time, in arrival order.
        /// </summary>
        private readonly object @lock = new object();

        /// <summary>
        /// Event occurs when got new message from pipe
        /// </summary>
        public event EventHandler<RequestMessage> NewRequestMessageReceived;

        #endregion

        #region Ctor

        /// <summary>
        /// Log output for this host goes to the assistant log file passed to the base class.
        /// </summary>
        public AssistantHost() : base(BrowserExtensionHostConstants.ASSISTANT_LOGFILE)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts host listen to pip server response messages from browser
        /// </summary>
        public override void Start()
        {
            // Logging brackets StartListen, so a missing second entry means listening failed to
            // start.
            Logger.Info(BrowserExtensionHostConstants.HOST_STARTED);

            StartListen();

            Logger.Info(BrowserExtensionHostConstants.PIPE_SERVER_STARTED);
        }

        /// <summary>
        /// Only logs; unsubscribing happens in OnDispose, not here.
        /// </summary>
        public override void Stop()
        {
            Logger.Info(BrowserExtensionHostConstants.HOST_STOPPED);
        }

        /// <summary>
        /// Receives 'assistant' message (request) from name.NativeMessagingHost.exe process
        /// </summary>
        /// <param name="requestMessage"></param>
        protected override void ProcessRequestMessage(RequestMessage requestMessage)
        {
            // The handler runs inside the lock, so a slow subscriber delays every later request.
            lock (this.@lock)
            {
                Logger.Info(BrowserExtensionHostConstants.REQUEST_MESSAGE_RECEIVED, Environment.NewLine, requestMessage);

                // With no subscriber the request is dropped and no response is ever sent.
                this.OnRequestMessageReceived(requestMessage);
            }
        }

        #endregion

        #region protected methods
        protected override void OnDispose()
        {
            // Dropping all subscribers lets the host be collected even if callers never
            // unsubscribe.
            this.NewRequestMessageReceived = null;
        }
        #endregion

        #region IHost interface methods
        /// <summary>
        /// Use this to send answer back to browser page
        /// </summary>
        /// <param name="responseMessage"></param>
        public void OnRequestMessageProcessed(ResponseMessage responseMessage)
        {
            // Callers must call this once per handled request, or the browser side gets no reply.
            this.SendMessage(responseMessage);
        }
        #endregion

        #region private helpers

        /// <summary>
        /// OnReceived event broadcasted to all using this event.
        /// </summary>
        private void OnRequestMessageReceived(RequestMessage message)
        {
            // The null-conditional call tolerates having no subscribers and a concurrent
            // unsubscribe.
            this.NewRequestMessageReceived?.Invoke(this, message);
        }
        #endregion
    }
}
