/*
 * Specialises HttpBase for server responses. The status line is parsed as an HttpResponseLine,
 * whose code and description are exposed, and an unsupported HTTP version is only logged as a
 * warning, not rejected.
 */
using System;
using System.IO;
using System.Net;
using Sollenix.Commons.Lang;

namespace Sollenix.Network.Http.Protocol
{
    public class HttpResponse : HttpBase
    {
        public HttpResponse()
        {
        }

        public HttpResponse(Stream stream) : 
            base(stream)
        {
        }

        /// <summary>
        /// Casts the shared status line, which the parser or a subclass constructor sets to an
        /// HttpResponseLine.
        /// </summary>
        private HttpResponseLine ResponseLine
        {
            get { return (HttpResponseLine)HttpStatusLine; }
        }

        public int StatusCode
        {
            get { return ResponseLine.StatusCode; }
        }

        public string StatusDescription
        {
            get { return ResponseLine.StatusDescription; }
        }

        protected override HttpBaseStatusLine ParseStatusLine(byte[] statusLine)
        {
            return new HttpResponseLine(statusLine);
        }

        protected override void ValidateHttpProtocol()
        {
            if (!HttpVersion.IsSupportedVersion(Version))
            {
                Logger.Warn("Http version is not supported: {0}", StatusLine);
            }
        }
    }
}
