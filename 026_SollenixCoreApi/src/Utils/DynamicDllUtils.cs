/*
 * Chooses which native certificate-tools DLL to use and caches the answer. GetCertUtilDllName
 * looks up a pair of candidate names for the OS architecture, tries to load the first one, and
 * falls back to the second if loading throws InvalidOperationException. The chosen name is kept in
 * a static field under a lock, so after one success every caller gets the same name without
 * probing again.
 */
using System.Collections.Generic;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Windows;
using SolleNix.Utils.Windows.Models;
using SolleNix.Utils.Workaround;

namespace Sollenix.CoreApi.Utils
{
    public static class DynamicDllUtils
    {
        /// <summary>
        /// In each pair the Key is the DLL tried first and the Value is the fallback. Every listed
        /// architecture tries SollenixCoreTools.dll first.
        /// </summary>
        [TempWorkaround("Workaround in ARM/ARM64 part only")]
        private static readonly Dictionary<ArchitectureLocal, KeyValuePair<string, string>> CERT_UTIL_DLL_NAMES_MAP
            = new Dictionary<ArchitectureLocal, KeyValuePair<string, string>>
        {
            {ArchitectureLocal.UnknownLocal, new KeyValuePair<string, string>("SollenixCoreTools.dll", "SollenixCoreTools64.dll")},
            {ArchitectureLocal.X86_local, new KeyValuePair<string, string>("SollenixCoreTools.dll", "SollenixCoreTools64.dll")},
            {ArchitectureLocal.Arm_local, new KeyValuePair<string, string>("SollenixCoreTools.dll", "SollenixCoreToolsArm.dll")},
            {ArchitectureLocal.Arm_64_local, new KeyValuePair<string, string>("SollenixCoreTools.dll", "SollenixCoreToolsArm64.dll")}
        };

        private static readonly object SYNC_ROOT = new object();
        /// <summary>
        /// Cached result. It stays null until a call succeeds, so a failed call leaves the next one
        /// to probe again.
        /// </summary>
        private static string m_CertUtilDllName;

        /// <summary>
        /// Get SolleNix certificate installer dll name based on system architecture.
        /// Can be SolleNixCoreTools.dll (default) or SolleNixCoreTools64.dll (when necessary - for 64-bit OS) and so on
        /// </summary>
        public static string GetCertUtilDllName()
        {
            lock (SYNC_ROOT)
            {
                if (!string.IsNullOrEmpty(m_CertUtilDllName))
                {
                    return m_CertUtilDllName;
                }

                var architecture = WindowsTools.GetOsArchitecture();
                KeyValuePair<string, string> dllNames;
                // An architecture missing from the map throws InvalidOperationException, and
                // nothing is cached.
                if (!CERT_UTIL_DLL_NAMES_MAP.TryGetValue(architecture, out dllNames))
                {
                    throw new System.InvalidOperationException(
                        string.Format("Can't get certutil dll name path because of wrong architecture type - {0}", architecture));
                }

                // The lock is still held here, so concurrent first calls run the load probe only
                // once.
                m_CertUtilDllName = GetCertUtilDllName(dllNames.Key, dllNames.Value);

                return m_CertUtilDllName;
            }
        }

        /// <summary>
        /// Workaround for wrong system architecture definition
        /// </summary>
        /// <param name="priorDllName">Prior dll name</param>
        /// <param name="auxDllName">Aux dll name</param>
        private static string GetCertUtilDllName(string priorDllName, string auxDllName)
        {
            try
            {
                // Loading and at once disposing DynamicDllFunctions shows whether the prior DLL
                // can be loaded in this process. Only InvalidOperationException triggers the
                // fallback; any other exception propagates to the caller.
                using (new DynamicDllFunctions(priorDllName))
                {
                    return priorDllName;
                }
            }
            catch (System.InvalidOperationException ex)
            {
                // Logs the OS bitness, process bitness and pointer size next to the exception,
                // then returns the fallback name without trying to load it.
                Logger.QuietWarn(ex,
                    "Simple detection of OS bitness failed: {0}({1}), IntPtr size is {2}",
                    System.Environment.Is64BitOperatingSystem, System.Environment.Is64BitProcess, System.IntPtr.Size);
                return auxDllName;
            }
        }
    }
}
