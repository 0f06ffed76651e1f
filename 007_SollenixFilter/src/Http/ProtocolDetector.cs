namespace Sollenix.Filter.Http
{
    using System;
    using System.Text;
    using Sollenix.Commons.IO;

    /// <summary>
    /// Tells from the first bytes of a body what it holds, without consuming them.
    /// </summary>
    public static class ProtocolDetector
    {
        private const int PEEK_SIZE = 1024;

        private static readonly string[] HTML_MARKERS = { "<!doctype html", "<html", "<head", "<body", "<title", "<meta", "<script", "<div", "<!--" };

        /// <summary>
        /// True when the body, after a byte order mark and white space, starts with a tag and its
        /// first bytes hold one of the usual HTML tags.
        /// </summary>
        public static bool IsHtml(PeekingStream stream)
        {
            var buffer = new byte[PEEK_SIZE];
            var count = stream.Peek(buffer, 0, buffer.Length);
            if (count <= 0)
                return false;

            var text = Encoding.UTF8.GetString(buffer, 0, count).TrimStart('\uFEFF', ' ', '\t', '\r', '\n').ToLowerInvariant();
            if (!text.StartsWith("<", StringComparison.Ordinal))
                return false;

            foreach (var marker in HTML_MARKERS)
            {
                if (text.Contains(marker))
                    return true;
            }

            return false;
        }
    }
}
