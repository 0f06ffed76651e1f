using System.Collections.Generic;
using Sollenix.Commons.Lang;

namespace Sollenix.Http.Protocol
{
    /// <summary>
    /// Represents HTTP header.
    /// </summary>
    /// <remarks>
    /// Although generally HTTP headers may not have duplicates, there are some
    /// header values, in which case the '; ' delimited allows to encode multiple
    /// values.
    /// </remarks>
    public class HttpHeader
    {
        public HttpHeader(string headerName)
            : this(headerName, string.Empty)
        {
        }

        public HttpHeader(string headerName, string value)
        {
            HeaderName = headerName;
            // A null or empty value produces no entries, so Value returns null and the header is
            // serialized as "Name: " with nothing after it.
            Values = !string.IsNullOrEmpty(value) ? new List<string> { value } : new List<string>();
        }

        public HttpHeader(string headerName, IEnumerable<string> values)
        {
            HeaderName = headerName;
            Values = new List<string>(values);
        }

        /// <summary>
        /// Gets the header name.
        /// </summary>
        public string HeaderName { get; private set; }

        /// <summary>
        /// Gets the collection of values for this header name.
        /// </summary>
        public List<string> Values { get; private set; }

        /// <summary>
        /// Gets all values as a single string split by '; ' (semicolon and whitespace)
        /// </summary>
        public string Value
        {
            get
            {
                if (Values == null || Values.Count == 0) return null;
                // Repeated headers are joined with "; ". Two Set-Cookie values therefore read as
                // one combined string, even though they are written back out as separate lines.
                return StringUtils.Join("; ", Values);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", HeaderName, Value);
        }
    }
}
