/*
 * Property bag that adds RequestUnique's members and records a cookie header as it was and as
 * modified. It also holds the modifier source and the list of filter rules.
 */
using System.Collections.Generic;
using static Sollenix.Core.AGApi.AGCApi;

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class CookieModifiedEventArgs : RequestUnique
    {
        public AGCookieModifierSource Source { get; set; }

        public List<FilterRule> Rules { get; set; }

        public HttpHeader Original { get; set; }

        public HttpHeader Modified { get; set; }
    }
}
