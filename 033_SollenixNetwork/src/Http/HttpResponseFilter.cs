/*
 * Rewrites server responses before they reach the client when the request filter applies. HTML
 * pages are streamed through FilteringHtmlParser and re-framed as chunked, fixed-length or
 * connection-close bodies to match the original framing. JavaScript is read whole, checked against
 * content rules, and either replaced by an empty 204 or resent uncompressed with a new length.
 * FilterResponse returns true when it has written the whole response to the client itself, and
 * false when it wrote nothing.
 */
using System;
using System.IO;
using System.Text;
using Sollenix.Commons;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Sollenix.Domain;
using Sollenix.Filter;
using Sollenix.Network.Http.Protocol;

namespace Sollenix.Network.Http
{
    public class HttpResponseFilter
    {
        private readonly WebFilteringModule m_WebFilteringModule;

        public HttpResponseFilter(WebFilteringModule webFilteringModule)
        {
            m_WebFilteringModule = webFilteringModule;
        }

        public bool FilterResponse(HttpRequest request, HttpResponse response, Stream responseStream, FilteringContext filteringContext)
        {
            if (ShouldFilterHtml(request, response, filteringContext))
            {
                Logger.Verbose("Filtering response html for {0}", request.RequestUrl);
                return FilterHtmlResponse(request, response, responseStream, filteringContext);
            }

            if (ShouldFilterJs(request, response, filteringContext))
            {
                Logger.Verbose("Filtering response javascript for {0}", request.RequestUrl);
                return FilterJsResponse(request, response, responseStream, filteringContext);
            }

            return false;
        }

        /// <summary>
        /// DecompressedStream is obtained before PrepareResponse removes Content-Length and
        /// Transfer-Encoding, because the decoding stream beneath it is framed from those headers
        /// on first access.
        /// </summary>
        private bool FilterHtmlResponse(HttpRequest request, HttpResponse response, Stream responseStream, FilteringContext filteringContext)
        {
            using (var inputStream = new PeekingStream(response.DecompressedStream))
            {
                Encoding pageEncoding = response.ContentType.GetCharsetFromContentType() ?? HttpUtils.DefaultHttpEncoding;
                Logger.Verbose("Page encoding of {0} is {1}", request.RequestUrl, pageEncoding);

                // Length and chunking are captured here because PrepareResponse deletes the
                // headers they come from. A negative length selects the read-until-close path.
                var contentLength = response.ContentLength;
                var isChunked = response.IsChunked;

                PrepareResponse(response);

                if (isChunked)
                {
                    FilterChunkedResponse(
                        filteringContext, request, response, pageEncoding, inputStream, responseStream);
                }
                else if (contentLength >= 0)
                {
                    FilterFixedLengthResponse(
                        filteringContext, request, response, pageEncoding, inputStream, responseStream);
                }
                else
                {
                    FilterClosingResponse(
                        filteringContext, request, response, pageEncoding, inputStream, responseStream);
                }

                // Draining the decoding stream consumes any body bytes the filter left unread, so
                // the server connection ends up past this response.
                EnsureResponseIsFinished(response);
            }

            return true;
        }

        /// <summary>
        /// After PrepareResponse the Transfer-Encoding header is gone, so setting IsChunked writes
        /// a fresh chunked value. The filtered output is then chunk-encoded as it is produced,
        /// without knowing its final length.
        /// </summary>
        private void FilterChunkedResponse(FilteringContext filteringContext, HttpRequest request, 
            HttpResponse response, Encoding pageEncoding, PeekingStream inputStream, Stream responseStream)
        {
            response.IsChunked = true;
            responseStream.Write(response.ToByteArray());

            using (ChunkedStream chunkedResponseStream = new ChunkedStream(responseStream))
            {
                FilterPage(filteringContext, request, response, pageEncoding, inputStream, chunkedResponseStream);
            }
        }

        /// <summary>
        /// The filtered page is buffered in memory because its length can differ from the original.
        /// For example, a 5000-byte page that grows to 5200 bytes is sent with Content-Length 5200.
        /// The buffer is then rewound to position 0 and copied out.
        /// </summary>
        private void FilterFixedLengthResponse(FilteringContext filteringContext, HttpRequest request,
            HttpResponse response, Encoding pageEncoding, PeekingStream inputStream, Stream responseStream)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                FilterPage(filteringContext, request, response, pageEncoding, inputStream, memoryStream);

                response.ContentLength = memoryStream.Length;
                memoryStream.Position = 0;

