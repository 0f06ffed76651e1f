/*
 * Removes an installed product from Windows: it stops processes, deletes folders, the service,
 * drivers, shortcuts, registry entries, Windows Installer and Burn records, cached installers,
 * certificates and browser host registrations. Start calls the private steps one after another in
 * a fixed order. Most steps catch and log their own exceptions, so a failing step usually does not
 * stop the later ones. Two registry helpers do most of the deleting: RemoveKeyFromRegistry removes
 * one known subkey, and FindAndRemoveEntries removes subkeys whose value matches. The key names
 * FindAndRemoveEntries returns are then used as keys to delete elsewhere. Installer logs are
 * copied into relative working-directory folders first and zipped at the end.
 */
namespace Sollenix.UninstallUtility
{
    using System;
    using System.Collections.Generic;
    using System.Configuration.Install;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.ServiceProcess;
    using System.Text;
    using Ionic.Zip;
    using Microsoft.Deployment.WindowsInstaller;
    using Microsoft.Win32;
    using Shared;

    public static class Uninstall
    {
        /// <summary>
        /// Folder name used under common application data by RemoveProgramData, and under the
        /// VirtualStore copy of ProgramData by RemoveSollenixHelperDirectories.
        /// </summary>
        private const string PROGRAM_DATA_FOLDER = "Sollenix";
        /// <summary>
        /// Despite the name, this is a directory: ZipLogs archives it together with Installer_Logs,
        /// and both are resolved against the process's current directory.
        /// </summary>
        private const string MAIN_LOGS_FILE = "Logs";
        /// <summary>
        /// Both this log path and SERVICE_REMOVE_LOG_PATH point inside the Logs directory, so
        /// anything written to them lands in the archive ZipLogs builds.
        /// </summary>
        public const string LOG_FILE_NAME = @"Logs\Sollenix_uninstall_log.txt";
        private const string SERVICE_REMOVE_LOG_PATH = @"Logs\Jalronor_uninstall.txt";
        private const string INSTALLER_LOGS_DIRECTORY = "Installer_Logs";
        /// <summary>
        /// Ends with a directory separator so that ZIP_NAME can be appended by plain string
        /// concatenation in ZipLogs.
        /// </summary>
        private static readonly string ZIP_FOLDER = "Output" + Path.DirectorySeparatorChar;
        private const string PACKAGE_CACHE = "Package Cache";
        private const string SYSTEM_SERVICES = @"SYSTEM\CurrentControlSet\Services";
        /// <summary>
        /// Exclusion used by RemoveShortcut; both patterns are lowercased before comparing, so
        /// shortcut names are matched without regard to case.
        /// </summary>
        private const string SOLLENIX_SHORTCUT_PATTERN_IGNORE = "SolleNixVpn";
        private const string SOLLENIX_SHORTCUT_PATTERN = "SolleNix";
        private const string SOLLENIX_DRIVER_REMOVAL_TOOL_EXECUTABLE = "Sollenix.DriverRemovalTool.exe";
        /// <summary>
        /// RemoveOldSollenixInstallerLogs compares both prefixes with case-sensitive StartsWith: a
        /// file name must begin with the first and must not begin with the second to be deleted.
        /// </summary>
        private const string INSTALLER_LOG_FILE_PREFIX = "SolleNix";
        private const string INSTALLER_SOLLENIX_VPN_LOG_FILE_PREFIX = "SolleNixVPN";

        /// <summary>
        /// Prefix of RegistryKey.Name for keys under the local machine hive. Cutting off its 19
        /// characters turns a full key name back into a path relative to HKLM.
        /// </summary>
        private const string HKEY_MACHINE = @"HKEY_LOCAL_MACHINE\";
        /// <summary>
        /// Subkey deleted under each HOST_LOCATIONS path in the current user's hive.
        /// </summary>
        private const string BROWSER_EXTENSION_HOST_NAME = "com.sollenix.browser_extension_host.nm";

        /// <summary>
        /// Name of the value deleted from the current user's Run key by RemoveFromStartup.
        /// </summary>
        private const string STARTUP_KEY = "Sollenix";

        /// <summary>
        /// Subkey removed from HKLM App Paths by RemoveFromProgramAndComponentsAndRelatedStuff.
        /// </summary>
        private const string APP_PATH_SUBKEY = "sollenix.exe";
        private const string CURRENT_VERSION_RUN = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string CURRENT_VERSION_UNINSTALL = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string CURRENT_VERSION_APP_PATHS = @"Software\Microsoft\Windows\CurrentVersion\App Paths";

        private const string CURRENT_VERSION_INSTALLER_UPGRADE_CODES = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UpgradeCodes";

        //S-1-5-18
        private const string CURRENT_VERSION_USER_DATA_PRODUCTS = @"Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products";
        /// <summary>
        /// Each Components subkey holds values named by packed product codes, so
        /// FindAndRemoveEntries is called with the product id as the value name to find the
        /// components of one product.
        /// </summary>
        private const string CURRENT_VERSION_USER_DATA_COMPONENTS = @"Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Components";
        private const string CURRENT_VERSION_FEATURES = @"Software\Microsoft\Windows\CurrentVersion\Features";
        private const string INSTALLER_FEATURES = @"Installer\Features";
        /// <summary>
        /// The same path in the "MACHINE\..." object-name form passed to RegistryTools with
        /// SE_REGISTRY_KEY. The constant below holds the HKLM-relative form used with RegistryKey
        /// calls.
        /// </summary>
        private const string MACHINE_CURRENT_VERSION_USER_DATA_S_1_5_18 = @"MACHINE\Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18";
        private const string CURRENT_VERSION_USER_DATA_S_1_5_18 = @"Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18";
        /// <summary>
        /// Under HKLM\SOFTWARE\Classes, the machine part of what HKEY_CLASSES_ROOT shows. The
        /// trailing backslash is kept when the product id is joined to it.
        /// </summary>
        private const string CLASSES_INSTALLER_FEATURES = @"SOFTWARE\Classes\Installer\Features\";

        /// <summary>
        /// These three paths are relative to HKEY_CLASSES_ROOT wherever this class uses them.
        /// </summary>
        private const string INSTALLER_PRODUCT = @"Installer\Products";
        private const string INSTALLER_UPGRADE = @"Installer\UpgradeCodes";
        private const string INSTALLER_DEPENDENCIES = @"Installer\Dependencies";

