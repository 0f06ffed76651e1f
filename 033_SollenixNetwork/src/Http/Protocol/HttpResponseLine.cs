/*
 * Models an HTTP response status line by mapping the base class's three byte parts to version,
 * numeric status code and reason text. A line is either parsed from received bytes or built from
 * values. When built from values, each setter encodes its value into the matching part. The
 * getters decode lazily and cache the result, and the setters update the bytes and the cache
 * together.
 */
using System;
using System.Net;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;

namespace Sollenix.Network.Http.Protocol
{
    public class HttpResponseLine : HttpBaseStatusLine
    {
        private string m_HttpVersion;
        private int m_StatusCode;
        private string m_StatusDescription;

        public HttpResponseLine(byte[] lineBytes): base(lineBytes)
        {

        }

        /// <summary>
        /// The three setters fill the parts, so (404, "Not Found", "HTTP/1.1") gives "HTTP/1.1" in
        /// Part1, "404" in Part2 and "Not Found" in Part3.
        /// </summary>
        public HttpResponseLine(int statusCode, string statusDescription, string version)
        {
            StatusCode = statusCode;
            StatusDescription = statusDescription;
            Version = version;
        }

        public sealed override string Version { 
            get
            {
                return m_HttpVersion ?? (m_HttpVersion = HttpUtils.DefaultHttpEncoding.GetString(Part1));
            }
            set
            {
                Part1 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_HttpVersion = value;
            }
        }

        public int StatusCode
        {
            get
            {
                // Zero marks the code as not yet parsed, so a stored code of 0 is decoded again on
                // every read.
                if (m_StatusCode == 0)
                {
                    var str = HttpUtils.DefaultHttpEncoding.GetString(Part2);
                    m_StatusCode = NumberUtils.ToInt(str, -1);
                    // The code treats -1 as a parse failure and throws ProtocolViolationException
                    // with the whole line's text.
                    if (m_StatusCode == -1) 
                        throw new ProtocolViolationException(string.Format("Wrong status code value: {0}", ToString()));
                }
                return m_StatusCode;
            }
            set
            {
              // Invariant culture keeps the digits independent of the thread's culture, so 404 is
              // always written as "404".
              Part2 = HttpUtils.DefaultHttpEncoding.GetBytes(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
               m_StatusCode = value;
            }
        }

        public string StatusDescription
        {
            get
            {
                return m_StatusDescription ?? (m_StatusDescription = HttpUtils.DefaultHttpEncoding.GetString(Part3));
            }
            set
            {
                Part3 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_StatusDescription = value;
            }
        }
    }
}
