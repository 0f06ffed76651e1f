// Small working replacement for the filter-list web service ("InspectorService.asmx") that the gateway plug-in
// syncs its filters from (012 ValbeTor.TrafInsp.Domain.Client.ServiceClient). It serves the filter lists it is
// given over HTTP on this machine (the plug-in's service URL, http://localhost:25001), answers in the XML the
// plug-in's DTOs read, and signs each answer with MD5(request token + shared key) as the client checks.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace InspectorService
{
    public class FilterList
    {
        public long FilterId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public DateTime TimeUpdated { get; set; }
        public List<string> Rules { get; set; }
    }

    public sealed class InspectorServer : IDisposable
    {
        private const string TimeFormat = "yyyy-MM-ddTHH:mm:ss";

        private readonly HttpListener listener = new HttpListener();

        private readonly Dictionary<long, FilterList> filters;

        private readonly string key;

        private readonly Thread thread;

        /// <param name="prefix">Where to listen, e.g. http://localhost:25001/</param>
        /// <param name="key">Key shared with the client; empty for unsigned answers.</param>
        public InspectorServer(string prefix, string key, IEnumerable<FilterList> filters)
        {
            this.key = key;
            this.filters = filters.ToDictionary(f => f.FilterId);
            listener.Prefixes.Add(prefix);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                using (var response = context.Response)
                {
                    NameValueCollection form;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        form = HttpUtility.ParseQueryString(reader.ReadToEnd());

                    var xml = Answer(context.Request.Url.AbsolutePath, form);
                    if (xml == null)
                    {
                        response.StatusCode = 404;
                        continue;
                    }

                    var token = context.Request.Headers["ahzk"];
                    if (!string.IsNullOrEmpty(key) && token != null)
                        response.Headers["signature"] = Md5Hex(token + key);

                    var body = Encoding.UTF8.GetBytes(xml.ToString());
                    response.ContentType = "text/xml; charset=utf-8";
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }

        private XElement Answer(string path, NameValueCollection form)
        {
            FilterList filter;
            long id;
            long.TryParse(form["filterId"], out id);
            switch (path.Substring(path.LastIndexOf('/') + 1))
            {
                case "GetFilterList":
                    return new XElement("filters-list", filters.Values.Select(f => new XElement("filter",
                        new XElement("filter-id", f.FilterId),
                        new XElement("name", f.Name),
                        new XElement("description", f.Description),
                        new XElement("version", f.Version),
                        new XElement("time-updated", f.TimeUpdated.ToString(TimeFormat)))));
                case "CheckFilterListVersion":
                    return filters.TryGetValue(id, out filter)
                        ? new XElement("filter-version",
                            new XElement("time-updated", filter.TimeUpdated.ToString(TimeFormat)),
                            new XElement("version", filter.Version))
                        : null;
                case "GetFilterList2":
                    return filters.TryGetValue(id, out filter)
                        ? new XElement("filter",
                            new XAttribute("name", filter.Name),
                            new XAttribute("version", filter.Version),
                            new XAttribute("time-updated", filter.TimeUpdated.ToString(TimeFormat)),
                            filter.Rules.Select(r => new XElement("rule", r)))
                        : null;
                default:
                    return null;
            }
        }

        private static string Md5Hex(string text)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
