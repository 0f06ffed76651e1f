/*
 * Converts a .NET HttpWebResponse into the proxy's HttpResponse: it copies the status code, the
 * description, a version string such as "HTTP/1.1", and every header. Set-Cookie gets special
 * handling, because WebHeaderCollection.GetValues splits a header value on commas and so can cut
 * one cookie into several pieces. HandleSetCookie joins those pieces back into whole cookies
 * before storing them.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Sollenix.Http.Common;
using Sollenix.Http.Protocol;

namespace Sollenix.Http.Server.Proxy
{
    /// <summary>
    /// Maps .NET HttpWebResponse to HttpResponse
    /// </summary>
    public class HttpWebResponseMapping
    {
        /// <summary>
        /// Lowercase, so it matches the key.ToLower() switch in CopyHeaders.
        /// </summary>
        private const string SET_COOKIE = "set-cookie";

        /// <summary>
        /// Copies .NET HttpWebResponse to HttpResponse
        /// </summary>
        /// <param name="webResponse">.NET HttpWebResponse</param>
        /// <param name="dstResponse">HttpResponse</param>
        public static void CopyResponse(HttpWebResponse webResponse, HttpResponse dstResponse)
        {
            // Copying status code
            dstResponse.StatusCode = (int) webResponse.StatusCode;
            dstResponse.StatusDescription = webResponse.StatusDescription;

            // Copying protocol version
            dstResponse.HttpVersion = string.Format("HTTP/{0}.{1}", webResponse.ProtocolVersion.Major, webResponse.ProtocolVersion.Minor);

            // And copying response headers
            CopyHeaders(webResponse.Headers, dstResponse.Headers);
        }


        /// <summary>
        /// Copies WebHeaderCollection to HttpHeadersCollection
        /// </summary>
        /// <param name="srcHeaders">Source headers</param>
        /// <param name="dstHeaders">Destination headers</param>
        public static void CopyHeaders(WebHeaderCollection srcHeaders, HttpHeadersCollection dstHeaders)
        {
            foreach (var key in srcHeaders.AllKeys)
            {
                switch (key.ToLower())
                {
                    case SET_COOKIE:
                        HandleSetCookie(srcHeaders, dstHeaders, key);
                        break;

                    default:
                        // GetValues returns every value stored under the key, and all of them go
                        // into one HttpHeader.
                        var headerValues = srcHeaders.GetValues(key);
                        var httpHeader = new HttpHeader(key, (IEnumerable<string>) headerValues);
                        dstHeaders.SetHeader(httpHeader);
                        break;
                }
            }
        }

        private static void HandleSetCookie(WebHeaderCollection srcHeaders, HttpHeadersCollection dstHeaders, string headerName)
        {
            var values = srcHeaders.GetValues(headerName); // Returns new string[] array
            if (values == null || values.Length == 0)
            {
                return;
            }


            // A single value cannot have been split, so it is copied unchanged.
            if (values.Length == 1)
            {
                // Nothing to process here, just copying as it is
                var headerValue = new HttpHeader(headerName, (IEnumerable<string>) values);
                dstHeaders.SetHeader(headerValue);
                return;
            }

            // Filtering set-cookie values
            var ckes = new List<string>();
            var srcSb = new StringBuilder();

            foreach (var cookieValue in values)
            {
                var tmp = cookieValue.ToLowerInvariant();
                // A piece shaped like name=value, with no space before the '=', begins a new
                // cookie or adds an attribute; anything else is the remainder of a comma-split
                // value.
                if (Regex.IsMatch(tmp, "^[^ ]+=.*", RegexOptions.IgnoreCase))
                {
                    // Attribute pieces are joined back with "; ". For ["a=1", "path=/", "b=2"] the
                    // result is "a=1; path=/" and "b=2".
                    if (tmp.StartsWith("path=") || tmp.StartsWith("domain=") || tmp.StartsWith("expires="))
                    {
                        srcSb.Append("; ");
                        srcSb.Append(cookieValue);
                    }
                    else
                    {
                        if (srcSb.Length > 0)
                        {
                            ckes.Add(srcSb.ToString());
                        }

                        // Stores the cookie built so far and starts a new one from this piece.
                        srcSb = new StringBuilder(cookieValue);
                    }
                }
                else
                {
                    // Puts back the comma that GetValues removed when it split the value.
                    srcSb.Append(",");
                    srcSb.Append(cookieValue);
                }
            }

            // Stores the last cookie, which no later piece has closed.
            if (srcSb.Length > 0)
            {
                ckes.Add(srcSb.ToString());
            }

            var header = new HttpHeader(headerName, ckes);
            dstHeaders.SetHeader(header);
        }
    }
}
