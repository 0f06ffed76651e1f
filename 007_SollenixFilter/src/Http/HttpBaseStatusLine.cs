/*
 * Splits a raw HTTP first line into three byte segments at its first two spaces and rebuilds the
 * line from them. The byte constructor fills the parts and drops trailing CR and LF bytes. Derived
 * classes read or replace the parts through the protected properties and supply Version.
 * ToByteArray joins the parts with single spaces, and ToString decodes that with the default HTTP
 * encoding.
 */
using System;
using System.Text;
using Sollenix.Commons.Network;

namespace Sollenix.Filter.Http
{
    /// <summary>
    /// Base line S-L
    /// </summary>
    public abstract class HttpBaseStatusLine
    {
        private const byte Space = (byte)' ';

        /// <summary>
        /// The three segments are the text before the first space, the text between the first and
        /// second space, and everything after the second space, which may itself contain spaces.
        /// </summary>
        private byte[] m_Part1;
        private byte[] m_Part2;
        private byte[] m_Part3;

        /// <summary>
        /// Http version
        /// </summary>
        public abstract string Version { get; set; }

        /// <summary>
        /// Creates instance
        /// </summary>
        protected HttpBaseStatusLine() { }

        /// <summary>
        /// Creates instance from byte array
        /// </summary>
        /// <param name="lineBytes"></param>
        protected HttpBaseStatusLine(byte[] lineBytes)
        {
            if (lineBytes == null || lineBytes.Length == 0)
            {
                throw new System.Net.ProtocolViolationException("Line cannot be empty");
            }

            int firstSpace = Array.IndexOf(lineBytes, Space);
            int secondSpace = Array.IndexOf(lineBytes, Space, firstSpace + 1);

            // A line with no space, or one that starts with a space, is rejected because Part1
            // would be missing or empty.
            if (firstSpace <= 0)
            {
                throw new System.Net.ProtocolViolationException(
                    string.Format("Http base line violates protocol: {0}",
                                    HttpUtils.DefaultHttpEncoding.GetString(lineBytes))
                );
            }
            int totalLength = lineBytes.Length;
            // Trailing CR and LF bytes are counted off so they end up in no part; index 0 is never
            // trimmed. For HTTP/1.1 200 OK followed by CR LF (17 bytes), totalLength becomes 15.
            for (int i = lineBytes.Length - 1; i > 0; i--)
            {
                if (lineBytes[i] == (byte)0x0D || lineBytes[i] == '\n')
                    totalLength--;
                else
                    break;
            }
            // With only one space, Part2 runs to the end of the trimmed line and Part3 stays
            // empty.
            if (secondSpace <= 0)
            {
                secondSpace = totalLength;
            }

            m_Part1 = new byte[firstSpace];
            // In the example, firstSpace 8 and secondSpace 12 give Part1 of 8 bytes, Part2 of 12 -
            // 8 - 1 = 3 bytes (200) and Part3 of 15 - 12 - 1 = 2 bytes (OK).
            m_Part2 = new byte[secondSpace - firstSpace - 1];

            Buffer.BlockCopy(lineBytes, 0, m_Part1, 0, m_Part1.Length);
            Buffer.BlockCopy(lineBytes, firstSpace + 1, m_Part2, 0, m_Part2.Length);
            if (totalLength > secondSpace)
            {
                m_Part3 = new byte[totalLength - secondSpace - 1];
                Buffer.BlockCopy(lineBytes, secondSpace + 1, m_Part3, 0, m_Part3.Length);
            }
            else
            {
                m_Part3 = new byte[0];
            }
        }

        protected byte[] Part1
        {
            get { return m_Part1; }
            set { m_Part1 = value; }
        }

        protected byte[] Part2
        {
            get { return m_Part2; }
            set { m_Part2 = value; }
        }

        protected byte[] Part3
        {
            get { return m_Part3; }
            set { m_Part3 = value; }
        }

        public override string ToString()
        {
            return HttpUtils.DefaultHttpEncoding.GetString(ToByteArray());
        }

        /// <summary>
        /// Converts request line to byte array
        /// </summary>
        /// <returns></returns>
        public byte[] ToByteArray()
        {
            // One separator always follows Part1, and a second only when Part3 is non-empty. The
            // example rebuilds to 8 + 3 + 2 + 2 = 15 bytes, with no CR or LF appended.
            var result = new byte[Part1.Length + Part2.Length + Part3.Length + (Part3.Length > 0 ? 2 : 1)];

            Buffer.BlockCopy(Part1, 0, result, 0, Part1.Length);
            result[Part1.Length] = Space;
            Buffer.BlockCopy(Part2, 0, result, Part1.Length + 1, Part2.Length);

            if (Part3.Length > 0)
            {
                result[Part1.Length + Part2.Length + 1] = Space;
                Buffer.BlockCopy(Part3, 0, result, Part1.Length + Part2.Length + 2, Part3.Length);
            }

            return result;
        }
    }
}
