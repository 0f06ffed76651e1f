/*
 * Reads a CA certificate file into a CertificateProperties object, then installs it into, removes
 * it from, or checks it against a native certificate store through the delegates that
 * AGWinCertificateApi loads from its DLL. Every native call follows the same pattern: wrap the
 * certificate bytes in an ag_buffer, turn the string properties into unmanaged pointers gathered
 * in a queue, marshal the struct into unmanaged memory, pass that pointer, and free everything in
 * a finally block. Install calls IsInstalled first, then Uninstall, then the native install.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

using Sollenix.Core.Common.Helpers;

using SolleNix.Utils.Logging;
using SolleNix.Utils.Interop;

namespace Sollenix.Core.Tools.Certificate
{
    internal class CertificateInstaller
    {
        /// <summary>
        /// Reads certificate with private key stored in the file :certPath:
        /// </summary>
        /// <param name="certPath"></param>
        /// <param name="certificateProperties"></param>
        internal static void ReadCaCertificate(string certPath, CertificateProperties certificateProperties)
        {
            Logger.Info("Start reading CA certificate stored in \"{0}\"", certPath);

            // A missing file only logs and returns, leaving certificateProperties exactly as it
            // was, so the caller cannot tell from this method that nothing was read.
            if (!File.Exists(certPath))
            {
                Logger.Info("File \"{0}\" doesn't exist", certPath);
                return;
            }
            var certBytes = File.ReadAllBytes(certPath);
            // Only the name, the decoded subject and the raw certificate bytes are kept from this
            // object; nothing else is copied into certificateProperties.
            var cert = new X509Certificate2(certBytes);

            // The name comes from the file name alone, so "certs/proxy-ca.cer" gives "proxy-ca";
            // Uninstall later relies on this name being non-empty.
            var certName = Path.GetFileNameWithoutExtension(certPath);

            certificateProperties.Name = certName;
            // Decode subject name
            certificateProperties.Subject = cert.SubjectName.Decode(X500DistinguishedNameFlags.None);
            certificateProperties.CertData = cert.GetRawCertData();

            Logger.Info("Reading stored CA certificate {0} has been completed successfully", certName);
        }

        internal static AGWinCertificateApi.AGPC_RESULT Install(CertificateProperties certificateProperties, AGWinCertificateApi.CYVINIX_PROXY_CERT_STORE store)
        {
            // The null-conditional lets this log line run before the null check below.
            Logger.Info("Start installing CA certificate {0} into the {1} store", certificateProperties?.Name, store.ToString());

            if (certificateProperties == null)
            {
                throw new ArgumentNullException(nameof(certificateProperties), "Can't install certificate with null certificateProperties");
            }

            // Before install we must to check if the certificate is already installed into that store
            if (IsInstalled(certificateProperties, store) == AGWinCertificateApi.AGCIC_RESULT.AGCICR_INSTALLED)
            {
                Logger.Info("CA certificate {0} is already installed into the {1} store, so we shouldn't reinstall it", certificateProperties.Name, store.ToString());
                // Only AGCICR_INSTALLED returns early; AGCICR_NOT_INSTALLED and AGCICR_ERROR both
                // go on to uninstall and reinstall.
                return AGWinCertificateApi.AGPC_RESULT.AGPCR_SUCCESS;
            }

            // In a case when certificate does not match with installed one, but its name is identical to the
            // name of the one we trying to install, we must uninstall all obsolete certificates with identical
            // name
            Logger.Info("Uninstalling all obsolete CA certificates with name {0} from the store {1} before installing the new one", certificateProperties.Name, store);
            // The result is ignored, but Uninstall throws if Subject or Name is empty, so Install
            // needs both as well.
            Uninstall(certificateProperties, store);

            var res = InstallInner(certificateProperties, store);

            Logger.Info("Installing CA certificate {0} into the store {1} has been completed with the result: {2}", certificateProperties.Name, store, res);

            return res;
        }

        internal static AGWinCertificateApi.AGPC_RESULT Uninstall(CertificateProperties certificateProperties, AGWinCertificateApi.CYVINIX_PROXY_CERT_STORE store)
        {
            Logger.Info("Start uninstalling CA certificate with subject name {0} from the {1} store", certificateProperties?.Name, store.ToString());

            if (certificateProperties == null)
            {
                throw new ArgumentNullException(nameof(certificateProperties), "Can't uninstall certificate with null certificateProperties");
            }

            if (string.IsNullOrEmpty(certificateProperties.Subject) || string.IsNullOrEmpty(certificateProperties.Name))
            {
                throw new ArgumentException("Can't uninstall certificate with empty subject name and/or name", nameof(certificateProperties));
            }

            var res = UninstallInner(certificateProperties, store);

            Logger.Info("Uninstalling CA certificates with subject name {0} from the store {1} has been completed with the result: {2}", certificateProperties.Name, store, res);

            return res;
        }

        private static AGWinCertificateApi.AGPC_RESULT InstallInner(
            CertificateProperties certificateProperties,
            AGWinCertificateApi.CYVINIX_PROXY_CERT_STORE store)
        {
            var certificatePropertiesPtr = IntPtr.Zero;
            var certData = new MarshalUtils.ag_buffer();
            // Collects every unmanaged string pointer that AllStringsToPtrs allocates, so that
            // finally can release them all in one call.
            var disposable = new Queue<IntPtr>();
            try
            {
                certData = MarshalUtils.BytesToAgBuffer(certificateProperties.CertData);
                var properties = new AGWinCertificateApi.cyvinix_proxy_cert_props
                {
                    certData = certData,
                };

                MarshalUtils.AllStringsToPtrs(certificateProperties, ref properties, disposable);

                // The unmanaged struct holds the string pointers and the certData buffer, so those
                // must stay allocated until the native call returns; the finally block releases
                // them only after that.
                certificatePropertiesPtr = MarshalUtils.StructureToPtr(properties);

                // The native UInt32 maps onto AGPC_RESULT by position, for example 0 is
                // AGPCR_SUCCESS and 6 is AGPCR_SYS_NO_CERT.
                var res = (AGWinCertificateApi.AGPC_RESULT)AGWinCertificateApi.CyvinixProxyCertInstall(certificatePropertiesPtr, store);

                return res;
            }
            finally
            {
                // Runs on success and on exception, so an exception from the native call or from
                // marshalling still frees the strings, the struct and the certificate buffer.
                MarshalUtils.SafeFreeHGlobal(disposable);
                MarshalUtils.SafeFreeHGlobal(certificatePropertiesPtr);
                MarshalUtils.SafeFreeHGlobal(certData);
            }
        }

        private static AGWinCertificateApi.AGPC_RESULT UninstallInner(
            CertificateProperties certificateProperties,
            AGWinCertificateApi.CYVINIX_PROXY_CERT_STORE store)
        {
            var certificatePropertiesPtr = IntPtr.Zero;
            var disposable = new Queue<IntPtr>();
            try
            {
                // No certData is set here, so the struct passed for removal carries only the
                // string fields and an empty buffer.
                var properties = new AGWinCertificateApi.cyvinix_proxy_cert_props();
                MarshalUtils.AllStringsToPtrs(certificateProperties, ref properties, disposable);

                certificatePropertiesPtr = MarshalUtils.StructureToPtr(properties);

                var res = (AGWinCertificateApi.AGPC_RESULT)AGWinCertificateApi.CyvinixProxyCertRemove(certificatePropertiesPtr, store);

                return res;
            }
            finally
            {
                MarshalUtils.SafeFreeHGlobal(disposable);
                MarshalUtils.SafeFreeHGlobal(certificatePropertiesPtr);
            }
        }

        internal static AGWinCertificateApi.AGCIC_RESULT IsInstalled(CertificateProperties certificateProperties,
            AGWinCertificateApi.CYVINIX_PROXY_CERT_STORE store)
        {
            var certData = new MarshalUtils.ag_buffer();
            var certificatePropertiesPtr = IntPtr.Zero;
            var itemExistsResultPtr = IntPtr.Zero;
            var disposable = new Queue<IntPtr>();
            try
            {
                // Unlike Install and Uninstall, there is no null check here, so
                // certificateProperties must not be null.
                Logger.Info("Start checking whether the certificate {0} is already installed into the {1} store", certificateProperties.Name, store);

                certData = MarshalUtils.BytesToAgBuffer(certificateProperties.CertData);
                var properties = new AGWinCertificateApi.cyvinix_proxy_cert_props {certData = certData};
                MarshalUtils.AllStringsToPtrs(certificateProperties, ref properties, disposable);

                certificatePropertiesPtr = MarshalUtils.StructureToPtr(properties);

                // A four-byte slot the native function writes into; it is read only when the call
                // reports an error.
                itemExistsResultPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(UInt32)));

                // The native int is -1 on error, 0 when not installed and 1 when installed,
                // matching AGCIC_RESULT.
                var res = (AGWinCertificateApi.AGCIC_RESULT)AGWinCertificateApi.CyvinixProxyCertIsInstalled(certificatePropertiesPtr, store, itemExistsResultPtr);

                if (res == AGWinCertificateApi.AGCIC_RESULT.AGCICR_ERROR)
                {
                    // On error the slot holds an AGPC_RESULT code, which is only logged; the
                    // caller still receives AGCICR_ERROR.
                    var error = (AGWinCertificateApi.AGPC_RESULT)Marshal.ReadInt32(itemExistsResultPtr);
                    Logger.Info("Checking whether the certificate {0} is already installed into the {1} store failed with an error {2}", certificateProperties.Name, store, error);
                }

                // An error result is logged with the "isn't" wording as well, because only
                // AGCICR_INSTALLED gives the positive message.
                Logger.Info("The certificate {0} is{1} already installed into the {2} store", certificateProperties.Name, res == AGWinCertificateApi.AGCIC_RESULT.AGCICR_INSTALLED ? "" : "n't", store);

                return res;
            }
            finally
            {
                // Frees all four allocations whether or not the native call or the marshalling
                // threw.
                MarshalUtils.SafeFreeHGlobal(disposable);
                MarshalUtils.SafeFreeHGlobal(itemExistsResultPtr);
                MarshalUtils.SafeFreeHGlobal(certData);
                MarshalUtils.SafeFreeHGlobal(certificatePropertiesPtr);
            }
        }
    }
}
