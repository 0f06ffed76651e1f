using System;
using System.IO;
using Sollenix.Commons.App;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;

namespace Sollenix.Http.Protocol
{
    /// <summary>
    /// class is responsible for http response parsing and representation.
    /// </summary>
    public class HttpResponse : HttpBase
    {
        public HttpResponse()
        {
        }

        public HttpResponse(Stream stream) : base(stream)
        {
        }

        /// <summary>
        /// A response that a server writes to its client: "200 OK" until set otherwise; the
        /// status line and headers go out before the first body byte or on <see cref="Flush"/>.
        /// </summary>
        public HttpResponse(Stream output, String version)
        {
            HttpStatusLine = new HttpResponseLine(200, "OK", version);
            m_Output = output;
        }

        private readonly Stream m_Output;
        private Stream m_ResponseStream;
        private Boolean m_HeadersWritten;

        /// <summary>
        /// Body stream of a server response; writing to it sends the headers first.
        /// </summary>
        public Stream ResponseStream
        {
            get
            {
                return m_ResponseStream ?? (m_ResponseStream = new ResponseBodyStream(this));
            }
        }

        /// <summary>
        /// Sends the headers if not sent yet and flushes the client stream.
        /// </summary>
        public void Flush()
        {
            WriteHeadersOnce();
            m_Output.Flush();
        }

        private void WriteHeadersOnce()
        {
            if (!m_HeadersWritten)
            {
                m_HeadersWritten = true;
                WriteTo(m_Output);
            }
        }

        private class ResponseBodyStream : Stream
        {
            private readonly HttpResponse m_Response;

            public ResponseBodyStream(HttpResponse response)
            {
                m_Response = response;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                m_Response.WriteHeadersOnce();
                m_Response.m_Output.Write(buffer, offset, count);
            }

            public override void Flush()
            {
                m_Response.Flush();
            }

            public override bool CanRead { get { return false; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return true; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
        }

        private HttpResponseLine ResponseLine
        {
            get
            {
                return (HttpResponseLine)HttpStatusLine;
            }
        }

        /// <summary>
        /// True when the response offers an upgrade to HTTP/2 (an Upgrade header naming h2 or h2c).
        /// </summary>
        public bool IsHttp2Upgrade
        {
            get
            {
                var upgrade = Headers.GetHeader("Upgrade");
                if (string.IsNullOrEmpty(upgrade))
                {
                    return false;
                }

                foreach (var protocol in upgrade.Split(','))
                {
                    if (protocol.Trim().StartsWith("h2", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Numeric status code of the response.
        /// </summary>
        public Int32 StatusCode
        {
            get
            {
                return ResponseLine.StatusCode;
            }
            set
            {
                ResponseLine.StatusCode = value;
            }
        }

        /// <summary>
        /// Textual status description.
        /// </summary>
        public String StatusDescription
        {
            get
            {
                return ResponseLine.StatusDescription;
            }
            set
            {
                ResponseLine.StatusDescription = value;
            }
        }

        protected override HttpBaseStatusLine ParseStatusLine(Byte[] statusLine)
        {
            return new HttpResponseLine(statusLine);
        }

        /// <summary>
        /// Unlike requests, responses with an unsupported version are only logged and are passed on
        /// unchanged.
        /// </summary>
        protected override void ValidateHttpProtocol()
        {
            if (!Protocol.HttpVersion.IsSupportedVersion(Version))
            {
                Logger.Warn("Http version is not supported: {0}", StatusLine);
            }
        }

        /// <summary>
        /// Rule filters that have matched this response.
        /// </summary>
        public String SollenixRule
        {
            get
            {
                return Headers.GetHeader("X-Sollenix-Rule");
            }
            set
            {
                Headers.SetHeader("X-Sollenix-Rule", value);
            }
        }

        /// <summary>
        /// Flag showing that this response has matched at least one filter.
        /// </summary>
        public Boolean IsSollenixFiltered
        {
            get
            {
                return Headers.ContainsKey("X-Sollenix-Filtered");
            }
            set
            {
                if (value)
                {
                    // The header value has the form "<product name>; version=<product version>".
                    String productDesc = ApplicationUtils.ProductName + "; version=" + ApplicationUtils.ProductVersion;
                    Headers.SetHeader("X-Sollenix-Filtered", productDesc);
                }
                else
                {
                    Headers.RemoveHeader("X-Sollenix-Filtered");
                }
            }
        }

        /// <summary>
        /// Every response written out carries the filtered header, including ones no rule has
        /// matched. An existing header value is kept.
        /// </summary>
        public override void WriteTo(Stream output)
        {
            if (!IsSollenixFiltered)
            {
                IsSollenixFiltered = true;
            }
            base.WriteTo(output);
        }
    }
}
