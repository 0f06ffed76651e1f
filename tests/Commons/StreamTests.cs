using System.IO;
using System.Text;
using NUnit.Framework;
using Sollenix.Commons.IO;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class StreamTests
    {
        [Test]
        public void ChunkedBodyWrittenByOneStreamIsDecodedByAnother()
        {
            var wire = new MemoryStream();
            using (var writer = new ChunkedStream(wire))
            {
                IoUtils.Write(writer, Encoding.ASCII.GetBytes("Hello, "));
                IoUtils.Write(writer, Encoding.ASCII.GetBytes("chunked world"));
            }

            Assert.AreEqual("7\r\nHello, \r\nD\r\nchunked world\r\n0\r\n\r\n", Encoding.ASCII.GetString(wire.ToArray()));

            var body = Encoding.ASCII.GetBytes("3;ext=1\r\nabc\r\n0\r\nTrailer: x\r\n\r\nNEXT");
            var input = new MemoryStream(body);
            Assert.AreEqual("abc", Encoding.ASCII.GetString(new ChunkedStream(input).ReadToEnd()));
            Assert.AreEqual("NEXT", input.ReadLine());
        }

        [Test]
        public void ChunkedReaderRejectsBadSizeLine()
        {
            var input = new MemoryStream(Encoding.ASCII.GetBytes("zz\r\nabc\r\n"));
            Assert.Throws<IOException>(() => new ChunkedStream(input).ReadToEnd());
        }

        [Test]
        public void PeekedBytesAreReadAgainAndCountingStopsAtTheLength()
        {
            var counting = new CountingStream(new MemoryStream(Encoding.ASCII.GetBytes("<html>body</html>tail")), 17);
            var peeking = new PeekingStream(counting);
            var start = new byte[6];

            Assert.AreEqual(6, peeking.Peek(start, 0, 6));
            Assert.AreEqual("<html>", Encoding.ASCII.GetString(start));
            Assert.AreEqual("<html>body</html>", Encoding.ASCII.GetString(peeking.ReadToEnd()));
            Assert.AreEqual(17, counting.BytesRead);
        }

        [Test]
        public void NumbersAndLinesKeepTheirWireForm()
        {
            var stream = new MemoryStream();
            IoUtils.WriteUShort(stream, 0x0102, isLittleEndian: false);
            IoUtils.WriteULong(stream, 0x0A0B, isLittleEndian: true);
            IoUtils.Write(stream, "GET / HTTP/1.1\r\n\r\n", Encoding.ASCII);
            CollectionAssert.AreEqual(new byte[] { 1, 2, 0x0B, 0x0A, 0, 0, 0, 0, 0, 0 }, IoUtils.ResizeByteArray(stream.ToArray(), 10));

            stream.Position = 0;
            Assert.AreEqual(0x0102, IoUtils.ReadUShort(stream, isLittleEndian: false));
            Assert.AreEqual(0x0A0BUL, IoUtils.ReadULong(stream, isLittleEndian: true));
            Assert.AreEqual("GET / HTTP/1.1", stream.ReadLine());
            Assert.IsTrue(stream.ReadLineBytes().IsEmptyOrWhitespace());
            Assert.IsNull(stream.ReadLine());
            Assert.Throws<EndOfStreamException>(() => IoUtils.ReadUShort(stream, false));
        }
    }
}
