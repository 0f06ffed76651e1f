using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;

namespace Sollenix.Network.Http.Protocol
{
    /// <summary>
    /// Http headers collection.
    /// </summary>
    public class HttpHeadersCollection : IEnumerable<KeyValuePair<string, HttpHeader>>, ICloneable
    {
        #region Constructors

        /// <summary>
        /// Creates new instance of http headers collection
        /// </summary>
        public HttpHeadersCollection()
        {
            Headers = new Dictionary<string, HttpHeader>();
        }

        /// <summary>
        /// Creates new instance of http headers collection
        /// </summary>
        public HttpHeadersCollection(IDictionary<string, HttpHeader> headers)
        {
            // The dictionary is kept as given, so its keys must already be lowercase for lookups
            // to work.
            Headers = headers;
        }

        /// <summary>
        /// Parses HTTP headers collection.
        /// </summary>
        /// <param name="stream">HTTP message stream</param>
        public HttpHeadersCollection(Stream stream)
            : this()
        {
            LoadHeaders(stream);
        }

        #endregion

        #region Fields
        /// <summary>
        /// Dictionary with all http headers
        /// </summary>
        private IDictionary<string, HttpHeader> Headers { get; set; }
        #endregion

        #region Indexing

        /// <summary>
        /// Indexer.
        /// </summary>
        public HttpHeader this[string headerName]
        {
            get
            {
                // Missing headers give null rather than throwing, and the lookup ignores case.
                if (!ContainsKey(headerName))
                {
                    return null;
                }

                // Dictionary is always lowercase!
                string headerNamelowerCased = headerName.ToLower();
                return Headers[headerNamelowerCased];
            }
        }

        /// <summary>
        /// Gets all http header names
        /// </summary>
        public IEnumerable<string> Keys
        {
            get
            {
                return Headers.Keys;
            }
        }
        #endregion

        #region ICloneable implementation
        /// <summary>
        /// Created clone of this collection
        /// </summary>
        public object Clone()
        {
            if (Headers == null)
                return new HttpHeadersCollection();

            // The copy is shallow, so both collections share the same HttpHeader objects and their
            // value lists.
            var dict = new Dictionary<string, HttpHeader>(Headers);
            return new HttpHeadersCollection(dict);
        }

        #endregion

