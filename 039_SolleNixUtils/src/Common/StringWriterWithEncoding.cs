namespace SolleNix.Utils.Common
{
    using System.IO;
    using System.Text;

    /// <summary>
    /// A StringWriter that reports the encoding it was given (UTF-8 by default), so an XML
    /// writer on it declares that encoding instead of UTF-16.
    /// </summary>
    public class StringWriterWithEncoding : StringWriter
    {
        private readonly Encoding encoding;

        public StringWriterWithEncoding() : this(new UTF8Encoding(false))
        {
        }

        public StringWriterWithEncoding(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public override Encoding Encoding => encoding;
    }
}
