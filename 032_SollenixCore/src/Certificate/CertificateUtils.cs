using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Base.Logging;
using Sollenix.Core.AGApi;
using static Sollenix.Core.AGApi.AGWinCertificateApi;
using static Sollenix.Core.AGApi.AGWinProxyUtilsApi;
// ReSharper disable InconsistentNaming

namespace Sollenix.Core.Certificate
{
    /// <summary>
    /// class to work with certificates
    /// </summary>
    public class CertificateUtils
    {
        /// <summary>
        /// Stores certificate into the file
        /// </summary>
        /// <param name="caCertificatePem">Certificate to store</param>
        /// <param name="rootCertificatePath">Path where to store certificate</param>
        public static bool StoreCertificate(string caCertificatePem, string rootCertificatePath)
        {
            Logger.InfoBeforeCall();
            bool result = AGWinProxyUtilsApi.AGProxyUtils_storeCert(caCertificatePem, rootCertificatePath);
            Logger.InfoAfterCall();
            return result;
        }

        /// <summary>
        /// reads certificates from path
        /// </summary>
        /// <param name="certPath">path to cer</param>
        /// <param name="certificateProperties">object to write info into</param>
        public static void ReadCaCertificate(string certPath, CertificateProperties certificateProperties)
        {
            Logger.Info("Reading CA certificate body from path: {0}", certPath);
            // A missing file returns without touching certificateProperties, so its fields keep
            // whatever values they already had.
            if (!File.Exists(certPath))
            {
                Logger.Info("Path is empty: {0}", certPath);
                return;
            }
            byte[] contents = File.ReadAllBytes(certPath);
            // This throws CryptographicException if the bytes are not a certificate
            // X509Certificate2 can parse.
            var cert2 = new X509Certificate2(contents);

            // The file name becomes the certificate Name. For example, "C:\certs\root.cer" gives
            // "root".
            string name = Path.GetFileNameWithoutExtension(certPath);

            certificateProperties.Name = name;
            // With flag None the subject is decoded into a single distinguished-name string. This
            // is the Subject that removal later matches on.
            certificateProperties.Subject = cert2.SubjectName.Decode(X500DistinguishedNameFlags.None);
            // This is the raw certificate encoding. Install and IsInstalled pass it to the native
            // layer as certData.
            certificateProperties.CertData = cert2.GetRawCertData();
            Logger.Info("Done reading CA certificate body from path: {0}", name);

        }

        /// <summary>
        /// Installs given certificate 
        /// </summary>
        /// <param name="certificateProperties">Certificate to be installed.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><c>certificateProperties</c> is a null reference.</exception>
        public static AGPC_RESULT Install(CertificateProperties certificateProperties, CYVINIX_PROXY_CERT_STORE store = CYVINIX_PROXY_CERT_STORE.SYSTEM)
        {
            if (certificateProperties == null)
            {
                throw new ArgumentNullException(nameof(certificateProperties), "The argument can't be null.");
            }

            Logger.Info("Started installing certificate {0}", certificateProperties.Name);

            //first we need to check if certificate is already installed
            //if it is, we do nothing, and return SUCCESS
            if (IsInstalled(certificateProperties, store) == AGCIC_RESULT.AGCICR_INSTALLED)
            {
                Logger.Info("Certificate with name {0} is already installed, return SUCCESS", certificateProperties.Name);
                return AGPC_RESULT.AGPCR_SUCCESS;
            }

            //we are removing all the certificates that are named as given and store our own
            Logger.Info("Certificate is not installed yet, uninstalling all other certificates with certname {0}", certificateProperties.Name);
            // This removes any system-store certificate matching this Subject and Name before the
            // new one is added, so stale copies are not left behind. Uninstall throws
            // ArgumentException if Subject or Name is empty, and its result is ignored here.
            Uninstall(certificateProperties, store);
            var result = InstallInternal(certificateProperties, store);

            Logger.Info("Done installing certificate {0}, result {1}",
                certificateProperties.Name, result);

            return result;
        }

        /// <summary>
        /// Uninstalls CA certificate. Searches for full name equal to <c>props</c>' subject
        /// </summary>
        /// <param name="certificateProperties">Certificate props. Should have filled fields Subject and Name</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">certificateProperties</exception>
        public static AGPC_RESULT Uninstall(CertificateProperties certificateProperties, CYVINIX_PROXY_CERT_STORE store = CYVINIX_PROXY_CERT_STORE.SYSTEM)
        {
            if (certificateProperties == null)
            {
                throw new ArgumentNullException(nameof(certificateProperties), "Argument should no be null.");
            }

            Logger.Info("Started uninstalling certificate {0}", certificateProperties.Name);

            // The native removal matches on these fields. An empty value is rejected here before
            // any unmanaged memory is allocated.
            if (string.IsNullOrEmpty(certificateProperties.Subject) || string.IsNullOrEmpty(certificateProperties.Name))
            {
                throw new ArgumentException("Either props' Subject is not specified or props' Name is not specified.", nameof(certificateProperties));
            }

            var result = UninstallInternal(certificateProperties, store);

            Logger.Info("Done uninstalling certificate {0}, result {1}",
                certificateProperties.Name, result);

            return result;
        }

