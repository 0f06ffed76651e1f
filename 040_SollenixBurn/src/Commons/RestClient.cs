namespace Sollenix.Burn.Commons
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;

    /// <summary>
    /// Posts form data to a web service.
    /// </summary>
    public abstract class RestClient
    {
        private const int TIMEOUT_MILLISECONDS = 10000;

        /// <summary>
        /// Fills the template with the URL-encoded arguments and posts it as a form; returns the answer.
        /// </summary>
        protected string Post(string url, string template, params object[] args)
        {
            var encoded = args.Select(a => (object)Uri.EscapeDataString(Convert.ToString(a) ?? string.Empty)).ToArray();
            var body = Encoding.UTF8.GetBytes(string.Format(template, encoded));
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Timeout = TIMEOUT_MILLISECONDS;
            request.ContentLength = body.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }

            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
