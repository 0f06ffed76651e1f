using System.IO;

namespace Sollenix.Commons.IO
{
    /// <summary>
    /// An in-memory buffer for a filtered response body, whose length is read before it is sent.
    /// </summary>
    public class ByteBufferMemoryStream : MemoryStream
    {
    }
}
