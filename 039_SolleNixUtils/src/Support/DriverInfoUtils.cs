using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;
using SolleNix.Utils.Base.Logging;

namespace SolleNix.Utils.Support
{
    /// <summary>
    /// The system drivers a support report lists (017 ClientSupportService): read from WMI's
    /// Win32_SystemDriver. Written from its callers (no first-commit file holds it).
    /// </summary>
    public static class DriverInfoUtils
    {
        /// <summary>
        /// One installed driver
        /// </summary>
        public class DriverInfo
        {
            public string Name { get; set; }
            public string DisplayName { get; set; }
            public string State { get; set; }
            public string StartMode { get; set; }
            public string PathName { get; set; }
        }

        /// <summary>
        /// The installed drivers; empty when WMI can't be read
        /// </summary>
        public static List<DriverInfo> GetInstalledDrivers()
        {
            var drivers = new List<DriverInfo>();
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT Name, DisplayName, State, StartMode, PathName FROM Win32_SystemDriver"))
                using (var results = searcher.Get())
                {
                    foreach (var driver in results.Cast<ManagementBaseObject>())
                    {
                        drivers.Add(new DriverInfo
                        {
                            Name = driver["Name"] as string,
                            DisplayName = driver["DisplayName"] as string,
                            State = driver["State"] as string,
                            StartMode = driver["StartMode"] as string,
                            PathName = driver["PathName"] as string
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot read the installed drivers: {0}", ex);
            }

            return drivers;
        }

        /// <summary>
        /// One line a driver: name, display name, state, start mode and file
        /// </summary>
        public static string FormatDriversInfo(List<DriverInfo> drivers)
        {
            var builder = new StringBuilder();
            foreach (var driver in drivers.OrderBy(driver => driver.Name, StringComparer.OrdinalIgnoreCase))
            {
                builder.AppendFormat("{0} ({1}): {2}, {3}, {4}", driver.Name, driver.DisplayName, driver.State, driver.StartMode, driver.PathName);
                builder.AppendLine();
            }

            return builder.ToString();
        }
    }
}
