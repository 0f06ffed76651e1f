using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Windows.Models;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// The installed applications one side of the program knows on this computer: the browsers registered
    /// under a registry key (the UI's 017 ClientWindowsManagementService reads the user's
    /// ...\Clients\StartMenuInternet), the applications the filtering routes and the running applications
    /// handed in. Written from its callers (no first-commit file holds it).
    /// </summary>
    public abstract class LocalWindowsManagementServiceBase
    {
        private const string HKEY_CURRENT_USER_PREFIX = @"HKEY_CURRENT_USER\";
        private const string HKEY_LOCAL_MACHINE_PREFIX = @"HKEY_LOCAL_MACHINE\";
        private const string OPEN_COMMAND_SUBKEY = @"shell\open\command";

        private readonly string m_BrowsersRegistryPath;
        private readonly object m_SyncRoot = new object();
        private List<InstalledApplication> m_Browsers = new List<InstalledApplication>();
        private readonly List<InstalledApplication> m_RunningApplications = new List<InstalledApplication>();

        protected LocalWindowsManagementServiceBase(string browsersRegistryPath)
        {
            m_BrowsersRegistryPath = browsersRegistryPath;
        }

        /// <summary>
        /// Whether the lists are read as the system account (the service) or as the user (the UI)
        /// </summary>
        public bool IsSystemUser { get; set; }

        /// <summary>
        /// Browsers registered under the browsers registry key
        /// </summary>
        public virtual List<InstalledApplication> Browsers
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_Browsers.ToList();
                }
            }
        }

        /// <summary>
        /// Reads the browsers registry key again: one subkey a browser, its executable in shell\open\command
        /// </summary>
        protected void FillBrowsersList()
        {
            var browsers = new List<InstalledApplication>();
            try
            {
                using (var browsersKey = OpenKey(m_BrowsersRegistryPath))
                {
                    if (browsersKey != null)
                    {
                        foreach (var browserKeyName in browsersKey.GetSubKeyNames())
                        {
                            using (var browserKey = browsersKey.OpenSubKey(browserKeyName))
                            using (var commandKey = browserKey?.OpenSubKey(OPEN_COMMAND_SUBKEY))
                            {
                                var path = GetExecutablePath(commandKey?.GetValue(null) as string);
                                if (string.IsNullOrEmpty(path))
                                {
                                    continue;
                                }

                                var browser = GetInstalledApplication(path);
                                browser.Name = browserKey.GetValue(null) as string ?? browser.Name;
                                browser.IsBrowser = true;
                                browsers.Add(browser);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot read the browsers from {0}: {1}", m_BrowsersRegistryPath, ex);
            }

            lock (m_SyncRoot)
            {
                m_Browsers = browsers;
            }

            OnBrowsersListChanged();
        }

        /// <summary>
        /// Called after the browsers list is read
        /// </summary>
        protected virtual void OnBrowsersListChanged()
        {
        }

        /// <summary>
        /// The applications the filtering routes
        /// </summary>
        protected abstract List<Sollenix.Global.Model.Protobuf.Application> GetRoutedApplications();

        /// <summary>
        /// The routed, the running and the browser applications, one per path
        /// </summary>
        public List<InstalledApplication> GetInstalledApplications()
        {
            var applications = GetRoutedApplications()
                .Where(application => !string.IsNullOrEmpty(application.Path))
                .Select(application =>
                {
                    var installedApplication = GetInstalledApplication(application.Path);
                    installedApplication.Id = string.IsNullOrEmpty(application.Uid) ? installedApplication.Id : application.Uid;
                    installedApplication.Name = string.IsNullOrEmpty(application.Name) ? installedApplication.Name : application.Name;
                    return installedApplication;
                })
                .ToList();

            lock (m_SyncRoot)
            {
                applications.AddRange(m_RunningApplications);
                applications.AddRange(m_Browsers);
            }

            return applications
                .GroupBy(application => application.Path, StringComparer.OrdinalIgnoreCase)
                .Select(group => group.First())
                .ToList();
        }

        /// <summary>
        /// The application of an executable, named by its file version info
        /// </summary>
        public InstalledApplication GetInstalledApplication(string path)
        {
            var application = new InstalledApplication
            {
                Path = path,
                Id = path,
                AppName = Path.GetFileNameWithoutExtension(path),
                Name = Path.GetFileNameWithoutExtension(path),
                ProgramFileNames = new[] { Path.GetFileName(path) },
                IsValid = File.Exists(path)
            };

            if (!application.IsValid)
            {
                return application;
            }

            try
            {
                var versionInfo = FileVersionInfo.GetVersionInfo(path);
                application.FileDescription = versionInfo.FileDescription;
                if (!string.IsNullOrEmpty(versionInfo.ProductName))
                {
                    application.Name = versionInfo.ProductName;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot read the version info of {0}: {1}", path, ex);
            }

            return application;
        }

        /// <summary>
        /// Adds the running applications to the known ones
        /// </summary>
        public void AddRunningApplications(List<IInstalledApplication> applications)
        {
            lock (m_SyncRoot)
            {
                foreach (var application in applications.Where(application => !string.IsNullOrEmpty(application?.Path)))
                {
                    if (m_RunningApplications.Any(known => string.Equals(known.Path, application.Path, StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }

                    var installedApplication = GetInstalledApplication(application.Path);
                    installedApplication.Name = application.Name ?? installedApplication.Name;
                    m_RunningApplications.Add(installedApplication);
                }
            }
        }

        private static RegistryKey OpenKey(string fullPath)
        {
            if (fullPath.StartsWith(HKEY_CURRENT_USER_PREFIX, StringComparison.OrdinalIgnoreCase))
            {
                return Registry.CurrentUser.OpenSubKey(fullPath.Substring(HKEY_CURRENT_USER_PREFIX.Length));
            }

            if (fullPath.StartsWith(HKEY_LOCAL_MACHINE_PREFIX, StringComparison.OrdinalIgnoreCase))
            {
                return Registry.LocalMachine.OpenSubKey(fullPath.Substring(HKEY_LOCAL_MACHINE_PREFIX.Length));
            }

            return null;
        }

        /// <summary>
        /// The executable of a shell open command: the quoted or the first part
        /// </summary>
        private static string GetExecutablePath(string command)
        {
            if (string.IsNullOrWhiteSpace(command))
            {
                return null;
            }

            command = command.Trim();
            if (command.StartsWith("\""))
            {
                var end = command.IndexOf('"', 1);
                return end > 1 ? command.Substring(1, end - 1) : null;
            }

            var space = command.IndexOf(' ');
            return space > 0 ? command.Substring(0, space) : command;
        }
    }
}
