/*
 * Models the first line of an HTTP request by mapping the base class's three byte parts to method,
 * raw URI and version strings. Each getter decodes its part with the default HTTP encoding on
 * first read and caches the string. Each setter writes the encoded bytes back and replaces the
 * cache, so both views stay in step.
 */
using System.Text;
using Sollenix.Commons.Network;

namespace Sollenix.Network.Http.Protocol
{
    public class HttpRequestLine : HttpBaseStatusLine
    {
        /// <summary>
        /// Each cache stays null until its first read or set, and only these setters refresh it.
        /// </summary>
        private string m_HttpVersion;
        private string m_Method;
        private string m_RawUri;

        public HttpRequestLine(byte[] lineBytes) : base(lineBytes)
        {
        }

        public string Method
        {
            get
            {
                return m_Method ?? (m_Method = HttpUtils.DefaultHttpEncoding.GetString(Part1));
            }
            set
            {
                Part1 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_Method = value;
            }
        }

        public string RawUri
        {
            get
            {
                return m_RawUri ?? (m_RawUri = HttpUtils.DefaultHttpEncoding.GetString(Part2));
            }
            set
            {
                Part2 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_RawUri = value;
            }
        }


        public override string Version
        {
            get
            {
                return m_HttpVersion ?? (m_HttpVersion = HttpUtils.DefaultHttpEncoding.GetString(Part3));
            }
            set
            {
                Part3 = HttpUtils.DefaultHttpEncoding.GetBytes(value);
                m_HttpVersion = value;
            }
        }
    }
}
