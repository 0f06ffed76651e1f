using System;
using System.Collections.Generic;
using System.Net;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Base.Logging;
using Sollenix.Core.AGApi;
using Sollenix.Core.Api.Certificate;
using Sollenix.Core.Internal;
using Constants = Sollenix.Core.AGApi.Constants;

namespace Sollenix.Core.Utils
{
    /// <summary>
    /// Provide additional proxy utils
    /// </summary>
    public static class ProxyUtils
    {
        /// <summary>
        /// Generating CA certificate
        /// </summary>
        /// <param name="commonName">Proxy certificate common name</param>
        /// <returns>CACertificate</returns>
        /// <exception cref="ArgumentException">If commonName is null or empty</exception>
        /// <exception cref="InvalidOperationException">If certificate generation failed</exception>
        public static CACertificate GenerateCACertificate(string commonName)
        {
            if (string.IsNullOrEmpty(commonName))
            {
                throw new ArgumentException(nameof(commonName) + Constants.IsNullOrEmpty);
            }
            // The steps run in order: generate the cert and key, build PEM from both, then read
            // the subject from that PEM.
            var rootCert = InvokeGenerateCertByName(commonName);
            var pem = InvokeGetPemByRootCert(rootCert);
            var cert = InvokeGetNameByPem(pem);

            // Index 0 holds the certificate bytes and index 1 the key bytes, as returned by
            // InvokeGenerateCertByName.
            var certificate = new CACertificate
            {
                Name = commonName,
                RootCertificate = rootCert[0],
                RootCertificateKey = rootCert[1],
                Pem = pem,
                Subject = cert
            };

            return certificate;
        }

        
        /// <summary>
        /// Read CA certificate from byte representation
        /// </summary>
        /// <param name="rootCert">
        /// Root certificate saved in byte format
        /// </param>
        /// <param name="certificateName">Certificate user-friendly name</param>
        /// <returns>CACertificate</returns>
        public static CACertificate ReadCACertificate(byte[] rootCert, string certificateName)
        {
            if (rootCert == null)
            {
                throw new ArgumentException(nameof(rootCert) + " is null");
            }

            // No key is given, so index 1 is null; RootCertificateKey is therefore null in the
            // result.
            var root = new[] {rootCert, null};
            var pem = InvokeGetPemByRootCert(root);
            var name = InvokeGetNameByPem(pem);
            

            var certificate = new CACertificate
            {
                Name = certificateName,
                RootCertificate = root[0],
                RootCertificateKey = root[1],
                Pem = pem,
                Subject = name
            };

            return certificate;
        }

        /// <summary>
        /// Read CA certificate from pem
        /// </summary>
        /// <param name="pem">PEM certificate</param>
        /// <param name="certificateName">Certificate user-friendly name</param>
        /// <returns>CACertificate</returns>
        public static CACertificate ReadCACertificate(string pem, string certificateName)
        {
            // Certificate bytes, key bytes and subject are all read back from the same PEM text.
            if (string.IsNullOrEmpty(pem))
            {
                throw new ArgumentException(nameof(pem) + Constants.IsNullOrEmpty);
            }
            var rootCert = InvokeReadRootCertFromPem(pem);
            var name = InvokeGetNameByPem(pem);

            var certificate = new CACertificate
            {
                Name = certificateName,
                RootCertificate = rootCert[0],
                RootCertificateKey = rootCert[1],
                Pem = pem,
                Subject = name
            };

            return certificate;
        }

        /// <summary>
        /// Checks CA certificate and key validity
        /// </summary>
        /// <param name="certBytes"></param>
        /// <param name="keyBytes"></param>
        /// <returns>Result</returns>
        public static AGWinProxyUtilsApi.AGPUCAValidationStatus ValidateCACertAndKey(byte[] certBytes, byte[] keyBytes)
        {
            var queue = new Queue<IntPtr>();
            try
            {
                var certBuffer = MarshalUtils.BytesToAgBuffer(certBytes, queue);
                var keyBuffer = MarshalUtils.BytesToAgBuffer(keyBytes, queue);

                var certBufferPtr = MarshalUtils.StructureToPtr(certBuffer, queue);
                var keyBufferPtr = MarshalUtils.StructureToPtr(keyBuffer, queue);

                // The native buffers point into memory held by the queue, so they are only valid
                // until the finally block.
                var result = AGWinProxyUtilsApi.AGProxyUtils_validateCACertAndKey(certBufferPtr, keyBufferPtr);
                return result;
            }
            catch (Exception e)
            {
                Logger.QuietWarn(e, "ValidateCACertAndKey");
                // Any managed exception during marshalling is reported as AGCAVS_EXPIRED, so
                // callers cannot tell it apart from a real expiry.
                return AGWinProxyUtilsApi.AGPUCAValidationStatus.AGCAVS_EXPIRED;
            }
            finally
            {
                MarshalUtils.SafeFreeHGlobal(queue);
            }
        }

