/*
 * Sets the friendly name of a certificate in the local machine's trusted root store to the name it
 * was searched by. The public method rejects an empty name and catches every exception, logging
 * it, so callers never fail. The private steps open the store, find the first subject-name match,
 * change its friendly name and write it back by removing and re-adding it.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Certificate
{
    /// <summary>
    /// Certificate store helper methods
    /// </summary>
    public static class CertificateHelper
    {
        #region Public Methods

        public static void UpdateCertificateFriendlyName(string certificateName)
        {
            try
            {
                if (string.IsNullOrEmpty(certificateName))
                {
                    Logger.Warn("Couldn't update certificate friendly name because the certificateName is empty");
                    return;
                }

                UpdateCertificateFriendlyNameInternal(certificateName);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Error updating certificate friendly name");
            }
        }

        #endregion

        #region Private methods

        private static void UpdateCertificateFriendlyNameInternal(string certificateName)
        {
            using (var storeWrapper = new DisposableX509Store(StoreName.Root, StoreLocation.LocalMachine))
            {
                storeWrapper.Open(OpenFlags.ReadWrite);
                var store = storeWrapper.Store;

                // FindBySubjectName matches any subject containing the text, and validOnly false
                // lets expired or untrusted certificates match too; with several matches only the
                // first is renamed.
                var certsCollection = store.Certificates.Find(X509FindType.FindBySubjectName, certificateName, false);
                if (certsCollection.Count == 0)
                {
                    Logger.Warn("Couldn't find certificate by name={0} to update friendly name", certificateName);
                    return;
                }

                var certificate = certsCollection[0];

                var friendlyName = certificateName;
                certificate.FriendlyName = friendlyName;

                UpdateFriendlyName(store, certificate);

                Logger.Info("Updating friendly name for certificate done: {0}", friendlyName);
            }
        }

        private static void UpdateFriendlyName(X509Store store, X509Certificate2 x509Certificate)
        {
            // Removing and re-adding leaves the store holding the certificate with the changed
            // friendly name; this needs the store opened read-write, as the caller does.
            store.Remove(x509Certificate);
            store.Add(x509Certificate);
        }

        #endregion
    }
}
