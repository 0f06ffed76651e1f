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

        private HttpResponseLine ResponseLine
        {
            get
            {
                return (HttpResponseLine)HttpStatusLine;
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
            if (!HttpVersion.IsSupportedVersion(Version))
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
