using System;
using System.Net;
using Sollenix.Commons.Network;

namespace Sollenix.Http.Protocol
{
    /// <summary>
    /// <para>Abstract class for http request and http resonse status lines.</para>
    /// <para>Has 3 parts (delimeted by spaces.)</para>
    /// <para>for example:</para>
    /// <para>"HTTP/1.1 404 Not Found"</para>
    /// <para>- is totally valid response line. First part is HTTP version; second - HTTP response code; and the last one is a reason phrase.</para>
    /// <para>"GET / HTTP/1.1"</para>
    /// <para>- is totally valid request line. First part is HTTP method; second - request path; the last one is HTTP version.</para>
    /// </summary>
    public abstract class HttpBaseStatusLine
    {
        /// <summary>
        /// Initializes empty object
        /// </summary>
        protected HttpBaseStatusLine()
        {
        }

        /// <summary>
        /// HTTP method (GET, POST, PUT and so on) or HTTP version
        /// </summary>
        private byte[] m_Part1;

        /// <summary>
        /// Request path or response code
        /// </summary>
        private byte[] m_Part2;

        /// <summary>
        /// HTTP version or response reason phrase
        /// </summary>
        private byte[] m_Part3;

        protected HttpBaseStatusLine(byte[] lineBytes)
        {
            if (lineBytes == null || lineBytes.Length == 0)
            {
                throw new ProtocolViolationException("Line cannot be empty");
            }

            // The second space is searched for starting after the first one. Any further spaces
            // stay inside part 3, so a reason phrase like "Not Found" is kept whole.
            var firstSpaceIndex = Array.IndexOf(lineBytes, (byte)' ');
            var lastSpaceIndex = Array.IndexOf(lineBytes, (byte)' ', firstSpaceIndex + 1);
            // A leading space (index 0) or no space at all (-1) leaves no first part, so the line
            // is rejected.
            if (firstSpaceIndex <= 0)
            {
                throw new ProtocolViolationException(string.Format("Http base line violates protocol: {0}", HttpUtils.DefaultHttpEncoding.GetString(lineBytes)));
            }
            var lineLength = lineBytes.Length;
            // Trailing CR and LF bytes are trimmed off the length. Index 0 is never trimmed.
            for (var i = lineBytes.Length - 1; i > 0; i--)
            {
                if (lineBytes[i] != '\r' && lineBytes[i] != '\n') break;
                lineLength--;
            }

            // A two-part line such as "HTTP/1.1 200" ends part 2 at the trimmed end, and part 3 is
            // empty.
            if (lastSpaceIndex <= 0)
            {
                lastSpaceIndex = lineLength;
            }

            m_Part1 = new byte[firstSpaceIndex];
            m_Part2 = new byte[lastSpaceIndex - firstSpaceIndex - 1];

            Buffer.BlockCopy(lineBytes, 0, m_Part1, 0, m_Part1.Length);
            Buffer.BlockCopy(lineBytes, firstSpaceIndex + 1, m_Part2, 0, m_Part2.Length);

            if (lineLength > lastSpaceIndex)
            {
                m_Part3 = new byte[lineLength - lastSpaceIndex - 1];
                Buffer.BlockCopy(lineBytes, lastSpaceIndex + 1, m_Part3, 0, m_Part3.Length);
                return;
            }

            m_Part3 = new byte[0];
        }
        /// <summary>
        /// Http status line part#1 string
        /// </summary>
        protected byte[] Part1
        {
            get { return m_Part1; }
            set { m_Part1 = value; }
        }

        /// <summary>
        /// Http status line part#2 string
        /// </summary>
        protected byte[] Part2
        {
            get { return m_Part2; }
            set { m_Part2 = value; }
        }

        /// <summary>
        /// Http status line part#3 string
        /// </summary>
        protected byte[] Part3
        {
            get { return m_Part3; }
            set { m_Part3 = value; }
        }

        /// <summary>
        /// HTTP protocol version
        /// </summary>
        public abstract string Version { get; set; }

        public override string ToString()
        {
            return HttpUtils.DefaultHttpEncoding.GetString(ToByteArray());
        }

        public byte[] ToByteArray()
        {
            // One separator space when part 3 is empty, two otherwise. For example "GET /
            // HTTP/1.1": 3+1+8+2 = 14 bytes, with no trailing CRLF.
            var result = new byte[Part1.Length + Part2.Length + Part3.Length + (Part3.Length > 0 ? 2 : 1)];
            Buffer.BlockCopy(Part1, 0, result, 0, Part1.Length);
            result[Part1.Length] = (byte)' ';
            Buffer.BlockCopy(Part2, 0, result, Part1.Length + 1, Part2.Length);
            if (Part3.Length > 0)
            {
                result[Part1.Length + Part2.Length + 1] = (byte)' ';
                Buffer.BlockCopy(Part3, 0, result, Part1.Length + Part2.Length + 2, Part3.Length);
            }
            return result;
        }
    }
}
