/*
 * Extends the shared tools action resolver with Sollenix parameters and four extra commands. The
 * base class receives the static parameter set; the constructor then merges the command map
 * through UpdateFuncMap, so switches such as /drv_cleanup_reboot reach the static handlers here.
 * The driver cleanup handler queues RunOnce registry commands that stop and delete driver services
 * and files at the next boot. The RunOnce cleaner deletes two values named after the TDI and WFP
 * driver file names. The certificate switches delegate to ObsoleteCertificateRemoveHelper.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Sollenix.Global.Settings;

using SolleNix.Utils.DriverInstaller;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Product;
using SolleNix.Utils.ToolsAction;
using SolleNix.Utils.Windows;

using Microsoft.Win32;
using System.Linq;
using SolleNix.Utils.Common;

namespace Sollenix.Tools.Helpers
{
    internal class ToolsActionsResolver : ToolsActionResolverBase
    {
        /// <summary>
        /// Describes the product to the base resolver: uninstall and product registry paths for
        /// both registry views, the executable, service and process names, the client mutex id and
        /// both driver file names.
        /// </summary>
        private static readonly ActionResolverParameters ACTION_RESOLVER_PARAMETERS = new ActionResolverParameters
        {
            UninstallRegKey = LocalConstants.UNINSTALL_REG_KEY,
            UninstallRegKey64 = LocalConstants.UNINSTALL_REG_KEY_64,
            RegKey = LocalConstants.SOLLENIX_REG_KEY,
            RegKey64 = LocalConstants.SOLLENIX_REG_KEY_64,
            ExecutablePath = Locations.SollenixExecutablePath,
            WindowsServiceName = "Sollenix Service",
            ClientMutexId = "SollenixAgent_83570542-C5F8-47BA-B854-DB660C1500BB",
            SvcProcessName = "JalroNor",

            TdiDriverFileName = DriverUtils.SOLLENIX_TDI_DRIVER_FILE_NAME,
            WfpDriverFileName = DriverUtils.SOLLENIX_WFP_DRIVER_FILE_NAME,
        };

        /// <summary>
        /// Keys are command switches; each handler receives the full argument list and returns a
        /// bool, and Program prints usage when InvokeAction returns false.
        /// </summary>
        private readonly IDictionary<string, Func<IList<string>, bool>> m_SollenixFuncMap =
            new Dictionary<string, Func<IList<string>, bool>>
            {
                { "/drv_cleanup_reboot", ScheduleDriversCleanup },
                { "/clean_runouce", CleanRunOnceRegistry },
                { "/removeCert", RemoveCertificatesObsolete },
                { "/cert_old_uninstall", ObsoleteCertificateRemoveHelper.UninstallCertificateObsolete }
            };

        public ToolsActionsResolver() : base(ACTION_RESOLVER_PARAMETERS)
        {
            // In C# instance field initializers run before the base constructor call, so
            // m_SollenixFuncMap is already filled when it is merged here.
            UpdateFuncMap(m_SollenixFuncMap);
        }

        [Obsolete("Is used only for upgrade from older versions when certificate was passed as a file")]
        private static bool RemoveCertificatesObsolete(IList<string> args)
        {
            Logger.Info("Trying to remove certificates");
            // Looks for .cer files in the SSL folder under the program data directory; returns
            // true even when none are found or the tools executable is missing.
            ObsoleteCertificateRemoveHelper.RemoveCertificates(Path.Combine(Locations.ProgramDataDirectory, "SSL"));
            Logger.Info("Removing certificates has been completed");
            return true;
        }

        /// <summary>
        /// Reading BAK_EXT_DRIVER before its declaration is fine because it is a compile-time
        /// const. The result is the RunOnce value name for deleting the renamed TDI file: the TDI
        /// driver name followed by ".sys.bak".
        /// </summary>
        private static readonly string TDI_BAK_EXT_FILE = DriverUtils.SOLLENIX_TDI_DRIVER_NAME + BAK_EXT_DRIVER;
        private const string BAK_EXT_DRIVER = ".sys.bak";

        /// <summary>
        /// Full-path form of the RunOnce key, used with RegistryUtils; the constant below is the
        /// same key relative to HKLM, for Registry.LocalMachine.
        /// </summary>
        private const string REGISTRY_KEY_PATH_RUN_ONCE = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\RunOnce";

        private const string REGISTRY_SUBKEY_PATH_RUN_ONCE = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";

        /// <summary>
        /// {0} is the driver/service name and {1} the file path. In cmd, &amp;&amp; runs sc delete
        /// only if sc stop succeeds, while the single &amp; runs del whether or not the first pair
        /// succeeded.
        /// </summary>
        private const string REGISTRY_VALUE_STOP_AND_DELETE_TEMPLATE = @"cmd /q /c sc stop {0} && sc delete {0} & del ""{1}""";

        private const string REGISTRY_VALUE_DELETE_FILE_ONLY_TEMPLATE = @"cmd /q /c del ""{0}""";

        private static bool CleanRunOnceRegistry(IList<string> args)
        {
            Logger.Info("Remove RunOnce keys from the registry.");
            try
            {
                // Checks whether the key "Computer\HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\RunOnce" exists;
                // if it does not exists, then does nothing.
                var runOnceKey = Registry.LocalMachine.OpenSubKey(REGISTRY_SUBKEY_PATH_RUN_ONCE, true);
                // OpenSubKey returns null when the key does not exist, and that case counts as
                // success.
                if (runOnceKey == null)
                {
                    Logger.Info("No need to remove RunOnce keys from the registry due to key absence");
                    return true;
                }

                // With throwOnMissingValue set to false, a missing value is a no-op instead of an
                // ArgumentException, so either value may already be gone.
                runOnceKey.DeleteValue(DriverUtils.SOLLENIX_TDI_DRIVER_FILE_NAME, false);
                runOnceKey.DeleteValue(DriverUtils.SOLLENIX_WFP_DRIVER_FILE_NAME, false);

                Logger.Info("Removing RunOnce keys from the registry was successfully completed.");

                return true;
            }
            catch (Exception ex)
            {
                Logger.Info("Error on remove RunOnce keys from the registry: {0}.", ex);
            }

            // Reached only after an exception; failure is reported by returning false.
            return false;
        }

        private static bool ScheduleDriversCleanup(IList<string> args)
        {
            Logger.Info("Try to add to the run once registry key a command to remove tdi driver file after reboot");

            // ProductType.Unknown is passed when asking for driver files; a null or empty result
            // logs and returns false.
            var driverFiles = DriverUtils.GetDriverFiles(ProductType.Unknown);
            if (driverFiles == null || !driverFiles.Any())
            {
                Logger.Info("No driver files to delete");
                return false;
            }

            foreach (var driverFile in driverFiles)
            {
                var driver = Path.GetFileNameWithoutExtension(driverFile);
                var driverFilePath = driverFile;
                try
                {
                    // For the TDI driver only, the file is moved to a .sys.bak name and a
                    // delete-only RunOnce value is added for that new path.
                    if (StringUtils.EqualsIgnoreCase(DriverUtils.SOLLENIX_TDI_DRIVER_NAME, driver))
                    {
                        // ChangeExtension replaces ".sys" with ".sys.bak", so a path like
                        // "a\b.sys" becomes "a\b.sys.bak".
                        driverFilePath = Path.ChangeExtension(driverFile, BAK_EXT_DRIVER);
                        File.Move(driverFile, driverFilePath);
                        var value = string.Format(REGISTRY_VALUE_DELETE_FILE_ONLY_TEMPLATE, driverFilePath);
                        RegistryUtils.SetValueIfNeeded(REGISTRY_KEY_PATH_RUN_ONCE, TDI_BAK_EXT_FILE, value);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Cannot move the TDI driver: {0}", ex);
                    // On any failure in the TDI step, the command below goes back to the original,
                    // unmoved path.
                    driverFilePath = driverFile;
                }

                // Each driver, TDI or not, gets a value named after it; for a driver x at path P
                // the command is: cmd /q /c sc stop x && sc delete x & del "P".
                var valueStopAndDelete = string.Format(REGISTRY_VALUE_STOP_AND_DELETE_TEMPLATE, driver, driverFilePath);
                Logger.Info("Add value name: {0} with a value: {1} to the key {2}",
                            driver, valueStopAndDelete, REGISTRY_KEY_PATH_RUN_ONCE);
                RegistryUtils.SetValueIfNeeded(REGISTRY_KEY_PATH_RUN_ONCE, driver, valueStopAndDelete);
            }

            // Returns true once every driver is processed, even if a TDI move failed.
            return true;
        }
    }
}
