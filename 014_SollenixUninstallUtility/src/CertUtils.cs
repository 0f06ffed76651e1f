/*
 * Removes a certificate authority from the machine's trusted root store and from browser
 * certificate databases found under every user profile. RemoveRootCertificate is the only public
 * entry point. It deletes matching roots from the local-machine store, then kills the listed
 * browsers' processes. It then searches each user's browser profile folders for database files and
 * runs the bundled NSS certutil.exe twice: once to list nicknames, then to delete each nickname
 * that starts with the prefix. Each helper catches and logs its own exceptions, and
 * RemoveRootCertificate catches anything left, so a failure at one step is logged rather than
 * thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Sollenix.Shared;

namespace Sollenix.UninstallUtility
{
    public static class CertUtils
    {
        private const string FIREFOX_CERT8_DB_NAME = "cert8.db";
        private const string FIREFOX_CERT9_DB_NAME = "cert9.db";
        private const string OPERA_PROCESS_NAME = "opera";
        /// <summary>
        /// The same prefix is matched in two forms: with "CN=" against Windows store subject names,
        /// and bare against NSS nicknames.
        /// </summary>
        private const string ROOT_CERT_NAME_PREFIX = "Sollenix";

        /// <summary>
        /// Each entry gives a process name, profile folders relative to a user's home folder, and
        /// exact database file names. The two folder variants cover the "AppData\Roaming" and the
        /// older "Application Data" profile layouts. The Opera file name is neither cert8.db nor
        /// cert9.db, so files found for it are skipped when certificates are removed; only its
        /// processes are affected. Inside CertUtils the nested BrowserWithCertificateStorage hides
        /// the outer one, which is why these constructors take a string array.
        /// </summary>
        private static readonly BrowserWithCertificateStorage[] BROWSERS_WITH_CERT_STORAGE = new[] {
             new BrowserWithCertificateStorage(
                "firefox", 
                new [] { 
					"AppData\\Roaming\\Mozilla\\Firefox\\Profiles", 
					"Application Data\\Mozilla\\Firefox\\Profiles"
				}, 
                new[] {"cert8.db", "cert9.db"}),
            new BrowserWithCertificateStorage(
                "palemoon", 
                new [] { 
					"AppData\\Roaming\\Moonchild Productions\\Pale Moon\\Profiles", 
					"Application Data\\Moonchild Productions\\Pale Moon\\Profiles"
				}, 
				new[] { "cert8.db", "cert9.db" }),
            new BrowserWithCertificateStorage(
                "Cyberfox", 
                new [] { 
					"AppData\\Roaming\\8pecxstudios\\Cyberfox\\Profiles", 
					"Application Data\\8pecxstudios\\Cyberfox\\Profiles"
				}, 
                new[] { "cert8.db", "cert9.db" }),
			new BrowserWithCertificateStorage(
				"opera", 
				new [] { 
					"AppData\\Roaming\\Opera", 
					"Application Data\\Opera"
				},
				new[] { "opcacrt6.dat" })
        };

        public static void RemoveRootCertificate()
        {
            try
            {
                Logger.WriteLogRecord("Removing certificates with our prefix from the trusted roots");
                // SubjectName.Name is the distinguished-name string, so this matches only subjects
                // that begin with that CN, e.g. "CN=SollenixRoot, O=..." but not "O=...,
                // CN=SollenixRoot".
                CertUtils.RemoveRootCertificatesByPrefix("CN=" + ROOT_CERT_NAME_PREFIX);
                
                // Browsers are closed before their databases are edited, since a running browser
                // keeps its certificate database open.
                Logger.WriteLogRecord("Trying to kill browsers with cert storage");
                CertUtils.KillBrowsersWithCertificateStorage();

                Logger.WriteLogRecord("Removing certificates with our prefix from firefox-based browsers storages");
                CertUtils.RemoveCertificatesByNamePrefix(ROOT_CERT_NAME_PREFIX);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        private static void KillBrowsersWithCertificateStorage()
        {
            foreach (var browser in BROWSERS_WITH_CERT_STORAGE)
            {
                ProcessUtils.FindProcesses(browser.ProcessName).ForEach(ProcessUtils.KillProcess);
            }
        }

        /// <summary>
        /// Deletes every certificate in the local-machine Root store whose subject distinguished
        /// name begins with the prefix. An empty or null prefix does nothing. Opening this store
        /// for writing needs administrator rights; any failure is only logged.
        /// </summary>
        private static void RemoveRootCertificatesByPrefix(string prefix)
        {
            if (string.IsNullOrEmpty(prefix))
            {
                return;
            }
            try
            {
                var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                // IncludeArchived also brings archived certificates into the enumeration, so
                // matching ones are removed as well.
                store.Open(OpenFlags.ReadWrite | OpenFlags.IncludeArchived);

                var enumerator = store.Certificates.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var certificate = enumerator.Current;
                    if (certificate.SubjectName.Name != null && 
                        certificate.SubjectName.Name.StartsWith(prefix))
                    {
                        store.Remove(certificate);
                    }
                }
                store.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        /// <summary>
        /// For each browser entry, collects database files from every user and every relative
        /// profile folder. It then lists the nicknames in each database and deletes those starting
        /// with the prefix, one certutil call per nickname.
        /// </summary>
        private static void RemoveCertificatesByNamePrefix(string prefix)
        {
            foreach (var browser in BROWSERS_WITH_CERT_STORAGE)
            {
                var certDbs = new List<string>();
                foreach (var profilePath in browser.CertStorageSearchPaths)
                {
                    certDbs.AddRange(FindFileInBrowserProfile(profilePath, browser.CertDbNames));
                }

                // No database files were found for this browser under any user, so nothing needs
                // to be listed or deleted.
                if (certDbs.Count == 0)
                {
                    continue;
                }

                foreach (var certDb in certDbs)
                {
                    // The database format is chosen from the file name: cert8.db gives 8 (legacy
                    // format) and cert9.db gives 9 (SQLite format). Any other file, such as
                    // opcacrt6.dat, keeps 0 and is skipped.
                    var dbVersion = 0;

                    if (certDb.EndsWith(FIREFOX_CERT8_DB_NAME))
                    {
                        dbVersion = 8;
                    }
                        
                    if (certDb.EndsWith(FIREFOX_CERT9_DB_NAME))
                    {
                        dbVersion = 9;
                    }

                    if (dbVersion == 0)
                    {
                        continue;
                    }

                    var certs = GetFirefoxCertificatesList(certDb, dbVersion);
                    foreach (var cert in certs)
                    {
                        // Nicknames arrive trimmed from GetFirefoxCertificatesList. The match is a
                        // plain prefix test, so "SollenixRoot" and "Sollenix CA 2" both qualify.
                        if (cert.StartsWith(prefix))
                        {
                            Logger.WriteLogRecord("Removing {0} from {1}", cert, certDb);
                            RemoveCertificateFromFirefoxCertStorage(cert, certDb, dbVersion);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs "certutil -L" on the folder that holds the database and turns each output line into
        /// a nickname. A failed run or empty output yields an empty list, so the caller then
        /// deletes nothing.
        /// </summary>
        private static List<string> GetFirefoxCertificatesList(string certDb, int dbVersion)
        {
            try
            {
                var firefoxProfileDir = Path.GetDirectoryName(certDb);
                var additionalParams = string.Format("-L -d \"{0}\"", firefoxProfileDir);
                // Version 9 databases need the "sql:" prefix before the folder so certutil opens
                // the SQLite format rather than the legacy one.
                if (dbVersion >= 9)
                {
                    additionalParams = string.Format("-L -d sql:\"{0}\"", firefoxProfileDir);
                }
                var result = WindowsTools.ExecuteCommand("nss\\certutil.exe", additionalParams, true, 10000, false);

                var certificates = new List<string>();
                if (string.IsNullOrEmpty(result))
                {
                    return certificates;
                }
                // Splitting on both "\r" and "\n" with empty entries removed handles CRLF output
                // without producing blank lines.
                var lines = result.Split(new[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in lines)
                {
                    var name = ExtractFirefoxCertificateName(line);
                    if (name != null)
                    {
                        certificates.Add(name.Trim());
                    }
                }
                return certificates;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                return new List<string>();
            }
        }
        
		/// <summary>
		/// Takes the text before the first run of three spaces, which separates the nickname from
		/// the trust-flag column. For example, "SollenixRoot   CT,C,C" yields "SollenixRoot". A
		/// header line yields its first column text, which does not match the prefix. A line
		/// without three spaces, or one starting with them (pos 0), yields null.
		/// </summary>
		private static string ExtractFirefoxCertificateName(string line)
        {
            var pos = line.IndexOf("   ", StringComparison.InvariantCultureIgnoreCase);
            if (pos <= 0)
            {
                return null;
            }
            return line.Substring(0, pos);
        }

        /// <summary>
        /// Runs "certutil -D" to delete one certificate by nickname, using the same legacy or
        /// "sql:" folder form as the listing.
        /// </summary>
        private static void RemoveCertificateFromFirefoxCertStorage(string certName, string certDb, int dbVersion)
        {
            try
            {
                var firefoxProfileDir = Path.GetDirectoryName(certDb);
                // Inner quotes are backslash-escaped so the nickname stays inside the quoted -n
                // argument; for example, My "Root" becomes My \"Root\".
                var escapedCertName = certName.Replace("\"", "\\\"");
                var additionalParams = string.Format("-D -d \"{0}\" -n \"{1}\"", firefoxProfileDir, escapedCertName);
                if (dbVersion >= 9)
                {
                    additionalParams = string.Format("-D -d sql:\"{0}\" -n \"{1}\"", firefoxProfileDir, escapedCertName);
                }

                WindowsTools.ExecuteCommand("nss\\certutil.exe", additionalParams, true, 2000, false);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        /// <summary>
        /// Looks in every top-level folder of the users directory, treating each as a user home. It
        /// appends the relative profile path and recursively collects files whose name exactly
        /// matches one of fileNames; the match is case-sensitive. An unreadable profile is logged
        /// and skipped, so other users are still searched.
        /// </summary>
        private static IEnumerable<string> FindFileInBrowserProfile(string profilePath, string[] fileNames)
        {
            var result = new List<string>();

            // When UsersDirectory is null, Directory.GetDirectories throws. The outer catch logs
            // this and an empty list is returned.
            var rootDir = UsersDirectory;
            try
            {
                var dirs = Directory.GetDirectories(rootDir, "*", SearchOption.TopDirectoryOnly).ToList();
                foreach (var dir in dirs)
                {
                    var browserProfileDir = Path.Combine(dir, profilePath);
                    if (!Directory.Exists(browserProfileDir))
                    {
                        continue;
                    }

                    try
                    {
                        var files = Directory.GetFiles(browserProfileDir, "*", SearchOption.AllDirectories).ToList();
                        result.AddRange(files.Where(file => fileNames.Contains(Path.GetFileName(file))));
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLogRecord("Can't get files from: {0}. Error: {1}", browserProfileDir, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Error in FindFileInBrowserProfile");
                Logger.WriteException(ex);
            }

            return result;
        }

        /// <summary>
        /// Derives the users root from the parent of the PUBLIC folder, or of ALLUSERSPROFILE when
        /// PUBLIC is unset. For example, "C:\Users\Public" gives "C:\Users". A parent that is a
        /// drive root, such as "C:\" (3 characters) from "C:\ProgramData", gives null, so a whole
        /// drive is never searched.
        /// </summary>
        private static string UsersDirectory
        {
            get
            {
                try
                {
                    var path = Environment.GetEnvironmentVariable("PUBLIC") ?? Environment.GetEnvironmentVariable("ALLUSERSPROFILE");

                    if (string.IsNullOrEmpty(path))
                    {
                        return null;
                    }
                    path = Directory.GetParent(path).FullName;
                    if (path.Length <= 4) // "C:\"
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
        /// Holds one browser's process name, relative profile folders and database file names for
        /// the table above.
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

            public string ProcessName { get { return m_ProcessName; } }
            public string[] CertStorageSearchPaths { get { return m_CertStorageSearchPaths; } }
            public string[] CertDbNames { get { return m_CertDbNames; } }
        }
    }
    
	/// <summary>
	/// Public form of the same data, taking a single database name instead of a list.
	/// </summary>
	public class BrowserWithCertificateStorage
    {
        private readonly string m_ProcessName;
        private readonly string[] m_CertStorageSearchPaths;
        private readonly string m_CertDbName;

        public BrowserWithCertificateStorage(string processName, string[] certStorageSearchPaths, string certDbName)
        {
            m_ProcessName = processName;
            m_CertStorageSearchPaths = certStorageSearchPaths;
            m_CertDbName = certDbName;
        }

        public string ProcessName { get { return m_ProcessName; } }
        public string[] CertStorageSearchPaths { get { return m_CertStorageSearchPaths; } }
        public string CertDbName { get { return m_CertDbName; } }
    }
}
