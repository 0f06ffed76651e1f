/*
 * Decides, once a response arrives, whether the proxy blocks it, rewrites it or leaves it to the
 * caller. FilterResponse returns true when it has written the whole response to responseStream
 * itself, and false when it wrote nothing (it may still have changed headers). The parental check
 * runs first and can swap the response for a block page. If the request filter is enabled, HTML is
 * streamed through an HTML content editor and JavaScript is buffered and checked against script
 * rules. Filtered HTML is sent chunked, with a recomputed Content-Length, or with the connection
 * closed, matching how the upstream body was delimited.
 */
using System.IO;
using System.Text;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Sollenix.Filter.Rules;
using Sollenix.Http;
using Sollenix.Http.Protocol;
using Sollenix.Html;
using HttpUtils = Sollenix.Commons.Network.HttpUtils;

namespace Sollenix.Filter.Http
{
    public class HttpResponseFilter
    {
        private readonly WebFilteringModule m_WebFilteringModule;

        public HttpResponseFilter(WebFilteringModule webFilteringModule)
        {
            m_WebFilteringModule = webFilteringModule;
        }

        /// <summary>
        /// The parental check comes before the request-filter switch, so parental blocking still
        /// applies when the request filter is disabled. The white-list header and
        /// temporary-exception removal below change the headers even when the body later goes back
        /// to the caller unchanged.
        /// </summary>
        public bool FilterResponse(HttpRequest request, HttpResponse response, Stream responseStream, FilteringContext filteringContext)
        {
            if (m_WebFilteringModule.IsParentalFilteringEnabled && m_WebFilteringModule.ParentalControlFilter.ShouldBeChecked(request, response, filteringContext))
            {
                Logger.Verbose("Checking response {0} with parent filter", request.RequestUrl);
                if (CheckParentalControlFilter(request, response, responseStream, filteringContext))
                {
                    Logger.Verbose("Blocked response with parental control filter for {0}", request.RequestUrl);
                    return true;
                }
            }

            if (!m_WebFilteringModule.IsRequestFilterEnabled)
            {
                Logger.Verbose("Request filter is not enabled, exiting");
                return false;
            }

            if (filteringContext.FiredWhiteListFilterRule != null)
            {
                Logger.Verbose("Found fired white list rule. Set X-Sollenix-Rule header");
                response.SollenixRule = filteringContext.FiredWhiteListFilterRule.ToStringForSollenixRuleHeader();
            }

            // The check reads the incoming request, but the removal acts on the response being
            // sent back.
            if (m_WebFilteringModule.RequestFilter.IsTemporaryException(request))
            {
                Logger.Verbose("Request has temporary exception cookie. Removing it.");
                m_WebFilteringModule.RequestFilter.RemoveTemporaryException(response);
            }

            // HTML is tried before JavaScript, so a response matching both is only processed as
            // HTML.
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
        /// Returns true only when the parental filter produced a block response, which is written
        /// in place of the original; the original body is not read here.
        /// </summary>
        private bool CheckParentalControlFilter(HttpRequest request, HttpResponse response, Stream responseStream, FilteringContext filteringContext)
        {
            var blockedResponse = m_WebFilteringModule.ParentalControlFilter.FilterHttpResponse(request, response, filteringContext);
            if (blockedResponse == null)
            {
                return false;
            }

            blockedResponse.WriteResponseTo(responseStream);
            return true;
        }

        private bool FilterHtmlResponse(HttpRequest request, HttpResponse response, Stream responseStream, FilteringContext filteringContext)
        {
            // Length and chunking are captured before PrepareResponse strips Content-Length and
            // Transfer-Encoding, because the output framing follows the upstream one. Example: a
            // chunked body is relayed chunked, a length of 5120 is buffered and re-measured, and a
            // length of -1 is sent with the connection closed.
            using (var inputStream = new PeekingStream(response.DecompressedStream))
            {
                // Uses the charset from Content-Type, falling back to
                // HttpUtils.DefaultHttpEncoding when none is given.
                var pageEncoding = HttpUtils.GetCharsetFromContentType(response.ContentType) ?? HttpUtils.DefaultHttpEncoding;
                Logger.Verbose("Page encoding of {0} is {1}", request.RequestUrl, pageEncoding);

                long contentLength = response.ContentLength;
                bool chunkedTransfer = response.IsChunked;

                PrepareResponse(response);

                if (chunkedTransfer)
                {
                    Logger.Verbose("Filtering chunked response of {0}", request.RequestUrl);
                    FilterChunkedResponse(filteringContext, request, response, pageEncoding, inputStream, responseStream);
                }
                else if (contentLength >= 0)
                {
                    Logger.Verbose("Filtering fixed length response of {0}", request.RequestUrl);
                    FilterFixedLengthResponse(filteringContext, request, response, pageEncoding, inputStream, responseStream);
                }
                else
                {
                    Logger.Verbose("Filtering closing response of {0}", request.RequestUrl);
                    FilterClosingResponse(filteringContext, request, response, pageEncoding, inputStream, responseStream);
                }

                // Must read till end of stream here
                EnsureResponseIsFinished(response);
            }

            return true;
        }

        /// <summary>
        /// The edited length is unknown in advance, so the headers go out with chunked framing and
        /// the filtered page streams through a ChunkedStream without being buffered.
        /// </summary>
        private void FilterChunkedResponse(FilteringContext filteringContext, HttpRequest request, HttpResponse response, Encoding pageEncoding, PeekingStream inputStream, Stream responseStream)
        {
            response.IsChunked = true; //do not modifiy the chunks, relay them natively as Proxomitron does

            response.WriteTo(responseStream);
            using (var chunkedStream = new ChunkedStream(responseStream))
            {
                FilterPage(filteringContext, request, response, pageEncoding, inputStream, chunkedStream);
            }
        }

        /// <summary>
        /// The edited page usually differs in size from the original, so it is buffered in full to
        /// set Content-Length. Example: a 10000-byte page losing 300 bytes goes out with
        /// Content-Length 9700. Position is reset to 0 because FilterPage leaves it at the end;
        /// without this nothing would be copied.
        /// </summary>
        private void FilterFixedLengthResponse(FilteringContext filteringContext, HttpRequest request, HttpResponse response, Encoding pageEncoding, PeekingStream inputStream, Stream responseStream)
        {
            using (var buffer = new ByteBufferMemoryStream())
            {
                FilterPage(filteringContext, request, response, pageEncoding, inputStream, buffer);

                response.ContentLength = buffer.Length;
                buffer.Position = 0;

                response.WriteTo(responseStream);
                buffer.CopyQuietly(responseStream);
            }
        }

        /// <summary>
        /// No length is known, so keep-alive is turned off and the client reads the body until the
        /// connection closes.
        /// </summary>
        private void FilterClosingResponse(FilteringContext filteringContext, HttpRequest request, HttpResponse response, Encoding pageEncoding, PeekingStream inputStream, Stream responseStream)
        {
            response.IsKeepAlive = false;

            response.WriteTo(responseStream);
            FilterPage(filteringContext, request, response, pageEncoding, inputStream, responseStream);
        }

        private void FilterPage(FilteringContext filteringContext, HttpRequest request, HttpResponse response, Encoding pageEncoding, PeekingStream inputStream, Stream responseStream)
        {
            // CanFilterPage inspects the input through the PeekingStream to confirm HTML;
            // otherwise the bytes are copied unchanged. IsPageFiltered is set only when the
            // editing parser actually runs.
            bool isHtml = RequestFilter.CanFilterPage(response.ContentLength, inputStream, pageEncoding);
            if (isHtml)
            {
                Logger.Verbose("Response of {0} is definitely HTML, filtering it", request.RequestUrl);

                filteringContext.IsPageFiltered = true;
                var contentEditor = new Parser.ContentEditor(filteringContext, m_WebFilteringModule.RequestFilter);
                var filteringParser = new ContentEditingHtmlParser(inputStream, responseStream, pageEncoding, contentEditor, 16384);
                filteringParser.StartEdit();
            }
            else
            {
                Logger.Verbose("Cannot detect HTML code. Copy response data of {0} to the client", request.RequestUrl);
                inputStream.Copy(responseStream);
            }
        }

        /// <summary>
        /// Requires the request filter, a response not already marked as filtered, an HTML MIME
        /// type, and a GET or POST request. The status must be 200 or at least 400, so 302 or 304
        /// are skipped while a 404 page is filtered. At least one of FilterContent, InjectCss or
        /// InjectJs must be set.
        /// </summary>
        private bool ShouldFilterHtml(HttpRequest request, HttpResponse response, FilteringContext filteringContext)
        {
            if (!m_WebFilteringModule.IsRequestFilterEnabled)
            {
                return false;
            }
            if (response.IsSollenixFiltered || !HttpMimeUtils.IsHtml(response))
            {
                return false;
            }
            if (request.Method != "GET" && request.Method != "POST")
            {
                return false;
            }
            if (response.StatusCode != 200 && response.StatusCode < 400)
            {
                return false;
            }
            return filteringContext.FilterContent || filteringContext.InjectCss || filteringContext.InjectJs;
        }

        /// <summary>
        /// The script is read fully and the upstream drained before any rule check, since the check
        /// needs the whole text. A match sends an empty response instead; otherwise the bytes are
        /// sent decompressed with Content-Length set to their count. Both branches return true
        /// because both write the response.
        /// </summary>
        private bool FilterJsResponse(HttpRequest request, HttpResponse response, Stream responseStream, FilteringContext filteringContext)
        {
            // Read script stream into memory
            byte[] scriptBytes = response.DecompressedStream.ReadToEndQuietly();
            EnsureResponseIsFinished(response);

            if (IsFilteredJs(scriptBytes, request, filteringContext))
            {
                var blockedResponse = HttpBlockedResponse.CreateEmptyResponse();
                blockedResponse.WriteResponseTo(responseStream);
            }
            else
            {
                PrepareResponse(response);

                response.ContentLength = scriptBytes.Length;

                response.WriteTo(responseStream);
                responseStream.Write(scriptBytes);
            }

            return true;
        }

        /// <summary>
        /// Any exception from the rule check counts as no match, so the script passes through. A
        /// fired rule is stored on the context.
        /// </summary>
        private bool IsFilteredJs(byte[] scriptBytes, HttpRequest request, FilteringContext filteringContext)
        {
            try
            {
                var rule = m_WebFilteringModule.RequestFilter.CheckJavascriptFilter(
                    scriptBytes, request.RequestUrl, request.Referer, request.IsAjaxRequest, request.IsSubdocument,
                    request.IsObjectSubrequest);

                if (rule != null)
                {
                    filteringContext.FiredJsFilteredByContentRule = rule;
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
        /// Only a GET with status 200 qualifies, and is skipped when the X-Sollenix-Filtered header
        /// is present or a referrer white-list rule with Content set has fired.
        /// </summary>
        private bool ShouldFilterJs(HttpRequest request, HttpResponse response, FilteringContext filteringContext)
        {
            if (!m_WebFilteringModule.IsRequestFilterEnabled)
            {
                return false;
            }
            if (response.Headers.ContainsKey("X-Sollenix-Filtered"))
            {
                return false;
            }
            if (request.Method != "GET" || response.StatusCode != 200)
            {
                return false;
            }
            UrlFilterRule referrerRule = filteringContext.FiredReferrerWhiteListFilterRule;
            if (referrerRule != null && referrerRule.Content)
            {
                return false;
            }
            return request.IsJavascript(response);
        }

        /// <summary>
        /// Reads DecodingStream to its end; called after HTML output is written and after the
        /// script is buffered.
        /// </summary>
        private void EnsureResponseIsFinished(HttpResponse response)
        {
            response.DecodingStream.ReadToEnd();
        }

        /// <summary>
        /// Removes headers from response
        /// </summary>
        /// <param name="response">Input HTTP response.</param>
        private void PrepareResponse(HttpResponse response)
        {
            // Content-Encoding is removed because the body is rewritten from the decompressed
            // stream. Content-Length and Transfer-Encoding are removed because each output path
            // sets its own framing.
            response.Headers.RemoveHeaders(WorkaroundUtils.CSP_HEADERS);
            response.Headers.RemoveHeader("Content-Length");
            response.Headers.RemoveHeader("Content-Encoding");
            response.Headers.RemoveHeader("Transfer-Encoding");
        }
    }
}
