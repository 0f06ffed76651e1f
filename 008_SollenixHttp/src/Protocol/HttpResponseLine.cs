/*
 * Represents a response status line as three base-class byte parts: version, status code and
 * reason text. Each is exposed as a typed value. Getters decode a part with the default HTTP
 * encoding on first read and cache it. Setters rewrite the bytes and the cache together. The
 * status code is parsed lazily, and text that does not yield a code throws
 * ProtocolViolationException.
 */
using System;
using System.Globalization;
using System.Net;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;

namespace Sollenix.Http.Protocol
{
    /// <summary>
    /// class is responsible for representation of the http response status line.
    /// </summary>
    public class HttpResponseLine : HttpBaseStatusLine
    {
        private String m_HttpVersion;

        private Int32 m_StatusCode;

        private String m_StatusDescription;

        public HttpResponseLine(Byte[] lineBytes)
            : base(lineBytes)
        {
        }

        public HttpResponseLine(Int32 statusCode, String statusDescription, String version)
        {
            // Uses the setters, so a built line such as (404, "Not Found", "HTTP/1.1") has its
            // bytes and cached values filled at once.
            StatusCode = statusCode;
            StatusDescription = statusDescription;
            Version = version;
        }

        public sealed override String Version
        {
            get
            {
                return m_HttpVersion ??
                    (m_HttpVersion = HttpUtils.DefaultHttpEncoding.GetString(Part1));
            }
            set
            {
                Part1 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_HttpVersion = value;
            }
        }

        /// <summary>
        /// Numeric status code of the response.
        /// </summary>
        public Int32 StatusCode
        {
            get
            {
                // Zero means "not parsed yet". A line whose code text parses to 0 is therefore
                // parsed again on every read.
                if (m_StatusCode == 0)
                {
                    String strResponseCode = HttpUtils.DefaultHttpEncoding.GetString(Part2);
                    m_StatusCode = NumberUtils.ToInt(strResponseCode, -1);
                    // -1 is the fallback passed to ToInt, so any text that ends up as -1 is
                    // rejected here instead of being returned as a code.
                    if (m_StatusCode == -1)
                    {
                        throw new ProtocolViolationException(String.Format("Wrong status code value: {0}", this));
                    }
                }
                return m_StatusCode;
            }
            set
            {
                // The invariant culture keeps the number in plain digits whatever the thread
                // culture is; for example, 404 becomes the bytes of "404".
                Part2 = HttpUtils.DefaultHttpEncoding.GetBytes(value.ToString(CultureInfo.InvariantCulture));
                m_StatusCode = value;
            }
        }

        /// <summary>
        /// Textual status description.
        /// </summary>
        public String StatusDescription
        {
            get
            {
                return m_StatusDescription ??
                    (m_StatusDescription = HttpUtils.DefaultHttpEncoding.GetString(Part3));
            }
            set
            {
                Part3 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_StatusDescription = value;
            }
        }
    }
}
