/*
 * Removes CA certificates that were stored as DER (.cer) files, from the system store and from the
 * Firefox NSS store. It has two entry points. RemoveCertificates scans a directory and sends each
 * readable .cer file through both stores in turn. The command-line form reads the path, store,
 * system store name and certutil path from the argument list. Both end in the private
 * UninstallCertificateObsolete, which checks the path and store name, loads the certificate into
 * CertificateProperties and writes the Uninstall result to the tool output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static Sollenix.Core.AGApi.AGWinCertificateApi;
using Sollenix.Core.Certificate;
using Sollenix.Global;
using SolleNix.Utils.Common;
using SolleNix.Utils.Files;
using SolleNix.Utils.Logging;
using SolleNix.Utils.ToolsAction;

namespace Sollenix.Tools.Helpers
{
    [Obsolete("Is used for upgrade from elder versions when certificate was passed as a file")]
    internal static class ObsoleteCertificateRemoveHelper
    {
        public const string SYSTEM_STORE_NAME = "Root";
        public const string NSS_CERTUTIL_PATH = "nss\\certutil.exe";

        private static readonly string[] CERT_STORES = new[] { "SYSTEM", "FIREFOX" };

        private const string DER_CERTIFICATE_EXTENSION = ".cer";

        internal static void RemoveCertificates(string certDirectory)
        {
            // Without the tools executable the whole removal is skipped with only an Info log, so
            // the caller sees no error.
            if (!File.Exists(ToolsConstants.TOOLS_EXECUTABLE_PATH))
            {
                Logger.Info("Cannot remove certificates, contained in {0}, because the appropriate tool {1} is absent", certDirectory, ToolsConstants.TOOLS_EXECUTABLE_PATH);
                return;
            }

            var files = DirectoryUtils.GetFiles(certDirectory, false);
            foreach (var path in files)
            {
                // A file is skipped if its extension fails StringUtils.Equals against ".cer" or it
                // can't be read; a ".pem" file, for example, is logged as "not a certificate" and
                // passed over.
                if (!StringUtils.Equals(Path.GetExtension(path), DER_CERTIFICATE_EXTENSION) || !FileUtils.IsFileCanBeRead(path))
                {
                    Logger.Info("File {0} is not a certificate", path);
                    continue;
                }

                Logger.Info("The certificate {0} found", path);
                RemoveCertificate(path);
            }
        }

        internal static bool UninstallCertificateObsolete(IList<string> args)
        {
            // Parameters start at index 1, which matches the exception text below calling the cert
            // path the second argument and the store the third.
            var rootCertPath = HelperMethods.GetArg(args, 1);
            var storeStr = HelperMethods.GetArg(args, 2);
            var systemStoreName = HelperMethods.GetArg(args, 3);
            var nssCertutilPath = HelperMethods.GetArg(args, 4);
            UninstallCertificateObsolete(rootCertPath, storeStr, systemStoreName, nssCertutilPath);
            // Returns true whenever no exception escapes; invalid input throws from the call above
            // instead of producing false.
            return true;
        }

        private static void RemoveCertificate(string rootCertPath)
        {
            Logger.Info("Cert store count is {0}", CERT_STORES.Length);
            foreach (var certStoreStr in CERT_STORES)
            {
                Logger.Info("Start removing certificate from {0} store", certStoreStr);
                try
                {
                    // Uses the fixed Root system store and the relative nss certutil path; as a
                    // relative path it depends on the current directory, which Program sets to the
                    // application folder.
                    UninstallCertificateObsolete(rootCertPath, certStoreStr, SYSTEM_STORE_NAME, NSS_CERTUTIL_PATH);
                }
                catch (Exception ex)
                {
                    Logger.Info("Removing certificate from {0} store has been completed with an error {1}{2}", certStoreStr, Environment.NewLine, ex);
                    // Rethrowing ends the loop: a failure in SYSTEM leaves FIREFOX untried, and
                    // the exception also stops RemoveCertificates before any remaining files.
                    throw;
                }
            }
        }

        private static void UninstallCertificateObsolete(string rootCertPath, string storeStr, string systemStoreName, string nssCertutilPath)
        {
            CYVINIX_PROXY_CERT_STORE store;
            // The store string must match an CYVINIX_PROXY_CERT_STORE name exactly as Enum.TryParse
            // reads it, for example "SYSTEM" or "FIREFOX".
            if (string.IsNullOrEmpty(rootCertPath) || !Enum.TryParse(storeStr, out store))
            {
                throw new ArgumentException(string.Format("The cert path {0} (second argument) and/or store {1} (third argument) is not valid", rootCertPath, storeStr));
            }

            // A null system store name falls back to Root; a null certutil path is passed on
            // unchanged.
            var props = new CertificateProperties() { SystemStoreName = systemStoreName ?? SYSTEM_STORE_NAME, NssCertutilPath = nssCertutilPath };
            CertificateUtils.ReadCaCertificate(rootCertPath, props);
            // The result goes to output through ToString, so the caller reads the outcome there
            // rather than from a return value.
            HelperMethods.WriteOutput(CertificateUtils.Uninstall(props, store).ToString());
        }
    }
}
