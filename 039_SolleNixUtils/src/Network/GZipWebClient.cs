/*
 * Extends WebClient so that every request it builds asks for gzip or deflate responses and
 * decompresses them transparently. Each request also sends the application name as the user agent
 * and carries the extra headers given at construction. Strings are encoded and decoded as UTF-8.
 * GetWebRequest is the hook WebClient calls for each request, so these settings apply to downloads
 * and uploads alike.
 */
namespace SolleNix.Utils.Network
{
    using System;
    using System.Collections.Generic;
    using System.IO.Compression;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Text;

    public class GZipWebClient : WebClient
    {
        /// <summary>
        /// Kept by reference, so later changes to the caller's dictionary show up in later
        /// requests.
        /// </summary>
        private Dictionary<string, string> headers;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GZipWebClient(Dictionary<string, string> headers = null)
        {
            this.Encoding = Encoding.UTF8;
            this.SetHeaders(headers);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetHeaders(Dictionary<string, string> headers)
        {
            this.headers = headers;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override WebRequest GetWebRequest(Uri address)
        {
            // The cast expects an HTTP or HTTPS address; for other schemes the base class returns
            // another request type and the cast throws InvalidCastException.
            HttpWebRequest webRequest = (HttpWebRequest)base.GetWebRequest(address);
            webRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            webRequest.UserAgent = AppInfoHelper.ApplicationName;
            if (webRequest.Headers == null)
            {
                webRequest.Headers = new WebHeaderCollection();
            }
            if (this.headers != null)
            {
                foreach (var current in this.headers)
                {
                    // Add appends to any existing value of the same name, and it throws for
                    // headers the request manages itself, such as Content-Length.
                    webRequest.Headers.Add(current.Key, current.Value);
                }
            }
            return webRequest;
        }
    }
}
