using System;
using System.Collections.Generic;
using SolleNix.Utils.Network;

namespace SolleNix.Utils.Http
{
    /// <summary>
    /// Checks on HTTP responses.
    /// </summary>
    public static class HttpMimeUtils
    {
        /// <summary>
        /// The elements the filter engine's HttpMimeUtils (007) names, with the type each loads.
        /// </summary>
        private static readonly Dictionary<string, ContentType> ELEMENT_TYPES = new Dictionary<string, ContentType>(StringComparer.OrdinalIgnoreCase)
        {
            {"img", ContentType.Image},
            {"script", ContentType.Script},
            {"link", ContentType.Style},
            {"iframe", ContentType.Subdocument}, {"frame", ContentType.Subdocument},
            {"object", ContentType.Object}, {"embed", ContentType.Object},
            {"video", ContentType.Media}, {"audio", ContentType.Media}, {"source", ContentType.Media}
        };

        /// <summary>
        /// Content type that an element of a page loads (img: Image, script: Script ...), Other for the rest.
        /// </summary>
        public static ContentType GetContentTypeByElementName(string elementName)
        {
            ContentType contentType;
            return elementName != null && ELEMENT_TYPES.TryGetValue(elementName, out contentType) ? contentType : ContentType.Other;
        }

        /// <summary>
        /// A 2xx status code
        /// </summary>
        public static bool IsSuccess(int statusCode)
        {
            return statusCode >= StatusCode.SC_200_OK && statusCode < StatusCode.SC_300_MULTIPLE_CHOICES;
        }
    }
}
