namespace Sollenix.Filter
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Sollenix.Commons.IO;
    using Sollenix.Commons.Network;
    using Sollenix.Commons.Utils;
    using Sollenix.Filter.Html;
    using Sollenix.Filter.Http;
    using Sollenix.Filter.ParentalControl;
    using Sollenix.Filter.Parser;
    using Sollenix.Filter.Rules;
    using Sollenix.Filter.StealthMode;
    using Sollenix.Http.Protocol;
    using HttpHeader = Sollenix.Http.Protocol.HttpHeader;

    /// <summary>
    /// HTTP response filtering (content blocking)
    /// </summary>
    public class HttpResponseFilter
    {
        // 3MB
        private const int MAX_CONTENT_SIZE_TO_REPLACE = 3145728;

        private readonly RequestFilter m_RequestFilter;
        private readonly ParentalControlFilter m_ParentalControlFilter;
        private readonly StealthModeFilter m_StealthModeFilter;

        /// <summary>
        /// HttpResponseFilter constructor
        /// </summary>
        /// <param name="requestFilter">Request filter</param>
        /// <param name="parentalControlFilter">Parental control filter</param>
        /// <param name="stealthModeFilter">Stealth Mode filter</param>
        public HttpResponseFilter(RequestFilter requestFilter, ParentalControlFilter parentalControlFilter, StealthModeFilter stealthModeFilter)
        {
            this.m_RequestFilter = requestFilter;
            this.m_ParentalControlFilter = parentalControlFilter;
            this.m_StealthModeFilter = stealthModeFilter;
        }

        /// <summary>
        /// Filters response
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="response">Response</param>
        /// <param name="responseStream">Input stream</param>
        /// <returns>TRUE if response was blocked and FALSE otherwise</returns>
        public bool FilterResponse(FilteringContext filteringContext, HttpResponse response, Stream responseStream)
        {
            filteringContext.Response = response;

            // The request filter runs again on the response when the context asks for it, so a
            // block decided late still replaces the body before any other filter sees it.
            if (ApplyRequestFilter(filteringContext, responseStream))
            {
                // Response was blocked, no need to modify it anymore.
                return true;
            }

            if (ApplyParentalControlFilter(filteringContext, responseStream))
            {
                // Response was blocked, no need to modify it anymore.
                return true;
            }

            // Stealth mode transforms the response in place and never blocks, so filtering goes on
            // after it.
            if (m_StealthModeFilter != null)
            {
                // Apply stealth mode filter to the response
                m_StealthModeFilter.TransformResponse(filteringContext);
            }

            // Without a request filter there are no fired rules to apply, so the response passes
            // through unmodified.
            if (m_RequestFilter == null)
            {
                Logger.Verbose("TCP id={0} Request filter is not enabled, exiting", filteringContext.Id);
                return false;
            }

            // Rule headers and whitelist cookie removal are set here, before any branch writes the
            // headers to the client.
            ApplyRulesToResponse(filteringContext);

            // HTML filtering takes priority; a replace rule is then applied inside FilterPage
            // instead of through ApplyReplaceRule.
            if (ShouldFilterHtml(filteringContext))
            {
                return FilterHtmlResponse(filteringContext, responseStream);
            }

            if (ShouldApplyReplaceRule(filteringContext))
            {
                return ApplyReplaceRule(filteringContext, responseStream);
            }

            return false;
        }

        /// <summary>
        /// Filters response with parental control filter
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="responseStream">Input stream</param>
        /// <returns>TRUE if response was applied and FALSE otherwise</returns>
        private bool ApplyParentalControlFilter(FilteringContext filteringContext, Stream responseStream)
        {
            if (m_ParentalControlFilter == null)
            {
                return false;
            }

            var blockResponse = m_ParentalControlFilter.FilterHttpResponse(filteringContext);
            if (blockResponse != null)
            {
                Logger.Verbose("TCP id={0} Response is blocked by Parental Control filter", filteringContext.Id);

                // The parental control block page goes out with the keep-alive setting it already
                // has.
                blockResponse.WriteResponseTo(responseStream);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Filters response with request filter
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="responseStream">Input stream</param>
        /// <returns>TRUE if response was applied and FALSE otherwise</returns>
        private bool ApplyRequestFilter(FilteringContext filteringContext, Stream responseStream)
        {
            // Both a missing request filter and a context that doesn't ask for re-filtering mean
            // nothing is blocked here.
            if (m_RequestFilter == null || !filteringContext.ShouldReApplyRequestFilter)
            {
                return false;
            }

            var blockResponse = m_RequestFilter.FilterHttpRequest(filteringContext);
            if (blockResponse != null)
            {
                Logger.Verbose("TCP id={0} Response is blocked by request filter", filteringContext.Id);

                // The block page is sent with keep-alive off, so the connection closes after it
                // and the client never waits on the rest of the original body.
                blockResponse.IsKeepAlive = false;
                blockResponse.WriteResponseTo(responseStream);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Filters HTML response
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="responseStream">Input stream</param>
        /// <returns>In fact this function always returns TRUE</returns>
        private bool FilterHtmlResponse(FilteringContext filteringContext, Stream responseStream)
        {
            using (var peekingStream = new PeekingStream(filteringContext.Response.DecompressedStream))
            {
                Logger.Verbose("TCP id={0} Filtering response html", filteringContext.Id);

                var encoding = HttpUtils.GetCharsetFromContentType(filteringContext.Response.ContentType)
                               ?? HttpUtils.DefaultHttpEncoding;

                Logger.Verbose("TCP id={0} Page encoding is {1}", filteringContext.Id, encoding);

                // Save fields to the local variables because after changing response properties the values are changed too.
                var contentLength = filteringContext.Response.ContentLength;
                // ContentLength and IsChunked must be read before PrepareModifiedResponse removes
                // Content-Length and Transfer-Encoding, which changes what these properties
                // return.
                var isChunked = filteringContext.Response.IsChunked;

                // Headers are stripped and CSP relaxed before any of the three writers below sends
                // them.
                PrepareModifiedResponse(filteringContext.Response);

                if (isChunked)
                {
                    // Response body is chunked.
                    // We also don't know it's content length (otherwise it wouldn't be chunked).
                    // Therefore we should keep all other headers, replace chunked transfer-encoding and send our stream to the client.

                    Logger.Verbose("TCP id={0} Filtering chunked response", filteringContext.Id);
                    FilterChunkedResponse(filteringContext, encoding, peekingStream, responseStream);
                }
                else if (contentLength >= 0)
                {
                    // Response has content length header defined which means that we know the response body size.

                    Logger.Verbose("TCP id={0} Filtering fixed length response", filteringContext.Id);
                    FilterFixedLengthResponse(filteringContext, encoding, peekingStream, responseStream);
                }
                else
                {
                    // Response doesn't have content length header and isn't chunked.
                    // Such responses could be only if the connection is set to "close".
                    // Then we don't need to keep transfer-encoding header. 

                    Logger.Verbose("TCP id={0} Filtering connection:close response", filteringContext.Id);
                    FilterClosingResponse(filteringContext, encoding, peekingStream, responseStream);
                }

                // Whatever the parser left unread is drained from the decoding stream, so the
                // upstream connection stays at a message boundary.
                EnsureResponseIsFinished(filteringContext);
            }

            return true;
        }

        /// <summary>
        /// Filters chunked transfer-encoded response
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="inputStream">Input stream</param>
        /// <param name="responseStream">Response Stream</param>
        /// <param name="pageEncoding">Page encoding</param>
        private void FilterChunkedResponse(FilteringContext filteringContext, Encoding pageEncoding, PeekingStream inputStream, Stream responseStream)
        {
            // The output is always re-chunked because the filtered length is unknown until the
            // whole page has been parsed.
            filteringContext.Response.IsChunked = true;
            filteringContext.Response.WriteTo(responseStream);

            // Disposing the chunked stream finishes the chunked body, so the page has to be fully
            // written inside this block.
            using (var chunkedStream = new ChunkedStream(responseStream))
            {
                FilterPage(filteringContext, pageEncoding, inputStream, chunkedStream);
            }
        }

        /// <summary>
        /// Filters fixed length response
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="inputStream">Input stream</param>
        /// <param name="responseStream">Response stream</param>
        /// <param name="pageEncoding">Page encoding</param>
        private void FilterFixedLengthResponse(FilteringContext filteringContext, Encoding pageEncoding, PeekingStream inputStream, Stream responseStream)
        {
            // The whole filtered page is held in memory, since Content-Length must be known before
            // the headers are written.
            using (var filteredContent = new ByteBufferMemoryStream())
            {
                // We should store all replaced content in the internal buffer to calculate content length
                FilterPage(filteringContext, pageEncoding, inputStream, filteredContent);

                // Updating content-length header: if we replaced something on this page content length is very likely changed
                filteringContext.Response.ContentLength = filteredContent.Length;

                // Sending response back to the client
                filteredContent.Position = 0;
                // Headers go out only after ContentLength holds the filtered size; for example, a
                // 1000 byte page that shrinks to 940 bytes is sent with Content-Length 940.
                filteringContext.Response.WriteTo(responseStream);
                IoUtils.CopyQuietly(filteredContent, responseStream);
            }
        }

        /// <summary>
        /// Filters response with connection: close
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="inputStream">Input stream</param>
        /// <param name="responseStream">Response stream</param>
        /// <param name="pageEncoding">Page encoding</param>
        private void FilterClosingResponse(FilteringContext filteringContext, Encoding pageEncoding, PeekingStream inputStream, Stream responseStream)
        {
            // With no length and no chunking, the end of the body is marked only by closing the
            // connection, so keep-alive is turned off.
            filteringContext.Response.IsKeepAlive = false;
            filteringContext.Response.WriteTo(responseStream);
            FilterPage(filteringContext, pageEncoding, inputStream, responseStream);
        }

        /// <summary>
        /// Filters page with all defined rules
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="inputStream">Input stream</param>
        /// <param name="outputStream">Output stream</param>
        /// <param name="pageEncoding">Page encoding</param>
        private void FilterPage(FilteringContext filteringContext, Encoding pageEncoding, PeekingStream inputStream, Stream outputStream)
        {
            //  We should repack the original web page and add js/css resources injection

            if (ShouldApplyReplaceRule(filteringContext))
            {
                // Page will be first written to the memory stream and it's content will be modified with the filtering rules.
                // 'Replaced' part would be buffered in memory.
                using (var ms = new MemoryStream())
                {
                    // The replace rule works on the whole text, so the HTML pass writes into
                    // memory first and the replace pass runs on the complete result.
                    FilterPageContent(filteringContext, pageEncoding, inputStream, ms);

                    // Now let's filter web page with ad-hoc rules (that came from backend)
                    var newContent = ApplyReplaceOption(filteringContext, ms.ToArray());

                    // Write output stream to client's stream
                    IoUtils.Write(outputStream, newContent);
                }
            }
            else
            {
                FilterPageContent(filteringContext, pageEncoding, inputStream, outputStream);
            }
        }

        /// <summary>
        /// Filters page content
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="inputStream">Input stream</param>
        /// <param name="outputStream">Output stream</param>
        /// <param name="pageEncoding">Page encoding</param>
        private void FilterPageContent(FilteringContext filteringContext, Encoding pageEncoding, PeekingStream inputStream, Stream outputStream)
        {
            // The stream is sniffed through the PeekingStream, so bytes read to detect HTML are
            // still there for the parser or the copy.
            if (m_RequestFilter != null && ProtocolDetector.IsHtml(inputStream))
            {
                Logger.Verbose("TCP id={0} Response is definitely HTML, filtering it", filteringContext.Id);

                // The page counts as filtered only when it really parsed as HTML, not just because
                // of its content type.
                filteringContext.IsPageFiltered = true;

                var editor = new ContentEditor(filteringContext, m_RequestFilter);
                var contentEditingParser = new ContentEditingHtmlParser(inputStream, outputStream, pageEncoding, editor);

                contentEditingParser.StartEdit();
            }
            else
            {
                // Here we don't care about html parsing, just copy input stream to the output

                Logger.Verbose(
                    "TCP id={0} Cannot detect HTML code. Copy response data to the client",
                    filteringContext.Id);

                // Non-HTML content behind an HTML content type is copied as it is.
                IoUtils.Copy(inputStream, outputStream);
            }
        }

        /// <summary>
        /// Determines if the response should be filtered with html filter
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>TRUE if we may filter response content</returns>
        private bool ShouldFilterHtml(FilteringContext filteringContext)
        {
            // Request filter can be disabled because of not matching any rules.
            // Filter should be applied only for successful html responses and 
            // only if at least one filter rule is applied.
            var shouldFilter =
                m_RequestFilter != null &&
                StatusCode.HasEntityBody(filteringContext.Response.StatusCode) &&
                filteringContext.IsContentType(ContentType.Html) &&
                (filteringContext.FilterContent ||
                 filteringContext.InjectCss ||
                 filteringContext.InjectJs ||
                 filteringContext.InjectExtensions);

            if (!shouldFilter)
            {
                return false;
            }

            // HTML filter doesn't work well with Multi-byte charsets
            // So we disable it for such pages
            var encoding = HttpUtils.GetCharsetFromContentType(filteringContext.Response.ContentType);
            // A page with no declared charset is filtered and treated as the default encoding; a
            // declared charset must be single-byte.
            return encoding == null || HttpUtils.IsSingleByteSupported(encoding);
        }

        /// <summary>
        /// This has side effects: it sets IsReplaceRuleApplied, and it clears FiredUrlFilterRule
        /// when that rule carries a replace option that can't be applied here.
        /// </summary>
        private bool ShouldApplyReplaceRule(FilteringContext filteringContext)
        {
            // First we should check if rule replace option should be applied
            filteringContext.IsReplaceRuleApplied = ShouldApplyReplaceRuleInternal(filteringContext);

            // Clearing the rule here also stops the later rule header from naming a replace rule
            // that never took effect.
            if (filteringContext.FiredUrlFilterRule != null &&
                filteringContext.FiredUrlFilterRule.Replace != null &&
                !filteringContext.IsReplaceRuleApplied)
            {
                // Well, replace rule should be disabled
                // Let's clear fired rule field
                filteringContext.FiredUrlFilterRule = null;
            }

            return filteringContext.IsReplaceRuleApplied;
        }

        /// <summary>
        /// Determines if we should apply replace rule
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>TRUE if we should apply replace rule</returns>
        private static bool ShouldApplyReplaceRuleInternal(FilteringContext filteringContext)
        {
            // Only a fired URL rule that has a replace option can rewrite content.
            if (filteringContext.FiredUrlFilterRule == null || filteringContext.FiredUrlFilterRule.Replace == null)
            {
                return false;
            }

            if (filteringContext.IsContentType(ContentType.Image) ||
                filteringContext.IsContentType(ContentType.Media) ||
                filteringContext.IsContentType(ContentType.BinaryData))
            {
                Logger.Verbose("TCP id={0} Response content type is not applicable", filteringContext.Id);
                return false;
            }

            // Only a 200 response to GET or POST is rewritten.
            if (filteringContext.Response.StatusCode != 200 ||
                (filteringContext.Request.Method != "GET" && filteringContext.Request.Method != "POST"))
            {
                Logger.Verbose("TCP id={0} Do not filter due to response status (or request method)", filteringContext.Id);
                return false;
            }

            // A missing Content-Length is negative and passes; only a declared size over 3145728
            // bytes (3 MB) is refused.
            if (filteringContext.Response.ContentLength > MAX_CONTENT_SIZE_TO_REPLACE)
            {
                Logger.Verbose("TCP id={0} Response content is over 3MB, ignore it", filteringContext.Id);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Filters response by ad-hoc replace rule
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="responseStream">Response stream</param>
        /// <returns>TRUE if response was modified</returns>
        private bool ApplyReplaceRule(FilteringContext filteringContext, Stream responseStream)
        {
            Logger.Verbose(
                "TCP id={0} Applying {1} rule to content",
                filteringContext.Id,
                filteringContext.FiredUrlFilterRule);

            var response = filteringContext.Response;

            // Let's read all response main body
            var content = IoUtils.ReadToEndQuietly(response.DecompressedStream);
            // The decompressed body has already been read; this drains any remainder from the
            // decoding stream before the response is sent again.
            EnsureResponseIsFinished(filteringContext);

            // Let's apply rule !
            content = ApplyReplaceOption(filteringContext, content);

            // Prepare response and send it back to the client
            PrepareModifiedResponse(response);
            response.ContentLength = content.Length;
            response.WriteTo(responseStream);
            IoUtils.Write(responseStream, content);

            return true;
        }

        /// <summary>
        /// Applies replace option
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="content">Content</param>
        /// <returns>Filtered content</returns>
        private static byte[] ApplyReplaceOption(FilteringContext filteringContext, byte[] content)
        {
            var response = filteringContext.Response;
            var encoding = HttpUtils.GetCharsetFromContentType(response.ContentType)
                              ?? HttpUtils.DefaultHttpEncoding;
            Logger.Verbose(
                "TCP id={0} Applying rule to response content: length={1} charset={2}",
                filteringContext.Id,
                content.Length,
                encoding);

            // Text is decoded with the declared charset or the default; bytes that charset can't
            // represent may not come back unchanged in GetBytes.
            var str = encoding.GetString(content);

            // Apply rule!
            str = filteringContext.FiredUrlFilterRule.Replace.Apply(str);

            content = encoding.GetBytes(str);

            Logger.Verbose(
                "TCP id={0} Filtered content length is {1}. Writing to the output.",
                filteringContext.Id,
                content.Length);
            return content;
        }

        /// <summary>
        /// Applies fired rules to the response
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        private void ApplyRulesToResponse(FilteringContext filteringContext)
        {
            // At most one rule is reported, in this order: whitelist, then referrer whitelist,
            // then URL rule.
            if (filteringContext.FiredWhiteListFilterRule != null)
            {
                filteringContext.Response.SollenixRule = filteringContext.FiredWhiteListFilterRule.ToStringForSollenixRuleHeader();
            }
            else if (filteringContext.FiredReferrerWhiteListFilterRule != null)
            {
                filteringContext.Response.SollenixRule = filteringContext.FiredReferrerWhiteListFilterRule.ToStringForSollenixRuleHeader();
            }
            else if (filteringContext.FiredUrlFilterRule != null)
            {
                filteringContext.Response.SollenixRule = filteringContext.FiredUrlFilterRule.ToStringForSollenixRuleHeader();
            }

            // Requests with temporary whitelist exceptions cookie have additional header to clear this cookie.
            // These requests MUST NOT be cached.

            if (filteringContext.WhitelistAdBlockerCookie != null)
            {
                Logger.Verbose("TCP id={0} Request has temporary exception cookie. Removing it.", filteringContext.Id);
                WhitelistCookieManager.RemoveWhitelistCookie(filteringContext.Response, filteringContext.WhitelistAdBlockerCookie);
            }
        }

        /// <summary>
        /// Ensures downloading response to the end.
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        private void EnsureResponseIsFinished(FilteringContext filteringContext)
        {
            Logger.Verbose("TCP id={0} Ensuring response is finished (reading it to the end)", filteringContext.Id);

            // Ensure we read the rest of the response
            var rest = IoUtils.ReadToEnd(filteringContext.Response.DecodingStream, -1);

            Logger.Verbose("TCP id={0} Read {1} bytes", filteringContext.Id, rest.Length);
        }

        /// <summary>
        /// Prepares modified response
        /// </summary>
        /// <param name="response">Response to prepare to send to the client</param>
        private void PrepareModifiedResponse(HttpResponse response)
        {
            // Setting new content length and removing transfer encoding and content-md5 since we already have de-chunked response 
            // and content length we should have been sent contains all filtered data that is now smaller than original response

            // Remove quic messages because we are using our proxy.
            TransformContentSecurityPolicy(response);
            // Alt-Svc is removed so the browser doesn't move to another protocol that skips this
            // proxy.
            response.Headers.RemoveHeader("Alt-Svc");
            response.Headers.RemoveHeader("Content-Length");
            response.Headers.RemoveHeader("Content-Encoding");
            response.Headers.RemoveHeader("Transfer-Encoding");
            // Content-MD5 would no longer match the modified body.
            response.Headers.RemoveHeader("Content-MD5");
        }

        /// <summary>
        /// Removes report-only CSP headers and transforms the remaining CSP headers
        /// so that injected resources are allowed.
        /// </summary>
        /// <param name="response">Response to transform</param>
        private static void TransformContentSecurityPolicy(HttpResponse response)
        {
            // Report-only policies are removed entirely instead of being rewritten.
            response.Headers.RemoveHeader("Content-Security-Policy-Report-Only");
            response.Headers.RemoveHeader("X-Content-Security-Policy-Report-Only");

            var cspHeadersToTransform = new[] { "Content-Security-Policy", "X-WebKit-CSP", "X-Content-Security-Policy" };
            foreach (var headerKey in cspHeadersToTransform)
            {
                var cspHeader = response.Headers[headerKey];
                if (cspHeader != null)
                {
                    var newValues = new List<string>();
                    // Each value of a multi-value CSP header is transformed on its own and the
                    // header is replaced as a whole.
                    foreach (var value in cspHeader.Values)
                    {
                        var newCspValue = InjectionSettings.TransformContentSecurityPolicy(value);
                        newValues.Add(newCspValue);
                    }
                    if (newValues.Any())
                    {
                        response.Headers.SetHeader(new HttpHeader(headerKey, newValues));
                    }
                }
            }
        }
    }
}