                responseStream.Write(response.ToByteArray());
                memoryStream.CopyQuietly(responseStream);
            }
        }

        /// <summary>
        /// With neither a length nor chunking, only closing the connection marks the end of the
        /// body, so keep-alive is turned off before the head is written.
        /// </summary>
        private void FilterClosingResponse(FilteringContext filteringContext, HttpRequest request,
            HttpResponse response, Encoding pageEncoding, PeekingStream inputStream, Stream responseStream)
        {
            response.IsKeepAlive = false;
            responseStream.Write(response.ToByteArray());

            FilterPage(filteringContext, request, response, pageEncoding, inputStream, responseStream);
        }

        private void FilterPage(FilteringContext filteringContext, HttpRequest request, HttpResponse response, 
            Encoding pageEncoding, PeekingStream inputStream, Stream responseStream)
        {
            // CanFilterPage examines the start of the body through the PeekingStream. Pages it
            // rejects are copied to the client unchanged.
            if (RequestFilter.CanFilterPage(-1, inputStream, pageEncoding))
            {
                Logger.Verbose("Response of {0} is definitely HTML, filtering it", request.RequestUrl);

                filteringContext.IsPageFiltered = true;

                var filteringHtmlParser = new FilteringHtmlParser(
                    m_WebFilteringModule.RequestFilter, filteringContext, inputStream, responseStream, pageEncoding);

                // The parse result supplies the html and meta language attributes, which are
                // stored with the encoding, Content-Language and host in the host history for this
                // URL.
                var parsingContext = filteringHtmlParser.StartFiltering();
                var hostInfo = new HostInfo(pageEncoding,
                    response.ContentLanguage, parsingContext.HtmlLanguageAttribute, parsingContext.MetaLanguageAttribute,
                    request.Host, null);
                HttpHostHistory.AddHostInfo(request.RequestUrl, hostInfo);
            }
            else
            {
                Logger.Verbose("Copy response data of {0} to the client", request.RequestUrl);
                inputStream.Copy(responseStream);
            }
        }

        /// <summary>
        /// HTML is filtered only for non-AJAX requests with a text/html content type and status 200
        /// or at least 400. The context must also ask for content filtering, CSS injection or JS
        /// injection. A 302 or 304 HTML reply is therefore passed through.
        /// </summary>
        private bool ShouldFilterHtml(HttpRequest request, HttpResponse response, FilteringContext filteringContext)
        {
            return m_WebFilteringModule.IsRequestFilterEnabled && request != null && response != null &&
                   response.ContentType != null && response.ContentType.StartsWith(@"text/html") && !request.IsAjaxRequest &&
                   ((response.StatusCode == 200 || response.StatusCode >= 400) &&
                    (filteringContext.FilterContent || filteringContext.InjectCss || filteringContext.InjectJs));
        }

        private bool FilterJsResponse(HttpRequest request, HttpResponse response, Stream responseStream, FilteringContext filteringContext)
        {
            // The whole decompressed script is read and the server body drained before anything is
            // written, so the rule check sees the full text.
            byte[] scriptBytes = response.DecompressedStream.ReadToEndQuietly();
            EnsureResponseIsFinished(response);

            if (IsFilteredJs(scriptBytes, request, filteringContext))
            {
                // A matched script is replaced by an empty 204, and none of the original headers
                // are sent.
                HttpBlockedResponse.CreateEmptyResponse().Write(responseStream);
            }
            else
            {
                // The bytes are already decompressed, so Content-Encoding and the framing headers
                // are dropped and Content-Length becomes the decompressed size.
                PrepareResponse(response);
                response.ContentLength = scriptBytes.Length;

                responseStream.Write(response.ToByteArray());
                responseStream.Write(scriptBytes);
            }

            return true;
        }

        /// <summary>
        /// Any exception from the rule check counts as not filtered, so the script is delivered.
        /// </summary>
        private bool IsFilteredJs(byte[] scriptBytes, HttpRequest request, FilteringContext filteringContext)
        {
            try
            {
                var filterRule = m_WebFilteringModule.RequestFilter.CheckJavascriptFilteringRules(scriptBytes, request.RequestUrl, request.Referer);
                if (filterRule != null)
                {
                    filteringContext.FiredJsFilteredByContentRule = filterRule;
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A JavaScript content type decides alone, even under a white-list rule. Otherwise a
        /// white-list rule exempting JScript or Content returns false. The last test is a
        /// case-sensitive ".js" suffix on the path, so /app.JS does not match.
        /// </summary>
        private bool ShouldFilterJs(HttpRequest request, HttpResponse response, FilteringContext filteringContext)
        {
            // When RequestFilter is enabled
            if (!m_WebFilteringModule.IsRequestFilterEnabled)
                return false;

            if (response.StatusCode != 200)
                return false;

            // Check ContentType before
            string contentType = response.ContentType;
            if (contentType != null && contentType.Contains("javascript"))
            {
                return true;
            }
            
            // Otherwise check if whitelist do not filter Javascript or Content
            var whiteListRule = filteringContext.FiredWhiteListFilterRule;
            if (whiteListRule != null && (whiteListRule.JScript || whiteListRule.Content))
                return false;

            // And ends with ".js"
            return request.RequestUri.LocalPath.EndsWith(".js");
        }

        private void EnsureResponseIsFinished(HttpResponse response)
        {
            response.DecodingStream.ReadToEnd();
        }

        /// <summary>
        /// Removes the CSP headers listed in WorkaroundUtils plus the length, encoding and transfer
        /// headers, which callers then set again to match the bytes they write.
        /// </summary>
        private void PrepareResponse(HttpResponse response)
        {
            response.Headers.RemoveHeaders(WorkaroundUtils.CSP_HEADERS);
            response.Headers.RemoveHeader("Content-Length");
            response.Headers.RemoveHeader("Content-Encoding");
            response.Headers.RemoveHeader("Transfer-Encoding");
        }
    }
}
