using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mime;
using Sollenix.Commons.Lang;
using Sollenix.Http.Protocol;

namespace Sollenix.Http
{
    /// <summary>
    /// Mime-type constants and utils
    /// </summary>
    public static class HttpMimeUtils
    {
        public const string CT_TEXT_HTML = "text/html";
        public const string CHARSET_UTF8 = "charset=utf-8";
        public const string CT_TEXT_HTML_UTF8 = CT_TEXT_HTML + "; " + CHARSET_UTF8;
        public const string CT_VIDEO_MP4 = "video/mp4";
        public const string CT_IMAGE_PNG = "image/png";
        public const string CT_TEXT_JAVASCRIPT = "text/javascript";
        public const string CT_TEXT_XML = "text/xml";

        public const string IDENTITY_ENCODING = "identity";
        public const string DEFLATE_ENCODING = "deflate";
        public const string GZIP_ENCODING = "gzip";

        /// <summary>
        /// Extension lists are matched case-sensitively, either through Contains or through
        /// string.EndsWith, so each entry must stay lower case with its leading dot.
        /// </summary>
        private static readonly List<string> EXECUTABLE_EXTENSIONS = new List<string>(new[] { ".exe", ".msi", ".bat", ".cmd", ".src" });
        private static readonly List<string> JAVASCRIPT_EXTENSIONS = new List<string>(new[] { ".js" });
        private static readonly List<string> FLASH_EXTENSIONS = new List<string>(new[] { ".swf" });
        private static readonly List<string> IMAGE_EXTENSIONS = new List<string>(new[] { ".jpg", ".png", ".jpeg", ".gif", ".tiff", ".psd" });
        private static readonly List<string> VIDEO_EXTENSIONS = new List<string>(new[] { ".avi", ".mp4", ".flv", ".ogg", ".3gp", ".mov", ".vbm", ".mkv", ".qt" });
        private static readonly List<string> HTML_EXTENSIONS = new List<string>(new[] { ".html", ".htm" });
        private static readonly List<string> XML_EXTENSIONS = new List<string>(new[] { ".xml" });
        private static readonly List<string> JSON_EXTENSIONS = new List<string>(new[] { ".json" });

        /// <summary>
        /// Returns true if content is executable.
        /// Checks only by the file extension. For real filters that would be not very good (see PDB filter for example)
        /// content should be called in OnResponse handler.
        /// </summary>
        /// <param name="request">request object</param>
        /// <param name="response">response object</param>
        /// <returns></returns>
        public static bool IsExecutable(HttpRequest request, HttpResponse response)
        {
            // Content-Disposition wins over the URL, so a download served from "/get?id=1" with
            // "filename=setup.exe" still counts as executable. A null from the header falls
            // through to the URL path.
            var fileName = GetFileNameFromContentDisposition(response.ContentDisposition) 
                ?? GetFileNameFromUrl(request.RequestUri);
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            // Path.GetExtension keeps the leading dot, which is why every entry in the extension
            // lists starts with '.'.
            var ext = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(ext))
            {
                return false;
            }

            // List.Contains is an ordinal, case-sensitive match, so "SETUP.EXE" is not treated as
            // executable.
            return EXECUTABLE_EXTENSIONS.Contains(ext);
        }

        /// <summary>
        /// Returns true if response is html
        /// </summary>
        /// <param name="httpBase"></param>
        /// <returns></returns>
        public static bool IsHtml(HttpBase httpBase)
        {
            var contentType = httpBase.ContentType;
            // StartsWith matches both "text/html" and "text/html; charset=utf-8". It is
            // culture-sensitive and case-sensitive, so "Text/HTML" does not match.
            return contentType != null && contentType.StartsWith(CT_TEXT_HTML);
        }

        /// <summary>
        /// Check it by content type 
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool IsHtml(HttpRequest request, HttpResponse response)
        {
            var path = request.RequestUri.LocalPath;
            // Either the content type or the path suffix is enough. The path check uses LocalPath,
            // so the query string is ignored: "/a.htm?x=1" still matches.
            return IsHtml(response) || HTML_EXTENSIONS.Any(path.EndsWith);
        }

        /// <summary>
        /// Returns true if response is XML
        /// </summary>
        /// <param name="httpBase"></param>
        /// <returns></returns>
        public static bool IsXml(HttpBase httpBase)
        {
            var contentType = httpBase.ContentType;
            // Matching "/xml" anywhere in the value accepts application/xml and text/xml. It does
            // not match suffixed types such as "application/rss+xml".
            return contentType != null && contentType.Contains("/xml"); //application/xml, text/xml and so on
        }

        /// <summary>
        /// Check XML by content type
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool IsXml(this HttpRequest request, HttpResponse response)
        {
            var path = request.RequestUri.LocalPath;
            return IsXml(response) || XML_EXTENSIONS.Any(path.EndsWith);
        }

        /// <summary>
        /// Returns true if request is JSON
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static bool IsJsonRequest(HttpRequest request)
        {
            var path = request.RequestUri.LocalPath;
            // LocalPath drops the query string, so the RequestUrl check is what catches a URL like
            // "/api?format=.json".
            return JSON_EXTENSIONS.Any(path.EndsWith) || JSON_EXTENSIONS.Any(request.RequestUrl.EndsWith); 
        }

