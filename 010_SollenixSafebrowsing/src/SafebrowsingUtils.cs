/*
 * Shared helpers for URL lookups. They join and parse comma-separated number lists with ranges,
 * derive 32-bit host keys and host/path lookup expressions from a URI, hash text, parse integers,
 * and read or copy streams. Every text-to-byte conversion goes through DefaultEncoding, so hashing
 * and line reading agree on one byte per character. Host keys are the first four bytes of a
 * SHA-256 digest, read big-endian through ToInt(byte[], int). The expression methods pair each
 * host prefix with each path suffix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Sollenix.Commons.Cryptography;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;

namespace Sollenix.Safebrowsing
{
    #region Type definition

    public enum ChunkType
    {
        Add,
        Sub
    }

    #endregion

    public class SafebrowsingUtils
    {
        #region Public properties

        /// <summary>
        /// Gets DefaultEncoding
        /// </summary>
        public static Encoding DefaultEncoding
        {
            get
            {
                // The encoding is looked up again on each access. ISO-8859-1 maps every byte value
                // to exactly one char, so ReadLine and hashing work byte for char.
                return Encoding.GetEncoding("ISO-8859-1");
            }
        }

        #endregion

        #region Join methods

        /// <summary>
        /// Prepends the delimiter before every item and then drops the first character. For
        /// example, 1,2,3 with ',' builds ",1,2,3" and returns "1,2,3". An empty sequence returns
        /// an empty string.
        /// </summary>
        public static string Join(char delimiter, IEnumerable<int> array)
        {
            var builder = new StringBuilder();
            using (var enumerator = array.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    builder.Append(delimiter);
                    builder.Append(enumerator.Current);
                }
            }
            if (builder.Length == 0)
            {
                return string.Empty;
            }
            return builder.Remove(0, 1).ToString();
        }

        /// <summary>
        /// Copies the input into a new list before sorting, so the caller's sequence keeps its
        /// order. Runs of consecutive values collapse to "first-last": 5,1,2,3,7 sorts to 1,2,3,5,7
        /// and gives "1-3,5,7". A duplicate breaks a run and is written again, so 1,1 gives "1,1".
        /// </summary>
        public static string JoinRangeList(IEnumerable<int> array)
        {
            var list = new List<int>(array);
            if (list.Count == 0)
            {
                return string.Empty;
            }
            if (list.Count == 1)
            {
                return list[0].ToString(CultureInfo.InvariantCulture);
            }
            list.Sort();
            var sb = new StringBuilder();
            var firstInRange = list[0];
            var lastInRange = list[0];
            for (var i = 1; i < list.Count; i++)
            {
                var nextItem = list[i];
                if ((nextItem - lastInRange) == 1)
                {
                    lastInRange = nextItem;
                }
                else
                {
                    // A run of one value is written alone, without a dash.
                    if (firstInRange < lastInRange)
                    {
                        sb.Append(firstInRange);
                        sb.Append("-");
                        sb.Append(lastInRange);
                        sb.Append(",");
                    }
                    else
                    {
                        sb.Append(firstInRange);
                        sb.Append(",");
                    }
                    firstInRange = nextItem;
                    lastInRange = nextItem;
                }
            }
            // The last open run is written after the loop, because the loop only writes out a run
            // when a gap follows it.
            sb.Append(firstInRange);
            if (firstInRange < lastInRange)
            {
                sb.Append("-");
                sb.Append(lastInRange);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reverses JoinRangeList, so "1-3,5" gives 1,2,3,5. Values keep first-seen order without
        /// duplicates, and a reversed range such as "3-1" is expanded from low to high. Parts that
        /// fail to parse, are negative, or contain more than one dash are skipped. An empty string
        /// yields an empty list, and a null argument throws on Split.
        /// </summary>
        public static List<int> SplitRangeList(string array)
        {
            var result = new List<int>();
            var seen = new HashSet<int>();
            var s = array.Split(',');
            foreach (var str in s)
            {
                if (str.Contains("-"))
                {
                    var digits = str.Split('-');
                    if (digits.Length == 2)
                    {
                        var x = ToInt(digits[0]);
                        var y = ToInt(digits[1]);
                        // ToInt returns -1 on failure, so this check also discards ends that do
                        // not parse.
                        if (x >= 0 && y >= 0)
                        {
                            // A long counter lets the loop end when the upper bound is
                            // int.MaxValue, where an int counter would wrap around before passing
                            // it.
                            for (long i = Math.Min(x, y); i <= Math.Max(x, y); i++)
                            {
                                var value = (int)i;
                                if (seen.Add(value))
                                {
                                    result.Add(value);
                                }
                            }
                        }
                    }
                }
                else
                {
                    var x = ToInt(str);
                    if (x >= 0 && seen.Add(x))
                    {
                        result.Add(x);
                    }
                }
            }
        
            return result;
        }

        #endregion

        #region Exception source

        /// <summary>
        /// Gets source exception
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <returns></returns>
        public static Exception GetSourceException(Exception ex)
        {
            // Follows InnerException recursively and returns the innermost exception, or ex itself
            // when it has no inner exception.
            if (ex.InnerException == null)
            {
                return ex;
            }
            return GetSourceException(ex.InnerException);
        }

        #endregion

        #region Status code

        /// <summary>
        /// Returns -1 when there is no exception or when its Response is absent or not an
        /// HttpWebResponse. Otherwise it returns the numeric HTTP status, such as 503.
        /// </summary>
        public static int GetStatusCode(WebException webException)
        {
            if (webException == null)
            {
                return -1;
            }

            var response = webException.Response as HttpWebResponse;
            if (response == null)
            {
                return -1;
            }

            return (int)response.StatusCode;
        }

        #endregion

        #region Hash URIs

        /// <summary>
        /// Builds 32-bit keys from SHA-256 hashes of the host, optionally with "/" appended. An IP
        /// host yields one key. A domain name yields keys for its last three and last two
        /// dot-separated components, plus the full host when that differs. With the slash,
        /// "a.b.example.com/" gives "b.example.com/", "example.com/" and "a.b.example.com/". A key
        /// for the first resolved address is appended last whenever resolution returns any
        /// addresses.
        /// </summary>
        public static List<int> GetHostKeys(Uri uri, bool useTrailingSlash = true)
        {
            var hash = useTrailingSlash ? 
                (uri.DnsSafeHost + "/") : 
                (uri.DnsSafeHost);

            // IP hosts return here, so DNS resolution happens only for domain names.
            if (uri.HostNameType == UriHostNameType.IPv4 || 
                uri.HostNameType == UriHostNameType.IPv6)
            {
                // Host is IP address
                return new List<int> { HostKeyToInt(hash) };
            }
                    
            // Host is domain name
            var hostComponents = hash.Split('.');
            var hostKeys = new List<int>();
            // Add host key with max two components
            if (hostComponents.Length <= 2)
            {
                // With two or fewer components, the full string is the only name key.
                hostKeys.Add(HostKeyToInt(hash));
            }
            else
            {
                hostKeys.AddRange(new List<int>
                {
                    HostKeyToInt(string.Join(".", hostComponents, hostComponents.Length - 3, 3)),
                    HostKeyToInt(string.Join(".", hostComponents, hostComponents.Length - 2, 2))
                });

                var fullHostKey = HostKeyToInt(hash);
                // With exactly three components, the full host equals the three-component key, so
                // this check keeps it from being added twice.
                if (!hostKeys.Contains(fullHostKey))
                {
                    // Add full host key
                    hostKeys.Add(fullHostKey);
                }
            }

            // Resolution uses the bare host, and the resolved address text is hashed without a
            // trailing slash even when useTrailingSlash is true.
            var resolvResult = DnsUtils.ResolveHostQuietly(uri.DnsSafeHost);

            if (resolvResult != null && resolvResult.Length > 0)
            {
                hostKeys.Add(HostKeyToInt(resolvResult[0].ToString()));
            }

            return hostKeys;
        }

        public static string GetHostKeysConcatString(string hostname)
        {
            var uriString = string.Format("http://{0}", hostname);
            Uri uri;
            if (!Uri.TryCreate(uriString, UriKind.Absolute, out uri))
            {
                return null;
            }

            var hexHashes = GetHostKeys(uri, false).Select(a => a.ToString("X2"));
            return StringUtils.Join("/", hexHashes);
        }

        /// <summary>
        /// The key depends only on the first four bytes of the digest, read as a big-endian int.
        /// </summary>
        private static int HostKeyToInt(string hostKey)
        {
            var bytes = Sha256Utils.ComputeHash(DefaultEncoding.GetBytes(hostKey));
            return ToInt(bytes, 0);
        }

        #endregion

        #region Lookup URIs

        /// <summary>
        /// Pairs every host prefix with every path suffix, with hosts in the outer loop. For
        /// example, hosts "a.b.com" and "b.com" with paths "/x?q", "/x" and "/" give six strings,
        /// starting with "a.b.com/x?q".
        /// </summary>
        public static List<string> GetSuffixPrefixExpressions(Uri uri, int maxHostPrefixes, int maxPathSuffixes)
        {
            var result = new List<string>();

            var hostPrefixes = GetHostPrefixComponents(uri, maxHostPrefixes);
            var pathSuffixes = GetPathSuffixComponents(uri, maxPathSuffixes);

            foreach (var value in hostPrefixes)
            {
                foreach (var value1 in pathSuffixes)
                {
                    result.Add(value + value1);
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same pairing and order as GetSuffixPrefixExpressions, but returns each
        /// expression as its ComputeSha256Hash text.
        /// </summary>
        public static List<string> GetHashedSuffixPrefixExpressions(Uri uri, int maxHostPrefixes, int maxPathSuffixes)
        {
            var result = new List<string>();

            var hostPrefixes = GetHostPrefixComponents(uri, maxHostPrefixes);
            var pathSuffixes = GetPathSuffixComponents(uri, maxPathSuffixes);

            foreach (var value in hostPrefixes)
            {
                foreach (var value1 in pathSuffixes)
                {
                    result.Add(ComputeSha256Hash(value + value1));
                }
            }

            return result;
        }

        /// <summary>
        /// The full host always comes first. IP hosts and names with two or fewer components return
        /// only it. Otherwise shorter suffixes of 2, 3 and more components follow, never repeating
        /// the full host. For "a.b.c.d.com" with a limit of 4 there are 5 components, so 5 &gt; 6
        /// fails and 3 are added: "d.com", "c.d.com", "b.c.d.com".
        /// </summary>
        public static List<string> GetHostPrefixComponents(Uri uri, int maxHostPrefixes)
        {
            var result = new List<string>();
            var targetHost = uri.DnsSafeHost;
            result.Add(targetHost);

            if (uri.HostNameType == UriHostNameType.IPv6 ||
                uri.HostNameType == UriHostNameType.IPv4)
            {
                return result;
            } 
            else
            { 
                var hostComponents = targetHost.Split('.');
                if (hostComponents.Length <= 2)
                {
                    return result;
                }

                // A limit of zero or less adds no suffixes.
                var maxPrefixes = (hostComponents.Length > maxHostPrefixes + 2) ?
                    maxHostPrefixes :
                    (hostComponents.Length - 2);

                // if max prefixes (>= 2) is (N), we should get the prefixes hostComponents[-(N + 1)]...hostComponents[-1].
                for (var j = 0; j < maxPrefixes; j++)
                {
                    // Starting at index Length-2-j with a count of j+2 takes the last j+2
                    // components.
                    result.Add(string.Join(".", hostComponents, hostComponents.Length - 2 - j, j + 2));
                }
                
                return result;
            }
        }
 
        /// <summary>
        /// Entries come in this order: the path with its query, then the path alone (only when a
        /// query exists), then "/" and the leading directory prefixes ending in "/". For
        /// "/1/2/3.html?x=y" with a limit of 4, the result is "/1/2/3.html?x=y", "/1/2/3.html",
        /// "/", "/1/", "/1/2/".
        /// </summary>
        public static List<string> GetPathSuffixComponents(Uri uri, int maxPathSuffixes)
        {
            var result = new List<string>();
            var pathAndQuery = uri.GetComponents(UriComponents.PathAndQuery, UriFormat.UriEscaped);
            var query = uri.GetComponents(UriComponents.Query, UriFormat.UriEscaped);
            // GetComponents with UriComponents.Path omits the leading '/', which is why it is
            // added back below.
            var path = uri.GetComponents(UriComponents.Path, UriFormat.UriEscaped);

            if (!string.IsNullOrEmpty(pathAndQuery))
            {
                result.Add(pathAndQuery);
            }

            if (!string.IsNullOrEmpty(query))
            {
                result.Add("/" + path);
            }

            // For a root URI, only the "/" from the path-and-query entry is returned.
            if (string.IsNullOrEmpty(path))
            {
                return result;
            }

            var pathSegments = path.Split(
                new[] { '/' },
                StringSplitOptions.RemoveEmptyEntries);
            // Caps the prefix count at one less than the segment count, so the last segment never
            // becomes a directory prefix. Since j runs from 0 to maxSuffixes, at most
            // maxPathSuffixes entries are added, and a limit of zero or less adds none.
            var maxSuffixes = (pathSegments.Length - 1 < maxPathSuffixes - 1) ? pathSegments.Length - 1 : maxPathSuffixes - 1;

            for (var j = 0; j <= maxSuffixes; j++)
            {
                // Take first j path segments and concatenate them to a path string
                var suffix = j == 0 ? string.Empty : string.Join("/", pathSegments, 0, j);
                if (string.IsNullOrEmpty(suffix))
                {
                    // For empty result we use '/'
                    result.Add("/");
                }
                else
                {
                    // '/' + result + '/' for non-empty results
                    result.Add("/" + suffix + "/"); 
                }
            }

            return result;
        }

        #endregion

        #region Crypto
        /// <summary>
        /// Computes the sha-256 hash string.
        /// </summary>
        /// <param name="str">The STR.</param>
        /// <returns></returns>
        public static string ComputeSha256Hash(string str)
        {
            // Hashes the ISO-8859-1 bytes of str; the text form is whatever
            // Sha256Utils.ComputeHashString returns.
            return Sha256Utils.ComputeHashString(DefaultEncoding.GetBytes(str));
        }

        #endregion

        #region Formatting

        /// <summary>
        /// Any parse failure, including overflow or non-numeric text, returns defaultValue.
        /// Surrounding whitespace is trimmed, and parsing uses the current culture.
        /// </summary>
        public static int ToInt(string str, int defaultValue)
        {
            try
            {
                if (string.IsNullOrEmpty(str))
                {
                    return defaultValue;
                }
                return int.Parse(str.Trim());
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// A negative default lets callers such as SplitRangeList test x &gt;= 0, which rejects
        /// negative numbers in the text the same way as failures.
        /// </summary>
        public static int ToInt(string str)
        {
            return ToInt(str, -1);
        }

        /// <summary>
        /// Reads four bytes from start as a big-endian int, reversing them first on little-endian
        /// machines, so 00 00 01 02 gives 258. Requires start + 4 &lt;= bytes.Length, or Array.Copy
        /// throws.
        /// </summary>
        public static int ToInt(byte[] bytes, int start)
        {
            var check = new byte[4];
            Array.Copy(bytes, start, check, 0, 4);
            if (BitConverter.IsLittleEndian) Array.Reverse(check);
            return BitConverter.ToInt32(check, 0);
        }

        #endregion

        #region Streams

        const int BUFFER_SIZE = 4096;
        public const int LF   = 10;// Line feed char

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked for. If the stream ends
        /// early, the loop stops but the full-length array is still returned, with the unread tail
        /// left as zeros.
        /// </summary>
        public static byte[] Read(Stream input, int bytesToRead)
        {
            var buffer = new byte[bytesToRead];
            var pos    = 0;
            var left   = bytesToRead;
            while(left > 0)
            {
                var read  = input.Read(buffer, pos, left);
                pos      += read;
                left     -= read;

                if(read <= 0)
                {
                    break;
                }
            }
            return buffer;
        }

        /// <summary>
        /// Reads one byte at a time up to LF (10), which is consumed but not returned, while a
        /// preceding CR stays in the bytes. At end of stream it returns whatever was read, so an
        /// empty line and an exhausted stream both give an empty array.
        /// </summary>
        public static byte[] ReadLineBytes(Stream input)
        {
            using (var mem = new MemoryStream())
            {
                for (var r = input.ReadByte(); r != -1; r = input.ReadByte())
                {
                    var b = r;
                    switch (b)
                    {
                        // End of line
                        case LF:
                            return mem.ToArray();
                    }
                    mem.WriteByte((byte)r);
                }
                return mem.ToArray();
            }
        }

        public static string ReadLine(Stream input)
        {
            // Decodes with DefaultEncoding, giving one char per byte.
            return DefaultEncoding.GetString(ReadLineBytes(input));
        }

        public static void Write(Stream output, string text, Encoding encoding)
        {
            var bytes = encoding.GetBytes(text);
            // Writes the encoded bytes without flushing the stream.
            output.Write(bytes, 0, bytes.Length);
        }

        public static byte[] ReadToEnd(Stream input)
        {
            using(var mem = new MemoryStream())
            {
                // Uses the -1 length, so the copy reads until Read returns 0.
                Copy(input, mem);
                return mem.ToArray();
            }
        }

        public static void Copy(Stream input, Stream output)
        {
            Copy(input, output, (long)(-1));
        }

        /// <summary>
        /// A contentLength of -1 copies until the input ends, and 0 copies nothing. A positive
        /// length stops once exactly that many bytes are written, or earlier if the input ends
        /// first. Each chunk is flushed after it is written.
        /// </summary>
        public static void Copy(Stream input, Stream output, long contentLength)
        {
            #region Copy with content length

            if (contentLength == 0)
            {
                return; // nothing to copy.
            }

            var bufferSize = 
                (contentLength == -1) ? BUFFER_SIZE : 
                ((BUFFER_SIZE > contentLength) ? (int)contentLength : BUFFER_SIZE);
            var buffer = new byte[bufferSize];
            long num2 = 0;

            while (true)
            {
                var num3 = input.Read(buffer, 0, bufferSize);
                if (num3 <= 0)
                {
                    return;
                }

                output.Write(buffer, 0, num3);
                output.Flush();

                if (contentLength != -1)
                {
                    num2 += num3;
                    if (num2 == contentLength)
                    {
                        return;
                    }
                    // Shrinks the last read so it never pulls bytes past contentLength; 10000
                    // bytes are read as 4096, 4096, then 1808.
                    if ((contentLength - num2) < bufferSize)
                    {
                        bufferSize = (int)(contentLength - num2);
                    }
                }
            }

            #endregion
        }
        #endregion
    }
}
