namespace SolleNix.Utils.Network
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.CompilerServices;

    public abstract class UrlUtils
    {
        public static readonly string[] URI_BEGINS;

        private static readonly IdnMapping idnMapping;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? IsThirdPartyRequest(string requestUrl, string referrer)
        {
            var requestUri = GetUriFromUrl(requestUrl);
            var referrerUri = GetUriFromUrl(referrer);
            if (requestUri == null || referrerUri == null)
            {
                return null;
            }

            // Exact host match, so no label comparison is needed.
            if (Equals(requestUri.Host, referrerUri.Host))
            {
                return false;
            }

            var hostParts = requestUri.Host.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            var referrerParts = referrerUri.Host.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

            // Only as many labels as the shorter host has are compared, counted from the right.
            var start = hostParts.Length < referrerParts.Length ? hostParts.Length : referrerParts.Length;

            for (var i = 2; i <= start; i++)
            {
                // Indexes from the end of each array so that both hosts line up at their
                // right-hand labels.
                if (hostParts[hostParts.Length - i] == referrerParts[referrerParts.Length - i])
                {
                    continue;
                }

                return true;
            }

            // Hosts that share all compared labels, or that have only one label, count as
            // first-party.
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDomainOrSubDomain(string domainName, ICollection<string> domainNames)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUrlWithoutQuery(string originalUrl)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetHost(string url)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAbsoluteUrl(Uri baseUri, string relativeUrl)
        {
            return null;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsGeneralizedHttpProtocol(string urlToCheck)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetQueryParameters(string url)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetParametersFromPath(string rawPath, string parameterName)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Uri GetBaseUri(Uri uri)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetAuthority(object uri)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetAuthorityFromString(object url, object uriKind)
        {
            return null;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Uri GetUriFromUrl(string url)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetStringValue(object value, bool flag)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDomainName(string url)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetHttpAuthority(object uri)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UrlEncode(string stringToEscape)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UrlDecode(string str)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRelativeUri(string rawUri)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToPunycode(string unicode)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLocalPath(string url)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Uri CreateUriWithQuery(object uri, Dictionary<string, string> parameters, string delimiter = "&amp;")
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Uri AddGetParameter(Uri uri, string key, string value, string delimiter = "&amp;")
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DictionaryToQuery(IEnumerable<KeyValuePair<string, string>> parameters, string delimiter = "&")
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dictionary<string, string> AsDictionary(object value)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddPostParameter(Dictionary<string, string> parameters, string key, string value)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static UrlUtils()
        {
            // Prefixes used to recognise the start of a URI, loaded from the string resource
            // table.
            URI_BEGINS = new[] {(string)GetStringResource(52680), (string)GetStringResource(51974)};
            // A single IdnMapping shared by all callers for Unicode and punycode conversion.
            idnMapping = new IdnMapping();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStringResource(int id)
        {
            return null;
        }
    }
}
