/*
 * Holds an HTTP request line as the three byte parts of the base class: method, raw URI and
 * version, in that order. Each is exposed as a string. Getters decode a part once with the default
 * HTTP encoding and cache the string. Setters replace the bytes and the cached string together, so
 * the two stay in step.
 */
using System;
using Sollenix.Commons.Network;

namespace Sollenix.Http.Protocol
{
    /// <summary>
    /// class represents http request line (GET/POST/CONNECT).
    /// </summary>
    public sealed class HttpRequestLine : HttpBaseStatusLine
    {
        private String m_HttpVersion;

        private String m_Method;

        private String m_RawUri;

        public HttpRequestLine(Byte[] lineBytes)
            : base(lineBytes)
        {
        }

        public HttpRequestLine(String method, String rawUri, String version)
        {
            // Goes through the setters so each part gets both its bytes and its cached string. The
            // byte-array constructor leaves the caches empty until the first read.
            Method = method;
            RawUri = rawUri;
            Version = version;
        }

        public String Method
        {
            get
            {
                // Decoded only on the first read. After that, a change to Part1 made without this
                // setter is not seen here.
                return m_Method ??
                    (m_Method = HttpUtils.DefaultHttpEncoding.GetString(Part1));
            }
            set
            {
                Part1 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_Method = value;
            }
        }

        public String RawUri
        {
            get
            {
                return m_RawUri ??
                    (m_RawUri = HttpUtils.DefaultHttpEncoding.GetString(Part2));
            }
            set
            {
                Part2 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_RawUri = value;
            }
        }

        public override String Version
        {
            get
            {
                return m_HttpVersion ??
                    (m_HttpVersion = HttpUtils.DefaultHttpEncoding.GetString(Part3));
            }
            set
            {
                Part3 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_HttpVersion = value;
            }
        }
    }
}
