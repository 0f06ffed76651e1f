/*
 * Wraps a PFObject and owns it: Dispose disposes the wrapped object. The type and the size of the
 * first stream are captured at construction. Bytes are loaded lazily on the first StreamBytes
 * access and then cached. An object with no streams gets size 0 and an empty array, so nothing is
 * ever loaded. StreamContent decodes the bytes as UTF-8 and trims them.
 */
using Sollenix.Network.ProtocolFilter;
using System;
using System.Text;

namespace Sollenix.Network.Filter
{
    internal class PfObjectWrapper : IDisposable
    {
        #region Private Fields

        private readonly PFObject m_PfObject;
        private readonly PF_ObjectType m_PfObjectType;
        private readonly PFStream m_PfStream;
        private readonly int m_Size;

        private byte[] m_StreamBytes;

        #endregion
        #region Constructors

        public PfObjectWrapper(PFObject pfObject)
        {
            m_PfObject = pfObject;

            m_PfObjectType = pfObject.getType();

            if (pfObject.getStreamCount() < 1)
            {
                m_Size = 0;
                m_StreamBytes = new byte[0];
                return;
            }

            m_PfStream = pfObject.getStream(0);
            // The stream size is narrowed to int here, and that value also bounds the lazy load.
            m_Size = (int)m_PfStream.size();
        }

        #endregion
        #region Properties

        public int Size
        {
            get
            {
                return m_Size;
            }
        }

        public byte[] StreamBytes
        {
            get
            {
                // The first access loads m_Size bytes from stream 0; later accesses return the
                // cached array.
                return m_StreamBytes ?? (m_StreamBytes = NetworkDriverUtil.LoadBytes(m_PfStream, m_Size));
            }
        }

        public PF_ObjectType Type
        {
            get
            {
                return m_PfObjectType;
            }
        }

        public string StreamContent
        {
            get
            {
                // Size 0 returns at once without reading the stream.
                if (Size == 0)
                {
                    return string.Empty;
                }

                string str = Encoding.UTF8.GetString(StreamBytes);

                // NULs are trimmed first, then whitespace: "abc \0\0" becomes "abc ", then "abc".
                str = str.Trim('\0');
                str = str.Trim();

                return str;
            }
        }

        #endregion
        #region Internal Properties

        internal PFObject PfObject
        {
            get
            {
                return m_PfObject;
            }
        }

        #endregion
        #region Public Methods

        public void Dispose()
        {
            if (m_PfObject != null)
            {
                m_PfObject.Dispose();
            }
        }

        #endregion
    }
}
