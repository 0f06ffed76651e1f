using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace SolleNix.Utils.Rules
{
    /// <summary>
    /// Checks of user-entered e-mails, URLs, file paths and IP addresses.
    /// </summary>
    public static class ValidationUtils
    {
        private static readonly Regex EMAIL_REGEX = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$", RegexOptions.Compiled);

        /// <summary>
        /// One '@', no spaces, and a dot in the domain part.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrEmpty(email) && EMAIL_REGEX.IsMatch(email);
        }

        /// <summary>
        /// An http(s) URL, or a bare host name (with optional path) read as http.
        /// </summary>
        public static bool IsValidUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url) || url.Contains(" "))
            {
                return false;
            }

            string text = url.Contains("://") ? url : "http://" + url;
            Uri uri;
            if (!Uri.TryCreate(text, UriKind.Absolute, out uri))
            {
                return false;
            }

            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                return false;
            }

            UriHostNameType hostType = Uri.CheckHostName(uri.IdnHost);
            return hostType != UriHostNameType.Unknown && hostType != UriHostNameType.Basic;
        }

        /// <summary>
        /// A local file path becomes its file:// URI, the form the filter-list manager keys local lists by; a URI
        /// or anything that is not a local file is returned as it is.
        /// </summary>
        public static string NormalizeLocalFilePathIfNeeded(string path)
        {
            if (!path.IsLocalFile() || path.StartsWith(Uri.UriSchemeFile + ":", StringComparison.OrdinalIgnoreCase))
            {
                return path;
            }

            return new Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri;
        }

        /// <summary>
        /// A full path to a local file, given as a path or a file:// URI.
        /// </summary>
        public static bool IsLocalFile(this string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            Uri uri;
            if (Uri.TryCreate(path, UriKind.Absolute, out uri) && uri.IsFile)
            {
                return true;
            }

            try
            {
                return Path.IsPathRooted(path) && path.IndexOfAny(Path.GetInvalidPathChars()) < 0;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// An http(s) URL or a local file path.
        /// </summary>
        public static bool IsValidUrlOrFilePath(string urlOrPath)
        {
            if (string.IsNullOrWhiteSpace(urlOrPath))
            {
                return false;
            }

            return IsLocalFile(urlOrPath) || (urlOrPath.Contains("://") && IsValidUrl(urlOrPath));
        }

        /// <summary>
        /// An IPv4 or IPv6 address.
        /// </summary>
        public static bool IsValidIp(string ip)
        {
            return IsValidIpv4(ip, false) || IsValidIpv6(ip, false);
        }

        /// <summary>
        /// A dotted IPv4 address of four parts; with <paramref name="allowPort"/> an ":port" may follow.
        /// </summary>
        public static bool IsValidIpv4(string ip, bool allowPort)
        {
            if (string.IsNullOrEmpty(ip))
            {
                return false;
            }

            string address = ip;
            int colon = ip.LastIndexOf(':');
            if (allowPort && colon > 0)
            {
                if (!IsValidPort(ip.Substring(colon + 1)))
                {
                    return false;
                }

                address = ip.Substring(0, colon);
            }

            IPAddress parsed;
            return address.Split('.').Length == 4
                   && IPAddress.TryParse(address, out parsed)
                   && parsed.AddressFamily == AddressFamily.InterNetwork;
        }

        /// <summary>
        /// An IPv6 address; with <paramref name="allowPort"/> also "[address]:port".
        /// </summary>
        public static bool IsValidIpv6(string ip, bool allowPort)
        {
            if (string.IsNullOrEmpty(ip))
            {
                return false;
            }

            string address = ip;
            if (allowPort && ip.StartsWith("["))
            {
                int close = ip.IndexOf(']');
                if (close < 0)
                {
                    return false;
                }

                string rest = ip.Substring(close + 1);
                if (rest.Length > 0 && (!rest.StartsWith(":") || !IsValidPort(rest.Substring(1))))
                {
                    return false;
                }

                address = ip.Substring(1, close - 1);
            }

            IPAddress parsed;
            return address.Contains(":") && address.IndexOfAny(new[] { '[', ']' }) < 0
                   && IPAddress.TryParse(address, out parsed)
                   && parsed.AddressFamily == AddressFamily.InterNetworkV6;
        }

        private static bool IsValidPort(string port)
        {
            ushort value;
            return ushort.TryParse(port, out value) && value > 0;
        }
    }
}
