/*
 * Holds the filtering settings and answers which connections, processes, paths and certificate
 * hosts are filtered or excluded. The constructor stores the flags and lists, then fills two hash
 * sets of exclusion domains, adding each domain as given and also in punycode form when that form
 * differs. IsFiltered passes only outgoing connections on to the process check. That check
 * compares a process with each configured application by file description and executable name.
 * IsSslException and IsEvFilterAnywayException test a certificate subject against their own set,
 * first as a whole and then by its dot-separated suffixes.
 */
namespace Sollenix.Network.Filter
{
    using Sollenix.Global.Enums;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Commons.Files;
    using Commons.Network;
    using Commons.Proxy.Contracts;
    using Commons.Utils;
    using Global.Model;
    using Global.Model.Settings;
    using Global.Sqlite;

    // This class is a configuration contains a list of filtered processes
    public class DriverConfiguration
    {
        private readonly bool m_FilterHttps;
        private readonly bool m_IgnoreEvSslCertificates;
        private readonly bool m_BlockTeredoWfp;
        /// <summary>
        /// The caller's list is stored by reference, so later changes to it by the caller show up
        /// here; the constructor rejects null.
        /// </summary>
        private readonly List<FilteredApplication> m_FilteredApplications; 
        /// <summary>
        /// Matched by exact string against the lower-cased process path, so entries match only if
        /// they are already lower case.
        /// </summary>
        private readonly List<string> m_FilteringExcludedPaths;
        /// <summary>
        /// Holds each configured domain plus its punycode form, so a subject in either encoding can
        /// match.
        /// </summary>
        private readonly HashSet<string> m_SslExclusionDomains;
        private readonly HashSet<string> m_EvFilterAnywayExclusionsDomains;
        private readonly bool m_IsWfpDriverEnabled;
        private readonly bool m_UseLocalhostForInjections;
        private readonly bool m_UseTls13;


        public DriverConfiguration(List<FilteredApplication> filteredApplications,
            bool filterHttps, 
            bool ignoreEvSslCertificates, 
            bool isWfpDriverEnabled, 
            List<string> sslExclusionDomains, 
            List<string> evFilterAnywayExclusionDomains, 
            bool blockTeredoWfp, 
            List<string> filteringExcludedPaths,
            bool useLocalhostForInjections,
            bool useTls13)
        {
            // Only the application list gets a null check; the other arguments are stored or used
            // as given.
            if (filteredApplications == null)
            {
                throw new ArgumentNullException("filteredApplications");
            }

            m_BlockTeredoWfp = blockTeredoWfp;
            m_UseTls13 = useTls13;
            m_FilteringExcludedPaths = filteringExcludedPaths;
            m_UseLocalhostForInjections = useLocalhostForInjections;
            m_FilteredApplications = filteredApplications;
            m_FilterHttps = filterHttps;
            m_IgnoreEvSslCertificates = ignoreEvSslCertificates;
            m_IsWfpDriverEnabled = isWfpDriverEnabled;
            // Both sets must exist before the two Load calls below add to them.
            m_SslExclusionDomains = new HashSet<string>();
            m_EvFilterAnywayExclusionsDomains = new HashSet<string>();

            LoadHttpsExclusions(sslExclusionDomains);
            LoadEvFilterAnywayExclusions(evFilterAnywayExclusionDomains);
        }

        private void LoadHttpsExclusions(List<string> sslExclusionDomains)
        {
            LoadExclusions(sslExclusionDomains, m_SslExclusionDomains);
        }

        private void LoadEvFilterAnywayExclusions(List<string> evFilterAnywayExclusionDomains)
        {
            LoadExclusions(evFilterAnywayExclusionDomains, m_EvFilterAnywayExclusionsDomains);
        }

        /// <summary>
        /// For each input domain this adds the domain itself, then its punycode form only when that
        /// differs, so one domain yields one or two entries; a HashSet drops repeats.
        /// </summary>
        private void LoadExclusions(List<string> exclusionDomainsList, HashSet<string> exclusionDomains)
        {
            foreach (var exclusionDomain in exclusionDomainsList)
            {
                exclusionDomains.Add(exclusionDomain);
                var exclusionDomainPunycode = UrlUtils.ToPunycode(exclusionDomain);
                if (!string.Equals(exclusionDomainPunycode, exclusionDomain))
                {
                    exclusionDomains.Add(exclusionDomainPunycode);
                }
            }
        }

        public bool FilterHttps
        {
            get { return m_FilterHttps; }
        }

        public bool IgnoreEvSslCertificates
        {
            get { return m_IgnoreEvSslCertificates; }
        }

        public bool BlockTeredoWfp
        {
            get { return m_BlockTeredoWfp; }
        }

        public bool UseLocalhostForInjections
        {
            get { return m_UseLocalhostForInjections; }
        }

        public bool UseTls13
        {
            get { return m_UseTls13; }
        }

        public bool IsWfpDriverEnabled
        {
            get { return m_IsWfpDriverEnabled; }
        }

