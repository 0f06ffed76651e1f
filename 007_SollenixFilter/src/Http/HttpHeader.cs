using System.Collections.Generic;
using Sollenix.Commons.Utils;

namespace Sollenix.Filter.Http
{
    /// <summary>
    /// Http header
    /// </summary>
    public class HttpHeader
    {
        public HttpHeader(string headerName)
            : this(headerName, string.Empty)
        {
        }

        /// <summary>
        /// Creates http header
        /// </summary>
        /// <param name="headerName">header name</param>
        /// <param name="value">header value</param>
        public HttpHeader(string headerName, string value)
        {
            HeaderName = headerName;
            // A null or empty value produces a header with no values, not one empty value.
            Values = string.IsNullOrEmpty(value) ? new List<string>() : new List<string> { value };
        }

        /// <summary>
        /// Creates http header
        /// </summary>
        /// <param name="headerName">header name</param>
        /// <param name="values">header value</param>
        public HttpHeader(string headerName, IEnumerable<string> values)
        {
            HeaderName = headerName;
            // The sequence is copied into a new list, so later changes to the caller's collection
            // do not affect this header. A null sequence throws.
            Values = new List<string>(values);
        }

        /// <summary>
        /// Header name
        /// </summary>
        public string HeaderName { get; private set; }

        /// <summary>
        /// Header value
        /// </summary>
        public List<string> Values { get; private set; }

        /// <summary>
        /// Gets header value
        /// </summary>
        public string Value
        {
            get
            {
                // Null, rather than an empty string, marks a header with no values.
                if (Values == null || Values.Count == 0)
                {
                    return null;
                }
                // Several values are joined with "; ", so ["a", "b"] reads "a; b".
                return StringUtils.Join("; ", Values);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", HeaderName, Value);
        }
    }
}