        /// <summary>
        /// Invokes notify dns proxy that dns servers default is changed
        /// </summary>
        public static void DnsChangedNotify()
        {
            // Both native modules are notified: the core first, then the proxy utilities.
            AGCApi.agc_notify_sys_dns_changed();
            AGWinProxyUtilsApi.agpu_notify_sys_dns_changed();
        }

        /// <summary>
        /// Invokes set warp dns workaround
        /// </summary>
        public static void SetWarpDnsWorkaround(bool enabled)
        {
            AGNFApi.AGNFHandlerSetWarpDnsWorkaround(enabled);
        }

        /// <summary>
        /// Invokes invoke rule valid
        /// </summary>
        public static bool IsRuleValid(string ruleText)
        {
            // Null or empty text returns false without calling the native validator.
            if (string.IsNullOrEmpty(ruleText))
            {
                return false;
            }

            bool result = AGWinProxyUtilsApi.AGProxyUtils_isRuleValid(ruleText);
            return result;
        }

        /// <summary>
        /// Converts host to its tld_1 domain. 
        /// For example for host "ya.ru" returns "ya.ru",
        /// for host "mail.yandex.ru" return "yandex.ru",
        /// for hosts "www.yandex.на.укр" or "yandex.укр" or "foo.yandex.укр" returns "yandex.укр".
        /// </summary>
        /// <param name="host">Host, punycoded and lowercased</param>
        /// <returns>Host tld_1 domain</returns>
        public static string GetTld1Domain(string host)
        {
            // Null or empty input is returned unchanged, so null comes back as null.
            if (string.IsNullOrEmpty(host))
            {
                return host;
            }

            var ptr = IntPtr.Zero;

            try
            {
                // The host is copied to unmanaged memory that the finally block frees; the result
                // pointer from the native call is not freed here.
                ptr = MarshalUtils.StringToPtr(host);
                var ptrToResultDomain = AGWinProxyUtilsApi.AGProxyUtils_getTld1Domain(ptr);
                var result = MarshalUtils.PtrToString(ptrToResultDomain);
                return result;
            }
            finally
            {
                MarshalUtils.SafeFreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// Gets string representation of tls version in code's format
        /// </summary>
        /// <param name="tlsVersion">TLS version as int</param>
        /// <returns>string representation</returns>
        public static string GetTlsVersionCodeAsString(int tlsVersion)
        {
            var resultPtr = AGWinProxyUtilsApi.AGProxyUtils_tlsVersionCodeToString(tlsVersion);
            var result = MarshalUtils.PtrToString(resultPtr);
            return result;
        }

        /// <summary>
        /// Generates basic allowlist rule with passed domain.
        /// </summary>
        /// <param name="domain">Domain to create rule with.</param>
        /// <returns>Created rule text.</returns>
        public static string BasicWhitelistRuleWithDomain(string domain)
        {
            var ptr = IntPtr.Zero;
            try
            {
                // The returned string is allocated natively and released with agc_free after it
                // has been copied.
                ptr = AGWinProxyUtilsApi.AGProxyUtils_basicWhitelistRuleWithDomain(domain);
                var result = MarshalUtils.PtrToString(ptr);
                return result;
            }
            finally
            {
                // This runs even when the native call returned IntPtr.Zero.
                AGCApi.agc_free(ptr);
            }
        }

        /// <summary>
        /// Extract establish rule domain from rule text
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        /// <returns>Rule domain</returns>
        public static string GetWhitelistRuleDomain(string ruleText)
        {
            var ptr = IntPtr.Zero;
            try
            {
                ptr = AGWinProxyUtilsApi.AGProxyUtils_getWhitelistRuleDomain(ruleText);
                var result = MarshalUtils.PtrToString(ptr);
                return result;
            }
            finally
            {
                AGCApi.agc_free(ptr);
            }
        }

        /// <summary>
        /// Resolve host by domain name
        /// </summary>
        /// <param name="host">Domain name</param>
        /// <returns>IP list</returns>
        public static List<IPAddress> ResolveHost(string host)
        {
            IntPtr ipListPtr = IntPtr.Zero;
            Queue<IntPtr> queue = new Queue<IntPtr>();
            try
            {
                MarshalUtils.ag_buffer agBufferStruct = new MarshalUtils.ag_buffer();
                ipListPtr = MarshalUtils.StructureToPtr(agBufferStruct, queue);
                // Any nonzero return code gives null, while a managed exception gives an empty
                // list, so callers have to handle both.
                var retValue = AGWinProxyUtilsApi.agpu_resolve_host(host, ipListPtr);
                if (retValue != 0)
                {
                    return null;
                }

                MarshalUtils.ag_buffer ipListBuffer = MarshalUtils.PtrToStructure<MarshalUtils.ag_buffer>(ipListPtr);
                return CommonStructsConverter.ToIPAddresses(ipListBuffer.data, ipListBuffer.size);
            }
            catch (Exception)
            {
                return new List<IPAddress>();
            }
            finally
            {
                // The native IP list is released before the queue memory that holds its ag_buffer
                // header.
                AGWinProxyUtilsApi.agpu_free_ips(ipListPtr);
                MarshalUtils.SafeFreeHGlobal(queue);
            }
        }

        /// <summary>
        /// Throws a native exception
        /// </summary>
        public static void InvokeNativeCrash()
        {
            Logger.InfoBeforeCall(null, nameof(AGWinProxyServerApi.cyvinix_invoke_crash), nameof(InvokeNativeCrash));
            AGWinProxyServerApi.cyvinix_invoke_crash();
        }



        /// <summary>
        /// Generates root certificate and its key by common name
        /// </summary>
        /// <param name="commonName">common name</param>
        /// <returns>Root certificate bytes and root certificate key bytes</returns>
        private static byte[][] InvokeGenerateCertByName(string commonName)
        {
            var ptrToRoot = IntPtr.Zero;
            var ptrToRootKey = IntPtr.Zero;
            var queue = new Queue<IntPtr>();
            try
            {
            
                // Empty ag_buffer structs are placed in unmanaged memory for the native call to
                // fill with the certificate and key.
                ptrToRoot = MarshalUtils.StructureToPtr(new MarshalUtils.ag_buffer(), queue);
                ptrToRootKey = MarshalUtils.StructureToPtr(new MarshalUtils.ag_buffer(), queue);

                var result = AGWinProxyUtilsApi.agpu_generate_cert(commonName, ptrToRoot, ptrToRootKey);
                // A false result is rethrown wrapped in the catch below, so callers always get
                // "Couldn't get certificate bytes by common name" with this message as the inner
                // exception.
                if (result == false)
                {
                    throw new InvalidOperationException("agpu_generate_cert failed for " + commonName);
                }

                var rootCertBytes = MarshalUtils.AgBufferPtrToBytes(ptrToRoot);
                var rootCertKeyBytes = MarshalUtils.AgBufferPtrToBytes(ptrToRootKey);

                return new[] {rootCertBytes, rootCertKeyBytes};
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Couldn't get certificate bytes by common name", ex);
            }
            finally
            {
                // The data of the native buffers is freed first, then the header memory in the
                // queue.
                AGCApi.agc_free_buffer(ptrToRoot);
                AGCApi.agc_free_buffer(ptrToRootKey);
                MarshalUtils.SafeFreeHGlobal(queue);
            }
        }

        /// <summary>
        /// Returns pem by byte representation of root certificate and its key
        /// </summary>
        /// <param name="rootCert">Root certificate bytes and root certificate key bytes</param>
        /// <returns>pem</returns>
        private static string InvokeGetPemByRootCert(byte[][] rootCert)
        {
            // The array must have exactly two slots, certificate then key; the key slot may be
            // null, as ReadCACertificate(byte[]) passes.
            if (rootCert == null || rootCert.Length != 2)
            {
                throw new ArgumentException(nameof(rootCert) + Constants.IsNullOrEmpty);
            }
            var pemBuffer = IntPtr.Zero;
            var queue = new Queue<IntPtr>();
            try
            {
                var certBytes = rootCert[0];
                var keyBytes = rootCert[1];
            
                var certBuffer = MarshalUtils.BytesToAgBuffer(certBytes, queue);
                var keyBuffer = MarshalUtils.BytesToAgBuffer(keyBytes, queue);
                var certBufferPtr = MarshalUtils.StructureToPtr(certBuffer, queue);
                var keyBufferPtr = MarshalUtils.StructureToPtr(keyBuffer, queue);
                

                var error = IntPtr.Zero;
                // error is passed by value as IntPtr.Zero, so the message read below comes from
                // that same pointer.
                pemBuffer = AGWinProxyUtilsApi.agpu_ptr_to_pem(certBufferPtr, keyBufferPtr, error);

                // Error handling
                if (pemBuffer == IntPtr.Zero)
                {
                    // Summarize error.       
                    string msg = MarshalUtils.PtrToString(error);
                    throw new InvalidOperationException("agpu_ptr_to_pem failed: " + msg);
                }
                return MarshalUtils.PtrToString(pemBuffer);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Couldn't get pem by byte representation of root cert", ex);
            }
            finally
            {
                // The PEM string has already been copied out before the native buffer is freed.
                AGCApi.agc_free(pemBuffer);
                MarshalUtils.SafeFreeHGlobal(queue);
            }
        }

        /// <summary>
        /// Reads root certificate and its key from pem
        /// </summary>
        /// <param name="pem">pem</param>
        /// <returns>Root certificate bytes and root certificate key bytes</returns>
        private static byte[][] InvokeReadRootCertFromPem(string pem)
        {
            var ptrToRoot = IntPtr.Zero;
            var ptrToRootKey = IntPtr.Zero;
            var queue = new Queue<IntPtr>();
            try
            {
                ptrToRoot = MarshalUtils.StructureToPtr(new MarshalUtils.ag_buffer(), queue);
                ptrToRootKey = MarshalUtils.StructureToPtr(new MarshalUtils.ag_buffer(), queue);

                // A false result means the PEM could not be parsed; the native buffers are still
                // freed in the finally block.
                var result = AGWinProxyUtilsApi.agpu_read_ca_cert(pem, ptrToRoot, ptrToRootKey);
                if (result == false)
                {
                    throw new InvalidOperationException("agpu_read_ca_cert failed");
                }

                var rootCertBytes = MarshalUtils.AgBufferPtrToBytes(ptrToRoot);
                var rootCertKeyBytes = MarshalUtils.AgBufferPtrToBytes(ptrToRootKey);
                return new[] {rootCertBytes, rootCertKeyBytes};
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Couldn't read root cert from pem", ex);
            }
            finally
            {
                AGCApi.agc_free_buffer(ptrToRoot);
                AGCApi.agc_free_buffer(ptrToRootKey);

                MarshalUtils.SafeFreeHGlobal(queue);
            }
        }

        /// <summary>
        /// Reads certificate subject from pem
        /// </summary>
        /// <param name="pem">pem</param>
        /// <returns>subject</returns>
        private static string InvokeGetNameByPem(string pem)
        {
            var ptrToSubject = IntPtr.Zero;
            try
            {
                ptrToSubject = AGWinProxyUtilsApi.AGProxyUtils_certSubjectFromPem(pem);
                if (ptrToSubject == IntPtr.Zero)
                {
                    throw new InvalidOperationException(nameof(AGWinProxyUtilsApi.AGProxyUtils_certSubjectFromPem) + " invocation failed");
                }

                var result = MarshalUtils.PtrToString(ptrToSubject);
                if (result == null)
                {
                    throw new ArgumentException(nameof(result) + " is null");
                }
                // The leading slash is removed and single quotes are HTML-encoded. For example,
                // "/CN=Bob's CA" becomes "CN=Bob&#39;s CA".
                result = result.TrimStart('/').Replace("'", "&#39;");
                return result;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Couldn't get certificate name by pem", ex);
            }
            finally
            {
                AGCApi.agc_free(ptrToSubject);
            }

        }
    }
}