        /// <summary>
        /// Returns true if response is javascript
        /// </summary>
        /// <param name="httpBase"></param>
        /// <returns></returns>
        public static bool IsJavascriptResponse(HttpBase httpBase)
        {
            var contentType = httpBase.ContentType;
            // A substring match covers "text/javascript", "application/javascript" and
            // "application/x-javascript".
            return contentType != null && contentType.Contains("javascript");
        }

        /// <summary>
        /// Returns true if request is javascript and should not be modified
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static bool IsJavascriptRequest(HttpRequest request)
        {
            var path = request.RequestUri.LocalPath;
            return JAVASCRIPT_EXTENSIONS.Any(path.EndsWith);
        }

        public static bool IsJavascript(HttpRequest request, HttpResponse response)
        {
            return IsJavascriptResponse(response) || IsJavascriptRequest(request);
        }

        /// <summary>
        /// Returns true if response is image
        /// </summary>
        /// <param name="httpBase"></param>
        /// <returns></returns>
        public static bool IsImageResponse(HttpBase httpBase)
        {
            var contentType = httpBase.ContentType;
            return contentType != null && contentType.StartsWith("image/");
        }

        /// <summary>
        /// Returns true if request was for image
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static bool IsImageRequest(HttpRequest request)
        {
            var path = request.RequestUri.LocalPath;
            return IMAGE_EXTENSIONS.Any(path.EndsWith);
        }

        public static bool IsImage(HttpRequest request, HttpResponse response)
        {
            return IsImageResponse(response) || IsImageRequest(request);
        }

        /// <summary>
        /// Returns true if request was for video
        /// </summary>
        /// <param name="httpBase"></param>
        /// <returns></returns>
        public static bool IsVideo(HttpBase httpBase)
        {
            var contentType = httpBase.ContentType;
            return contentType != null && contentType.StartsWith("video/");
        }

        public static bool IsVideo(HttpRequest request, HttpResponse response)
        {
            var path = request.RequestUri.LocalPath;
            return IsVideo(response) || VIDEO_EXTENSIONS.Any(path.EndsWith);
        }

        /// <summary>
        /// Returns true if request was for flash
        /// </summary>
        /// <param name="httpBase"></param>
        /// <returns></returns>
        public static bool IsFlash(HttpBase httpBase)
        {
            var contentType = httpBase.ContentType;
            // "shockwave" matches "application/x-shockwave-flash".
            return contentType != null && contentType.Contains("shockwave");
        }

        public static bool IsFlash(HttpRequest request, HttpResponse response)
        {
            var path = request.RequestUri.LocalPath;
            return IsFlash(response) || FLASH_EXTENSIONS.Any(path.EndsWith);
        }

        /// <summary>
        /// Parses file name from request
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static string GetFileNameFromUrl(Uri uri)
        {
            try 
            {
                var localPath = uri.LocalPath;
                // A LocalPath of "/" (length 1) means there is no file segment, so null is
                // returned instead of an empty name.
                if (string.IsNullOrEmpty(localPath) || localPath.Length <= 1)
                {
                    return null;
                }

                return Path.GetFileName(uri.LocalPath);
            }
            catch (ArgumentException)
            {
                // The last segment can end with '/' (for example "dir/"). That trailing slash is
                // an invalid file name character and becomes '_'.
                var segment = Uri.UnescapeDataString(uri.Segments.Last());
                //http://stackoverflow.com/questions/3487031/convert-invalid-filename-to-valid-filename
                foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
                {
                    segment = segment.Replace(invalidFileNameChar.ToString(CultureInfo.InvariantCulture), "_");
                }

                return segment;
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot get file name from {0}: {1}", uri, ex);
                return null;
            }
        }

        /// <summary>
        /// Extracts filename from content-disposition header
        /// </summary>
        /// <param name="contentDisposition"></param>
        /// <returns></returns>
        public static string GetFileNameFromContentDisposition(string contentDisposition)
        {
            try
            {
                if (string.IsNullOrEmpty(contentDisposition))
                {
                    return null;
                }

                // ContentDisposition throws FormatException on a malformed header. That is logged
                // and turned into null, so callers can fall back to the URL.
                var cd = new ContentDisposition(contentDisposition);
                return cd.FileName;
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot get file name from content disposition header {0}: {1}", contentDisposition, ex);
                return null;
            }
        }

        /// <summary>
        /// The MIME type of the file a URL or local path names, by its extension (the framework's MIME map;
        /// application/octet-stream when unknown)
        /// </summary>
        public static string GetMimeTypeByUrl(string path)
        {
            return System.Web.MimeMapping.GetMimeMapping(GetFileNameFromUrl(path) ?? path ?? string.Empty);
        }

        /// <summary>
        /// Creates uri from string path and returns GetFileNameFromUrl
        /// Usually it's used in case when we have full path from our own filtration engine
        /// In this case we don't have HttpRequest or HttpResponse objects and
        /// GetFileNameFromContentDisposition and GetFileNameFromUrl(Uri path) can't be used
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetFileNameFromUrl(string path)
        {
            try
            {
                // A relative or malformed path makes the Uri constructor throw. The catch turns
                // this into null and logs it.
                var fileUri = new Uri(path);
                return GetFileNameFromUrl(fileUri);
            }
            catch
            {
                Logger.Warn("Can't create uri from path: {0}", path);
                return null;
            }
        }
    }
}
