namespace Sollenix.Network.Messages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Sollenix.Core.Api.ProxyServer.EventArgs;

    /// <summary>
    /// Published by the proxy callback handler when a request is processed, with the element-hiding and cookie
    /// events of the same request. Each event args gets its own id, so the filtering log can refer to any of them.
    /// A null list (no events stored for the session) gives a null dictionary.
    /// </summary>
    public class RequestFilteredMessage : BaseRequestFilteredMessage
    {
        public RequestFilteredMessage(object sender, RequestProcessedEventArgs args,
            List<HtmlElementRemovedEventArgs> htmlElementRemovedEventArgs, List<CookieModifiedEventArgs> cookieModifiedEventArgs)
        {
            Sender = sender;
            RequestProcessedEventArgsWithId = new KeyValuePair<Guid, RequestProcessedEventArgs>(Guid.NewGuid(), args);
            HtmlElementRemovedEventArgsWithId = htmlElementRemovedEventArgs?.ToDictionary(e => Guid.NewGuid());
            CookieModifiedEventArgsWithId = cookieModifiedEventArgs?.ToDictionary(e => Guid.NewGuid());
        }

        public KeyValuePair<Guid, RequestProcessedEventArgs> RequestProcessedEventArgsWithId { get; }

        public Dictionary<Guid, HtmlElementRemovedEventArgs> HtmlElementRemovedEventArgsWithId { get; }

        public Dictionary<Guid, CookieModifiedEventArgs> CookieModifiedEventArgsWithId { get; }
    }
}
