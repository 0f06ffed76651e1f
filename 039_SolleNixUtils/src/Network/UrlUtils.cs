/*
 * Static helpers for parsing, comparing and rebuilding URLs on top of System.Uri. GetUriFromUrl is
 * the common entry: it turns a string into an absolute Uri or null and reads protocol-relative
 * addresses as http. The host, path and third-party checks all build on it. Query strings become
 * decoded name-value dictionaries through AsDictionary and go back to escaped text through
 * DictionaryToQuery, and AddGetParameter and AddPostParameter combine the two. Null or unparsable
 * input mostly yields null or an empty result rather than an exception.
 */
namespace SolleNix.Utils.Network
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;

    public abstract class UrlUtils
    {
        public static readonly string[] URI_BEGINS;

        /// <summary>
        /// One shared IdnMapping with default settings, used by ToPunycode.
        /// </summary>
        private static readonly IdnMapping idnMapping;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? IsThirdPartyRequest(string requestUrl, string referrer)
        {
            var requestUri = GetUriFromUrl(requestUrl);
            var referrerUri = GetUriFromUrl(referrer);
            // Null means at least one of the two could not be read as an absolute address.
            if (requestUri == null || referrerUri == null)
            {
                return null;
            }

            // Uri lowercases DNS host names, so hosts that differ only in case compare equal here.
            if (Equals(requestUri.Host, referrerUri.Host))
            {
                return false;
            }

            var hostParts = requestUri.Host.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            var referrerParts = referrerUri.Host.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

            var start = hostParts.Length < referrerParts.Length ? hostParts.Length : referrerParts.Length;

            for (var i = 2; i <= start; i++)
            {
                if (hostParts[hostParts.Length - i] == referrerParts[referrerParts.Length - i])
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The dot is required, so "shop.example.com" matches "example.com" but "badexample.com"
        /// does not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDomainOrSubDomain(string domainName, ICollection<string> domainNames)
        {
            // True when the domain is one of the names or a subdomain of one.
            return !string.IsNullOrEmpty(domainName) && domainNames != null &&
                   domainNames.Any(d => !string.IsNullOrEmpty(d) &&
                                        (domainName.Equals(d, StringComparison.OrdinalIgnoreCase) ||
                                         domainName.EndsWith("." + d, StringComparison.OrdinalIgnoreCase)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUrlWithoutQuery(string originalUrl)
        {
            if (originalUrl == null)
                return null;
            // Cuts at whichever of '?' and '#' comes first, so "/a#x?y" gives "/a".
            int end = originalUrl.IndexOfAny(new[] { '?', '#' });
            return end < 0 ? originalUrl : originalUrl.Substring(0, end);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetHost(string url)
        {
            // Null when the text is not an absolute address.
            return GetUriFromUrl(url)?.Host;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAbsoluteUrl(Uri baseUri, string relativeUrl)
        {
            return Uri.TryCreate(baseUri, relativeUrl, out var absolute) ? absolute.AbsoluteUri : null;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsGeneralizedHttpProtocol(string urlToCheck)
        {
            // http, https and protocol-relative ("//host") addresses.
            return urlToCheck != null &&
                   (urlToCheck.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                    urlToCheck.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ||
                    urlToCheck.StartsWith("//", StringComparison.Ordinal));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetQueryParameters(string url)
        {
            var result = new Dictionary<string, string>();
            if (url == null)
                return result;
            int start = url.IndexOf('?');
            if (start < 0)
                return result;
            int end = url.IndexOf('#', start);
            string query = end < 0 ? url.Substring(start + 1) : url.Substring(start + 1, end - start - 1);
            return AsDictionary(query);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetParametersFromPath(string rawPath, string parameterName)
        {
            // The query of the path, or the whole path when it has no '?', read as parameters;
            // only the named one is kept when a name is given.
            var parameters = rawPath != null && rawPath.Contains("?") ? GetQueryParameters(rawPath) : AsDictionary(rawPath);
            if (string.IsNullOrEmpty(parameterName))
                return parameters;
            // Dictionary keys are unique, so the result holds at most one entry; the name is
            // matched case-sensitively.
            return parameters.Where(p => p.Key == parameterName).ToDictionary(p => p.Key, p => p.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Uri GetBaseUri(Uri uri)
        {
            return uri == null ? null : new Uri(GetAuthority(uri) + "/");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetAuthority(object uri)
        {
            var value = uri as Uri;
            // Anything that is not a Uri gives null.
            return value == null ? null : value.GetLeftPart(UriPartial.Authority);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetAuthorityFromString(object url, object uriKind)
        {
            // A uriKind that is not a UriKind falls back to Absolute; a relative result is
            // rejected, so the method returns an authority only for absolute addresses.
            return Uri.TryCreate(url as string, uriKind is UriKind kind ? kind : UriKind.Absolute, out var uri) && uri.IsAbsoluteUri
                ? GetAuthority(uri)
                : null;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Uri GetUriFromUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return null;
            // A protocol-relative address is read as http.
            string text = url.StartsWith("//", StringComparison.Ordinal) ? "http:" + url : url;
            // Text without a scheme, such as "example.com/path", fails the Absolute parse and
            // gives null instead of an exception.
            return Uri.TryCreate(text, UriKind.Absolute, out var uri) ? uri : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetStringValue(object value, bool flag)
        {
            // The value as text, decoded when the flag is set.
            string text = value?.ToString();
            return flag ? UrlDecode(text) : text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDomainName(string url)
        {
            // The host without a leading "www.".
            string host = GetHost(url);
            return host != null && host.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? host.Substring(4) : host;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetHttpAuthority(object uri)
        {
            var value = uri as Uri;
            return value == null ? null : Uri.UriSchemeHttp + Uri.SchemeDelimiter + value.Authority;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UrlEncode(string stringToEscape)
        {
            // EscapeDataString percent-encodes everything outside the unreserved set, so a space
            // becomes %20 and '&' becomes %26.
            return stringToEscape == null ? null : Uri.EscapeDataString(stringToEscape);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UrlDecode(string str)
        {
            // Each '+' becomes a space before unescaping, form style, so a literal plus must
            // arrive as %2B: "a+b%2Bc" gives "a b+c".
            return str == null ? null : Uri.UnescapeDataString(str.Replace('+', ' '));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRelativeUri(string rawUri)
        {
            // The path, query and fragment of an absolute address; other text is returned as is.
            var uri = GetUriFromUrl(rawUri);
            return uri == null ? rawUri : uri.PathAndQuery + uri.Fragment;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToPunycode(string unicode)
        {
            // GetAscii converts each non-ASCII label to its ASCII-compatible form and throws
            // ArgumentException for names it cannot map.
            return string.IsNullOrEmpty(unicode) ? unicode : idnMapping.GetAscii(unicode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLocalPath(string url)
        {
            // LocalPath is the unescaped path; for file addresses it is the local file system
            // path.
            return GetUriFromUrl(url)?.LocalPath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Uri CreateUriWithQuery(object uri, Dictionary<string, string> parameters, string delimiter = "&amp;")
        {
            var value = (Uri)uri;
            string query = DictionaryToQuery(parameters, delimiter);
            return new Uri(GetUrlWithoutQuery(value.AbsoluteUri) + (query.Length > 0 ? "?" + query : string.Empty) + value.Fragment);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Uri AddGetParameter(Uri uri, string key, string value, string delimiter = "&amp;")
        {
            // Existing parameters are decoded here and encoded again by DictionaryToQuery, so an
            // existing key keeps its entry with the new value. The default delimiter is the text
            // "&amp;", which AsDictionary reads back as '&'. A null uri throws
            // NullReferenceException.
            var parameters = GetQueryParameters(uri.AbsoluteUri);
            parameters[key] = value;
            return CreateUriWithQuery(uri, parameters, delimiter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DictionaryToQuery(IEnumerable<KeyValuePair<string, string>> parameters, string delimiter = "&")
        {
            if (parameters == null)
                return string.Empty;
            // Keys and values are escaped and a null value becomes empty: {"a b":"1&2"} gives
            // "a%20b=1%262".
            return string.Join(delimiter, parameters.Select(p => UrlEncode(p.Key) + "=" + UrlEncode(p.Value ?? string.Empty)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dictionary<string, string> AsDictionary(object value)
        {
            // "a=1&b=2" (or "&amp;"-separated) as decoded pairs; a name without '=' gets an empty
            // value and a later repeat of a name wins.
            var result = new Dictionary<string, string>();
            var text = value as string;
            if (string.IsNullOrEmpty(text))
                return result;
            // "&amp;" is replaced before splitting so that both separators work; empty pieces such
            // as those from "&&" are dropped.
            foreach (var pair in text.Replace("&amp;", "&").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                // Splits at the first '=' only, so "x=1=2" gives the value "1=2", and "=5" stores
                // "5" under the empty name.
                string name = GetStringValue(equals < 0 ? pair : pair.Substring(0, equals), true);
                result[name] = equals < 0 ? string.Empty : GetStringValue(pair.Substring(equals + 1), true);
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddPostParameter(Dictionary<string, string> parameters, string key, string value)
        {
            // Adds the pair and gives the whole set as a form body.
            parameters[key] = value;
            // The caller's dictionary is changed in place before being encoded with '&'.
            return DictionaryToQuery(parameters);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static UrlUtils()
        {
            URI_BEGINS = new[] {(string)GetStringResource(52680), (string)GetStringResource(51974)};
            idnMapping = new IdnMapping();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStringResource(int id)
        {
            return null;
        }
    }
}
