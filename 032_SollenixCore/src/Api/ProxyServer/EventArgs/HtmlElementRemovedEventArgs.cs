/*
 * Property bag that adds RequestUnique's members and describes an HTML element removed under a
 * list of content rules. It holds the blocked URL, the element's name and markup, and the resource
 * type.
 */
using System.Collections.Generic;
using SolleNix.Utils.Interop;
using Sollenix.Core.AGApi.urlfilter;

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class HtmlElementRemovedEventArgs : RequestUnique
    {
        public List<FilterRule> ContentRules { get; set; }

        /// <summary>
        /// The three string properties marked ManualMarshalStringToPtr are the only members here
        /// with that attribute.
        /// </summary>
        [ManualMarshalStringToPtr]
        public string BlockedUrl { get; set; }

        [ManualMarshalStringToPtr]
        public string HtmlElementName { get; set; }

        [ManualMarshalStringToPtr]
        public string HtmlElement { get; set; }

        public RequestType ResourceType { get; set; }
    }
}
