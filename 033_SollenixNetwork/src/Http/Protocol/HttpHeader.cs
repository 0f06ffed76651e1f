using System.Collections.Generic;
using Sollenix.Commons.Lang;

namespace Sollenix.Network.Http.Protocol
{
    /// <summary>
    /// Http header
    /// </summary>
    public class HttpHeader
    {
        #region Constructors

        /// <summary>
        /// Creates http header from name
        /// </summary>
        public HttpHeader(string headerName)
            : this(headerName, string.Empty)
        {
        }

        /// <summary>
        /// Creates http header from name and value
        /// </summary>
        public HttpHeader(string headerName, string value)
        {
            HeaderName = headerName;
            // A null or empty value gives a header with no values, and its Value is then null
            // rather than an empty string.
            Values = string.IsNullOrEmpty(value) ? new List<string>() : new List<string> {value};
        }
        
        /// <summary>
        /// Creates http header from name and array of values
        /// </summary>
        public HttpHeader(string headerName, IEnumerable<string> values)
        {
            HeaderName = headerName;
            // The values are copied into a new list, so later changes to the caller's sequence do
            // not affect this header.
            Values = new List<string>(values);
        }
        #endregion

        #region Props

        /// <summary>
        /// Gets the name of this header
        /// </summary>
        public string HeaderName { get; private set; }

        /// <summary>
        /// Gets all values of this header
        /// </summary>
        public List<string> Values { get; private set; }

        /// <summary>
        /// Gets the value of header for output to response
        /// </summary>
        public string Value
        {
            get
            {
                if (Values == null || Values.Count == 0)
                    return null;

                // Several values are joined with "; ", for example "a" and "b" give "a; b"; on
                // output the collection writes each value on its own line instead.
                return StringUtils.Join("; ", Values);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the human readable representation of this header
        /// </summary>
        public override string ToString()
        {
            // A header with no values is shown as "Name: " with nothing after it.
            return string.Format("{0}: {1}", HeaderName, Value);
        }

        #endregion
    }
}
