using System;
using System.Text;
using Sollenix.Commons.Network;

namespace Sollenix.Filter.Http
{
    /// <summary>
    /// Represents the Request-Line for HTTP request.
    /// </summary>
    public sealed class HttpRequestLine : HttpBaseStatusLine
    {
        /// <summary>
        /// Constructor of HttpRequestLine creates a new instance of <see cref="HttpRequestLine"/> and initializes its properties 
        /// from the raw data, containing the full Request-Line.
        /// </summary>
        /// <param name="lineBytes">The raw data for the Request-Line.</param>
        public HttpRequestLine(byte[] lineBytes)
            : base(lineBytes)
        {
        }


        /// <summary>
        /// Constructor of HttpRequestLine creates a new instance of <see cref="HttpRequestLine"/>.
        /// </summary>
        /// <param name="method">A string representing method requested by the client.</param>
        /// <param name="rawUri">String representing requested URI.</param>
        /// <param name="version">String representing the requested HTTP version.</param>
        public HttpRequestLine(string method, string rawUri, string version)
        {
            // Assigning through the properties rather than the fields also fills the raw parts, so
            // both constructors leave the parts and the cached strings in step.
            Method = method;
            RawUri = rawUri;
            Version = version;
        }

        private string m_HttpVersion;
        private string m_Method;
        private string m_RawUri;

        /// <summary>
        /// Gets or sets a string representing method requested by the client.
        /// </summary>
        public string Method
        {
            // The string is decoded from Part1 only on first read and then cached; if Part1 is
            // changed elsewhere without this setter, the cached value goes stale.
            get { return m_Method ?? (m_Method = HttpUtils.DefaultHttpEncoding.GetString(Part1)); }
            set
            {
                // The bytes are written before the cache so that a null value, which makes
                // GetBytes throw, leaves both the part and the cached string unchanged.
                Part1 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_Method = value;
            }
        }

        /// <summary>
        /// Gets or sets a string representing requested URI.
        /// </summary>
        public string RawUri
        {
            // Same lazy decode and cache as Method, but from Part2.
            get { return m_RawUri ?? (m_RawUri = HttpUtils.DefaultHttpEncoding.GetString(Part2)); }
            set
            {
                Part2 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_RawUri = value;
            }
        }

        /// <summary>
        /// Gets or sets a string representing requested HTTP version.
        /// </summary>
        public override string Version
        {
            // Same lazy decode and cache as Method, but from Part3.
            get { return m_HttpVersion ?? (m_HttpVersion = HttpUtils.DefaultHttpEncoding.GetString(Part3)); }
            set
            {
                Part3 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_HttpVersion = value;
            }
        }
    }
}
