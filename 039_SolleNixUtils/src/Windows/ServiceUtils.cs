/*
 * Starts, stops and inspects Windows services through ServiceController and WMI. Starting and
 * stopping swallow every exception, so callers get no signal when they fail. Stopping also kills a
 * leftover process, found by name through ProcessUtils. Service details come from the WMI
 * Win32_Service class as labelled text lines, with a fallback message when the query fails.
 * Existence checks compare against the names that ServiceController.GetServices returns.
 */
namespace SolleNix.Utils.Windows
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Management;
    using System.ServiceProcess;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Windows service helper
    /// </summary>
    public abstract class ServiceUtils
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunWindowsService(string serviceName, string[] args)
        {
            try
            {
                // The existence check avoids an exception from ServiceController for an unknown
                // name. Start still throws if the service is already running or can't start, and
                // the catch below swallows that.
                if (CheckIsServiceExist(serviceName))
                {
                    using (var serviceController = new ServiceController(serviceName))
                    {
                        serviceController.Start(args);
                    }
                }
                else
                {
                    Debug.WriteLine("Service not installed.");
                }
            }
            // ReSharper disable once CatchAllClause
            catch
            {
                // Service could not be started
            }
        }

        /// <summary>
        /// Passing an empty array starts the service with no start arguments.
        /// </summary>
        public static void RunWindowsService(string serviceName) => RunWindowsService(serviceName, new string[0]);

        /// <summary>
        /// How the service is set to start (ServiceController.StartType).
        /// </summary>
        public static ServiceStartMode GetServiceStartupMode(string serviceName)
        {
            // Nothing is caught here, so for an unknown service name, reading StartType throws
            // InvalidOperationException to the caller.
            using (var serviceController = new ServiceController(serviceName))
            {
                return serviceController.StartType;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StopWindowsService(string serviceName, string serviceProcessName)
        {
            try
            {
                var serviceController = new ServiceController(serviceName);
                // A service that isn't running is left alone, and so is any process that matches
                // serviceProcessName.
                if (serviceController.Status == ServiceControllerStatus.Running)
                {
                    serviceController.Stop();
                    // No timeout is given, so this call blocks until the service reports Stopped.
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped);
                    // The name match is partial and ignores case, and only the first matching
                    // process is killed. Kill does nothing when no process is found.
                    var process = ProcessUtils.FindProcess(serviceProcessName, false);
                    ProcessUtils.Kill(process);
                }
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
                // Service not installed.
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetInformationAboutService(string serviceName)
        {
            var returnStr = string.Empty;
            try
            {
                foreach (var infoStr in GetWindowsServiceInfo(serviceName).Where(infoStr => GetWindowsServiceInfo(serviceName) != null))
                {
                    // Each field becomes its own line, so the result ends with a trailing newline.
                    returnStr = returnStr + infoStr + Environment.NewLine;
                }
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch { } // ignored
            finally
            {
                // The finally block runs before the return below. So when the WMI query throws,
                // for example for an unknown service, and nothing was appended, the result becomes
                // the not-installed message.
                if (returnStr.Equals(string.Empty))
                {
                    returnStr = serviceName + " not installed";
                }
            }

            return returnStr.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string[] GetWindowsServiceInfo(string serviceName)
        {
            // Backslashes and single quotes are escaped because the name sits inside a quoted WMI
            // object path. For example, a'b gives Win32_Service.Name='a\'b'.
            var escapedServiceName = serviceName.Replace(@"\", @"\\").Replace("'", @"\'");
            using (var wmiService = new ManagementObject(@"Win32_Service.Name='" + escapedServiceName + @"'"))
            {
                // Get loads the instance's properties and throws when no service has that name.
                // Property values that are missing concatenate as empty text.
                wmiService.Get();
                return new[]
                    {
                        "Caption: " + wmiService["Caption"],
                        "Description: " + wmiService["Description"],
                        "Name: " + wmiService["Name"],
                        "CanPauseAndContinue: " + wmiService["AcceptPause"],
                        "CanShutdown: " + wmiService["AcceptStop"],
                        "DisplayName: " + wmiService["DisplayName"],
                        "ErrorControl: " + wmiService["ErrorControl"],
                        "ExitCode: " + wmiService["ExitCode"],
                        "InstallDate: " + wmiService["InstallDate"],
                        "Name" + wmiService["Name"],
                        "PathName: " + wmiService["PathName"],
                        "ProcessId: " + wmiService["ProcessId"],
                        "ServiceState: " + wmiService["Started"],
                        "ServiceType: " + wmiService["ServiceType"],
                        "StartMode: " + wmiService["StartMode"],
                        "TaskType: " + wmiService["TaskType"],
                        "StartName: " + wmiService["StartName"],
                        "State: " + wmiService["State"],
                        "Status: " + wmiService["Status"]
                    };
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckIsServiceExist(string serviceName)
        {
            var devicesNames = ServiceController.GetServices();
            // The comparison is exact and case-sensitive, and it checks the service name, not the
            // display name.
            return devicesNames.Select(service => service.ServiceName).Any(devName => serviceName == devName);
        }
    }
}
