/*
 * Connects the host's request event to the command handlers. While started, each received request
 * is handled and its response is passed back through the host's OnRequestMessageProcessed. Dispose
 * only stops.
 */
using System;
using SolleNix.Utils.Base.Logging;
using Sollenix.BrowserExtensionHost.Messages;

namespace Sollenix.BrowserExtensionHost.AssistantApi
{
    /// <summary>
    /// Answers each request the host receives from the extension with the command handlers' response.
    /// </summary>
    public class AssistantApi : IAssistantApi
    {
        private readonly IHost host;

        private readonly ICommandHandlers commandHandlers;

        public AssistantApi(IHost host, ICommandHandlers commandHandlers)
        {
            this.host = host;
            this.commandHandlers = commandHandlers;
        }

        public void Start()
        {
            // Calling Start twice subscribes twice, so each request would be handled and answered
            // twice. Each Stop removes one subscription.
            this.host.NewRequestMessageReceived += this.OnNewRequestMessageReceived;
        }

        public void Stop()
        {
            this.host.NewRequestMessageReceived -= this.OnNewRequestMessageReceived;
        }

        public void Dispose()
        {
            this.Stop();
        }

        private void OnNewRequestMessageReceived(object sender, RequestMessage requestMessage)
        {
            ResponseMessage response;
            // Any exception from a handler becomes a logged error response carrying the request's
            // id. This way the extension still gets a reply to every request that reaches this
            // method.
            try
            {
                response = this.commandHandlers.Handle(requestMessage);
            }
            catch (Exception ex)
            {
                Logger.Error(BrowserExtensionHostConstants.COMMAND_FAILED, requestMessage.CommandType, ex);
                response = new ResponseMessage(requestMessage.Id) { CommandResult = CommandResult.error };
            }

            this.host.OnRequestMessageProcessed(response);
        }
    }
}
