/*
 * WebClient that gives every request it creates a Timeout in milliseconds, sixty seconds unless
 * another value is given; a null request from the base class is passed back unchanged.
 */
using System;
using System.Net;

namespace SolleNix.Utils.Installer
{
    public class WebDownload : WebClient
    {
        public int Timeout { get; set; }

        public WebDownload() : this(60000)
        {
        }

        public WebDownload(int timeout) : base()
        {
            this.Timeout = timeout;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest result = base.GetWebRequest(address);
            if (result != null)
            {
                result.Timeout = this.Timeout;
            }
            return result;
        }
    }
}
