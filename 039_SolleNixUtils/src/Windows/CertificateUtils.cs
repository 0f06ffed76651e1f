using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;

namespace SolleNix.Utils.Windows
{
    /// <summary>
    /// Provides methods for working with certificates stores
    /// </summary>
    public abstract class CertificateUtils
    {
        #region util fields

        /// <summary>
        /// System certificate store name
        /// </summary>
        public const string SYSTEM_STORE_NAME = "Root";

        /// <summary>
        /// Certutil relative path
        /// </summary>
        public const string NSS_CERTUTIL_PATH = @"nss\certutil.exe";

        #endregion

        #region private fields

        /// <summary>
        /// This path is relative, so it resolves against the current working directory unless it is
        /// combined with a base path.
        /// </summary>
        private readonly static string CertutilDirectory = @"nss\";
        /// <summary>
        /// certutil.exe needs nspr4.dll from the same folder at run time, so both files are listed
        /// together.
        /// </summary>
        private readonly static string[] CertutilFiles = { @"nss\certutil.exe", @"nss\nspr4.dll" };
        #endregion

        /// <summary>
        /// Removes certificates that has been stored in the specified directory
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveCertificates(string certDirectory)
        {
        }

        /// <summary>
        /// Receives an untyped object, so callers must pass whatever shape the caller and this
        /// method agree on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RemoveCertificateFiles(object filesAndCerts)
        {
        }
    }
}
