/*
 * Splits the raw bytes of an HTTP first line into three byte parts at its first two spaces, and
 * joins them back with single spaces. Subclasses read and replace the parts through the protected
 * properties. ToString decodes the rebuilt bytes with the default HTTP encoding. The rebuilt line
 * ends without CR or LF, so any line ending must be added by the caller.
 */
using System;
using System.Net;
using Sollenix.Commons.Network;

namespace Sollenix.Network.Http.Protocol
{
    /// <summary>
    /// Base http request or response status line (first line of the message). 
    /// </summary>
    public abstract class HttpBaseStatusLine
    {
        protected HttpBaseStatusLine()
        {
        }

        /// <summary>
        /// Parses HTTP request line.
        /// </summary>
        /// <param name="lineBytes">Http message bytes</param>
        protected HttpBaseStatusLine(byte[] lineBytes)
        {
            // Null or empty input raises the same ProtocolViolationException type as a malformed
            // line, so callers handle both the same way.
            if (lineBytes == null || lineBytes.Length == 0)
            {
                throw new ProtocolViolationException("Line cannot be empty");
            }

            // Only the first two spaces split the line, so Part3 keeps any later spaces, such as a
            // status text "Not Found". A line with fewer than two spaces, or one that starts with
            // a space, fails the check below.
            int idx1 = Array.IndexOf(lineBytes, (byte) ' ');
            int idx2 = Array.IndexOf(lineBytes, (byte) ' ', idx1 + 1);
            if (idx1 <= 0 || idx2 <= 0)
            {
                throw new ProtocolViolationException(
                    string.Format("Http base line violates protocol: {0}",
                                  HttpUtils.DefaultHttpEncoding.GetString(lineBytes)));
            }

            int len = lineBytes.Length;

            // Trailing CR and LF bytes are counted off the end so that Part3 leaves out the line
            // ending.
            for (int i = lineBytes.Length - 1; i > 0; i--)
            {
                if (lineBytes[i] == 13 || lineBytes[i] == 10)
                {
                    len--;
                }
                else
                {
                    break;
                }
            }

            // For "GET /a HTTP/1.1\r\n" (17 bytes), idx1 is 3, idx2 is 6 and len is 15. This gives
            // "GET", "/a" (6-3-1 = 2 bytes) and "HTTP/1.1" (15-6-1 = 8 bytes).
            m_Part1 = new byte[idx1];
            // Two adjacent spaces give an empty Part2.
            m_Part2 = new byte[idx2 - idx1 - 1];

            Buffer.BlockCopy(lineBytes, 0, m_Part1, 0, m_Part1.Length);
            Buffer.BlockCopy(lineBytes, idx1 + 1, m_Part2, 0, m_Part2.Length);

            if (len > idx2)
            {
                m_Part3 = new byte[len - idx2 - 1];
                Buffer.BlockCopy(lineBytes, idx2 + 1, m_Part3, 0, m_Part3.Length);
            }
            else
            {
                m_Part3 = new byte[0];
            }
        }

        #region Parts

        private byte[] m_Part1;
        private byte[] m_Part2;
        private byte[] m_Part3;

        /// <summary>
        /// Either http method or version
        /// </summary>
        protected byte[] Part1
        {
            get { return m_Part1; }
            set { m_Part1 = value; }
        }

        /// <summary>
        /// Request ULR or status code
        /// </summary>
        protected byte[] Part2
        {
            get { return m_Part2; }
            set { m_Part2 = value; }
        }

        /// <summary>
        /// Http protocol version or status description
        /// </summary>
        protected byte[] Part3
        {
            get { return m_Part3; }
            set { m_Part3 = value; }
        }
        #endregion

        #region Props

        /// <summary>
        /// Http version
        /// </summary>
        public abstract string Version { get; set; }
    
        #endregion

        #region Methods

        /// <summary>
        /// Gets string representation of this status line
        /// </summary>
        public override string ToString()
        {
            return HttpUtils.DefaultHttpEncoding.GetString(ToByteArray());
        }

        /// <summary>
        /// Gets request line as byte array
        /// </summary>
        public byte[] ToByteArray()
        {
            // The two extra bytes are the separating spaces. The three parts from the example
            // above rebuild to 15 bytes, without the stripped CR/LF.
            var requestLineBytes = new byte[Part1.Length + Part2.Length + Part3.Length + 2];

            Buffer.BlockCopy(Part1, 0, requestLineBytes, 0, Part1.Length);
            requestLineBytes[Part1.Length] = (byte) ' ';

            Buffer.BlockCopy(Part2, 0, requestLineBytes, Part1.Length + 1, Part2.Length);
            requestLineBytes[Part1.Length + Part2.Length + 1] = (byte) ' ';

            Buffer.BlockCopy(Part3, 0, requestLineBytes, Part1.Length + Part2.Length + 2, Part3.Length);

            return requestLineBytes;
        }
        #endregion
    }
}
