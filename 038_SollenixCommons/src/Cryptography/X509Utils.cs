/*
 * Opens the local machine's root certificate store for writing and removes each certificate whose
 * subject distinguished name begins with the prefix, compared ordinally and so case-sensitively.
 * Any exception from opening or changing the store is logged and not thrown to the caller.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Commons.Cryptography
{
    public static class X509Utils
    {
        /// <summary>
        /// Removes from the machine's root store every certificate whose subject starts with the prefix.
        /// </summary>
        public static void RemoveRootCertificatesByPrefix(string prefix)
        {
            try
            {
                using (var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine))
                {
                    // IncludeArchived adds archived certificates to the enumeration, so a matching
                    // archived certificate is removed as well.
                    store.Open(OpenFlags.ReadWrite | OpenFlags.IncludeArchived);
                    foreach (var certificate in store.Certificates)
                    {
                        if (certificate.SubjectName.Name != null && certificate.SubjectName.Name.StartsWith(prefix, StringComparison.Ordinal))
                        {
                            store.Remove(certificate);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot remove root certificates {0}: {1}", prefix, ex);
            }
        }
    }
}