        /// <summary>
        /// Each name gets its own ProcessUtils.FindProcesses lookup in KillProcesses.
        /// </summary>
        private static readonly string[] SOLLENIX_PROCESSES_NAMES = {"Sollenix", "JalroNor", "Sollenix.Core.Tools", "Sollenix.Tools", "Sollenix.BrowserExtensionHost" };
        /// <summary>
        /// Paths under the current user's hive where Chrome and Firefox look up native messaging
        /// host registrations.
        /// </summary>
        private static readonly string[] HOST_LOCATIONS =
        {
            @"SOFTWARE\Google\Chrome\NativeMessagingHosts\",
            @"SOFTWARE\Mozilla\NativeMessagingHosts\",
        };
#pragma warning disable 612, 618
        /// <summary>
        /// Still read in two places: by the MSI Author check in RemovePackageCache, and for the
        /// older folder names in RemoveSollenixHelperDirectories.
        /// </summary>
        [Obsolete("This constant is needed only for compatibility with 6.2- versions. Please use SOLLENIX_COMPANY_NAME instead")]
        private const string SOLLENIX_OBSOLETE_COMPANY_NAME = "Cydato LLC";
#pragma warning restore 612, 618
        private const string SOLLENIX_COMPANY_NAME = "Sollenix Software Ltd";
        /// <summary>
        /// Braced GUID strings. RemovePackageCache looks for them in folder names with a
        /// case-sensitive match. GetProductCodeFromProductId turns the main code into the packed
        /// form that registry key names use.
        /// </summary>
        private const string SOLLENIX_PRODUCT_CODE = "{685F6AB3-7C61-42D1-AE5B-3864E48D1035}";
        private const string SOLLENIX_VPN_PRODUCT_CODE = "{014DD2B6-1B40-4741-B825-D2A3AD5CDFEA}";
        private const string UPGRADE_CODE = "{AD4765E0-59C1-4527-AA14-3A532135F8C4}";
        /// <summary>
        /// Compared without regard to case against the BundleUpgradeCode value of Uninstall entries
        /// in RemoveSollenixInstallerItems.
        /// </summary>
        private const string BURN_UPGRADE_CODE = "{8ca581b3-9bf1-2942-8d86-3b7a5dcdf5fe}";

        /// <summary>
        /// Subkey of HKEY_CLASSES_ROOT removed by RemoveUserScheme.
        /// </summary>
        private static readonly string URI_SCHEME = "sollenix";

        /// <summary>
        /// Evaluated once, when the class is initialized, so one run always uses one name. "hh" is
        /// the 12-hour clock and the format has no AM/PM marker, so runs twelve hours apart get the
        /// same name.
        /// </summary>
        private static readonly string ZIP_NAME = $"log_{DateTime.Now.ToString("M_d_yyyy_hh_mm_ss")}.zip";

        private const string REMOVE_DRIVER_ARG = "/remove";

        /// <summary>
        /// Matched in three ways: as a whole string ignoring case in FindAndRemoveEntries, as an
        /// exact case-sensitive string in RemoveFromMsiStorage, and as a lowercased substring in
        /// RemovePackageCache.
        /// </summary>
        private const string SOLLENIX_INSTALLED_ITEM_NAME = "Sollenix";
        private const string SOLLENIX_VPN_INSTALLED_ITEM_NAME = "SolleNixVPN";
        private const string DISPLAY_NAME_VALUE = "DisplayName";
        private const string PRODUCT_NAME_VALUE = "ProductName";
        private const string BUNDLE_UPGRADE_CODE_PROPERTY = "BundleUpgradeCode";

        private const int CMD_EXECUTE_COMMAND_TIMEOUT = 120000; // 120 seconds

        /// <summary>
        /// KillProcesses, RemoveDrivers and RestoreDefaultSecurityTemplates have no try block of
        /// their own. An exception thrown inside them leaves Start early, and the later steps do
        /// not run.
        /// </summary>
        public static void Start(bool isAdvancedUninstall)
        {
            if (isAdvancedUninstall)
            {
                Logger.WriteLogRecord("Starting advanced uninstall");
                // Runs before anything is deleted, so that the ownership and permissions of the
                // installer UserData keys are changed before RemoveSollenixInstallerItems and
                // RemoveFromMsiStorage try to delete those keys.
                AdvancedRemove();
            }

            // Copies installer logs out of the temp folders before RemoveOldSollenixInstallerLogs
            // deletes them.
            CollectInstallerLogs();

            // Processes are stopped before any folder is removed, because Windows refuses to
            // delete files that a running process holds open.
            KillProcesses();

            // Must come before RemoveService. The install folder is found through the service's
            // ImagePath value, and that value is gone once the service registration has been
            // removed.
            RemoveProgramDirectory();

            RemoveService();

            RemoveProgramData();

            // Runs after the service and program folders are removed, and before the registry
            // cleanup of driver services.
            RemoveDrivers();

            RemoveShortcut();

            RemoveFromStartup();

            RemoveFromStartMenu();

            RemoveSollenixHelperDirectories();

            // Runs before RemoveFromRegistry and RemovePackageCache. Its Dependencies and Products
            // lookups return names that drive the Uninstall, UserData and Features deletions
            // inside it.
            RemoveFromProgramAndComponentsAndRelatedStuff();

            RemoveFromRegistry();

            RemovePackageCache();

            RemoveCerts();

            RemoveUserScheme();

            UnregisterBrowserExtensionHost();

            RemoveSollenixBrowserAssistantExtensions();

            // Deletes the same temp logs that CollectInstallerLogs copied at the start, so
            // reordering these two would lose the installer logs.
            RemoveOldSollenixInstallerLogs();

            // Last step, so the archive holds the Installer_Logs copies and the Logs directory as
            // they stand after every other step.
            ZipLogs();

            Logger.WriteLogRecord("Uninstall finished");
        }