        #region Enumerable implementation
        /// <summary>
        /// Gets the enumerator to probe this headers in foreach statement.
        /// </summary>
        public IEnumerator<KeyValuePair<string, HttpHeader>> GetEnumerator()
        {
            return Headers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Add/Remove/Get headers

        /// <summary>
        /// Adds new header
        /// </summary>
        /// <param name="headerName">Header name</param>
        /// <param name="headerValue">Header value</param>
        public void AddHeader(string headerName, string headerValue)
        {
            // Dictionary is always lowercase!
            string headerNamelowerCased = headerName.ToLower();

            if (Headers.ContainsKey(headerNamelowerCased))
            {
                // A repeated header keeps its first spelling and gains one more value, so it is
                // written as several lines.
                Headers[headerNamelowerCased].Values.Add(headerValue);
            }
            else
            {
                // The original spelling is kept for output, while the key is lowercase.
                var header = new HttpHeader(headerName, headerValue);
                Headers.Add(headerNamelowerCased, header);
            }
        }

        /// <summary>
        /// Sets a single valued http header
        /// </summary>
        /// <param name="headerName">Header name</param>
        /// <param name="headerValue">Header value, note, that if value is null, header is removed from collection</param>
        public void SetHeader(string headerName, string headerValue)
        {
            // A null value removes the header; an empty string keeps it, but with no values.
            if (headerValue != null)
            {
                var header = new HttpHeader(headerName, headerValue);
                SetHeader(header);
            }
            else
            {
                RemoveHeader(headerName);
            }
        }

        /// <summary>
        /// Sets the header value
        /// </summary>
        public void SetHeader(HttpHeader header)
        {
            // Dictionary is always lowercase!
            string headerNamelowerCased = header.HeaderName.ToLower();
            // This replaces every earlier value for the name, whatever its case.
            Headers[headerNamelowerCased] = header;
        }

        /// <summary>
        /// Removes specified header from the collection
        /// </summary>
        /// <param name="headerName">Header to remove</param>
        public void RemoveHeader(string headerName)
        {
            // Dictionary is always lowercase!
            string headerNamelowerCased = headerName.ToLower();
            Headers.Remove(headerNamelowerCased);
        }

        /// <summary>
        /// Removes a set of headers from the collection
        /// </summary>
        public void RemoveHeaders(IEnumerable<string> headerNames)
        {
            foreach (string headerName in headerNames)
            {
                RemoveHeader(headerName);
            }
        }

        /// <summary>
        /// Gets the header value
        /// </summary>
        /// <param name="headerName">Header name</param>
        public string GetHeader(string headerName)
        {
            // Dictionary is always lowercase!
            string headerNamelowerCased = headerName.ToLower();

            if (!Headers.ContainsKey(headerNamelowerCased))
            {
                return null;
            }

            return Headers[headerNamelowerCased].Value;
        }

        /// <summary>
        /// Gets the value of integer header
        /// </summary>
        public int GetHeaderInt(string headerName)
        {
            // A missing or unparsable value gives -1, so callers cannot tell it apart from an
            // actual -1.
            return NumberUtils.ToInt(GetHeader(headerName), -1);
        }

        /// <summary>
        /// Gets the value of long header
        /// </summary>
        public long GetHeaderLong(string headerName)
        {
            return NumberUtils.ToLong(GetHeader(headerName), -1);
        }

        /// <summary>
        /// Determines whether collection contains specified header
        /// </summary>
        /// <param name="headerName">Header name</param>
        public bool ContainsKey(string headerName)
        {
            // Dictionary is always lowercase!
            string headerNamelowerCased = headerName.ToLower();

            return Headers.ContainsKey(headerNamelowerCased);
        }
        #endregion

        #region Parsing http headers

        /// <summary>
        /// Parses headers collection from stream
        /// </summary>
        private void LoadHeaders(Stream stream)
        {
            // Loading
            for (string currentLine = IoUtils.ReadLine(stream);
                !string.IsNullOrEmpty(currentLine) && currentLine.Length > 0;
                currentLine = IoUtils.ReadLine(stream))
            {
                AddHeader(currentLine);
            }
        }

        /// <summary>
        /// Parses and adds single header
        /// </summary>
        private void AddHeader(string line)
        {
            try
            {
                // Getting index of ": " string
                int idx = line.IndexOf(": ", StringComparison.Ordinal);
                // Only ": " with a space separates the name from the value; "Host:x" has no such
                // separator and is skipped without error.
                if (idx <= 0)
                    return;

                // Getting header name from header line
                string headerName = line.Substring(0, idx);
                // The value may be empty, for example "X: " gives an empty value; that is stored
                // as a header with no values.
                string headerValue = line.Length >= idx + 2 ? line.Substring(idx + 2) : string.Empty;

                if (string.IsNullOrEmpty(headerName))
                    return;

                AddHeader(headerName, headerValue);
            }
            catch (Exception)
            {
                // Any parse error is rethrown as ProtocolViolationException, which the filter
                // treats as the end of the stream once it has closed.
                throw new ProtocolViolationException(string.Format("Error parsing HTTP header line: {0}", line));
            }
        }
        #endregion

        #region Output

        /// <summary>
        /// Outputs current headers
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            // Headers are written in dictionary order, which may differ from the order they
            // arrived in.
            foreach (KeyValuePair<string, HttpHeader> pair in Headers)
            {
                foreach (string val in pair.Value.Values)
                {
                    sb.AppendFormat("{0}: {1}\r\n", pair.Value.HeaderName, val);
                }
            }

            // The blank line that ends the header block is always added, even when there are no
            // headers.
            sb.Append("\r\n");
            return sb.ToString();
        }

        /// <summary>
        /// Outputs current headers to byte array
        /// </summary>
        public byte[] ToByteArray()
        {
            return HttpUtils.DefaultHttpEncoding.GetBytes(ToString());
        }
        #endregion
    }
}
