/*
 * Provides TLS and reverse-DNS helpers: host-name lookups with a timeout and a cache, a check of a
 * buffer's first bytes for an SSL or TLS handshake, a Schannel session-cache flush, and a way to
 * read the name in a remote server's certificate. The certificate path installs a process-wide
 * validation callback once and sends a GET that carries a marker header. The callback recognises
 * that header and stores the subject's domain in CERT_STORE under the request URI, and
 * GetCertificateNameForAddress then reads that cache. REVERSE_DNS keeps host-name results,
 * including the IP itself when a lookup fails or times out.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using Sollenix.Commons.Collections;
using Sollenix.Commons.Lang;

namespace Sollenix.Commons.Network
{
    public static class SslUtils
    {
        #region Public methods

        /// <summary>
        /// Drops the process's cached TLS sessions (Schannel), so the next request negotiates anew.
        /// Without Schannel (not Windows) there is no such cache and nothing is done.
        /// </summary>
        public static void ClearSslCache()
        {
            try
            {
                SslEmptyCache(IntPtr.Zero, 0);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        [System.Runtime.InteropServices.DllImport("schannel.dll")]
        private static extern bool SslEmptyCache(IntPtr targetName, uint flags);

        public static string GetHostName(string ip)
        {
            // A null from the cache sends the call to a fresh lookup.
            var name = REVERSE_DNS.TryGetValue(ip);

            if (name != null)
            {
                return name;
            }

            // The result is cached even when it is only the IP echoed back after a timeout or
            // failure, so a slow or unknown host is queried once and then keeps its IP as its
            // name.
            name = GetHostName(ip, REVERSE_DNS_CHECK_TIMEOUT);

            REVERSE_DNS.Add(ip, name);

            return name;
        }

        public static string GetHostName(string ip, int timeout)
        {
            try
            {
                GetHostEntryHandler dnsQeury = Dns.GetHostEntry;
                // The blocking Dns.GetHostEntry runs through a delegate's asynchronous call so the
                // wait can be bounded. On a timeout the lookup keeps running and its result is
                // dropped, since EndInvoke is never called for it.
                IAsyncResult ar = dnsQeury.BeginInvoke(ip, null, null);
                if (ar.AsyncWaitHandle.WaitOne(timeout, false))
                {
                    return dnsQeury.EndInvoke(ar).HostName;
                }
                // On timeout the caller gets the IP back, the same answer an exception gives
                // below.
                return ip;
            }
            catch
            {
                return ip; // not found, return IP
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Keys are tried in order, CN= first and then C= by default, and the value runs from just
        /// after the key to the next comma or the end of the string. For "CN=host.example, O=Org"
        /// this gives "host.example", and for "O=Org, C=US" the CN= search fails and C= gives "US".
        /// A key whose value is empty moves on to the next key, and null comes back when no key
        /// yields text.
        /// </summary>
        private static string GetDomainNameFromSubject(string subjectString, IEnumerable<string> listOfDomainKeys = null)
        {
            if (string.IsNullOrEmpty(subjectString))
            {
                throw new ArgumentException("Wrong subject string.");
            }

            string domainName = null;
            int indexOfDomainNameStart;
            int indexOfDomainNameEnd;

            // Search all possible keys
            foreach (var key in listOfDomainKeys ?? DOMAIN_NAME_KEY)
            {
                indexOfDomainNameStart = subjectString.IndexOf(key, StringComparison.Ordinal);

                if (indexOfDomainNameStart != -1)
                {
                    indexOfDomainNameStart += key.Length;
                    indexOfDomainNameEnd = subjectString.IndexOf(",", indexOfDomainNameStart, StringComparison.Ordinal);

                    if (indexOfDomainNameEnd != -1)
                    {
                        domainName = subjectString.Substring(
                            indexOfDomainNameStart,
                            indexOfDomainNameEnd - indexOfDomainNameStart);
                    }
                    else
                    {
                        domainName = subjectString.Substring(indexOfDomainNameStart);
                    }

                    if (!string.IsNullOrEmpty(domainName))
                    {
                        // Found it!
                        break;
                    }
                }
            }

            return domainName;
        }

        /// <summary>
        /// Indexes up to byte 5 without a length check, so the buffer is expected to hold at least
        /// six bytes; a null buffer returns false.
        /// </summary>
        public static bool IsSslContent(byte[] checkLine)
        {
            if (checkLine != null)
            {
                // SSL v2 Support                    
                if (checkLine[0] == 0x80)
                {
                    // Byte 0 is 0x80 here, so its low seven bits are zero and the length reduces
                    // to byte 1. For 80 2E the length is 46, which passes the check below.
                    ushort length = (ushort)(((checkLine[0] & 0x7f) << 8) | (checkLine[1] & 0xff));

                    // workaround, because it is error in standart
                    if (length > 9)
                    {
                        return true;
                    }
                    // With a length of 9 or less, byte 3 equal to 1 still counts as a handshake.
                    if (checkLine[3] == 0x01)
                    {
                        return true;
                    }
                    return false;
                }

                // SSL v3 Support
                if (checkLine[0] == 0x16)
                {
                    // For a TLS record, byte 0 is the handshake content type 0x16, byte 1 is major
                    // version 3, and byte 5 is the handshake message type, where 1 is ClientHello.
                    // So 16 03 01 00 A5 01 is accepted, and a record whose byte 5 is 2 is not.
                    if (checkLine[1] != 0x03)
                    {
                        return false;
                    }

                    if (checkLine[5] != 0x01)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        public static string GetCertificateNameForAddress(string ip, ushort port)
        {
            var uri = string.Format("https://{0}:{1}", ip, port);

            Logger.Info("Get certificate for uri: {0}", uri);

            // The callback is installed on the first call only and replaces any process-wide
            // ServicePointManager callback, so it also decides validation for every other request
            // in the process.
            if (!m_Registred)
            {
                // Create validation delegate for the service point manager
                ServicePointManager.ServerCertificateValidationCallback = ValidateRemoteCertificate;
                m_Registred = true;
            }

            // Only an address not yet cached is probed. The GET carries the marker header so the
            // handshake runs the callback, which fills CERT_STORE; the response is ignored and a
            // failure is only logged.
            if (!CERT_STORE.ContainsKey(uri))
            {
                // Establish a connection to the resource
                WebRequest request = WebRequest.Create(uri);

                // Assign a header value (used for validation override)
                request.Headers[VALIDATION_HEADER_NAME] = "exist";

                request.Method = HTTP_METHOD_GET;

                try
                {
                    using (request.GetResponse())
                    {
                        // do nothing
                    }
                }
                catch
                {
                    Logger.Verbose("Error connecting to certificate endpoint address: {0}", uri);
                }
            }

            // The key is the same string the callback reads from RequestUri.OriginalString, so
            // this lookup finds the entry it stored.
            return CERT_STORE.TryGetValue(uri);
        }

        /// <summary>
        /// Requests without the marker header get the usual rule: only a certificate with no policy
        /// errors is accepted. For a probe, a certificate with no errors or only a name mismatch
        /// has its subject's domain stored under the request URI and is accepted. The header is
        /// then removed, so a later validation on the same request falls back to the usual rule.
        /// Any exception is logged and counts as a rejection.
        /// </summary>
        private static bool ValidateRemoteCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
        {
            WebRequest request = null;

            try
            {
                request = sender as WebRequest;
                if (request == null || request.Headers.Get(VALIDATION_HEADER_NAME) == null)
                {
                    return policyErrors == SslPolicyErrors.None;
                }

                switch (policyErrors)
                {
                    case SslPolicyErrors.None:
                    case SslPolicyErrors.RemoteCertificateNameMismatch:
                        // Add certificate subject to the cache
                        CERT_STORE.Add(request.RequestUri.OriginalString, GetDomainNameFromSubject(certificate.Subject));
                        request.Headers.Remove(VALIDATION_HEADER_NAME);

                        Logger.Verbose("Certificate for {0} is valid.", request.RequestUri.OriginalString);

                        // Return valid
                        return true;
                    default:
                        Logger.Verbose("Certificate for {0} is not valid.", request.RequestUri.OriginalString);

                        return false;
                }

            }
            catch (Exception ex)
            {
                var rqstUri = request == null ? string.Empty : request.RequestUri.OriginalString;
                Logger.Error("Failed to generate a certificate for remote server: {0}, with exception {1}.",
                              rqstUri, ex);
                return false;
            }
        }

        #endregion

        #region Private nested types

        /// <summary>
        /// Lets Dns.GetHostEntry be started through BeginInvoke so GetHostName can wait on it with
        /// a timeout.
        /// </summary>
        private delegate System.Net.IPHostEntry GetHostEntryHandler(string ip);

        #endregion

        #region Private fields

        /// <summary>
        /// Milliseconds GetHostName(ip) waits for a reverse lookup before settling on the IP.
        /// </summary>
        private const int REVERSE_DNS_CHECK_TIMEOUT = 200;

        /// <summary>
        /// Sent as a real HTTP header on probe requests and read back by the validation callback to
        /// recognise them.
        /// </summary>
        private const string VALIDATION_HEADER_NAME = "validationTest";

        private const string HTTP_METHOD_GET = "GET";

        /// <summary>
        /// Set once the callback is installed and never cleared.
        /// </summary>
        private static bool m_Registred = false;

        /// <summary>
        /// Order matters: CN= is tried before C=.
        /// </summary>
        private static readonly List<string> DOMAIN_NAME_KEY = new List<string> { "CN=", "C=" };

        private static readonly Cache<string, string> CERT_STORE = new Cache<string, string>(100);

        private static readonly Cache<string, string> REVERSE_DNS = new Cache<string, string>(100);

        #endregion
    }
}
