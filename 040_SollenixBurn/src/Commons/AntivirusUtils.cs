/*
 * Builds a comma-separated list of the security products on the machine for diagnostic reports.
 * GetUserAntivirusName first asks WMI's security-center namespace for registered antivirus
 * products. Only when that yields nothing but whitespace does it fall back to matching running
 * process names against a fixed table. Both helpers append each name followed by ", ", and the
 * public method strips that final separator once before returning. Failures inside each helper are
 * logged and turned into an empty or null result, while any other failure makes the public method
 * return the literal Error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Text;

namespace Sollenix.Burn.Commons
{
    /// <summary>
    /// Stateless. The process table is static and none of the shown methods change it, so both
    /// lookups are rerun on every call and reflect the machine at that moment.
    /// </summary>
    public static class AntivirusUtils
    {
        /// <summary>
        /// List of well-known antiviruses.
        /// </summary>
        private static readonly List<AntivirusInfo> KNOWN_ANTIVIRUS = new List<AntivirusInfo>
        {
            new AntivirusInfo {ProcessName = "ekrn", FriendlyProcessName = "Eset"},
            new AntivirusInfo {ProcessName = "avp", FriendlyProcessName = "Kaspersky"},
            new AntivirusInfo {ProcessName = "vsserv", FriendlyProcessName = "Bitdefender"},
            new AntivirusInfo {ProcessName = "msmpeng", FriendlyProcessName = "Microsoft Security Essentials"},
            new AntivirusInfo {ProcessName = "avgrsa", FriendlyProcessName = "AVG"},
            new AntivirusInfo {ProcessName = "avastsvc", FriendlyProcessName = "Avast"},
            new AntivirusInfo {ProcessName = "avguard", FriendlyProcessName = "Avira"},
            new AntivirusInfo {ProcessName = "gdscan", FriendlyProcessName = "GData"},
            new AntivirusInfo {ProcessName = "mbam", FriendlyProcessName = "Malwarebytes AntiMalware"},
            new AntivirusInfo {ProcessName = "mcshield", FriendlyProcessName = "Mcafee"},
            new AntivirusInfo {ProcessName = "coreserviceshell", FriendlyProcessName = "TrendMicro"},
            new AntivirusInfo {ProcessName = "mbamservice", FriendlyProcessName = "Malwarebytes AntiMalware"},
            new AntivirusInfo {ProcessName = "n360", FriendlyProcessName = "Norton 360"},
            new AntivirusInfo {ProcessName = "PavFnSvr", FriendlyProcessName = "Panda Antivirus"},
            new AntivirusInfo {ProcessName = "dwengine", FriendlyProcessName = "DrWeb"},
            new AntivirusInfo {ProcessName = "nis", FriendlyProcessName = "Norton Internet Security"},
        };

        /// <summary>
        /// Get current security products.
        /// </summary>
        /// <returns>Names of the detected security products separated by commas.</returns>
        public static string GetUserAntivirusName()
        {
            try
            {
                // Get antivirus list with WMI.
                var userAntivirusses = GetUserAntivirusWithWmi();

                // An empty or whitespace-only WMI result sends control to the process scan. That
                // includes the empty string returned when the WMI query throws. A non-empty WMI
                // result is used as is and processes are not inspected.
                if (string.IsNullOrWhiteSpace(userAntivirusses))
                {
                    // Get antivirus list with process name.
                    userAntivirusses = GetRunningAntivirusList();
                }

                // Remove trailing comma.
                if (userAntivirusses.Contains(", "))
                {
                    // Every entry ends in ", ", so cutting two characters removes only the last
                    // separator: "A, B, " becomes "A, B". With no products found there is no
                    // separator and the empty string is returned unchanged.
                    userAntivirusses = userAntivirusses.Remove(userAntivirusses.Length - 2);
                }

                return userAntivirusses;
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on get user anti-virus software name: {0}.", ex);
                // Callers receive the word Error instead of an exception, so this method does not
                // throw to them.
                return "Error";
            }
        }

        /// <summary>
        /// Gets the list of anti-viruses that are running on a user machine.
        /// </summary>
        /// <returns>A string that contains the anti-virus list separated by commas.</returns>
        private static string GetRunningAntivirusList()
        {
            SollenixBootstrap.Instance.Logger.Message("Try to get used anti-viruses names from processes.");
            try
            {
                // Process names are lower-cased here and table entries are lowered in the match
                // below, so the lookup ignores case on both sides: a process named AbC matches a
                // table entry abc.
                var processesArray = Process.GetProcesses();
                var processNames = new List<string>();

                foreach (var process in processesArray)
                {
                    if (!string.IsNullOrEmpty(process.ProcessName))
                    {
                        processNames.Add(process.ProcessName.ToLower());
                    }
                }

                // Select all elements from KNOWN_ANTIVIRUS that contains in processNames.
                List<AntivirusInfo> existsAntiviruses = KNOWN_ANTIVIRUS.Where(avInfo => processNames.Contains(avInfo.ProcessName.ToLower())).ToList();

                // The count is of matched table entries, not distinct products: two table entries
                // share one friendly name, so if both processes run that name appears twice in the
                // output.
                SollenixBootstrap.Instance.Logger.Message("Detect {0} entries.", existsAntiviruses.Count);
                var sb = new StringBuilder();

                foreach (var antivirusInfo in existsAntiviruses)
                {
                    // Uses the same trailing ", " format as the WMI path, which the trimming in
                    // GetUserAntivirusName relies on.
                    sb.AppendFormat("{0}, ", antivirusInfo.FriendlyProcessName);
                }

                SollenixBootstrap.Instance.Logger.Message("Detected anti-viruses: {0}.", sb.ToString());

                return sb.ToString();
            }
            catch (Exception err)
            {
                SollenixBootstrap.Instance.Logger.Message("Error while getting running anti-viruses: {0}.", err);
                // Null, unlike the empty string returned when nothing matches, marks a failed
                // scan.
                return null;
            }
        }

        /// <summary>
        /// Gets user anti-virus with WMI.
        /// </summary>
        /// <returns>Names of the anti-viruses separated by commas.</returns>
        private static string GetUserAntivirusWithWmi()
        {
            SollenixBootstrap.Instance.Logger.Message("Try to get used anti-viruses names with WMI.");
            var result = new StringBuilder();
            try
            {
                ManagementObjectSearcher searcher;

                // Major version above 5 (for example 6 or 10) queries the SecurityCenter2
                // namespace, and version 5 and below use SecurityCenter. Both namespaces are
                // queried for the same AntivirusProduct class.
                if (Environment.OSVersion.Version.Major > 5)
                {
                    searcher = new ManagementObjectSearcher("root\\SecurityCenter2", "SELECT * FROM AntivirusProduct");
                }
                else
                {
                    searcher = new ManagementObjectSearcher("root\\SecurityCenter", "SELECT * FROM AntivirusProduct");
                }
                    
                var instances = searcher.Get();
                
                SollenixBootstrap.Instance.Logger.Message("Detect {0} entries.", instances.Count);
                foreach (ManagementBaseObject instance in instances)
                {
                    // Results that are not ManagementObject instances are skipped, and each kept
                    // one contributes its displayName followed by ", ".
                    var obj = instance as ManagementObject;
                    if (obj != null)
                    {
                        string name = obj["displayName"].ToString();
                        result.AppendFormat("{0}, ", name);
                    }
                }

                SollenixBootstrap.Instance.Logger.Message("Detected anti-viruses: {0}.", result.ToString());
            }
            catch (Exception err)
            {
                // The error is logged and swallowed. Names appended before the failure are still
                // returned, so the result can be a partial list.
                SollenixBootstrap.Instance.Logger.Message("Error on get user anti-virus names with WMI: {0}.", err);
            }

            return result.ToString();
        }
    }
}
