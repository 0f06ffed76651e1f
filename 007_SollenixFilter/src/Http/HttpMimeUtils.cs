using System;
using System.Collections.Generic;
using System.IO;
using Sollenix.Http.Protocol;
using HttpMime = Sollenix.Http.HttpMimeUtils;

namespace Sollenix.Filter.Http
{
    /// <summary>
    /// The filter's content types (<see cref="ContentType"/>) of requests, responses and page
    /// elements; the MIME checks themselves are those of the HTTP model (Sollenix.Http.HttpMimeUtils).
    /// </summary>
    public static class HttpMimeUtils
    {
        private static readonly Dictionary<string, ContentType> EXTENSION_TYPES = new Dictionary<string, ContentType>(StringComparer.OrdinalIgnoreCase)
        {
            {".js", ContentType.Script},
            {".css", ContentType.Stylesheet},
            {".jpg", ContentType.Image}, {".jpeg", ContentType.Image}, {".png", ContentType.Image}, {".gif", ContentType.Image},
            {".bmp", ContentType.Image}, {".ico", ContentType.Image}, {".svg", ContentType.Image}, {".webp", ContentType.Image},
            {".swf", ContentType.Object},
            {".mp4", ContentType.Media}, {".flv", ContentType.Media}, {".webm", ContentType.Media}, {".ogg", ContentType.Media}, {".mp3", ContentType.Media},
            {".woff", ContentType.Font}, {".woff2", ContentType.Font}, {".ttf", ContentType.Font}, {".otf", ContentType.Font}, {".eot", ContentType.Font},
            {".html", ContentType.Document}, {".htm", ContentType.Document}
        };

        private static readonly Dictionary<string, ContentType> ELEMENT_TYPES = new Dictionary<string, ContentType>(StringComparer.OrdinalIgnoreCase)
        {
            {"img", ContentType.Image},
            {"script", ContentType.Script},
            {"link", ContentType.Stylesheet},
            {"iframe", ContentType.Subdocument}, {"frame", ContentType.Subdocument},
            {"object", ContentType.Object}, {"embed", ContentType.Object},
            {"video", ContentType.Media}, {"audio", ContentType.Media}, {"source", ContentType.Media}
        };

        /// <summary>
        /// Content type of a request, before its response is known: WebSocket, XHR, object and
        /// frame requests by their headers, then by the extension of the url, then a page when
        /// HTML is accepted.
        /// </summary>
        public static ContentType GetContentType(HttpRequest request, string requestUrl)
        {
            if (request.IsWebSocket)
            {
                return ContentType.WEBSOCKET;
            }
            if (request.IsAjaxRequest)
            {
                return ContentType.XmlHttpRequest;
            }
            if (request.IsObjectSubrequest)
            {
                return ContentType.Object;
            }
            if (request.IsSubdocument)
            {
                return ContentType.Subdocument;
            }

            ContentType byExtension;
            if (EXTENSION_TYPES.TryGetValue(GetExtension(requestUrl), out byExtension))
            {
                return byExtension;
            }

            var accept = request.Accept;
            return accept != null && accept.Contains(HttpMime.CT_TEXT_HTML) ? ContentType.Document : ContentType.Other;
        }

        /// <summary>
        /// Content type once the response is there: its MIME type adds the kind of content the
        /// response filters work on (Html for pages, Image, Media, Script ... or BinaryData).
        /// </summary>
        public static ContentType GetContentType(FilteringContext filteringContext)
        {
            var response = filteringContext.Response;
            var contentType = filteringContext.ContentType;
            if (response == null || response.ContentType == null)
            {
                return contentType;
            }

            if (HttpMime.IsHtml(response))
            {
                return contentType | ContentType.Html;
            }
            if (HttpMime.IsImageResponse(response))
            {
                return contentType | ContentType.Image;
            }
            if (HttpMime.IsVideo(response))
            {
                return contentType | ContentType.Media;
            }
            if (HttpMime.IsJavascriptResponse(response))
            {
                return contentType | ContentType.Script;
            }
            if (response.ContentType.StartsWith("text/css", StringComparison.OrdinalIgnoreCase))
            {
                return contentType | ContentType.Stylesheet;
            }
            if (HttpMime.IsFlash(response))
            {
                return contentType | ContentType.Object;
            }
            return response.ContentType.StartsWith("application/octet-stream", StringComparison.OrdinalIgnoreCase)
                ? contentType | ContentType.BinaryData
                : contentType;
        }

        /// <summary>
        /// True when the actual type has any of the flags checked.
        /// </summary>
        public static bool CheckContentType(ContentType actual, ContentType check)
        {
            return (actual & check) != 0;
        }

        /// <summary>
        /// XHTML page (application/xhtml+xml), where no frames are injected.
        /// </summary>
        public static bool IsXhtml(HttpResponse response)
        {
            return response != null && response.ContentType != null &&
                response.ContentType.IndexOf("application/xhtml+xml", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Content type that an element of a page loads (img: Image, script: Script ...), Other
        /// for the rest.
        /// </summary>
        public static ContentType GetContentTypeByElementName(string elementName)
        {
            ContentType contentType;
            return elementName != null && ELEMENT_TYPES.TryGetValue(elementName, out contentType) ? contentType : ContentType.Other;
        }

        private static string GetExtension(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            var end = url.IndexOfAny(new[] { '?', '#' });
            var path = end < 0 ? url : url.Substring(0, end);
            var slash = path.LastIndexOf('/');
            var dot = path.LastIndexOf('.');
            return dot > slash && dot > path.IndexOf("//", StringComparison.Ordinal) + 1 ? path.Substring(dot) : string.Empty;
        }
    }
}