        /// <summary>
        /// Deletes the Package Cache folders that belong to this product. A folder is picked by the
        /// product code in its name, by an installer whose ProductName contains "sollenix", or by an
        /// MSI whose Author contains either company name. VPN product folders are always kept.
        /// </summary>
        private static void RemovePackageCache()
        {
            try
            {
                Logger.WriteLogRecord("Removing package cache");
                // If the Package Cache folder does not exist, GetDirectories throws. The outer
                // catch only logs this, and no cache folder is examined.
                string packageCache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PACKAGE_CACHE);
                string[] packageCacheItems = Directory.GetDirectories(packageCache, "*", SearchOption.TopDirectoryOnly);
                foreach (string packageCacheItem in packageCacheItems)
                {
                    try
                    {
                        // Read before the code checks. An unreadable folder throws here, and the
                        // inner catch skips only that folder.
                        string[] filePaths = Directory.GetFiles(packageCacheItem);
                        // Matches the braced, uppercase GUID anywhere in the full path,
                        // case-sensitively. A matching folder is removed without its files being
                        // inspected.
                        if (packageCacheItem.Contains(SOLLENIX_PRODUCT_CODE))
                        {
                            Logger.WriteLogRecord("Removing package cache: {0}", packageCacheItem);
                            Directory.Delete(packageCacheItem, true);
                            continue;
                        }
                        if (packageCacheItem.Contains(SOLLENIX_VPN_PRODUCT_CODE))
                        {
                            Logger.WriteLogRecord("Sollenix VPN package cache: {0}, do nothing", packageCacheItem);
                            continue;
                        }
                        // A folder that matches neither product code and has no files is kept.
                        if (filePaths.Length == 0)
                        {
                            continue;
                        }
                        // The extension test is case-sensitive, so files ending in ".EXE" or
                        // ".MSI" are not inspected. The query runs lazily inside the loop below.
                        var installerFiles = filePaths
                            .Where(x =>
                            {
                                var extension = Path.GetExtension(x);
                                return extension == ".exe" || extension == ".msi";
                            });

                        foreach (string filePath in installerFiles)
                        {
                            // Reads the version resource of an .exe or .msi. A file without one
                            // gives a null ProductName, and both flags then stay false.
                            FileVersionInfo productVersionInfo = FileVersionInfo.GetVersionInfo(filePath);
                            bool isSollenix = false;
                            bool isSollenixVpn = false;
                            if (productVersionInfo.ProductName != null)
                            {
                                // The VPN name contains the main name, so "SolleNixVPN" sets both
                                // flags. The VPN check below must come first.
                                isSollenix = productVersionInfo.ProductName.ToLower().Contains(SOLLENIX_INSTALLED_ITEM_NAME.ToLower());
                                isSollenixVpn = productVersionInfo.ProductName.ToLower().Contains(SOLLENIX_VPN_INSTALLED_ITEM_NAME.ToLower());
                            }
                            // Leaving at the first VPN installer keeps the whole folder, even when
                            // a later file in it would match.
                            if (isSollenixVpn)
                            {
                                break;
                            }
                            var fileExtension = Path.GetExtension(filePath);
                            var msiAnSollenix = false;
                            if (fileExtension == ".msi")
                            {
                                // For MSI files only, the summary Author is compared with both
                                // company names as a lowercased substring. An empty Author matches
                                // neither name.
                                var msiAuthor = GetMsiAuthorProperty(filePath);
                                msiAnSollenix = msiAuthor.ToLower().Contains(SOLLENIX_OBSOLETE_COMPANY_NAME.ToLower()) ||
                                               msiAuthor.ToLower().Contains(SOLLENIX_COMPANY_NAME.ToLower());
                            }


                            if (isSollenix || msiAnSollenix)
                            {
                                Logger.WriteLogRecord("Removing package cache: {0}", packageCacheItem);
                                Directory.Delete(packageCacheItem, true);
                                // The folder no longer exists after the delete, so the remaining
                                // files are not examined.
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //ignored
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        /// <summary>
        /// Opens the package with the Windows Installer Database class and returns the Author from
        /// its summary information. Any failure to open or read the package returns an empty string
        /// instead of throwing.
        /// </summary>
        private static string GetMsiAuthorProperty(string filePath)
        {
            try
            {
                using (var doc = new Database(filePath))
                {

                    return doc.SummaryInfo.Author;
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        private static void RemoveShortcut()
        {
            try
            {   
                Logger.WriteLogRecord("Removing Sollenix shortcut");
                var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var userDesktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                var commonDesktop = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);

                // Roaming application data, the user's desktop and the all-users desktop, searched
                // only at top level. If one of these folders is missing, GetFiles throws before
                // any deletion starts, and the outer catch logs it, so no shortcut is deleted.
                var filePathsWithPriority = new[]
                {
                    appData,
                    userDesktop,
                    commonDesktop,
                };

                var shortcutPaths = new List<string>();
                // For example, "Sollenix.lnk" and "My SOLLENIX.lnk" are collected, but
                // "SolleNixVpn Client.lnk" is not, because its lowercased path contains
                // "sollenixvpn".
                foreach (var filePath in filePathsWithPriority)
                {
                    // The match ignores case. "SolleNixVpn" contains "SolleNix", so VPN shortcuts
                    // must be excluded explicitly.
                    shortcutPaths.AddRange(Directory.GetFiles(filePath, "*.lnk", SearchOption.TopDirectoryOnly)
                        .Where(x => x.ToLower().Contains(SOLLENIX_SHORTCUT_PATTERN.ToLower()) && 
                                    !x.ToLower().Contains(SOLLENIX_SHORTCUT_PATTERN_IGNORE.ToLower())));
                }

                // Each delete has its own try block, so one locked shortcut does not stop the rest
                // from being removed.
                foreach (var shortcutPath in shortcutPaths)
                {
                    try
                    {
                        Logger.WriteLogRecord("Trying to remove: {0}", shortcutPath);
                        File.Delete(shortcutPath);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        private static void RemoveCerts()
        {
            try
            {
                Logger.WriteLogRecord("Removing certificates");
                // The actual certificate work is done by CertUtils.RemoveRootCertificate; a
                // failure there is only logged.
                CertUtils.RemoveRootCertificate();
                Logger.WriteLogRecord("Certificates removed");
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        private static void RemoveUserScheme()
        {
            try
            {
                Logger.WriteLogRecord("Starting removing the user scheme");
                // Passing false means an already absent scheme key is not treated as an error.
                Registry.ClassesRoot.DeleteSubKeyTree(URI_SCHEME, false);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        private static void UnregisterBrowserExtensionHost()
        {
            try
            {
                Logger.WriteLogRecord("Starting unregistering browser extension host");

                foreach (var s in HOST_LOCATIONS)
                {
                    // Opened writable in the current user's hive only. A browser path that does
                    // not exist returns null and is skipped.
                    var native = Registry.CurrentUser.OpenSubKey(s, true);
                    if (native != null)
                    {
                        // DeleteSubKey, unlike DeleteSubKeyTree, throws if the host key has its
                        // own subkeys. That exception ends the loop through the outer catch. A
                        // missing host key is ignored because of the false argument.
                        native.DeleteSubKey(BROWSER_EXTENSION_HOST_NAME, false);
                        native.Close();
                    }
                }
                
                Logger.WriteLogRecord("Unregistering browser extension host has been completed successfully");
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        private static void RemoveSollenixBrowserAssistantExtensions()
        {
        }

        private static void RemoveOldSollenixInstallerLogs()
        {
            try
            {
                Logger.WriteLogRecord("Starting removing old installer logs");

                // The process's TEMP value and the machine-level TEMP value. An unset variable
                // gives null, and Directory.Exists(null) is false, so that entry is skipped.
                var tempDirectories = new[]
                {
                    Environment.GetEnvironmentVariable("TEMP"),
                    Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine)
                };

                foreach (var tempDirectory in tempDirectories)
                {
                    if (!Directory.Exists(tempDirectory))
                    {
                        continue;
                    }

                    string[] fileList;
                    try
                    {
                        // A temp folder that cannot be listed is skipped, but only on an access
                        // error. Other exceptions go to the outer catch and end the whole step.
                        fileList = Directory.GetFiles(tempDirectory);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        continue;
                    }

                    foreach (var filePath in fileList)
                    {
                        var fileName = Path.GetFileNameWithoutExtension(filePath);
                        // For example, "SolleNix_setup.log" is deleted. "SolleNixVPN_setup.log" is
                        // kept because of the second prefix, and "sollenix_setup.log" is kept
                        // because StartsWith is case-sensitive. Any extension qualifies.
                        if (string.IsNullOrEmpty(fileName) ||
                            !fileName.StartsWith(INSTALLER_LOG_FILE_PREFIX) ||
                            fileName.StartsWith(INSTALLER_SOLLENIX_VPN_LOG_FILE_PREFIX))
                        {
                            continue;
                        }
                        
                        // A locked file throws here and goes to the outer catch, which skips every
                        // remaining file and folder.
                        File.Delete(filePath);
                    }
                }

                Logger.WriteLogRecord("Removing old installer has been completed successfully");
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        private static void ZipLogs()
        {
            try
            {
                Logger.WriteLogRecord("Starting compressing logs");

                // Relative paths resolved against the current directory. Each one is also used as
                // the folder name inside the archive.
                var directoryPaths = new[] { INSTALLER_LOGS_DIRECTORY, MAIN_LOGS_FILE };

                var zipFolderPath = ZIP_FOLDER + ZIP_NAME;

                // Output is created on demand, because ZipFile.Save does not create missing parent
                // folders.
                if (!Directory.Exists(ZIP_FOLDER))
                {
                    Directory.CreateDirectory(ZIP_FOLDER);
                }

                // A leftover archive with the same name is removed first, so Save writes a fresh
                // file.
                if (File.Exists(zipFolderPath))
                {
                    File.Delete(zipFolderPath);
                }

                using (var zip = new ZipFile())
                {
                    zip.AlternateEncoding = Encoding.UTF8;
                    foreach (var directoryPath in directoryPaths)
                    {
                        // AddDirectory adds the directory recursively, and the second argument
                        // names the folder it goes into inside the zip.
                        zip.AddDirectory(directoryPath, directoryPath);
                    }

                    zip.Save(zipFolderPath);
                }

                Logger.WriteLogRecord("Logs successfully compressed");
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }
        
        private static void CollectInstallerLogs()
        {
            try
            {
                // The Windows temp folder and the current user's temp path. Each is searched at
                // top level only.
                var directoryPaths = new[]
                {
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "temp"),
                    Path.GetTempPath(),
                };

                // Created in the current directory. ZipLogs later archives it from the same
                // relative path.
                if (!Directory.Exists(INSTALLER_LOGS_DIRECTORY))
                {
                    Directory.CreateDirectory(INSTALLER_LOGS_DIRECTORY);
                }

                foreach (var directoryPath in directoryPaths)
                {
                    Logger.WriteLogRecord("Collecting installer logs from: {0}", directoryPath);
                    try
                    {
                        // Pattern matching on Windows file systems ignores case, so "SolleNixVPN"
                        // logs are copied here too, unlike the case-sensitive prefix filter in
                        // RemoveOldSollenixInstallerLogs.
                        var solleNixInstallerLogFiles = Directory.GetFiles(directoryPath, "Sollenix*.log",
                             SearchOption.TopDirectoryOnly);

                        foreach (string logFile in solleNixInstallerLogFiles)
                        {
                            var fileName = Path.GetFileName(logFile);
                            if (!string.IsNullOrEmpty(fileName))
                            {
                                var destFile = Path.Combine(INSTALLER_LOGS_DIRECTORY, fileName);
                                // Overwrite is on, so a log with the same name in the second
                                // folder replaces the copy taken from the first.
                                File.Copy(logFile, destFile, true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in one folder is logged, and the next folder is still
                        // searched.
                        Logger.WriteException(ex);
                    }
                }

                Logger.WriteLogRecord("Logs are successfully collected");
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        private static void AdvancedRemove()
        {
            // Resets security settings from the default template first, then takes ownership of
            // the installer UserData tree.
            RestoreDefaultSecurityTemplates();
            ChangeRegistryOwnership();
        }

        private static void ChangeRegistryOwnership()
        {
            RegistryKey currentUserProductsSubKey = null;
            try
            {
                Logger.WriteLogRecord("Trying to change registry ownership");

                // Получаем владельца - группу администраторов
                SecurityIdentifier adminsGroupSid = new SecurityIdentifier("S-1-5-32-544");

                // Opened through the 64-bit view with only TakeOwnership rights, which is enough
                // to write a new owner but not to change the ACL.
                currentUserProductsSubKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                    .OpenSubKey(CURRENT_VERSION_USER_DATA_S_1_5_18, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.TakeOwnership);

                // Gives Administrators access to the top key by object name before the walk below
                // reopens keys with other rights.
                RegistryTools.GrantAdministratorsAccess(MACHINE_CURRENT_VERSION_USER_DATA_S_1_5_18, RegistryTools.SE_OBJECT_TYPE.SE_REGISTRY_KEY);

                // The key handle is passed on, and ChangePermissionsRecursively closes it itself.
                // The finally block here then closes it a second time.
                ChangePermissionsRecursively(currentUserProductsSubKey, adminsGroupSid);

                Logger.WriteLogRecord("Registry ownership changed");
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Failed to change registry ownership");
                Logger.WriteException(ex);
            }
            finally
            {
                currentUserProductsSubKey?.Close();
            }
        }

        private static void ChangePermissionsRecursively(RegistryKey subKey, SecurityIdentifier adminGroup)
        {
            RegistryKey hklm = null;
            try
            {
                RegistrySecurity subKeyAcl = new RegistrySecurity();

                string subKeyName;
                if (subKey.Name != null)
                {
                    // For example,
                    // "HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18"
                    // becomes
                    // "Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18",
                    // which can be reopened under the hklm base key.
                    subKeyName = subKey.Name.Substring(HKEY_MACHINE.Length);
                }
                else
                {
                    subKeyName = subKey.Name;
                }
                
                Logger.WriteLogRecord("Changing owner for key: {0}", subKey);
                // Устанавливаем владельца
                subKeyAcl.SetOwner(adminGroup);
                // The new RegistrySecurity holds only an owner, so this call writes only the owner
                // through the TakeOwnership handle. The caller's handle is closed next and must
                // not be used again.
                subKey.SetAccessControl(subKeyAcl);
                subKey.Close();

                Logger.WriteLogRecord("Adding access rules key: {0}", subKey);

                hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                // The key is reopened with ChangePermissions rights, which the new owner can now
                // obtain, and the same security object is applied again.
                RegistryKey changeKey = hklm.OpenSubKey(subKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ChangePermissions);

                if (changeKey != null)
                {
                    // Добавляем разрешения
                    changeKey.SetAccessControl(subKeyAcl);
                    changeKey.Close();
                }

                Logger.WriteLogRecord("Try full control access for key: {0}", subKey);

                // A third open with FullControl, used to list and open the children. It returns
                // null only if the key has vanished meanwhile.
                hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                var newKey = hklm.OpenSubKey(subKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
                if (newKey == null)
                {
                    return;
                }

                foreach (string item in newKey.GetSubKeyNames())
                {
                    RegistryKey rk = null;
                    try
                    {
                        // Each child is opened for ownership, given Administrators access, and
                        // handled recursively, so the recursion goes as deep as the key tree.
                        // Errors are logged per child, and the loop moves on to the next one.
                        rk = newKey.OpenSubKey(item, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.TakeOwnership);
                        if (rk == null)
                        {
                            continue;
                        }

                        // Turns the child's full name into object-name form: for example,
                        // "HKEY_LOCAL_MACHINE\Software\X" becomes "MACHINE\Software\X".
                        RegistryTools.GrantAdministratorsAccess(@"MACHINE\" + rk.Name.Substring(HKEY_MACHINE.Length), RegistryTools.SE_OBJECT_TYPE.SE_REGISTRY_KEY);

                        ChangePermissionsRecursively(rk, adminGroup);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteException(ex);
                    }
                    finally
                    {
                        rk?.Close();
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
            finally
            {
                hklm?.Close();
            }

        }

        private static void RestoreDefaultSecurityTemplates()
        {
            Logger.WriteLogRecord("Restoring default security templates");
            // The secedit /configure command applies the defltbase.inf template from the Windows
            // inf folder. Its working database, defltbase.sdb, is given by a relative name.
            string argument = $@"/configure /cfg ""{Environment.GetFolderPath(Environment.SpecialFolder.Windows)}\inf\defltbase.inf"" /db defltbase.sdb /verbose";
            WindowsTools.ExecuteCommand("secedit", argument, true, CMD_EXECUTE_COMMAND_TIMEOUT, true);
            Logger.WriteLogRecord("Default templates restored");
        }

        private static void RemoveDrivers()
        {
            // Passed only an executable name with no folder; how it is found and run is up to
            // WindowsTools.ExecuteCommand. The registry cleanup below runs whatever the tool's
            // result is.
            WindowsTools.ExecuteCommand(SOLLENIX_DRIVER_REMOVAL_TOOL_EXECUTABLE, REMOVE_DRIVER_ARG, true, CMD_EXECUTE_COMMAND_TIMEOUT, true);

            RemoveDriverFromRegistry();
        }

        private static void RemoveDriverFromRegistry()
        {
            try
            {
                Logger.WriteLogRecord("Removing driver registration");

                // For each name in DriverTools.SollenixDriversNames, the matching key under HKLM
                // Services is deleted through the process's default registry view.
                var sollenixDriversNames = DriverTools.SollenixDriversNames;
                foreach (var sollenixDriverName in sollenixDriversNames)
                {
                    RemoveKeyFromRegistry(Registry.LocalMachine, SYSTEM_SERVICES, sollenixDriverName);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        private static void RemoveFromRegistry()
        {
            try
            {
                Logger.WriteLogRecord("Trying to remove Sollenix from local machine");
                // Deletes the Software\Sollenix tree, first from HKLM and then from HKCU. Each
                // delete is independent, and a missing key is only logged.
                RemoveKeyFromRegistry(Registry.LocalMachine, @"Software", SOLLENIX_INSTALLED_ITEM_NAME);
                Logger.WriteLogRecord("Trying to remove Sollenix from current user");
                RemoveKeyFromRegistry(Registry.CurrentUser, @"Software", SOLLENIX_INSTALLED_ITEM_NAME);
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Failed to remove from registry");
                Logger.WriteException(ex);
            }

        }

        private static void RemoveService()
        {
            try
            {
                Logger.WriteLogRecord("Trying to remove Sollenix service");
                // ServiceInstaller.Uninstall stops and deletes the service named "Sollenix
                // Service". Its own log goes to the relative SERVICE_REMOVE_LOG_PATH, and the null
                // argument means there is no saved install state.
                var uninstaller = new ServiceInstaller();
                var context = new InstallContext(SERVICE_REMOVE_LOG_PATH, null);
                uninstaller.Context = context;
                uninstaller.ServiceName = "Sollenix Service";
                uninstaller.Uninstall(null);
                Logger.WriteLogRecord("Sollenix service removed successfully");
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Failed to remove from services");
                Logger.WriteException(ex);
            }
        }

        private static void KillProcesses()
        {
            Logger.WriteLogRecord("Trying to kill Sollenix processes");

            foreach (string processName in SOLLENIX_PROCESSES_NAMES)
            {
                // Every process found for a name is passed to ProcessUtils.KillProcess; a name
                // with no running processes is skipped.
                var processList = ProcessUtils.FindProcesses(processName);
                if (processList.Count > 0)
                {
                    processList.ForEach(ProcessUtils.KillProcess);
                }
            }
        }

        private static void RemoveFromProgramAndComponentsAndRelatedStuff()
        {
            try
            {
                // Name-based and value-based installer cleanup runs first. Then fixed keys are
                // removed by known codes: products, upgrade codes, dependencies and App Paths.
                RemoveSollenixInstallerItems();

                Logger.WriteLogRecord("Trying to remove entry from product codes");
                RemoveKeyFromRegistry(Registry.ClassesRoot, INSTALLER_PRODUCT, SOLLENIX_PRODUCT_CODE);

                Logger.WriteLogRecord("Trying to remove entry from upgrade codes");
                RemoveKeyFromRegistry(Registry.ClassesRoot, INSTALLER_UPGRADE, UPGRADE_CODE);

                Logger.WriteLogRecord("Trying to remove entry from dependencies");
                RemoveKeyFromRegistry(Registry.ClassesRoot, INSTALLER_DEPENDENCIES, SOLLENIX_PRODUCT_CODE);

                Logger.WriteLogRecord("Trying to remove entry from app path");
                RemoveKeyFromRegistry(Registry.LocalMachine, CURRENT_VERSION_APP_PATHS, APP_PATH_SUBKEY);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        private static void RemoveSollenixInstallerItems()
        {
            try
            {
                Logger.WriteLogRecord("Trying to remove burn related entries");
                // Deletes each Dependencies subkey whose DisplayName equals "Sollenix", ignoring
                // case. The returned names are reused as Uninstall subkey names. A null result,
                // when Dependencies is missing, skips the loop.
                var deps = FindAndRemoveEntries(Registry.ClassesRoot, INSTALLER_DEPENDENCIES,
                    DISPLAY_NAME_VALUE, SOLLENIX_INSTALLED_ITEM_NAME);
                if (deps != null)
                {
                    foreach (var dep in deps)
                    {
                        Logger.WriteLogRecord("Trying to find key in uninstall: {0}", dep);
                        RemoveKeyFromRegistry(Registry.LocalMachine, CURRENT_VERSION_UNINSTALL, dep);
                    }
                }

                // Deletes each Installer\Products subkey whose ProductName equals "Sollenix",
                // ignoring case. The returned names are packed product codes.
                var productIds = FindAndRemoveEntries(Registry.ClassesRoot, INSTALLER_PRODUCT,
                    PRODUCT_NAME_VALUE, SOLLENIX_INSTALLED_ITEM_NAME);
                var productCode = GetProductCodeFromProductId(new Guid(SOLLENIX_PRODUCT_CODE));
                // Union drops duplicates, so the packed form of SOLLENIX_PRODUCT_CODE is handled
                // only once even when the name lookup also found it.
                var allSollenixProducts = productIds.Union(new List<string> { productCode }).ToList();
                foreach (var productId in allSollenixProducts)
                {
                    Logger.WriteLogRecord("Trying to find key in user data products: {0}", productId);
                    // Registry.LocalMachine follows the process's own registry view, so a 32-bit
                    // process reaches the redirected 32-bit branch. The next call opens the 64-bit
                    // view explicitly, so both copies are covered.
                    RemoveKeyFromRegistry(Registry.LocalMachine, CURRENT_VERSION_USER_DATA_PRODUCTS, productId);
                    RemoveKeyFromRegistry(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64),
                        CURRENT_VERSION_USER_DATA_PRODUCTS, productId); //for 64 bit

                    RemoveKeyFromRegistry(Registry.LocalMachine, CURRENT_VERSION_FEATURES, productId);

                    RemoveKeyFromRegistry(Registry.ClassesRoot, INSTALLER_FEATURES, productId);

                    RemoveKeyFromRegistry(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64),
                        CURRENT_VERSION_FEATURES, productId); //for 64 bit

                    //информация о компонентах для продуктов
                    FindAndRemoveEntries(
                        RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64),
                        CURRENT_VERSION_USER_DATA_COMPONENTS, productId, null); //for 64 bit

                    // With a null value, FindAndRemoveEntries deletes every component subkey that
                    // has a string value named after this product id, whatever that value
                    // contains.
                    FindAndRemoveEntries(
                        Registry.LocalMachine, CURRENT_VERSION_USER_DATA_COMPONENTS, productId, null);

                    FindAndRemoveEntries(Registry.ClassesRoot, INSTALLER_UPGRADE, productId, null);

                    FindAndRemoveEntries(Registry.ClassesRoot, INSTALLER_UPGRADE, productId, null);

                    // Same packed-id Features key, removed through HKLM\SOFTWARE\Classes rather
                    // than through HKEY_CLASSES_ROOT.
                    RemoveKeyFromRegistry(Registry.LocalMachine, CLASSES_INSTALLER_FEATURES, productId);

                    FindAndRemoveEntries(
                        RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64),
                        CURRENT_VERSION_INSTALLER_UPGRADE_CODES, productId, null);

                    FindAndRemoveEntries(
                        RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32),
                        CURRENT_VERSION_INSTALLER_UPGRADE_CODES, productId, null);
                }

                // Uninstall entries whose DisplayName is exactly "Sollenix", ignoring case. An
                // entry named "SolleNixVPN" is not equal to it and is kept.
                FindAndRemoveEntries(Registry.LocalMachine, CURRENT_VERSION_UNINSTALL,
                    DISPLAY_NAME_VALUE, SOLLENIX_INSTALLED_ITEM_NAME);

                FindAndRemoveEntries(
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64),
                    CURRENT_VERSION_UNINSTALL,
                    DISPLAY_NAME_VALUE, SOLLENIX_INSTALLED_ITEM_NAME);

                //burn
                FindAndRemoveEntries(Registry.LocalMachine, CURRENT_VERSION_UNINSTALL,
                    BUNDLE_UPGRADE_CODE_PROPERTY, BURN_UPGRADE_CODE);

                // Burn bundle entries are found by their BundleUpgradeCode value instead of their
                // name, in both registry views. Only values stored as strings are compared.
                FindAndRemoveEntries(
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64),
                    CURRENT_VERSION_UNINSTALL,
                    BUNDLE_UPGRADE_CODE_PROPERTY, BURN_UPGRADE_CODE);

                // Runs last, as a name-based sweep of 64-bit UserData products that the
                // packed-code deletions above did not reach.
                RemoveFromMsiStorage();
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Failed to remove Sollenix installer items");
                Logger.WriteException(ex);
            }
        }

        /// <summary>
        /// Converts a GUID into the packed form Windows Installer uses for registry key names. In
        /// that form the first three groups are reversed whole and every later byte has its two hex
        /// digits swapped. For example, SOLLENIX_PRODUCT_CODE as "N" is
        /// 685F6AB37C6142D1AE5B3864E48D1035. Reversing in chunks of 8,4,4,2×8 gives
        /// 3BA6F58616C71D24EAB583464ED80153.
        /// </summary>
        private static string GetProductCodeFromProductId(Guid productId)
        {
            // The "N" format gives 32 hex digits with no braces or hyphens, and the chunk sizes
            // below add up to exactly 32.
            var charArray = productId.ToString("N").ToCharArray();
            int[] orders = { 8, 4, 4, 2, 2, 2, 2, 2, 2, 2, 2 };
            int index = 0;
            foreach (int order in orders)
            {
                Array.Reverse(charArray, index, order);
                index += order;
            }

            var reversedString = new string(charArray);
            // Parsing the swapped digits back into a Guid and formatting it with "N" gives
            // lowercase hex; ToUpper turns it into the uppercase form used in installer key names.
            var reversedGuid = new Guid(reversedString);
            return reversedGuid.ToString("N").ToUpper();
        }

        /// <summary>
        /// Removes any per-machine installer UserData product whose InstallProperties DisplayName
        /// is exactly "Sollenix". This match is case-sensitive, unlike FindAndRemoveEntries. It
        /// looks only in the 64-bit view.
        /// </summary>
        private static void RemoveFromMsiStorage()
        {
            RegistryKey hklm = null;
            RegistryKey productUserData = null;
            try
            {
                Logger.WriteLogRecord("Trying to remove msi entries from msi storage");
                hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                // Opened writable, because the matching product trees are deleted through this
                // parent handle rather than through the read-only child handles.
                productUserData = hklm.OpenSubKey(CURRENT_VERSION_USER_DATA_PRODUCTS, true);
                foreach (var subKeyName in productUserData.GetSubKeyNames())
                {
                    RegistryKey subKey = null;
                    RegistryKey installProps = null;
                    try
                    {
                        subKey = productUserData.OpenSubKey(subKeyName);
                        installProps = subKey.OpenSubKey("InstallProperties");
                        if (installProps == null)
                        {
                            continue;
                        }

                        var displayName = installProps.GetValue(DISPLAY_NAME_VALUE);
                        if (displayName == null)
                        {
                            continue;
                        }

                        string productDisplayName = displayName as string;
                        if (string.IsNullOrEmpty(productDisplayName))
                        {
                            continue;
                        }

                        // Exact match only, so products like "SolleNixVPN" are kept.
                        if (productDisplayName != SOLLENIX_INSTALLED_ITEM_NAME)
                        {
                            continue;
                        }

                        // The whole product tree is deleted, including InstallProperties, while
                        // the child handles are still open; they are closed in the finally block.
                        productUserData.DeleteSubKeyTree(subKeyName);

                        Logger.WriteLogRecord("Key: {0} deleted", subKey.Name);
                    }
                    catch (Exception ex)
                    {
                        // Errors are handled per product, so one unreadable product key does not
                        // stop the scan.
                        Logger.WriteLogRecord("Error while remove from msi storage{0}", ex);
                    }
                    finally
                    {
                        installProps?.Close();
                        subKey?.Close();
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Failed to remove from msi storage");
                Logger.WriteException(ex);
            }
            finally
            {
                productUserData?.Close();
                hklm?.Close();
            }
        }

        /// <summary>
        /// Deletes each direct subkey of registry\subKey whose string value propertyName equals
        /// value, ignoring case; when value is null, any such string value qualifies. It returns
        /// the deleted names, which can be an empty list. It returns null when the parent key is
        /// missing or listing it fails.
        /// </summary>
        private static List<string> FindAndRemoveEntries(RegistryKey registry, string subKey, string propertyName, string value)
        {
            RegistryKey keyToOpen = null;
            try
            {
                var removedKeys = new List<string>();
                // Opened writable because the DeleteSubKeyTree call below acts through this
                // parent.
                keyToOpen = registry.OpenSubKey(subKey, true);
                if (keyToOpen == null)
                {
                    Logger.WriteLogRecord("Can't find sub key: {0}", subKey);
                    return null;
                }

                // GetSubKeyNames returns an array taken before the loop, so deleting subkeys
                // during the loop does not change what is iterated.
                foreach (string keyName in keyToOpen.GetSubKeyNames())
                {
                    RegistryKey openedKey = null;
                    try
                    {
                        openedKey = keyToOpen.OpenSubKey(keyName, true);
                        // Values that are not strings, such as DWORD or multi-string values, give
                        // null and are treated as absent.
                        string propValue = openedKey.GetValue(propertyName) as string;
                        if (propValue == null)
                        {
                            continue;
                        }

                        // Example: with value "Sollenix", a DisplayName of "SOLLENIX" gives
                        // Compare 0, and the key is deleted. A DisplayName of "SolleNixVPN" is not
                        // equal, so that key is kept. With a null value this test never skips.
                        if (string.Compare(propValue, value, StringComparison.OrdinalIgnoreCase) != 0 && value != null)
                        {
                            continue;
                        }

                        keyToOpen.DeleteSubKeyTree(keyName);
                        Logger.WriteLogRecord("Key: {0} deleted", keyName);
                        removedKeys.Add(keyName);
                    }
                    catch (Exception ex)
                    {
                        // A failure on one subkey is logged, and the loop continues with the next
                        // one.
                        Logger.WriteLogRecord("Error while find and remove entries {0}", ex);
                    }
                    finally
                    {
                        openedKey?.Close();
                    }
                }

                return removedKeys;
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Error while FindAndRemoveInstallerEntries");
                Logger.WriteException(ex);
            }
            finally
            {
                keyToOpen?.Close();
            }

            return null;
        }

        private static void RemoveSollenixHelperDirectories()
        {
            try
            {
                Logger.WriteLogRecord("Trying to remove helper files");
                var localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                var directoriesForRemove = new List<string>();

                // An empty folder path is skipped, because Path.Combine would otherwise produce
                // relative paths inside the current directory.
                if (!string.IsNullOrEmpty(localApplicationData))
                {
                    // Under local application data, the company folders are looked up with
                    // underscores in place of spaces. Under roaming application data, they keep
                    // their spaces.
                    directoriesForRemove.Add(Path.Combine(localApplicationData, SOLLENIX_COMPANY_NAME).Replace(" ", "_"));
                    directoriesForRemove.Add(Path.Combine(localApplicationData, SOLLENIX_OBSOLETE_COMPANY_NAME.Replace(" ", "_")));
                    // VirtualStore\ProgramData holds per-user copies of writes that UAC
                    // virtualization redirected away from ProgramData.
                    directoriesForRemove.Add(Path.Combine(localApplicationData, "VirtualStore", "ProgramData", PROGRAM_DATA_FOLDER));
                }
                if (!string.IsNullOrEmpty(applicationData))
                {
                    directoriesForRemove.Add(Path.Combine(applicationData, SOLLENIX_COMPANY_NAME));
                    directoriesForRemove.Add(Path.Combine(applicationData, SOLLENIX_OBSOLETE_COMPANY_NAME));
                }
                // Each folder has its own try block, so a locked folder is logged and the
                // remaining ones are still tried.
                foreach (var directoryForRemove in directoriesForRemove)
                {
                    try
                    {
                        if (!Directory.Exists(directoryForRemove))
                        {
                            Logger.WriteLogRecord("{0} not found", directoryForRemove);
                            continue;
                        }

                        Directory.Delete(directoryForRemove, true);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLogRecord("Can't delete directory: {0}; {1}", directoryForRemove, ex.Message);
                    }
                }

                Logger.WriteLogRecord("Temp files removed successfully");
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Failed to remove temp data");
                Logger.WriteException(ex);
            }
        }

        private static void RemoveFromStartMenu()
        {
            try
            {
                Logger.WriteLogRecord("Trying to remove Sollenix from start menu");

                var commonStartMenu = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu);
                var localStartMenu = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);

                var startMenus = new[] {commonStartMenu, localStartMenu};
                // Both the all-users and the current-user Start menu are checked. A delete error
                // on the first one goes to the outer catch, and the second is then not tried.
                foreach (var startMenu in startMenus)
                {
                    // Only the "Programs\Sollenix" folder is deleted, for all users and for the
                    // current user.
                    var fullPath = Path.Combine(startMenu, @"Programs\Sollenix");
                    if (!Directory.Exists(fullPath))
                    {
                        Logger.WriteLogRecord("Can't find Sollenix in {0} menu", fullPath);
                        continue;
                    }
                    Directory.Delete(fullPath, true);
                }

                Logger.WriteLogRecord("Removed successfully");
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Failed to remove from start menu");
                Logger.WriteException(ex);
            }
        }

        private static void RemoveFromStartup()
        {
            try
            {
                Logger.WriteLogRecord("Trying to remove from startup");
                // Only the current user's Run key is cleared; the machine-wide Run key is not
                // touched.
                RemoveValueFromRegistry(Registry.CurrentUser, CURRENT_VERSION_RUN, STARTUP_KEY);
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Failed to remove Sollenix from startup");
                Logger.WriteException(ex);
            }
        }

        private static void RemoveValueFromRegistry(RegistryKey registry, string path, string value)
        {
            try
            {
                // The placeholders are given in swapped order, so the log shows the value name
                // first and the path second.
                Logger.WriteLogRecord("Removing Value: {1}; Path: {0}", path, value);

                var keyToRemove = registry.OpenSubKey(path, true);
                if (keyToRemove == null)
                {
                    Logger.WriteLogRecord("Path not found");
                    return;
                }
                // Only a non-empty string value is deleted. A missing value, an empty string, or a
                // value of another type is logged as not found and left alone.
                var foundedValue = keyToRemove.GetValue(value) as string;
                if (string.IsNullOrEmpty(foundedValue))
                {
                    Logger.WriteLogRecord("Value not found");
                    return;
                }

                try
                {
                    keyToRemove.DeleteValue(value);
                    Logger.WriteLogRecord("Value {0} deleted", value);
                }
                catch (Exception ex)
                {
                    Logger.WriteLogRecord("Can't delete sub key");
                    Logger.WriteException(ex);
                }
                finally
                {
                    keyToRemove.Close();
                }

            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        private static void RemoveKeyFromRegistry(RegistryKey registry, string path, string subKey)
        {
            // Opens path writable, checks that subKey exists through a read-only open, then
            // deletes the subKey's whole tree. A missing path or key is only logged. A failed
            // delete is logged too, and "finished" is still written.
            Logger.WriteLogRecord("Removing Path: {0}; Key: {1}", path, subKey);
            try
            {
                RegistryKey keyToRemove = registry.OpenSubKey(path, true);
                if (keyToRemove == null)
                {
                    Logger.WriteLogRecord("Path not found");
                    return;
                }

                try
                {
                    var toRemove = keyToRemove.OpenSubKey(subKey);
                    if (toRemove == null)
                    {
                        Logger.WriteLogRecord("Key not found");
                        return;
                    }

                    try
                    {
                        // DeleteSubKeyTree is called through the parent handle, and the child
                        // handle opened for the check is closed afterwards.
                        keyToRemove.DeleteSubKeyTree(subKey);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLogRecord("Can't delete sub key");
                        Logger.WriteException(ex);
                    }
                    finally
                    {
                        toRemove.Close();
                    }
                    Logger.WriteLogRecord("Removing path finished");
                }
                finally
                {
                    keyToRemove.Close();
                }

            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Error while removing key");
                Logger.WriteException(ex);
            }
        }

        private static void RemoveProgramData()
        {
            try
            {
                Logger.WriteLogRecord("Trying to remove program data directory");

                // Common application data (ProgramData) combined with the product folder name. The
                // whole tree is deleted recursively.
                var programDataPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PROGRAM_DATA_FOLDER);

                if (!Directory.Exists(programDataPath))
                {
                    Logger.WriteLogRecord("Program data directory not found");
                    return;
                }

                Directory.Delete(programDataPath, true);

                Logger.WriteLogRecord("Program data directory deleted successfully");
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Failed to remove Sollenix program data");
                Logger.WriteException(ex);
            }
        }

        private static void RemoveProgramDirectory()
        {
            try
            {
                Logger.WriteLogRecord("Trying to find Sollenix install location...");

                // Registry.GetValue needs the full key name, including its hive prefix. It gives
                // null when the key is missing, and the default when the value is missing.
                var path = GetRegistryValue<string>(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Sollenix Service", "ImagePath", null);
                if (string.IsNullOrEmpty(path))
                {
                    Logger.WriteLogRecord("Can't find Sollenix install location");
                    return;
                }

                // Only quote marks at the two ends are stripped. For example,
                // "\"C:\Apps\X\svc.exe\"" becomes C:\Apps\X\svc.exe, and its parent C:\Apps\X is
                // the folder deleted below.
                path = path.Trim('"');
                Logger.WriteLogRecord("Path to service: {0}", path);

                // GetParent returns null for a root path, and Directory.Exists(null) is false, so
                // nothing is deleted in that case.
                var destinationPath = Directory.GetParent(path)?.FullName;
                if (!Directory.Exists(destinationPath))
                {
                    Logger.WriteLogRecord("Sollenix directory doesn't exist");
                    return;
                }

                Directory.Delete(destinationPath, true);

                Logger.WriteLogRecord("Sollenix base directory successfully deleted");
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Failed to remove program directory");
                Logger.WriteException(ex);
            }
        }

        /// <summary>
        /// If the stored value has a different type from T, the cast throws; the exception is
        /// logged and defaultValue is returned. For example, a DWORD read as string gives back the
        /// null default.
        /// </summary>
        private static T GetRegistryValue<T>(string keyName, string propertyName, T defaultValue)
        {
            try
            {
                Logger.WriteLogRecord("Trying to get a key: {0}", keyName);
                return (T)Registry.GetValue(keyName, propertyName, defaultValue);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
            return defaultValue;
        }
    }
}
