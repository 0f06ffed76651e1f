/*
 * Requests arrive through an event, and their responses are passed back through
 * OnRequestMessageProcessed.
 */
using System;
using Sollenix.BrowserExtensionHost.Messages;

namespace Sollenix.BrowserExtensionHost.AssistantApi
{
    public interface IHost
    {
        event EventHandler<RequestMessage> NewRequestMessageReceived;

        void OnRequestMessageProcessed(ResponseMessage responseMessage);
    }
}
