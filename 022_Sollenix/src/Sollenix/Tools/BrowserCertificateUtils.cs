/*
 * Finds the certificate databases of Firefox-based browsers and Opera under every user profile
 * folder and uses them in two ways. RemoveCertificatesByNamePrefix lists each NSS database with
 * nss\certutil.exe and deletes the entries whose nickname starts with a prefix.
 * GetBrowsersWithoutCertificate instead searches the database files for the bytes of a certificate
 * file. Both start from the static BROWSERS_WITH_CERT_STORAGE table, join its relative paths to
 * each user folder found under UsersDirectory, and keep only files with the listed names.
 * RemoveRootCertificate also clears matching system trusted roots and, in its finally block, the
 * driver's SSL temp directory.
 */
using Sollenix.Commons.Cryptography;
using Sollenix.Commons.Files;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Sollenix.Tools
{
    public static class BrowserCertificateUtils
    {
        /// <summary>
        /// cert8.db is the legacy NSS database format and cert9.db the SQLite one.
        /// RemoveCertificatesByNamePrefix picks the certutil database version from these names, so
        /// it skips any other file name.
        /// </summary>
        private const string FIREFOX_CERT8_DB_NAME = "cert8.db";
        private const string FIREFOX_CERT9_DB_NAME = "cert9.db";

        private const string OPERA_PROCESS_NAME = "opera";

        /// <summary>
        /// Each entry pairs a process name with relative profile folders and database file names.
        /// The two folders cover the "AppData\Roaming" and "Application Data" user profile layouts.
        /// The four process names are distinct, which GetBrowsersWithoutCertificate relies on when
        /// it adds them as dictionary keys.
        /// </summary>
        private static readonly BrowserWithCertificateStorage[] BROWSERS_WITH_CERT_STORAGE = new[]
        {
            new BrowserWithCertificateStorage("firefox", new[]
            {
                @"AppData\Roaming\Mozilla\Firefox\Profiles", 
                @"Application Data\Mozilla\Firefox\Profiles",
            }, 
            new[]
            {
                FIREFOX_CERT8_DB_NAME, 
                FIREFOX_CERT9_DB_NAME,
            }), 
            new BrowserWithCertificateStorage("palemoon", new[]
            {
                @"AppData\Roaming\Moonchild Productions\Pale Moon\Profiles",
                @"Application Data\Moonchild Productions\Pale Moon\Profiles",
            }, 
            new[]
            {
                FIREFOX_CERT8_DB_NAME, 
                FIREFOX_CERT9_DB_NAME,
            }), 
            new BrowserWithCertificateStorage("Cyberfox", new[]
            {
                @"AppData\Roaming\8pecxstudios\Cyberfox\Profiles",
                @"Application Data\8pecxstudios\Cyberfox\Profiles",
            }, 
            new[]
            {
                FIREFOX_CERT8_DB_NAME, 
                FIREFOX_CERT9_DB_NAME,
            }),
            new BrowserWithCertificateStorage(OPERA_PROCESS_NAME, new[]
            {
                @"AppData\Roaming\Opera",
                @"Application Data\Opera",
            }, 
            new[]
            {
                "opcacrt6.dat"
            }),
        };

        public static void KillBrowsersWithCertificateStorage()
        {
            // Walks the whole table, so all four process names go to ProcessUtils.KillByName
            // whether or not that browser is installed.
            foreach (var browser in BROWSERS_WITH_CERT_STORAGE)
            {
                ProcessUtils.KillByName(browser.ProcessName);
            }
        }

        public static void RemoveRootCertificate()
        {
            // The finally block clears the SSL temp directory even when a removal step throws; the
            // exception still reaches the caller.
            try
            {
                Logger.Info("Removing certificates with our prefix from the trusted roots");
                X509Utils.RemoveRootCertificatesByPrefix("CN=Sollenix");

                Logger.Info("Removing certificates with our prefix from firefox-based browsers storages");
                // DriverInstaller.ROOT_CERT_NAME_PREFIX is "Sollenix", so a nickname such as
                // "Sollenix Personal CA" matches.
                RemoveCertificatesByNamePrefix(DriverInstaller.ROOT_CERT_NAME_PREFIX);
            }
            finally
            {
                DriverInstaller.ClearSslTempDirectory();
            }
        }

        /// <summary>
        /// Removes certificates containing given prefix.
        /// </summary>
        /// <param name="prefix">Certificate name prefix.</param>
        public static void RemoveCertificatesByNamePrefix(string prefix)
        {
            foreach (BrowserWithCertificateStorage browser in BROWSERS_WITH_CERT_STORAGE)
            {
                // Storages are gathered for one browser across both search paths and all users
                // before any certutil call is made.
                var certStorages = new List<string>();
                foreach (var pathSearchPath in browser.CertStorageSearchPaths)
                {
                    certStorages.AddRange(FindFileInBrowserProfile(pathSearchPath, browser.CertDbNames));
                }

                if (certStorages.Count == 0)
                {
                    continue;
                }

                foreach (string certStorage in certStorages)
                {
                    // The version stays 0 for Opera's opcacrt6.dat, so certutil is never run
                    // against that file.
                    int certdbVersion = 0;
                    if (certStorage.EndsWith(FIREFOX_CERT8_DB_NAME))
                    {
                        certdbVersion = 8;
                    }

                    if (certStorage.EndsWith(FIREFOX_CERT9_DB_NAME))
                    {
                        certdbVersion = 9;
                    }

                    if (certdbVersion == 0)
                    {
                        continue;
                    }

                    // certutil failures are logged inside GetFirefoxCertificatesList and give an
                    // empty list, so one unreadable database does not stop the loop.
                    var certList = GetFirefoxCertificatesList(certStorage, certdbVersion);

                    foreach (string cert in certList)
                    {
                        // Only the start of the nickname is compared; each match triggers its own
                        // certutil -D call on the same database.
                        if (cert.StartsWith(prefix))
                        {
                            Logger.Info("Removing {0} from {1}", cert, certStorage);
                            RemoveCertificateFromFirefoxCertStorage(cert, certStorage, certdbVersion);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Gets list of browsers with given certificate not installed
        /// </summary>
        /// <param name="certPath">Certificate file path.</param>
        /// <returns>Browser process names mapped to whether the browser is running.</returns>
        public static Dictionary<string, bool> GetBrowsersWithoutCertificate(string certPath)
        {
            // A missing certificate file leaves certBytes null. That marks every browser as
            // lacking the certificate, so all four process names end up in the result.
            var certBytes = File.Exists(certPath) ? File.ReadAllBytes(certPath) : null;

            var result = new Dictionary<string, bool>();

            foreach (var browser in BROWSERS_WITH_CERT_STORAGE)
            {
                bool certificateInstalled = certBytes != null && FindCertificateInBrowserProfile(certBytes, browser.CertStorageSearchPaths, browser.CertDbNames);
                if (!certificateInstalled)
                {
                    Logger.Info("Certificate {0} is not installed into {1} browser cert storage", certPath, browser.ProcessName);
                    var processRunning = ProcessUtils.IsProcessRunning(browser.ProcessName, false);
                    result.Add(browser.ProcessName, processRunning);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true only when FileUtils.Contains finds the certificate bytes in every matching
        /// database file. When no database file is found for the browser it also returns true, so a
        /// browser with no profile is left out of GetBrowsersWithoutCertificate.
        /// </summary>
        private static bool FindCertificateInBrowserProfile(byte[] certBytes, IEnumerable<string> profilePaths, string[] certDbNames)
        {
            var certStorages = new List<string>();
            foreach (var pathSearchPath in profilePaths)
            {
                certStorages.AddRange(FindFileInBrowserProfile(pathSearchPath, certDbNames));
            }

            if (certStorages.Count == 0)
            {
                return true;
            }

            return certStorages.All(certDb => FileUtils.Contains(certDb, certBytes));
        }

        /// <summary>
        /// Gets list of certificates inside a firefox-based browser profile cert db file.
        /// </summary>
        /// <param name="certDb">Firefox browser certificate database file path.</param>
        /// <param name="dbVersion">Certificate database version</param>
        /// <returns>List of certificate names.</returns>
        private static List<string> GetFirefoxCertificatesList(string certDb, int dbVersion)
        {
            try
            {
                // certutil takes the profile directory through -d, not the database file itself.
                string certDbDirecotry = Path.GetDirectoryName(certDb);

                string param = string.Format("-L -d \"{0}\"", certDbDirecotry);
                // For cert9.db the directory gets the "sql:" prefix, which tells NSS to open the
                // SQLite database; cert8.db is opened without it.
                if (dbVersion >= 9)
                {
                    param = string.Format("-L -d sql:\"{0}\"", certDbDirecotry);
                }

                string output = WindowsTools.ExecuteCommand(@"nss\certutil.exe", param, true, 10000, false);

                var result = new List<string>();

                if (string.IsNullOrEmpty(output))
                {
                    return result;
                }

                // Splitting on both "\r" and "\n" with RemoveEmptyEntries turns CRLF output into
                // lines with no blank ones in between.
                var lines = output.Split(new[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in lines)
                {
                    // Only lines with a run of three spaces after at least one character give a
                    // name; all other lines are dropped.
                    string certName = ExtractFirefoxCertificateName(line);
                    if (certName != null)
                    {
                        result.Add(certName.Trim());
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                Logger.Error("Error checking cert db {0} with certutil {1}", certDb, ex);
                return new List<string>();
            }
        }

        /// <summary>
        /// Extracts certificate name from certutils -L command output line.
        /// </summary>
        /// <param name="line"></param>
        /// <returns>Certificate name.</returns>
        private static string ExtractFirefoxCertificateName(string line)
        {
            // The nickname column is padded with spaces before the trust attributes, so the first
            // run of three spaces ends the name. For "Sollenix Personal CA      CT,C,C" the index
            // is 20 and the result is "Sollenix Personal CA". An index of -1 (no run) or 0 (the
            // line starts with spaces) returns null.
            int possibleEndOfCertName = line.IndexOf("   ", StringComparison.InvariantCultureIgnoreCase);
            if (possibleEndOfCertName <= 0)
            {
                return null;
            }

            string result = line.Substring(0, possibleEndOfCertName);
            return result;
        }

        /// <summary>
        /// Removes certificate by name from a firefox-based browser profile certificate database.
        /// </summary>
        /// <param name="certName">Certificate name.</param>
        /// <param name="certDb">Firefox browser cert file path.</param>
        /// <param name="dbVersion">Certificate database version</param>
        private static void RemoveCertificateFromFirefoxCertStorage(string certName, string certDb, int dbVersion)
        {
            try
            {
                string certDbDirectory = Path.GetDirectoryName(certDb);

                // -D deletes the entry named by -n; the version picks the "sql:" prefix the same
                // way as the listing call.
                string param = string.Format("-D -d \"{0}\" -n \"{1}\"", certDbDirectory, certName);
                if (dbVersion >= 9)
                {
                    param = string.Format("-D -d sql:\"{0}\" -n \"{1}\"", certDbDirectory, certName);
                }

                WindowsTools.ExecuteCommand(@"nss\certutil.exe", param, true, 2000, false);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so RemoveCertificatesByNamePrefix moves on
                // to the next certificate.
                Logger.Error("Error removing cert {0} from certdb {1} with certutil {2}", certName, certDb, ex);
            }
        }

        private static IEnumerable<string> FindFileInBrowserProfile(string profilePath, string[] fileNames)
        {
            var files = new List<string>();
            // Each directory under UsersDirectory is treated as one user's profile root, e.g.
            // C:\Users\<user> joined with AppData\Roaming\Opera.
            string usersDir = UsersDirectory;
            var users = DirectoryUtils.GetDirectories(usersDir);
            foreach (string user in users)
            {
                string path = Path.Combine(user, profilePath);
                if (Directory.Exists(path))
                {
                    var fileList = DirectoryUtils.GetFiles(path, true);
                    // Array Contains compares the bare file name exactly and case-sensitively, so
                    // "Cert9.db" would not match.
                    files.AddRange(fileList.Where(file => fileNames.Contains(Path.GetFileName(file))));
                }
            }
            return files;
        }

        private static string UsersDirectory
        {
            get
            {
                try
                {
                    // ?? falls back to ALLUSERSPROFILE only when PUBLIC is unset, not when it is
                    // empty.
                    string path = Environment.GetEnvironmentVariable("PUBLIC") ?? Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
                    if (String.IsNullOrEmpty(path))
                    {
                        return null;
                    }

                    // The parent of the shared profile folder is taken as the users root.
                    // "C:\Users\Public" gives "C:\Users", and "C:\Documents and Settings\All
                    // Users" gives "C:\Documents and Settings".
                    path = Directory.GetParent(path).FullName;
                    // A drive root such as "C:\" (3 characters), which "C:\ProgramData" would
                    // yield, is rejected with null; any exception also gives null.
                    if (path.Length <= 4)
                    {
                        return null;
                    }

                    return path;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Read-only holder for one table row; the constructor stores the arrays it is given as
        /// they are.
        /// </summary>
        private class BrowserWithCertificateStorage
        {
            private readonly string m_ProcessName;

            private readonly string[] m_CertStorageSearchPaths;

            private readonly string[] m_CertDbNames;

            public BrowserWithCertificateStorage(string processName, string[] certStorageSearchPaths, string[] certDbNames)
            {
                m_ProcessName = processName;
                m_CertStorageSearchPaths = certStorageSearchPaths;
                m_CertDbNames = certDbNames;
            }

            public string ProcessName
            {
                get { return m_ProcessName; }
            }

            public string[] CertStorageSearchPaths
            {
                get { return m_CertStorageSearchPaths; }
            }

            public string[] CertDbNames
            {
                get { return m_CertDbNames; }
            }
        }
    }
}
