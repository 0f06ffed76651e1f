/*
 * Installs and removes the network filter driver. Install(DriverType) unpacks drivers.bin into the
 * relative Drivers folder and removes deprecated drivers. When the process bitness differs from
 * the OS it relaunches the tools executable; otherwise it picks the driver file for the type,
 * Windows version and OS bitness, copies it to System32\drivers and registers it with
 * SollenixNetReg from the unpacked folder. Uninstall stops each installed driver with sc,
 * unregisters it and deletes its file. The unpacked folder is shared state: the outer Install
 * deletes it in finally, while the nested Uninstall() deletes only a folder it unpacked itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Sollenix.Commons.Files;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Windows;
using Sollenix.Commons.Cryptography;
using Sollenix.Global;
using Settings = Sollenix.Global.Settings;

namespace Sollenix.Tools
{
    /// <summary>
    /// Installs or uninstalls Network filter driver
    /// </summary>
    public static class DriverInstaller
    {
        /// <summary>
        /// Set by Install(DriverType) and read right after it to choose the driver path.
        /// </summary>
        private static DriverType m_Driver = DriverType.Wfp;

        public const string ROOT_CERT_NAME_PREFIX = "Sollenix";

        private const string ROOT_CERT_NAME = "Sollenix Personal CA";

        private const int REGISTRATION_TIMEOUT = 60000;

        /// <summary>
        /// Given in milliseconds: 259,200,000 / 86,400,000 ms per day.
        /// </summary>
        private const int CERTIFICATES_CACHE_TTL = 259200000; 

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

        private const string DRIVERS_ZIP = @"drivers.bin";

        private const string DRIVERS_DIR = @"Drivers";

        /// <summary>
        /// Base names without ".sys"; UninstallDeprecatedDrivers adds the extension and looks in
        /// System32\drivers.
        /// </summary>
        private static readonly string[] DEPRECATED_DRIVERS = { "adgnetworktdi", "adgnetworkwfp"};

        private const string SSL_EV_EXCLUSION_FILE_NAME = "ev.db";

        public static string RootCertName
        {
            get
            {
                return ROOT_CERT_NAME;
            }
        }

        public static string DriverSslCertsDirectory
        {
            get { return Settings.Locations.DriverTempDirectory; }
        }

        public static string RootCertPath
        {
            get
            {
                // Yields "<DriverTempDirectory>\SSL\Sollenix Personal CA.cer".
                // CleanSslTempDirectory treats its absence as a reason to drop the whole
                // directory.
                string result = Path.Combine(DriverSslCertsDirectory, "SSL", RootCertName + ".cer");
                return result;
            }
        }

        public static string SslTempEvExclusionsFilePath
        {
            get
            {
                var result = Path.Combine(DriverSslCertsDirectory, "SSL", SSL_EV_EXCLUSION_FILE_NAME);
                return result;
            }
        }

        public static string Install(DriverType driverType)
        {
            try
            {
                Logger.Info("Installing driver {0}", driverType);

                // Unzips only when the Drivers folder is missing; the finally block below deletes
                // the folder whether or not the install succeeded.
                WorkaroundUtils.DecompressDriversZip(DRIVERS_ZIP, DRIVERS_DIR);

                Logger.Info("Looking for deprecated drivers and uninstalling them first");

                // Runs before any new install, so a driver under an old name is stopped,
                // unregistered and deleted first; names with no installed file are skipped.
                UninstallDeprecatedDrivers();

                m_Driver = driverType;
                string result;

                // Install(string) writes into System32\drivers, which WOW64 redirects for a 32-bit
                // process on 64-bit Windows. In that case the work runs in
                // Settings.Locations.ToolsExecutablePath, started with "/install wfp" or "/install
                // tdi".
                if (Environment.Is64BitOperatingSystem != Environment.Is64BitProcess)
                {
                    Logger.Info("Operating system is 64-bit. We should start install in separate process");

                    var currentProcess = Process.GetCurrentProcess();

                    // A process already named Sollenix.Tools throws instead of relaunching, which
                    // stops an endless chain of relaunches.
                    if (currentProcess.ProcessName == "Sollenix.Tools")
                    {
                        throw new InvalidOperationException("Tools is already running as separate process, can't run it again.");
                    }

                    var sb = new StringBuilder();

                    sb.Append("/install ");

                    switch (driverType)
                    {
                        case DriverType.Wfp:
                            sb.Append("wfp");
                            break;
                        case DriverType.Tdi:
                            sb.Append("tdi");
                            break;
                    }

                    Logger.Info("Executing {0} with args {1}", Settings.Locations.ToolsExecutablePath, sb);

                    result = WindowsTools.ExecuteCommandAnyCpu(Settings.Locations.ToolsExecutablePath, sb.ToString().Trim(), true, 120000, true);
                    // The child's output is only logged.
                    Logger.Info("Command execution result is {0}", result);

                    // The name comes from the local path table, not from the child's output. Wfp
                    // on 64-bit Windows 10 gives "Drivers\win10\x64\adgnetworkwfpdrv.sys" and so
                    // "adgnetworkwfpdrv".
                    result = GetDriverName(GetCurrentDriver(m_Driver));
                }
                else
                {
                    // The same-bitness case installs in this process; the nested Install(string)
                    // runs inside this try, so the folder is deleted only after it returns.
                    result = Install(GetCurrentDriver(m_Driver));
                }
                return result;
            }
            finally
            {
                WorkaroundUtils.DeleteDriversDir(DRIVERS_DIR);
            }
        }

        public static void Uninstall()
        {
            // Records whether this call unpacked the Drivers folder, so only a folder it created
            // is deleted. When Install(string) calls this, the folder already exists and stays for
            // the outer Install to remove.
            bool driverUnpacked = false;

            try
            {
                //Check bitness
                if (Environment.Is64BitOperatingSystem != Environment.Is64BitProcess)
                {
                    var currentProcess = Process.GetCurrentProcess();
                    if (currentProcess.ProcessName == "Sollenix.Tools")
                    {
                        throw new InvalidOperationException("Tools is already running as separate process, can't run it again.");
                    }

                    // "/uninstall" runs the whole uninstall in the relaunched tools executable;
                    // its output is not used.
                    WindowsTools.ExecuteCommandAnyCpu(Settings.Locations.ToolsExecutablePath, "/uninstall", true, 120000, true);
                }
                else
                {
                    if (!Directory.Exists(DRIVERS_DIR))
                    {
                        driverUnpacked = true;
                        WorkaroundUtils.DecompressDriversZip(DRIVERS_ZIP, DRIVERS_DIR);
                    }

                    // Uninstall all drivers.
                    foreach (string driver in AllDrivers)
                    {
                        Uninstall(driver);
                    }

                    UninstallDeprecatedDrivers();
                }
            }
            finally
            {
                if (driverUnpacked)
                {
                    WorkaroundUtils.DeleteDriversDir(DRIVERS_DIR);   
                }
            }
        }

        /// <summary>
        /// Clears the whole SSL temp directory contents
        /// </summary>
        public static void ClearSslTempDirectory()
        {
            try
            {
                string certsDirectory = DriverSslCertsDirectory;
                Logger.Info("Cleaning ssl temp directory {0}", certsDirectory);

                if (!Directory.Exists(certsDirectory))
                {
                    Logger.Info("Certs directory does not exist, doing nothing");
                    return;
                }

                // Clears everything, including the root certificate and databases that
                // CleanSslTempDirectory keeps.
                DirectoryUtils.ClearDirectoryAndSubDirectories(certsDirectory);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown. This runs in RemoveRootCertificate's finally
                // block, where a throw would replace an exception already in flight.
                Logger.Error("Error while cleaning SSL temp directory: {0}", ex);
            }
        }    

        /// <summary>
        /// Keeps the installed driver only when the sc query output contains "RUNNING" and both
        /// files report the same FileVersion. A stopped or unknown service, or any version
        /// difference, older or newer, leads to a reinstall.
        /// </summary>
        private static bool ShouldReinstall(string driverName, FileInfo sourceFile, string installationPath)
        {
            var sourceVersionInfo = FileVersionInfo.GetVersionInfo(sourceFile.FullName);
            var installedVersionInfo = FileVersionInfo.GetVersionInfo(installationPath);

            Logger.Info("Installed driver version {0}, current driver version {1}", installedVersionInfo.FileVersion, sourceVersionInfo.FileVersion);

            var result = WindowsTools.ExecuteCommand("sc", "query " + driverName, true, REGISTRATION_TIMEOUT, true);
            Logger.Info("sc query output is {0}", result);

            if (StringUtils.Contains(result, "RUNNING") && string.Equals(sourceVersionInfo.FileVersion, installedVersionInfo.FileVersion))
            {
                Logger.Info("Installed driver should not be updated.");

                return false;
            }

            Logger.Info("Installed driver should be reinstalled");

            return true;
        }

        /// <summary>
        /// Copies the driver into System32\drivers and registers it with SollenixNetReg. Errors are
        /// logged as fatal and rethrown. The finally block always prunes the SSL temp directory,
        /// using a cutoff of now minus 3 days.
        /// </summary>
        private static string Install(string driverPath)
        {
            try
            {
                string driverFileName = Path.GetFileName(driverPath);
                if (string.IsNullOrEmpty(driverFileName))
                {
                    throw new ArgumentException("Wrong driverPath, can't get driver name: {0}.", driverPath);
                }

                // Same path as GetDriverInstallationPath(driverFileName).
                string installationPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers", driverFileName);

                string driverName = GetDriverName(driverPath);

                // If the source file is missing but a copy is already installed, the installed
                // driver is kept and its name returned without any version check.
                if (!File.Exists(driverPath) && File.Exists(installationPath))
                {
                    Logger.Warn("Driver is not found in {0}, but already exist in system directory.", driverPath);

                    return driverName;
                }
    
                var driverFile = new FileInfo(driverPath);

                if (File.Exists(installationPath))
                {
                    if (ShouldReinstall(driverName, driverFile, installationPath))
                    {
                        // This is the parameterless overload, which removes all drivers and
                        // deprecated drivers, not only this one, before the fresh copy.
                        Uninstall();
                    }
                    else
                    {
                        return driverName;
                    }
                }
                else if (!File.Exists(installationPath))
                {
                    // Driver was not installed - let's try to uninstall it if it was registered in OS.
                    Uninstall();
                }

                Logger.Info("Installing driver {0}", driverFile.FullName);

                // File.Copy runs without overwrite, so it depends on the Uninstall() above having
                // deleted the file at installationPath.
                File.Copy(driverFile.FullName, installationPath);

                // SollenixNetReg is run from the unpacked Drivers folder with the bare driver
                // name, e.g. "adgnetworkwfpdrv"; its output is only logged.
                string registrationOutput = WindowsTools.ExecuteCommand(InstallerPath, driverName, true, REGISTRATION_TIMEOUT, true);
                Logger.Info("Registration result is {0}", registrationOutput);

                return driverName;
            }
            catch (Exception ex)
            {
                Logger.Fatal("Error on driver install: {0}", ex);
                throw;
            }
            finally
            {
                var certsExpirationDate = DateTime.Now.Subtract(TimeSpan.FromMilliseconds(CERTIFICATES_CACHE_TTL));
                CleanSslTempDirectory(certsExpirationDate);
            }
        }

        private static void UninstallDeprecatedDrivers()
        {
            foreach (var driverName in DEPRECATED_DRIVERS)
            {
                // e.g. "adgnetworktdi" maps to System32\drivers\adgnetworktdi.sys.
                var installationPath = GetDriverInstallationPath(driverName + ".sys");
                Uninstall(driverName, installationPath);
            }
        }

        private static void Uninstall(string driverPath)
        {
            try
            {
                FileInfo driverFile = new FileInfo(driverPath);
                // For "Drivers\x64\adgnetworkwfpdrv.sys" this gives "adgnetworkwfpdrv" and
                // System32\drivers\adgnetworkwfpdrv.sys. The source file need not exist, since
                // only its name is used.
                string driverName = GetDriverName(driverPath);

                string installationPath = GetDriverInstallationPath(driverFile.Name);

                Uninstall(driverName, installationPath);
            }
            catch (Exception ex)
            {
                Logger.Fatal("Error on driver uninstall: {0}", ex);
                throw;
            }
        }

        private static void Uninstall(string driverName, string installationPath)
        {
            try
            {
                // A driver counts as installed only when its .sys file exists, so a registration
                // with no file is left alone here.
                if (!File.Exists(installationPath))
                {
                    return;
                }

                Logger.Info("Uninstalling driver {0}", driverName);

                // The service is stopped with sc before SollenixNetReg unregisters it with -u and
                // the file is deleted.
                string output = WindowsTools.ExecuteCommand("sc", "stop " + driverName, true, REGISTRATION_TIMEOUT, true);
                Logger.Info("sc stop command output is {0}", output);

                output = WindowsTools.ExecuteCommand(InstallerPath, "-u " + driverName, true, REGISTRATION_TIMEOUT, true);
                Logger.Info("SollenixNetReg command output is {0}", output);

                FileUtils.DeleteQuetly(installationPath);
            }
            catch (Exception ex)
            {
                Logger.Fatal("Error on driver uninstall: {0}", ex);
                throw;
            }
        }

        /// <summary>
        /// Gets driver installation path
        /// </summary>
        /// <param name="driverFileName">Driver file name</param>
        /// <returns>installation path</returns>
        private static string GetDriverInstallationPath(string driverFileName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers", driverFileName);
        }

        /// <summary>
        /// Gets path to driver file.
        /// </summary>
        /// <param name="driverType">Type of the driver.</param>
        /// <returns>Path.</returns>
        private static string GetDriverPath(DriverType driverType)
        {
            // Windows 8 and 10 both use the win10 folder. Bitness is the OS's, not the process's,
            // so a 32-bit process on 64-bit Windows still gets an x64 path.
            switch (driverType)
            {
                case DriverType.Tdi:
                    if (WindowsTools.IsWindows8 || WindowsTools.IsWindows10)
                    {
                        return Environment.Is64BitOperatingSystem ? TDI_WIN10_64 : TDI_WIN10_86;
                    }
                    else
                    {
                        return Environment.Is64BitOperatingSystem ? TDI_64 : TDI_86;
                    }

                case DriverType.Wfp:
                    if (WindowsTools.IsWindows8 || WindowsTools.IsWindows10)
                    {
                        return Environment.Is64BitOperatingSystem ? WFP_WIN10_64 : WFP_WIN10_86;
                    }
                    else
                    {
                        return Environment.Is64BitOperatingSystem ? WFP_64 : WFP_86;
                    }

                default:
                    throw new ArgumentException("Wrong driver type");
            }
        }

        private static string GetCurrentDriver(DriverType type)
        {
            string result = GetDriverPath(type);
            return result;
        }

        /// <summary>
        /// Gets driver name by driver file path
        /// </summary>
        /// <param name="driverPath">Driver file path</param>
        /// <returns>Driver name</returns>
        private static string GetDriverName(string driverPath)
        {
            // Strips folder and extension: "Drivers\x86\adgnetworktdidrv.sys" gives
            // "adgnetworktdidrv".
            return Path.GetFileNameWithoutExtension(new FileInfo(driverPath).Name);
        }

        private static IEnumerable<string> AllDrivers
        {
            get
            {
                // One WFP and one TDI path for the OS bitness.
                if (!Environment.Is64BitOperatingSystem)
                {
                    return new[] { WFP_86, TDI_86 };
                }

                return new[] { WFP_64, TDI_64 };
            }
        }

        /// <summary>
        /// Gets path to installer
        /// </summary>
        private static string InstallerPath
        {
            get
            {
                // The path is relative and inside the unpacked Drivers folder, so registering and
                // unregistering need that folder present.
                if (!Environment.Is64BitOperatingSystem)
                {
                    return INSTALLER_86;
                }

                return INSTALLER_64;
            }
        }

        /// <summary>
        /// 1) If the ssl root certificate file is missing, removes the temp certs directory and the certs from the trusted root and from browser storages
        /// 2) Otherwise removes driver files and expired files, keeping the root certificate, certificate databases and EV exclusions
        /// </summary>
        private static void CleanSslTempDirectory(DateTime expirationDate)
        {
            try
            {
                string certsDirectory = DriverSslCertsDirectory;
                string rootCertName = RootCertName;

                Logger.Info("Cleaning ssl temp directory {0} except root cert {1}", certsDirectory, rootCertName);

                if (!Directory.Exists(certsDirectory))
                {
                    Logger.Info("Certs directory does not exist yet, exiting");
                    return;
                }

                // Without the root certificate file, the directory goes together with the matching
                // certificates in the system trusted roots and browser storages. The method then
                // returns without pruning single files.
                if (!File.Exists(RootCertPath))
                {
                    Logger.Info("Root certificate file {0} does not exist. Removing directory (should be recreated).", RootCertPath);
                    FileUtils.DeleteQuetly(DriverSslCertsDirectory);

                    Logger.Info("Removing certificates with our prefix from the trusted roots");
                    X509Utils.RemoveRootCertificatesByPrefix("CN=Sollenix");

                    Logger.Info("Removing certificates with our prefix from firefox-based browsers storages");
                    BrowserCertificateUtils.RemoveCertificatesByNamePrefix(ROOT_CERT_NAME_PREFIX);

                    return;
                }

                // The listing is recursive, so files in the SSL subfolder are covered.
                string[] files = Directory.GetFiles(certsDirectory, "*", SearchOption.AllDirectories);

                int deletedFilesCount = 0;

                foreach (var file in files)
                {
                    // Compares the name without extension, so "Sollenix Personal CA.cer" is kept
                    // in any subfolder.
                    bool isRootCert = Path.GetFileNameWithoutExtension(file) == rootCertName;
                    bool isFirefoxCertDbFile = file.EndsWith("cert.db");
                    string filename = Path.GetFileName(file);
                    // Driver files are names ending in ".x", or starting with "x" and ending in
                    // ".db"; they are deleted whatever their age.
                    bool isDriverFile = filename.EndsWith(".x") || (filename.StartsWith("x") && filename.EndsWith(".db"));
                    bool isEvExclusionsFile = filename.EndsWith(SSL_EV_EXCLUSION_FILE_NAME);

                    // The keep rules win over the driver rule. "xcert.db" starts with "x" and ends
                    // in ".db", but it also ends in "cert.db", so it stays; "ev.db" stays as the
                    // EV exclusions file.
                    bool shouldLeaveFile = isEvExclusionsFile || isRootCert || isFirefoxCertDbFile;

                    if (!shouldLeaveFile)
                    {
                        // Any other file is deleted only when FileUtils.IsFileOlderThan reports it
                        // older than expirationDate.
                        if (isDriverFile || FileUtils.IsFileOlderThan(file, expirationDate))
                        {
                            FileUtils.DeleteQuetly(file);
                            deletedFilesCount++;
                        }
                    }
                }

                Logger.Info("Successfully deleted {0} files from ssl temp directory", deletedFilesCount);
            }
            catch (Exception ex)
            {
                // Errors are logged as warnings and swallowed. This runs in Install(string)'s
                // finally block, where a throw would replace the install result or the original
                // exception.
                Logger.Warn("Cannot clean ssl temp directory: {0}", ex);
            }
        }
    }
}