        public bool IsFiltered(NetFilter.NF_DIRECTION direction, ProcessMeta processMeta)
        {
            // Incoming traffic and any other direction return false without looking at the
            // process.
            if (direction != NetFilter.NF_DIRECTION.NF_D_OUT)
            {
                // filtering only outgoing requests
                return false;
            }

            return IsFilteredProcess(processMeta);
        }

        public bool IsFilteredPath(string processPath)
        {
            // A null or empty path, or an empty exclusion list, counts as filtered.
            if (string.IsNullOrEmpty(processPath) || m_FilteringExcludedPaths.Count == 0)
            {
                return true;
            }

            // ToLower follows the current culture. Only an exact, whole-path match against an
            // exclusion entry stops filtering.
            var lowerPath = processPath.ToLower();
            return !m_FilteringExcludedPaths.Contains(lowerPath);
        }

        public bool IsFilteredProcess(ProcessMeta processMeta)
        {
            // A process with no FileName is never filtered, although the matching below uses
            // FileDescription and Executable instead.
            if (processMeta == null || string.IsNullOrEmpty(processMeta.FileName))
            {
                return false;
            }

            // Returns true on the first matching application, and false when the list is empty.
            return m_FilteredApplications.Any(filteredApplication => IsFilteredProcess(filteredApplication, processMeta));
        }

        public List<FilteredApplication> FilteredApplications
        {
            get { return m_FilteredApplications; }
        }

        internal bool IsSslException(string certificateSubject)
        {
            return IsException(certificateSubject, m_SslExclusionDomains, "ssl");
        }

        internal bool IsEvFilterAnywayException(string certificateSubject)
        {
            return IsException(certificateSubject, m_EvFilterAnywayExclusionsDomains, "ev");
        }

        /// <summary>
        /// Example: subject "a.b.example.com" splits into [a, b, example, com]. It checks the whole
        /// string, then "com", "example.com" and "b.example.com", and returns true at the first one
        /// found in the set. Lookups use the set's default, case-sensitive comparer.
        /// </summary>
        private bool IsException(string certificateSubject, HashSet<string> exclusionDomains, string exclusionName)
        {
            if (exclusionDomains.Contains(certificateSubject))
            {
                Logger.Verbose("CertificateSubject {0} is {1} exclusion domain", certificateSubject, exclusionName);
                return true;
            }

            // Split hostname by dots and check each part
            var parts = certificateSubject.Split('.');
            // The last label is checked on its own; for a subject with no dots this repeats the
            // whole-string check.
            var hostname = parts[parts.Length - 1];
            if (exclusionDomains.Contains(hostname))
            {
                Logger.Verbose("Host {0} is {1} exclusion domain", hostname, exclusionName);
                return true;
            }

            // The loop stops before index 0, because prepending that part would rebuild the full
            // subject already checked above.
            for (var i = parts.Length - 2; i > 0; i--)
            {
                hostname = parts[i] + "." + hostname;
                if (exclusionDomains.Contains(hostname))
                {
                    Logger.Verbose("Host {0} is {1} exclusion domain", hostname, exclusionName);
                    return true;
                }
            }

            return false;
        }

        public bool IsFilteredProcess(FilteredApplication checkFilteredProcess, ProcessMeta connectionProcessMeta)
        {
            // Descriptions can only reject a match: when either side is empty the check is skipped
            // and only the executable names decide.
            if (!string.IsNullOrEmpty(checkFilteredProcess.FileDescription) &&
                !string.IsNullOrEmpty(connectionProcessMeta.FileDescription) &&
                !connectionProcessMeta.FileDescription.ContainsIgnoreCase(checkFilteredProcess.FileDescription))
            {
               // File descriptions are not equals
               return false;
            }

            // GetFileNameWithoutExtension drops any directory and extension, so configured
            // "chrome" matches Executable "chrome.exe" and the reverse.
            var executableNameWithoutExtension = Path.GetFileNameWithoutExtension(connectionProcessMeta.Executable);

            foreach (var checkExecutableName in checkFilteredProcess.ExecutableNames)
            {
                var checkExecutableNameWithoutExtensions = Path.GetFileNameWithoutExtension(checkExecutableName);

                // An exact name match and a match with both extensions removed both count; the
                // first executable that matches returns true.
                if (checkExecutableName.EqualsIgnoreCase(connectionProcessMeta.Executable) ||
                    checkExecutableNameWithoutExtensions.EqualsIgnoreCase(executableNameWithoutExtension))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Output looks like "Https: True", then for each application its description, "#", each
        /// executable name followed by a "," line, and ";", all on separate lines.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendFormat("Https: {0}", FilterHttps);
            sb.AppendLine();

            sb.AppendLine("Processes to filter:");

            foreach (var filteredApplication in m_FilteredApplications)
            {
                var description = filteredApplication.FileDescription;
                sb.AppendLine(description);
                sb.AppendLine("#");

                foreach (var executableName in filteredApplication.ExecutableNames)
                {
                    sb.AppendLine(executableName);
                    sb.AppendLine(",");
                }

                sb.AppendLine(";");
            }

            return sb.ToString();
        }
    }
}
