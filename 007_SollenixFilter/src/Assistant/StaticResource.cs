/*
 * Wraps a named block of bytes to serve, along with a content type picked from the extension of
 * its name. The constructors take raw bytes, text encoded as UTF-8, or a bitmap re-encoded as PNG.
 * Each constructor rejects null inputs and sets Name, Data and ContentType once, since the setters
 * are private.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Sollenix.Filter.Assistant
{
    public class StaticResource
    {
        private const string IMAGE_PNG = "image/png";
        /// <summary>
        /// Used for the ".ico" extension.
        /// </summary>
        private const string IMAGE_ICON = "image/icon";
        private const string TEXT_PLAIN = "text/plain; charset=utf-8";
        private const string TEXT_JAVASCRIPT = "text/javascript; charset=utf-8";
        private const string TEXT_HTML = "text/html; charset=utf-8";
        private const string TEXT_CSS = "text/css; charset=utf-8";

        /// <summary>
        /// The nulls are checked before the extension is parsed, so GetExtension never receives
        /// null.
        /// </summary>
        public StaticResource(string resourceName, byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (resourceName == null)
            {
                throw new ArgumentNullException("resourceName");
            }

            ContentType = SelectContentType(GetExtension(resourceName));
            Data = data;
            Name = resourceName;
        }

        /// <summary>
        /// The text is encoded as UTF-8, which matches the charset declared in every text content
        /// type below.
        /// </summary>
        public StaticResource(string resourceName, String text) 
            :this(resourceName, Encoding.UTF8.GetBytes(text))
        {
        }

        public StaticResource(string resourceName, System.Drawing.Bitmap bitmap)
        {
            if (resourceName == null)
            {
                throw new ArgumentNullException("resourceName");
            }

            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap");
            }

            // The bitmap is always saved as PNG, but the content type still comes from the name.
            // For example, "logo.ico" gives PNG bytes labelled image/icon.
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);

                Data = stream.ToArray();
                ContentType = SelectContentType(GetExtension(resourceName));
                Name = resourceName;
            }
        }

        /// <summary>
        /// Static resource name
        /// </summary>
        public string Name { get; private set; }
        public byte[] Data { get; private set; }
        public string ContentType { get; private set; }

        /// <summary>
        /// Returns everything from the last dot onward, dot included. For example,
        /// "/css/main.min.css" gives ".css", a name with no dot gives an empty string, and
        /// "/v1.2/readme" gives ".2/readme".
        /// </summary>
        private static string GetExtension(string location)
        {
            var fileExtPos = location.LastIndexOf('.');
            if (fileExtPos != -1)
            {
                return location.Substring(fileExtPos);
            }

            return string.Empty;
        }

        /// <summary>
        /// The match is exact and case-sensitive, so ".PNG", ".htm" and "" all fall through to
        /// text/plain.
        /// </summary>
        private string SelectContentType(string extension)
        {
            switch (extension)
            {
                case ".png":
                    return IMAGE_PNG;
                case ".ico":
                    return IMAGE_ICON;
                case ".js":
                    return TEXT_JAVASCRIPT;
                case ".css":
                    return TEXT_CSS;
                case ".html":
                    return TEXT_HTML;
                default:
                    return TEXT_PLAIN;
            }
        }
    }
}
