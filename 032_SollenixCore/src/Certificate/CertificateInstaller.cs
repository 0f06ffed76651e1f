/*
 * Creates, parses, saves and manages a CA certificate. Creation and parsing are handed to
 * ProxyUtils, and saving the PEM text to disk goes through a native call. Install, Uninstall and
 * IsInstalled each check their arguments and then call InvokeCertCommand. That method sends the
 * certificate data and configuration paths to an external tools executable on stdin, puts the
 * command and store on its command line, and parses the tool's output into a result enum. Output
 * that does not parse is thrown as InvalidEnumArgumentException, not returned. StoreCertificate
 * checks the target file both before and after the native write.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using SolleNix.Utils.Files;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Windows;
using Sollenix.Core.Api.Certificate;
using Sollenix.Core.AGApi;
using AGPC_RESULT = Sollenix.Core.AGApi.AGWinProxyServerApi.AGPC_RESULT;
using AGCIC_RESULT = Sollenix.Core.AGApi.AGWinProxyServerApi.AGCIC_RESULT;
using CYVINIX_PROXY_CERT_STORE = Sollenix.Core.AGApi.AGWinProxyServerApi.CYVINIX_PROXY_CERT_STORE;
using Sollenix.Core.Utils;
using Sollenix.Core.Common;
using Sollenix.Core.Common.Helpers;

namespace Sollenix.Core.Certificate
{
    /// <summary>
    /// Class that contains certificate utils
    /// </summary>
    internal class CertificateInstaller
    {
        /// <summary>
        /// Generates Sollenix root certificate
        /// </summary>
        /// <param name="certificateName">The certificate name.</param>
        /// <returns>CA certificate</returns>
        internal static CACertificate Generate(string certificateName)
        {
            Logger.Info("Start generating CA certificate {0}", certificateName);

            // ProxyUtils does the actual key and certificate creation; this method only adds
            // logging around it.
            var root = ProxyUtils.GenerateCACertificate(certificateName);

            Logger.Info("Generating CA certificate {0} has been completed successfully", root);

            return root;
        }

        /// <summary>
        /// Reads ca certificate from the der string
        /// </summary>
        /// <param name="rootCert">RootCert certificate content</param>
        /// <param name="certificateName">Sollenix certificate name</param>
        /// <returns>CA certificate</returns>
        internal static CACertificate ReadCaCertificate(byte[] rootCert, string certificateName)
        {
            Logger.Info("Start reading CA certificate from the der");

            // The byte-array overload treats the input as DER, while the string overload below
            // treats it as PEM; both hand off to the matching ProxyUtils.ReadCACertificate
            // overload.
            var root = ProxyUtils.ReadCACertificate(rootCert, certificateName);

            Logger.Info("Reading CA certificate {0} from the der has been completed successfully", root);

            return root;
        }

        /// <summary>
        /// Reads ca certificate from the pem string
        /// </summary>
        /// <param name="pem">PEM certificate content</param>
        /// <param name="certificateName">Sollenix certificate name</param>
        /// <returns>CA certificate</returns>
        internal static CACertificate ReadCaCertificate(string pem, string certificateName)
        {
            Logger.Info("Start reading CA certificate from the pem");

            var root = ProxyUtils.ReadCACertificate(pem, certificateName);

            Logger.Info("Reading CA certificate {0} from the pem has been completed successfully", root);

            return root;
        }

        /// <summary>
        /// Installs ca certificate into the specified store
        /// </summary>
        /// <param name="caCertificate">CA certificate to install.</param>
        /// <param name="certificateConfiguration">Certificate configuration.</param>
        /// <param name="store">The store to install the certificate to.</param>
        /// <returns>Operation status</returns>
        internal static AGPC_RESULT Install(CACertificate caCertificate, CertificateConfiguration certificateConfiguration, CYVINIX_PROXY_CERT_STORE store)
        {
            // The start message is logged before validation, so it is written even for calls that
            // then throw.
            Logger.Info("Start installing CA certificate {0} into the {1} store", caCertificate, store.ToString());

            if (caCertificate == null)
            {
                throw new ArgumentNullException("caCertificate", "Can't install null certificate");
            }

            if (certificateConfiguration == null)
            {
                throw new ArgumentNullException("certificateConfiguration", "Can't install certificate with null certificateConfiguration");
            }

            // The type argument picks the enum that the tool's output is parsed into; install and
            // uninstall both expect AGPC_RESULT.
            var result = InvokeCertCommand<AGPC_RESULT>("/cert_install", caCertificate, certificateConfiguration, store);

            Logger.Info("Installing CA certificate {0} into the store {1} has been completed with the result: {2}", caCertificate, store, result);

            return result;
        }

        /// <summary>
        /// Uninstalls certificates from the store
        /// </summary>
        /// <param name="caCertificate">CA certificate to uninstall.</param>
        /// <param name="certificateConfiguration">Certificate configuration.</param>
        /// <param name="store">The store to uninstall the certificate from.</param>
        /// <returns>Operation status</returns>
        internal static AGPC_RESULT Uninstall(CACertificate caCertificate, CertificateConfiguration certificateConfiguration, CYVINIX_PROXY_CERT_STORE store)
        {
            Logger.Info("Start uninstalling CA certificate with subject name {0} from the {1} store", caCertificate, store.ToString());

            if (caCertificate == null)
            {
                throw new ArgumentNullException("caCertificate", "Can't uninstall null certificate");
            }

            // Only uninstall requires Subject and Name to be non-empty; install and the installed
            // check pass them to the tool without this check.
            if (string.IsNullOrEmpty(caCertificate.Subject) || string.IsNullOrEmpty(caCertificate.Name))
            {
                throw new ArgumentException("Can't uninstall certificate with empty subject name and/or name", "caCertificate");
            }

            if (certificateConfiguration == null)
            {
                throw new ArgumentNullException("certificateConfiguration", "Can't uninstall certificate with null certificateConfiguration");
            }

            // A tool result that is not a valid AGPC_RESULT name or number throws from
            // InvokeCertCommand, so the completion log below is never reached.
            var result = InvokeCertCommand<AGPC_RESULT>("/cert_uninstall", caCertificate, certificateConfiguration, store);
            Logger.Info("Uninstalling CA certificates with subject name {0} from the store {1} has been completed with the result: {2}", caCertificate, store, result);

            return result;
        }

        /// <summary>
        /// Checks whether the certificate is installed
        /// </summary>
        /// <param name="caCertificate">CA certificate to check.</param>
        /// <param name="certificateConfiguration">Certificate configuration.</param>
        /// <param name="store">The store to check.</param>
        /// <returns>Operation status</returns>
        internal static AGCIC_RESULT IsInstalled(CACertificate caCertificate, CertificateConfiguration certificateConfiguration, CYVINIX_PROXY_CERT_STORE store)
        {
            Logger.Info("Start checking whether CA certificate installed {0} into the {1} store", caCertificate, store.ToString());

            if (caCertificate == null)
            {
                throw new ArgumentNullException("caCertificate", "Can't check whether null certificate installed");
            }

            if (certificateConfiguration == null)
            {
                throw new ArgumentNullException("certificateConfiguration", "Can't check whether certificate with null certificateConfiguration is installed");
            }

            // This check uses its own result enum, AGCIC_RESULT, so its outcomes cannot be mixed
            // up with the install and uninstall codes.
            var result = InvokeCertCommand<AGCIC_RESULT>("/cert_is_installed", caCertificate, certificateConfiguration, store);

            Logger.Info("Checking whether CA certificate installed {0} into the {1} store has been completed with the result: {2}", caCertificate, store, result);

            return result;
        }

        /// <summary>
        /// The struct constraint is what Enum.TryParse&lt;TEnum&gt; requires, and it lets one
        /// helper serve both AGPC_RESULT and AGCIC_RESULT.
        /// </summary>
        private static TResult InvokeCertCommand<TResult>(string command, CACertificate caCertificate, CertificateConfiguration certificateConfiguration, CYVINIX_PROXY_CERT_STORE store)
            where TResult : struct
        {
            // Prepare stdin input
            var properties = new CertificateProperties
            {
                CertData = caCertificate.RootCertificate,
                Name = caCertificate.Name,
                Subject = caCertificate.Subject,

                NssCertutilPath = certificateConfiguration.NssCertutilPath,
                SystemStoreName = certificateConfiguration.SystemStoreName
            };
            // The certificate bytes and configuration paths go to the tool through stdin rather
            // than on the command line.
            var stdin = StdinPayloadUtils.CreateStream(properties);

            // The store enum is formatted by its member name, so installing into FIREFOX gives the
            // arguments /cert_install "FIREFOX" with a trailing space.
            var arguments = string.Format("{0} \"{1}\" ", command, store);

            // This flag is true for every store except FIREFOX and is passed straight through as
            // ExecuteCommand's restart argument.
            var needRestartOnNet35 = store != CYVINIX_PROXY_CERT_STORE.FIREFOX;

            // The timeout is given in milliseconds: two minutes becomes 120000.
            var result = WindowsTools.ExecuteCommand(ToolsConstants.ToolsExecutablePath, arguments, true, (int)TimeSpan.FromMinutes(2).TotalMilliseconds, true, needRestartOnNet35, stdin);

            var commandOutput = SollenixToolsUtils.ExtractCommandOutputFromResult(result);
            // Both the raw execution result and the extracted output are logged on separate lines,
            // which helps when the parse below fails.
            Logger.Info("Executing the certificate command {0} has been completed successfully with the result: {1}{2}{1}{3}", command, Environment.NewLine, result, commandOutput);

            TResult enumResult;
            // Enum.TryParse is case-sensitive here and also accepts numeric text, so "3" parses
            // even when no member has that value; null or empty output fails and falls through to
            // the exception.
            if (Enum.TryParse(commandOutput, out enumResult))
            {
                return enumResult;
            }
            else
            {
                var message = "The executing command " + command + " returns an invalid value " + commandOutput;
                // A parse failure becomes an exception rather than a default enum value, so
                // callers never get a made-up status.
                throw new InvalidEnumArgumentException(message);
            }
        }

        /// <summary>
        /// Stores certificate to the rootCertificatePath.
        /// Should be called before uninstall to get useful logs.
        /// </summary>
        /// <param name="caCertificate">CA certificate to store.</param>
        /// <param name="rootCertificatePath">The path to store the certificate in.</param>
        /// <param name="shouldOverride">if set to <c>true</c> - overwrite existing certifcate in case <paramref name="rootCertificatePath"/> is already exist.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are exspected.")]
        internal static void StoreCertificate(CACertificate caCertificate, string rootCertificatePath, bool shouldOverride)
        {
            Logger.Info("Start storing certificate {0} to the {1}", caCertificate, rootCertificatePath);

            // The message variable is shared by the two validation failures that need formatted
            // text.
            string message;

            if (caCertificate == null)
            {
                throw new ArgumentNullException("caCertificate", "Can't store null certificate");
            }

            // The PEM text is the only thing written to disk, so a certificate without it cannot
            // be stored.
            if (string.IsNullOrEmpty(caCertificate.Pem))
            {
                message = string.Format("Can't store certificate {0}, because PEM representation is empty", caCertificate);
                throw new ArgumentException(message, "caCertificate");
            }

            if (string.IsNullOrEmpty(rootCertificatePath))
            {
                message = string.Format("Can't store certificate {0}, because rootCertificatePath is not specified", caCertificate);
                // Empty paths are rejected here too, though the exception type says null.
                throw new ArgumentNullException("rootCertificatePath", message);
            }

            if (shouldOverride)
            {
                // Deletion errors are ignored here; if the file survives, the existence check
                // below still throws, so an old file is never silently overwritten.
                FileUtils.DeleteQuietly(rootCertificatePath);
            }

            // When shouldOverride is false, an existing file always causes an IOException and
            // leaves the file untouched.
            if (File.Exists(rootCertificatePath))
            {
                var exceptionMessage = "File " + rootCertificatePath + " already exists";
                throw new IOException(exceptionMessage);
            }

            // The native call writes the PEM to the path and returns a bool.
            var result = AGWinProxyUtilsApi.AGProxyUtils_storeCert(caCertificate.Pem, rootCertificatePath);

            // The returned bool only changes the log wording to "has not been"; it does not decide
            // success.
            Logger.Info("Storing certificate {0} to the {1} has{2} been completed successfully", caCertificate, rootCertificatePath, result ? "" : " not");

            // Success is judged by the file existing afterwards, so a false native result with the
            // file present does not throw, while a missing file always does.
            if (!File.Exists(rootCertificatePath))
            {
                var exceptionMessage = "File " + rootCertificatePath + " doesn't exist";
                throw new FileNotFoundException(exceptionMessage);
            }
        }
    }
}
