/*
 * Two filtering-log rule records that extend LogRule: one describes a matched HTML element, the
 * other a cookie before and after it was changed.
 */
using System.Collections.Generic;
using SolleNix.Utils.Network;

namespace Sollenix.Service.Models.Model.FilteringLog
{
    public class LogContentRule : LogRule
    {
        public bool IsWhiteListRule { get; set; }

        public bool IsContentFilterRule { get; set; }

        public string HtmlElementOverview { get; set; }

        public string HtmlElementContent { get; set; }

        public string HtmlElementUrl { get; set; }

        public ContentType HtmlElementType { get; set; }
    }

    public class LogCookieRule : LogRule
    {
        public bool IsWhiteListRule { get; set; }

        public bool IsStealthMode { get; set; }

        /// <summary>
        /// KeyValuePair is a struct, so if Original or Modified is never set it is a pair with a
        /// null key and a null value.
        /// </summary>
        public KeyValuePair<string, string> Original { get; set; }

        public KeyValuePair<string, string> Modified { get; set; }
    }
}
