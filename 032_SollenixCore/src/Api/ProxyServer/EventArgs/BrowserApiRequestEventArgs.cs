/*
 * Mutable property bag for a browser API request: a request type, parameters, a result, rule text
 * and two byte counters, plus a flag for WebSocket traffic.
 */
using System.Collections.Generic;
using static Sollenix.Core.AGApi.AGCApi;

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class BrowserApiRequestEventArgs
    {
        public bool IsWebSocket { get; set; }

        public BrowserApiRequestType Type { get; set; }

        /// <summary>
        /// Each parameter name maps to a list, so one name can hold several values.
        /// </summary>
        public Dictionary<string, List<string>> Parameters { get; set; }

        public AGBrowserApiRequestResult Result { get; set; }

        public string RuleText { get; set; }

        public uint RemoteBytesSent { get; set; }

        public uint RemoteBytesReceived { get; set; }
    }
}
