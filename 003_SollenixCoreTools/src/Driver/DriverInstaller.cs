/*
 * Installs and removes a network filter kernel driver by copying a bundled .sys file into the
 * system drivers directory and registering it with the bundled SollenixNetReg tool. Install
 * unpacks drivers.bin into a Drivers folder when it is missing and removes the older drivers. It
 * then picks the file for the requested type, Windows version and bitness, and reinstalls only
 * when the version differs or the driver is not running. Uninstall removes every known driver by
 * stopping it, unregistering it and deleting its file. Status and stop requests try
 * ServiceController first and fall back to parsing sc.exe output.
 */
namespace Sollenix.Core.Tools.Driver
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.ServiceProcess;

    using Sollenix.Core.Common;
    using Sollenix.Core.Logging;

    using SolleNix.Utils.Common;
    using SolleNix.Utils.Files;
    using SolleNix.Utils.Windows;

    internal class DriverInstaller
    {
        #region Constants

        /// <summary>
        /// Timeout in milliseconds, so 60 seconds, applied to every external command run here.
        /// </summary>
        private const int REGISTRATION_TIMEOUT = 60000;

        /// <summary>
        /// Relative paths inside the unpacked Drivers folder, resolved against the current working
        /// directory; the win10 folders are also used on Windows 8.
        /// </summary>
        private const string WFP_86 = @"Drivers\x86\adgnetworkwfpdrv.sys";

        private const string WFP_64 = @"Drivers\x64\adgnetworkwfpdrv.sys";

        private const string WFP_WIN10_86 = @"Drivers\win10\x86\adgnetworkwfpdrv.sys";

        private const string WFP_WIN10_64 = @"Drivers\win10\x64\adgnetworkwfpdrv.sys";

        private const string TDI_86 = @"Drivers\x86\adgnetworktdidrv.sys";

        private const string TDI_64 = @"Drivers\x64\adgnetworktdidrv.sys";

        private const string TDI_WIN10_86 = @"Drivers\win10\x86\adgnetworktdidrv.sys";

        private const string TDI_WIN10_64 = @"Drivers\win10\x64\adgnetworktdidrv.sys";

        private const string INSTALLER_86 = @"Drivers\x86\SollenixNetReg.exe";

        private const string INSTALLER_64 = @"Drivers\x64\SollenixNetReg.exe";

        /// <summary>
        /// Archive holding the Drivers tree, read from the current working directory.
        /// </summary>
        private const string DRIVERS_ZIP = "drivers.bin";

        private const string DRIVERS_DIR = "Drivers";

        #endregion

        #region Static fields

        /// <summary>
        /// Overwritten by each Install call and read only by that call.
        /// </summary>
        private static DriverType m_DriverType = DriverType.WFP;

        private static readonly ILog LOG = LogProvider.For<DriverInstaller>();

        /// <summary>
        /// Service names of older drivers; each is removed if its .sys file is present in the
        /// system drivers directory.
        /// </summary>
        private static readonly string[] DEPRECATED_DRIVERS_NAMES = { "adgnetworktdi", "adgnetworkwfp" };

        #endregion

        #region Internal methods

        /// <summary>
        /// Installs driver
        /// </summary>
        /// <param name="driverType">Type of driver: tdi or wfp</param>
        /// <returns>Installed driver service name</returns>
        internal static string Install(DriverType driverType)
        {
            // The finally block deletes the Drivers folder even if it existed before this call.
            try
            {
                m_DriverType = driverType;

                LOG.InfoFormat("Installing driver {0}", driverType);
                
                // An existing folder is used as it is, without checking that its contents match
                // the archive.
                if (!Directory.Exists(DRIVERS_DIR))
                {
                    ZipUtils.UnZip(DRIVERS_ZIP, DRIVERS_DIR);
                }

                LOG.Info("Looking for the deprecated SolleNix drivers and uninstalling them first");
                // Runs before the new driver path is chosen, so that no older driver is still
                // registered when the new one is copied.
                UninstallDeprecatedDrivers();

                var driverPath = GetSollenixDriverPath(m_DriverType);
                // The returned service name is the file name without extension, e.g.
                // Drivers\x64\adgnetworkwfpdrv.sys gives adgnetworkwfpdrv.
                return Install(driverPath);
            }
            finally
            {
                FileUtils.DeleteQuietly(DRIVERS_DIR);
            }
        }

        internal static void Uninstall()
        {
            // Records whether this call unpacked the folder. When Install(string) calls this
            // method, the folder already exists, so it is kept for the File.Copy that follows.
            var needDelete = false;
            try
            {
                if (!Directory.Exists(DRIVERS_DIR))
                {
                    needDelete = true;
                    ZipUtils.UnZip(DRIVERS_ZIP, DRIVERS_DIR);
                }

                // Only the file names of these paths are used, so the pre-Windows 8 list also
                // matches the Windows 10 drivers, whose file names are the same.
                foreach (var driverPath in AllDriversPaths)
                {
                    Uninstall(driverPath);
                }

                UninstallDeprecatedDrivers();
            }
            finally
            {
                if (needDelete)
                {
                    FileUtils.DeleteQuietly(DRIVERS_DIR);
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns false only when the driver is Running and both FileVersion strings are equal. A
        /// stopped driver, or one whose status is null, is reinstalled even at the same version.
        /// </summary>
        private static bool ShouldReinstall(string driverName, string fullDriverPath, string installationPath)
        {
            var fullDriverPathVersion = FileVersionInfo.GetVersionInfo(fullDriverPath);
            var installationPathVersion = FileVersionInfo.GetVersionInfo(installationPath);

            LOG.InfoFormat(
                "Installed driver version {0}, current driver version {1}",
                installationPathVersion.FileVersion,
                fullDriverPathVersion.FileVersion);

            var driverStatus = GetDeviceStatus(driverName);

            if (driverStatus == ServiceControllerStatus.Running &&
                string.Equals(fullDriverPathVersion.FileVersion, installationPathVersion.FileVersion))
            {
                LOG.InfoFormat("Installed driver should not be updated");
                return false;
            }

            LOG.InfoFormat("Installed driver should be reinstalled");
            return true;
        }

        private static string Install(string driverPath)
        {
            var driverName = GetDriverName(driverPath);

            if (string.IsNullOrEmpty(driverName))
            {
                var message = "Wrong driverPath, can't get driver name: " + driverPath + ".";
                throw new ArgumentException(message, "driverPath");
            }

            var installationPath = GetDriverInstallationPath(driverName);

            // A missing source file with an installed copy is accepted as is, with no version or
            // status check.
            if (!File.Exists(driverPath) && File.Exists(installationPath))
            {
                LOG.InfoFormat(
                    "Driver {0} is not found in {1}, but already exist in system directory.",
                    driverName,
                    driverPath);

                return driverName;
            }

            var fullDriverPath = new FileInfo(driverPath).FullName;

            // With no installed file, the version check is skipped and installation goes ahead.
            if (File.Exists(installationPath) && !ShouldReinstall(driverName, fullDriverPath, installationPath))
            {
                return driverName;
            }

            // Removes all known drivers and deletes their files, so the copy target below no
            // longer exists; File.Copy without overwrite throws if the file is still there.
            Uninstall();

            LOG.InfoFormat(
                "Installing driver {0} version {1}",
                driverName,
                FileVersionInfo.GetVersionInfo(fullDriverPath).FileVersion);

            File.Copy(fullDriverPath, installationPath);

            // Runs the registration tool with the service name as its argument; the result is only
            // logged and does not change the return value.
            var result = WindowsTools.ExecuteCommand(
                InstallerPath,
                driverName,
                true,
                REGISTRATION_TIMEOUT);

            LOG.InfoFormat("Registration result is {0}", result);

            // The status is queried for the log only; a driver that failed to start still returns
            // its name.
            var driverStatus = GetDeviceStatus(driverName);

            LOG.InfoFormat("Driver status is {0}", driverStatus);

            return driverName;
        }

        private static void UninstallDeprecatedDrivers()
        {
            foreach (var driverName in DEPRECATED_DRIVERS_NAMES)
            {
                var driverInstallationPath = GetDriverInstallationPath(driverName);
                Uninstall(driverName, driverInstallationPath);
            }
        }

        /// <summary>
        /// Only the file name part of driverPath is used, so the source file need not exist.
        /// </summary>
        private static void Uninstall(string driverPath)
        {
            var driverName = GetDriverName(driverPath);

            var driverInstallationPath = GetDriverInstallationPath(driverName);
            Uninstall(driverName, driverInstallationPath);
        }

        /// <summary>
        /// Stops the service, unregisters it with "-u name", then deletes the file. A missing
        /// installed file means nothing is done.
        /// </summary>
        private static void Uninstall(string driverName, string driverInstallationPath)
        {
            if (string.IsNullOrEmpty(driverName))
            {
                throw new ArgumentException("DriverName is empty", "driverName");
            }

            if (string.IsNullOrEmpty(driverInstallationPath))
            {
                throw new ArgumentException("InstallationPath is empty", "driverInstallationPath");
            }

            if (!File.Exists(driverInstallationPath))
            {
                return;
            }

            LOG.InfoFormat(
                "Uninstalling driver {0} version {1}",
                driverName,
                FileVersionInfo.GetVersionInfo(driverInstallationPath).FileVersion);

            // The stop result is logged but does not prevent unregistering and deleting.
            var driverStop = StopDriver(driverName);

            LOG.InfoFormat("Driver {0} has been stopped with the result {1}", driverName, driverStop);

            var result = WindowsTools.ExecuteCommand(
                InstallerPath,
                String.Format("-u {0}", driverName),
                true,
                REGISTRATION_TIMEOUT);

            LOG.InfoFormat("SollenixNetReg command output is {0}", result);

            FileUtils.DeleteQuietly(driverInstallationPath);
        }

        /// <summary>
        /// For example, adgnetworkwfpdrv gives System32\drivers\adgnetworkwfpdrv.sys under the
        /// Windows folder.
        /// </summary>
        private static string GetDriverInstallationPath(string driverName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers", driverName + ".sys");
        }

        private static string GetSollenixDriverPath(DriverType driverType)
        {
            switch (driverType)
            {
                case DriverType.WFP:
                    // Windows 8 and Windows 10 both take the win10 folder. Every other version
                    // takes the plain x86 or x64 folder, chosen by the bitness of the operating
                    // system rather than of the process.
                    return WindowsTools.IsWindows8 || WindowsTools.IsWindows10
                        ? (Environment.Is64BitOperatingSystem ? WFP_WIN10_64 : WFP_WIN10_86)
                        : (Environment.Is64BitOperatingSystem ? WFP_64 : WFP_86);

                case DriverType.TDI:
                    return WindowsTools.IsWindows8 || WindowsTools.IsWindows10
                        ? (Environment.Is64BitOperatingSystem ? TDI_WIN10_64 : TDI_WIN10_86)
                        : (Environment.Is64BitOperatingSystem ? TDI_64 : TDI_86);

                default:
                    var message = string.Format("Can't get current driver path because of wrong driver type - {0}", driverType);
                    throw new ArgumentException(message, "driverType");
            }
        }

        private static string GetDriverName(string driverPath)
        {
            return Path.GetFileNameWithoutExtension(new FileInfo(driverPath).Name);
        }

        /// <summary>
        /// Lists one WFP and one TDI path for the current bitness.
        /// </summary>
        private static IEnumerable<string> AllDriversPaths
        {
            get { return Environment.Is64BitOperatingSystem ? new[] { WFP_64, TDI_64 } : new[] { WFP_86, TDI_86 }; }
        }

        private static string InstallerPath
        {
            get { return Environment.Is64BitOperatingSystem ? INSTALLER_64 : INSTALLER_86; }
        }

        /// <summary>
        /// Asks ServiceController first. sc query is used only when no matching device service is
        /// found or the lookup failed.
        /// </summary>
        private static ServiceControllerStatus? GetDeviceStatus(string driverName)
        {
            LOG.InfoFormat("Getting status for driver {0}", driverName);

            using (var serviceController = GetDevice(driverName))
            {
                if (serviceController != null)
                {
                    return serviceController.Status;
                }
            }

            var deviceStatus = GetDeviceStatusViaSC(driverName);
            return deviceStatus;
        }

        /// <summary>
        /// Runs sc query through cmd, and runs sc directly if that gives empty output. The status
        /// is read by searching the text for RUNNING, then STOPPED; null means neither word
        /// appeared.
        /// </summary>
        private static ServiceControllerStatus? GetDeviceStatusViaSC(string driverName)
        {
            var arguments = "query " + driverName;
            var resultCmd = "sc " + arguments;

            var resultOutput = WindowsTools.ExecuteCommandWithinCmd(resultCmd, true, REGISTRATION_TIMEOUT);
            LOG.InfoFormat("cmd sc query output is {0}", resultOutput);

            if (string.IsNullOrEmpty(resultOutput))
            {
                resultOutput = WindowsTools.ExecuteCommand(
                    "sc",
                    arguments,
                    true,
                    REGISTRATION_TIMEOUT);

                LOG.InfoFormat("sc query output is {0}", resultOutput);
            }

            if (resultOutput.Contains("RUNNING"))
            {
                return ServiceControllerStatus.Running;
            }

            if (resultOutput.Contains("STOPPED"))
            {
                return ServiceControllerStatus.Stopped;
            }

            return null;
        }

        /// <summary>
        /// Falls back to sc stop when no controller is found, when it cannot be stopped, or when
        /// Stop throws.
        /// </summary>
        private static bool StopDriver(string driverName)
        {
            LOG.InfoFormat("Stopping driver {0}", driverName);

            using (var serviceController = GetDevice(driverName))
            {
                if (serviceController != null && serviceController.Status == ServiceControllerStatus.StopPending)
                {
                    LOG.InfoFormat("Driver {0} is in stopPending state", driverName);

                    // 120000 ms, so the wait for a pending stop is two minutes; WaitForStatus
                    // throws if the time runs out.
                    var timeout = TimeSpan.FromMilliseconds(120000);
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }

                if (serviceController != null && serviceController.Status == ServiceControllerStatus.Stopped)
                {
                    LOG.InfoFormat("Driver {0} is already stopped", driverName);
                    return true;
                }

                if (serviceController != null && serviceController.CanStop)
                {
                    try
                    {
                        // Stop only requests the stop, so the logged status may still be
                        // StopPending when true is returned.
                        serviceController.Stop();

                        LOG.InfoFormat("Stopping status is {0}", serviceController.Status);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        LOG.WarnException("Cannot stop driver", ex);
                    }
                }
            }

            var stopped = StopDeviceViaSC(driverName);
            return stopped; 
        }

        /// <summary>
        /// Any non-empty output from the cmd run counts as success without being parsed. Only when
        /// it is empty is sc run directly, and that result decides the return value.
        /// </summary>
        private static bool StopDeviceViaSC(string driverName)
        {
            var arguments = "stop " + driverName;
            var resultCmd = "sc " + arguments;

            var resultOutput = WindowsTools.ExecuteCommandWithinCmd(resultCmd, true, REGISTRATION_TIMEOUT);
            LOG.InfoFormat("cmd sc stop output is {0}", resultOutput);

            if (!string.IsNullOrEmpty(resultOutput))
            {
                return true;
            }

            resultOutput = WindowsTools.ExecuteCommand(
                "sc",
                arguments,
                true,
                REGISTRATION_TIMEOUT);

            LOG.InfoFormat("sc stop output is {0}", resultOutput);

            return string.IsNullOrEmpty(resultOutput);
        }

        /// <summary>
        /// Searches device driver services by service name. Any exception is logged and yields
        /// null, and the caller disposes the returned controller.
        /// </summary>
        private static ServiceController GetDevice(string driverName)
        {
            try
            {
                LOG.InfoFormat("Start getting service controller for {0}", driverName);

                var devices = ServiceController.GetDevices();
                var device = devices.FirstOrDefault(d => StringUtils.Equals(d.ServiceName, driverName));
                if (device == null)
                {
                    LOG.InfoFormat("Cannot find service controller for {0}", driverName);
                    return null;
                }

                LOG.InfoFormat("Service controller for {0} was found. Driver status is {1}, it is stoppable - {2}",
                    driverName, device.Status, device.CanStop);

                return device;
            }
            catch (Exception ex)
            {
                LOG.WarnFormat("An error occured while getting device status for {0}", driverName);
                LOG.DebugFormat("Error is {0}", ex);
            }

            return null;
        }

        #endregion
    }
}
