/*
 * Removes certificates from NSS key databases by running a bundled certutil.exe once for each .cer
 * file in a directory and each listed database. The static constructor sets up the tool path and
 * database list that the uninstall loop relies on. RemoveCertificates filters the directory's
 * files and hands each usable one to UninstallFromNSSDbs. A separate KeyPairs namespace holds
 * CompositeKey, an immutable pair of strings with value-based equality and hashing.
 */
using Sollenix.Commons.Files;
using Sollenix.Commons.Utils;
using System;
using System.IO;

namespace Sollenix.Commons.Windows
{
    /// <summary>
    /// Certificate utils class
    /// </summary>
    public static class CertificateUtils
    {
        /// <summary>
        /// Store name to install
        /// </summary>
        public const string SYSTEM_STORE_NAME = "Root";

        /// <summary>
        /// Path to the bundled certutil.exe tool
        /// </summary>
        public const string NSS_CERTUTIL_PATH = @"nss\certutil.exe";

        #region Public static methods

        /// <summary>
        /// Removes certificates from NSS key databases
        /// </summary>
        public static void RemoveCertificates(string certDirectory)
        {
            // Without the bundled tool nothing can be removed, so the method returns quietly
            // without logging or touching the directory.
            if (!File.Exists(CertutilPath))
            {
                return;
            }

            var certificateFiles = DirectoryUtils.GetFiles(certDirectory, false);
            Logger.Info(
                "Searching {0} for certificates with certutil.exe {1}", certDirectory, CertutilPath);

            foreach (var certificateFile in certificateFiles)
            {
                {
                    // The comparison is exact and case-sensitive, so a file ending in ".CER" is
                    // skipped too.
                    if (Path.GetExtension(certificateFile) != ".cer")
                    {
                        Logger.Info("Skipping file {0} since its extension is not .cer", certificateFile);
                        continue;
                    }

                    // Files that fail this readability check are logged and left alone rather than
                    // passed to certutil.
                    if (!FileUtils.IsFileCanBeRead(certificateFile))
                    {
                        Logger.Info("Skipping {0} since it is opened by somebody else", certificateFile);
                        continue;
                    }

                    UninstallFromNSSDbs(certificateFile);
                }
            }
        }
        #endregion

        private static readonly string CertutilPath;
        private static readonly string[] NSSDatabasePaths;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void UninstallFromNSSDbs(string cert)
        {
            Logger.Info("Uninstalling from NSS DBs: {0}", cert);

            // Uninstalling from every NSS db we have
            for (var i = 0; i < NSSDatabasePaths.Length; i++)
            {
                string nssDb = NSSDatabasePaths[i];

                // Errors are caught per database, so a failure on one database is logged and the
                // loop still tries the remaining ones.
                try
                {
                    // Each database path gets the "sql:" prefix, and the full certificate file
                    // path is passed as the -n value; both are quoted to allow spaces.
                    var args = string.Format("-d \"sql:{0}\" -D -n \"{1}\"", nssDb, cert);
                    var output = WindowsTools.ExecuteCommandAnyCpu(CertutilPath, args, true, 30000, true);
                    Logger.Info("Uninstalled {0} from NSS db: {1}{2}{3}",
                        cert, nssDb, Environment.NewLine, output);
                }
                catch (Exception e)
                {
                    Logger.Info("NSS uninstall error: {0}{1}{2}", cert, Environment.NewLine, e);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static CertificateUtils()
        {
            // The tool is resolved against the application's base directory, not the current
            // working directory.
            CertutilPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, NSS_CERTUTIL_PATH);
            // Both entries are relative paths; UninstallFromNSSDbs visits them in this order.
            NSSDatabasePaths = new[] { "firefox/", "chrome/" };
        }
    }
}

namespace KeyPairs
{
    /// <summary>
    /// Holds two strings that together form one key, comparing and hashing by their values so that
    /// two separately built instances can match in hashed collections.
    /// </summary>
    internal class CompositeKey
    {
        private readonly string first;
        private readonly string second;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal CompositeKey( string first, string second )
        {
            {
                this.second = second;
                this.first = first;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public string GetFirst( )
        {
            return first;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public string GetSecond( )
        {
            return second;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool Equals( object obj )
        {
            if ( obj == null )
            {
                return false;
            }
            if ( ReferenceEquals( this , obj ) )
            {
                return true;
            }
            // The types must match exactly, so an instance of a derived type never equals a
            // CompositeKey.
            if ( obj.GetType( ) != typeof( CompositeKey ) )
            {
                return false;
            }
            return Equals( (CompositeKey) obj );
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool Equals( CompositeKey other )
        {
            if ( other == null )
            {
                return false;
            }
            if ( ReferenceEquals( this , other ) )
            {
                return true;
            }
            // object.Equals treats two null fields as equal, so a key built from (null, "a")
            // matches another key built from (null, "a").
            return object.Equals( other.first , first ) && object.Equals( other.second , second );
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int GetHashCode( )
        {
            // A null field contributes 0, and the first hash is multiplied by 397 before the XOR
            // so the pair's order matters: hashes 2 and 5 give (2*397)^5 = 794^5 = 799.
            return ((first != null ? first.GetHashCode( ) : 0 ) * 397) ^(second != null ? second.GetHashCode( ) : 0 );
        }
    }
}