        /// <summary>
        /// Performs unmanaged call to install a given certificate
        /// </summary>
        /// <param name="props">Props to be installed. Should have its Subject field filled.</param>
        /// <returns></returns>
        private static AGPC_RESULT InstallInternal(CertificateProperties props, CYVINIX_PROXY_CERT_STORE store)
        {
            // Every unmanaged block allocated for the call is queued here so the finally block can
            // release it all, whether the native call returns or throws.
            Queue<IntPtr> pointers = new Queue<IntPtr>();
            try
            {
                var ag_buffer = MarshalUtils.BytesToAgBuffer(props.CertData, pointers);

                var p = new cyvinix_proxy_cert_props
                {
                    certData = ag_buffer
                };

                MarshalUtils.AllStringsToPtrs(props, ref p, pointers);

                var ptr = MarshalUtils.StructureToPtr(p, pointers);

                // The native layer reads the certificate bytes and the string fields through ptr,
                // so everything queued in pointers must stay allocated until this call returns.
                var result = (AGPC_RESULT)cyvinix_proxy_cert_install(ptr, store);

                return result;
            }
            finally
            {
                // Runs on both success and exception. A pointer released earlier would leave ptr
                // pointing at freed memory during the native call.
                MarshalUtils.SafeFreeHGlobal(pointers);
            }
        }
        /// <summary>
        /// Performs certificate removal by its Subject property. Unmanaged call to library
        /// </summary>
        /// <param name="props">Server cert props. Should have specified Subject and Name fields.</param>
        /// <returns></returns>
        private static AGPC_RESULT UninstallInternal(CertificateProperties props, CYVINIX_PROXY_CERT_STORE store)
        {
            Queue<IntPtr> pointers = new Queue<IntPtr>();
            try
            {
                // Only the string fields are filled for removal. certData stays at its default, so
                // the match is made on Subject and Name and CertData is not needed.
                var p = new cyvinix_proxy_cert_props();

                MarshalUtils.AllStringsToPtrs(props, ref p, pointers);

                var ptr = MarshalUtils.StructureToPtr(p, pointers);

                var result = (AGPC_RESULT)cyvinix_proxy_cert_remove(ptr, store);

                return result;
            }
            finally
            {
                MarshalUtils.SafeFreeHGlobal(pointers);
            }
        }

        /// <summary>
        /// Checks if certificate is installed. Unmanaged call to library
        /// </summary>
        /// <param name="certificateProperties">Certificate props. Should have specified Subject and Name fields.</param>
        /// <returns></returns>
        public static AGCIC_RESULT IsInstalled(CertificateProperties certificateProperties, CYVINIX_PROXY_CERT_STORE store = CYVINIX_PROXY_CERT_STORE.SYSTEM)
        {
            Queue<IntPtr> pointers = new Queue<IntPtr>();
            try
            {
                // There is no null check here, so a null argument throws NullReferenceException
                // rather than ArgumentNullException.
                Logger.Info("Checking whether certificate {0} is installed.", certificateProperties.Name);

                var ag_buffer = MarshalUtils.BytesToAgBuffer(certificateProperties.CertData, pointers);

                var p = new cyvinix_proxy_cert_props
                {
                    certData = ag_buffer
                };
                MarshalUtils.AllStringsToPtrs(certificateProperties, ref p, pointers);

                var ptr = MarshalUtils.StructureToPtr(p, pointers);

                // Output slot for the native call. It is queued so the finally block frees it
                // together with the marshalled props.
                var uiptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(uint)));
                pointers.Enqueue(uiptr);

                var result = (AGCIC_RESULT)cyvinix_proxy_cert_is_installed(ptr, store, uiptr);

                //if result is error
                if (result == AGCIC_RESULT.AGCICR_ERROR)
                {
                    // The slot is read only when the check reports an error. Otherwise its
                    // contents are not used.
                    var val = (AGPC_RESULT)MarshalUtils.ReadInt(uiptr);
                    Logger.Info("Check if certificate {0} is installed failed. Error {1}", certificateProperties.Name, val);
                }

                // Any result other than INSTALLED, including AGCICR_ERROR, is logged as
                // NOT_INSTALLED. The caller still receives the raw result.
                Logger.Info("Is certificate {0} installed result is {1}",
                    certificateProperties.Name,
                    result == AGCIC_RESULT.AGCICR_INSTALLED
                        ? "INSTALLED"
                        : "NOT_INSTALLED");

                return result;
            }
            finally
            {
                MarshalUtils.SafeFreeHGlobal(pointers);
            }
        }
    }
}
