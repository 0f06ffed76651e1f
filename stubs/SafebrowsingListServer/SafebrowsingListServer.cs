// Stand-in for the maker's safe-browsing list service (the data and hash URLs in
// 010 SafebrowsingConstants): a small local HTTP server that speaks the list protocol the
// client in 010 parses. It serves one add chunk per list, built from the url expressions it is
// given (SHA-256 host keys and 4-byte prefixes), and answers full-hash requests for them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Stubs.Safebrowsing
{
    public sealed class SafebrowsingListServer : IDisposable
    {
        private const int CHUNK_NUMBER = 1;
        private const int PREFIX_SIZE = 4;
        private static readonly Encoding ENCODING = Encoding.GetEncoding("iso-8859-1");

        private readonly Dictionary<string, List<string>> m_Lists;
        private readonly HttpListener m_Listener = new HttpListener();
        private Thread m_Thread;

        /// <param name="lists">List name to its url expressions, e.g. "malware.example.org/"</param>
        /// <param name="port">Port on 127.0.0.1 (0: any free port)</param>
        public SafebrowsingListServer(IDictionary<string, IEnumerable<string>> lists, int port = 0)
        {
            m_Lists = lists.ToDictionary(pair => pair.Key, pair => pair.Value.ToList());
            Port = port;
            if (Port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + Port;
            m_Listener.Prefixes.Add(BaseUrl + "/");
        }

        public int Port { get; private set; }

        /// <summary>Base url that the client's service setting points at</summary>
        public string BaseUrl { get; private set; }

        /// <summary>Number of data requests served</summary>
        public int DataRequests { get; private set; }

        public void Start()
        {
            m_Listener.Start();
            m_Thread = new Thread(Serve) { IsBackground = true, Name = "SafebrowsingListServer" };
            m_Thread.Start();
        }

        public void Dispose()
        {
            try
            {
                m_Listener.Stop();
                m_Listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                byte[] body;
                using (var ms = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }

                var path = context.Request.Url.AbsolutePath;
                byte[] answer;
                if (path.EndsWith("/sfbrdata.html"))
                {
                    DataRequests++;
                    answer = ENCODING.GetBytes(AnswerData(ENCODING.GetString(body)));
                }
                else if (path.StartsWith("/chunks/"))
                {
                    answer = AnswerChunk(Uri.UnescapeDataString(path.Substring("/chunks/".Length)));
                }
                else if (path.EndsWith("/sfbrhash.html"))
                {
                    answer = AnswerHash(body);
                }
                else
                {
                    answer = null;
                }

                context.Response.StatusCode = answer == null ? 404 : 200;
                if (answer != null)
                {
                    context.Response.ContentLength64 = answer.Length;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                }
                context.Response.Close();
            }
        }

        /// <summary>
        /// "listname;a:1-3:s:2" lines in; a redirect to the chunk for every list whose chunk the
        /// client does not hold yet out.
        /// </summary>
        private string AnswerData(string request)
        {
            // The n: line always asks for the next poll after 1800 seconds, and each list the
            // server knows gets an i: line and at most one u: redirect, always to its single add
            // chunk, since this stub serves no other chunk.
            var result = new StringBuilder("n:1800\n");
            foreach (var line in request.Split('\n'))
            {
                var parts = line.Split(';');
                if (parts.Length != 2 || !m_Lists.ContainsKey(parts[0]))
                {
                    continue;
                }
                result.Append("i:").Append(parts[0]).Append('\n');
                if (!HoldsAddChunk(parts[1]))
                {
                    result.Append("u:127.0.0.1:").Append(Port).Append("/chunks/").Append(parts[0]).Append('\n');
                }
            }
            return result.ToString();
        }

        private static bool HoldsAddChunk(string chunks)
        {
            if (!chunks.StartsWith("a:"))
            {
                return false;
            }
            // Only the add ranges before ":s:" are read; sub chunk ranges are ignored. For
            // "a:1-3:s:2" the ranges are "1-3", which covers chunk 1, so no redirect is sent;
            // "a:2-5" gives false. A lone number such as "1" is parsed as both ends of a range.
            var ranges = chunks.Substring(2).Split(new[] { ":s:" }, StringSplitOptions.None)[0];
            foreach (var range in ranges.Split(','))
            {
                var ends = range.Split('-');
                int from, to;
                if (int.TryParse(ends[0], out from) && int.TryParse(ends[ends.Length - 1], out to) && from <= CHUNK_NUMBER && CHUNK_NUMBER <= to)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// "a:number:prefixSize:length" and the chunk: per host key 4 bytes, a prefix count and the prefixes.
        /// </summary>
        private byte[] AnswerChunk(string listName)
        {
            List<string> expressions;
            if (!m_Lists.TryGetValue(listName, out expressions))
            {
                return null;
            }
            var data = new MemoryStream();
            foreach (var group in expressions.GroupBy(HostKeyOf))
            {
                data.Write(Sha256(group.Key), 0, 4);
                data.WriteByte((byte)group.Count());
                foreach (var expression in group)
                {
                    data.Write(Sha256(expression), 0, PREFIX_SIZE);
                }
            }
            // Each list is served as add chunk 1 whatever the client asks for, and the length in
            // the header is the byte count of the host key data that follows it.
            var head = ENCODING.GetBytes(string.Format("a:{0}:{1}:{2}\n", CHUNK_NUMBER, PREFIX_SIZE, data.Length));
            return head.Concat(data.ToArray()).ToArray();
        }

        /// <summary>
        /// "prefixSize:length" and the prefixes in; "listname:chunk:length" and the full hashes out.
        /// </summary>
        private byte[] AnswerHash(byte[] request)
        {
            var lineEnd = Array.IndexOf(request, (byte)'\n');
            if (lineEnd < 0)
            {
                return new byte[0];
            }
            // Only the prefix size before the colon is read here; the length after it is ignored.
            // Prefixes are taken in steps of that size up to the end of the body, and a trailing
            // partial prefix is dropped: for "4:8\n" and 8 bytes, two prefixes are checked.
            var size = int.Parse(ENCODING.GetString(request, 0, lineEnd).Split(':')[0]);
            var result = new MemoryStream();
            for (var offset = lineEnd + 1; offset + size <= request.Length; offset += size)
            {
                foreach (var list in m_Lists)
                {
                    var hashes = list.Value.Select(Sha256).Where(hash => StartsWith(hash, request, offset, size)).ToList();
                    if (hashes.Count == 0)
                    {
                        continue;
                    }
                    // All full hashes of a list that match one prefix are reported under chunk 1
                    // in a single block of 32 bytes per hash, so two matches give
                    // "listname:1:64\n" and 64 bytes.
                    var head = ENCODING.GetBytes(string.Format("{0}:{1}:{2}\n", list.Key, CHUNK_NUMBER, hashes.Count * 32));
                    result.Write(head, 0, head.Length);
                    hashes.ForEach(hash => result.Write(hash, 0, hash.Length));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Host key text of an expression: its host's last two labels and a slash.
        /// </summary>
        private static string HostKeyOf(string expression)
        {
            var host = expression.Split('/')[0];
            var labels = host.Split('.');
            return (labels.Length <= 2 ? host : string.Join(".", labels, labels.Length - 2, 2)) + "/";
        }

        private static bool StartsWith(byte[] hash, byte[] buffer, int offset, int size)
        {
            for (var i = 0; i < size; i++)
            {
                if (hash[i] != buffer[offset + i])
                {
                    return false;
                }
            }
            return true;
        }

        private static byte[] Sha256(string text)
        {
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(ENCODING.GetBytes(text));
            }
        }
    }
}
