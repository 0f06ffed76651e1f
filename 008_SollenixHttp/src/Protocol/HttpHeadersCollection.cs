/*
 * Stores the headers of one HTTP message in a dictionary keyed by the lower-cased header name,
 * while each HttpHeader keeps the name as first written, so output keeps its original casing. The
 * stream constructor reads header lines up to the blank line that ends the block and splits each
 * at its first colon; a repeated name appends to the value list of one header. Typed getters go
 * through GetHeader, which joins several values with "; ". ToString writes each value back as its
 * own line and ends with the blank line that HttpBase places after the status line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;

namespace Sollenix.Http.Protocol
{
    /// <summary>
    /// Represents collection of the http headers.
    /// </summary>
    public class HttpHeadersCollection : IEnumerable<KeyValuePair<string, HttpHeader>>, ICloneable
    {
        public HttpHeadersCollection()
        {
            Headers = new Dictionary<string, HttpHeader>();
        }

        public HttpHeadersCollection(IDictionary<string, HttpHeader> headers)
        {
            Headers = headers;
        }

        public HttpHeadersCollection(Stream stream)
            : this()
        {
            // Runs after this(), so the dictionary already exists when parsed lines are added.
            LoadHeaders(stream);
        }

        /// <summary>
        /// Пары имя-значение http хедеров
        /// </summary>
        private IDictionary<string, HttpHeader> Headers { get; set; }

        /// <summary>
        /// Indexer by header name
        /// </summary>
        public HttpHeader this[string headerName]
        {
            get
            {
                // Checking first makes a missing name return null instead of throwing
                // KeyNotFoundException.
                if (!ContainsKey(headerName)) return null;
                var key = headerName.ToLower();
                return Headers[key];
            }
        }

        /// <summary>
        /// Gets the header keys
        /// </summary>
        public IEnumerable<string> Keys
        {
            get { return Headers.Keys; }
        }

        public object Clone()
        {
            if (Headers == null) return new HttpHeadersCollection();
            // Copies only the mapping: the HttpHeader objects are shared. AddHeader on an existing
            // name in the clone therefore also grows the original's value list, while SetHeader
            // and RemoveHeader change only the clone.
            var clonedMapping = new Dictionary<string, HttpHeader>(Headers);
            var clone = new HttpHeadersCollection(clonedMapping);
            return clone;
        }

        public IEnumerator<KeyValuePair<string, HttpHeader>> GetEnumerator()
        {
            return Headers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void AddHeader(string headerName, string headerValue)
        {
            var key = headerName.ToLower();
            // For example, adding "Set-Cookie" with "a=1" and then "b=2" gives one header with two
            // values. GetHeader returns "a=1; b=2", and ToString writes two separate lines.
            if (Headers.ContainsKey(key))
            {
                Headers[key].Values.Add(headerValue);
            }
            else
            {
                var header = new HttpHeader(headerName, headerValue);
                Headers.Add(key, header);
            }
        }

        public void SetHeader(string headerName, string headerValue)
        {
            // A null value removes the header. An empty string keeps the header with no values,
            // since HttpHeader drops empty values; it is then written as "Name: " and GetHeader
            // returns null for it.
            if (headerValue != null)
            {
                var header = new HttpHeader(headerName, headerValue);
                SetHeader(header);
            }
            else
            {
                RemoveHeader(headerName);
            }
        }

        public void SetHeader(HttpHeader header)
        {
            var key = header.HeaderName.ToLower();
            // Replaces the whole header, so all earlier values under this name are discarded.
            Headers[key] = header;
        }

        public void RemoveHeader(string headerName)
        {
            var key = headerName.ToLower();
            Headers.Remove(key);
        }

        public void RemoveHeaders(IEnumerable<string> headerNames)
        {
            foreach (var headerName in headerNames)
            {
                RemoveHeader(headerName);
            }
        }

        public string GetHeader(string headerName)
        {
            var key = headerName.ToLower();
            return Headers.ContainsKey(key) ? Headers[key].Value : null;
        }

        public DateTime GetHeaderDate(string headerName)
        {
            var header = GetHeader(headerName);
            if (string.IsNullOrEmpty(header))
            {
                // An absent or unparsable date yields DateTime.MinValue instead of an exception.
                return DateTime.MinValue;
            }

            DateTime result;
            if (DateTime.TryParse(header, out result))
            {
                return result;
            }

            return DateTime.MinValue;
        }

        public void SetHeaderDate(string headerName, DateTime date)
        {
            // The "r" format is RFC 1123, which labels the time as GMT, so the value is converted
            // to UTC first.
            SetHeader(headerName, date.ToUniversalTime().ToString("r"));
        }

        public int GetHeaderInt(string headerName)
        {
            // Passes -1 as the fallback value for an absent or non-numeric header.
            return NumberUtils.ToInt(GetHeader(headerName), -1);
        }

        public long GetHeaderLong(string headerName)
        {
            return NumberUtils.ToLong(GetHeader(headerName), -1);
        }

        public bool ContainsKey(string headerName)
        {
            var key = headerName.ToLower();
            return Headers.ContainsKey(key);
        }

        private void LoadHeaders(Stream stream)
        {
            // Stops at the first empty line, which ends the header block, or when no line is
            // returned. Body bytes stay in the stream for later reading.
            for (var line = stream.ReadLine(); !string.IsNullOrEmpty(line) && line.Length > 0; line = stream.ReadLine())
            {
                AddHeader(line);
            }
        }

        private void AddHeader(string line)
        {
            try
            {
                // Splitting into at most two parts keeps later colons in the value. For example,
                // "Host: a:80" gives the name "Host" and, after trimming, the value "a:80". The
                // name itself is not trimmed.
                var colonPos = line.Split(new[] { ':' }, 2);
                if (colonPos.Length != 2)
                {
                    Logger.Warn("Ignoring HTTP header line {0}", line);
                    return;
                }

                var headerName = colonPos[0];
                var headerValue = colonPos[1].Trim();

                if (string.IsNullOrEmpty(headerValue))
                {
                    Logger.Warn("Ignoring HTTP header {0} because value is empty", line);
                }

                AddHeader(headerName, headerValue);
            }
            catch (Exception)
            {
                // Any failure while adding is rethrown as ProtocolViolationException, the same
                // type the status-line parsing uses.
                throw new ProtocolViolationException(string.Format("Error parsing HTTP header line: {0}", line));
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            foreach (var header in Headers)
            {
                // A header with no values is still emitted, with an empty value.
                if (header.Value.Values.Count == 0)
                {
                    sb.AppendFormat("{0}: \r\n", header.Value.HeaderName);
                }
                else
                {
                    foreach (var headerValue in header.Value.Values)
                    {
                        sb.AppendFormat("{0}: {1}\r\n", header.Value.HeaderName, headerValue);
                    }
                }
            }
            // This blank line terminates the header block.
            sb.Append("\r\n");

            return sb.ToString();

        }

        public byte[] ToByteArray()
        {
            return HttpUtils.DefaultHttpEncoding.GetBytes(ToString());
        }
    }
}
