/*
 * Tracks DNS name-server settings in the registry and selects the process ids whose network
 * connections are to be closed. On the process side, GetAllConnectionPids collects candidate pids,
 * SelectTrackedProcessIds or SelectMatchingProcessIds narrow them against FilteredApplication
 * descriptions, and RunFilterChecks closes the TCP connections of the result. On the DNS side,
 * AntiDpiComparer starts a RegistryMonitor per interface key of each up adapter and subscribes to
 * NetworkAddressChanged, while ClickedLinksInterceptionComparer stops and disposes them. A
 * registry change raises NotifyNameServerChanged only when the NameServer value actually differs,
 * and _locker guards the monitor list and the address-change subscription.
 */
namespace Sollenix.CoreApi.ProcessNetwork
{
    using SolleNix.Utils.Base.Files;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;
    using Sollenix.Core.Api.Driver;
    using Sollenix.Commons;
    using Sollenix.Commons.Network;
    using Sollenix.Commons.Utils;
    using SolleNix.Utils.Extensions;
    using SolleNix.Utils.Network;
    using SolleNix.Utils.Threading;
    using SolleNix.Utils.Windows;
    using Sollenix.CoreApi.Utils;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net.NetworkInformation;
    using InternetUtils = Sollenix.Commons.Network.InternetUtils;
    using Logger = SolleNix.Utils.Base.Logging.Logger;
    using ProcessUtils = SolleNix.Utils.Base.Utils.ProcessUtils;
    using StringUtils = SolleNix.Utils.Base.Utils.StringUtils;
    using static SolleNix.Utils.Windows.RegistryUtils;

    internal static class NetworkAddressChangedNotifier
    {
        /// <summary>
        /// How deep to go in the process chain
        /// </summary>
        private const int MAX_PROCESS_CHAIN_FROM_CURRENT = 5;

        /// <summary>
        /// How many iterations should not find processes
        /// </summary>
        private const int MAX_ITERATIONS_WITHOUT_PROCESSES = 3;

        /// <summary>
        /// Max time to wait all stats in milliseconds
        /// </summary>
        private const int WAIT_TIME = 20;

        /// <summary>
        /// For spying on the driver installed network
        /// </summary>
        private const string NAME_SERVER_KEY_FORMAT = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\{0}\Parameters\Interfaces\{1}";

        /// <summary>
        /// IPv4 protocol setting name
        /// </summary>
        private const string TCP_NAME = @"Tcpip";

        /// <summary>
        /// IPv6 protocol setting name
        /// </summary>
        private const string TCP6_NAME = @"Tcpip6";

        /// <summary>
        /// Value name for collect key info
        /// </summary>
        private const string NAME_SERVER = @"NameServer";

        /// <summary>
        /// For nice trace log string
        /// </summary>
        private const string TRACE_DELIMITER = ", ";

        /// <summary>
        /// Functions to close tcp connection.
        /// </summary>
        private static readonly List<Func<uint, TcpTable, bool>> _closeTcpConnectionFunctions = new[] { (Func<uint, TcpTable, bool>)((pid, table) => table.CloseTcpConnectionsByPid(pid)) }.ToList();

        /// <summary>
        /// Description of this product's own executable; SelectTrackedProcessIds checks it before
        /// the caller's list, so the product's own processes stay in the result even when a
        /// filtered application also matches them.
        /// </summary>
        private static readonly FilteredApplication _sollenixFilteredApp = new FilteredApplication()
        {
            Name = CoreResources.SOLLENIX_APP_NAME,
            FileDescription = CoreResources.SOLLENIX_APP_NAME,
            ExecutableNames = new List<string> { CoreResources.SOLLENIX_EXECUTABLE_NAME },
            HttpsFilteringEnabled = true,
            Enabled = true
        };

        /// <summary>
        /// Browser executables whose running processes GetTrackedProcessIds adds to the tracked
        /// set; each entry is passed to ProcessUtils.GetProcessesByPath.
        /// </summary>
        private static readonly List<string> _browsersExecutables = new List<string>
        {
            CoreResources.FIREFOX_EXE,
            CoreResources.OPERA_EXE,
            CoreResources.OPERA_GX_EXE,
            CoreResources.YANDEX_EXE,
            CoreResources.BROWSER_EXE,
            CoreResources.MIA_EXE,
            CoreResources.COMET_EXE
        };

        // this locker is also using for NetworkAddressChanged event registration
        private static readonly object _locker = new object();

        /// <summary>
        /// Hold monitoring objects.
        /// </summary>
        private static readonly List<RegMonItem> _driverMonitoringList = new List<RegMonItem>();

        /// <summary>
        /// NameServer list monitor event
        /// </summary>
        public static event EventHandler NotifyNameServerChanged;

        /// <summary>
        /// The handler runs when DriverDNSMonitor_RegChanged raises the event, which happens after
        /// _locker has been released.
        /// </summary>
        public static void AddDnsChangedHandler(EventHandler handler)
        {
            NotifyNameServerChanged += handler;
        }

        public static void RemoveDnsChangedHandler(EventHandler handler)
        {
            NotifyNameServerChanged -= handler;
        }

        /// <summary>
        /// Gets parent processes element pids for current proc, up to "MAX_PROCESS_CHAIN_FROM_CURRENT" elements
        /// </summary>
        public static SortedSet<UInt32> GetTrackedProcessIds()
        {
            // Pids of up to MAX_PROCESS_CHAIN_FROM_CURRENT (5) ancestors of this process, so the
            // chain that launched it is tracked.
            var parentChain = ProcessUtils.GetParentProcesses(MAX_PROCESS_CHAIN_FROM_CURRENT)
                .Select(p => (uint)p.Id);
            // A null result from GetProcessesByPath counts as no processes, so a browser that is
            // not running adds nothing.
            var processPids = new List<UInt32>(
                _browsersExecutables
                    .SelectMany(path => ProcessUtils.GetProcessesByPath(path) ?? new List<Process>()).Select(p => (uint)p.Id)
                    .Concat(parentChain)
            );

            // The SortedSet drops duplicates, so a browser that is also a parent of this process
            // appears once, and Contains lookups in SelectTrackedProcessIds stay logarithmic.
            return new SortedSet<UInt32>(processPids);
        }

        public static void RunFilterChecks(List<uint> pids)
        {
            Logger.InfoBeforeCall();
            TraceProcessIds(pids);

            // The whole pass repeats MAX_ITERATIONS_WITHOUT_PROCESSES (3) times regardless of
            // results; with 4 pids and the single close function, that makes 12 close calls in
            // all.
            var closeAttempt = 0;
            while (closeAttempt < MAX_ITERATIONS_WITHOUT_PROCESSES)
            {
                foreach (var closeTcpAction in _closeTcpConnectionFunctions)
                {
                    var sw = new Stopwatch();
                    sw.Start();

                    // An empty pid list still runs the three attempts, but each one skips all work
                    // and logging.
                    if (pids.Count == 0)
                    {
                        sw.Stop();
                        continue;
                    }

                    // One TcpTable is built per attempt and shared by all of that attempt's
                    // per-pid closures.
                    var tcpTable = new TcpTable();

                    var threadFunctions = new Func<bool>[pids.Count];
                    for (int i = 0; i < pids.Count; i++)
                    {
                        // Copied into a loop-local variable, so each closure closes connections
                        // for its own pid rather than reading i after the loop has moved on.
                        var pid = pids[i];
                        threadFunctions[i] = () =>
                        {
                            var result = closeTcpAction(pid, tcpTable);
                            if (!result)
                            {
                                Logger.Trace("No filtered connections for demands pid {0}", pid);
                            }

                            return result;
                        };
                    }

                    // Runs the per-pid closures through ThreadingUtils.WaitAll with WAIT_TIME (20
                    // ms, per its declaration) as the limit; their boolean results are only used
                    // for the trace above and are not returned.
                    ThreadingUtils.WaitAll(WAIT_TIME, threadFunctions);

                    sw.Stop();

                    Logger.Info("Attempt {0}, '{1}' processes, execution time {2} ms", closeAttempt, pids.Count, sw.ElapsedMilliseconds);

                    Logger.InfoAfterCall();
                }

                closeAttempt++;
            }
        }

        public static void TraceProcessIds(List<uint> pids)
        {
            // Returns before building the joined string unless tracing is enabled, since a long
            // pid list would be formatted for a message that gets dropped.
            if (Logger.Level < SolleNix.Utils.Base.Logging.Level.Trace)
            {
                return;
            }

            // Sorted ascending for readability: pids 40, 7, 12 are logged as "7, 12, 40".
            var pidsString = string.Join(TRACE_DELIMITER, pids.OrderBy(p => p)); ;

            Logger.Trace("Processes pids that will be filtered:{0}", pidsString);
        }

        /// <summary>
        /// Filters process pids i.e. removes all pids that should not be filtered
        /// according to application description
        /// </summary>
        /// <param name="pids"></param>
        /// <param name="filterApps"></param>
        public static List<uint> SelectTrackedProcessIds(List<uint> pids, ICollection<FilteredApplication> filterApps)
        {
            var filteredPids = new List<uint>();

            // Pids of running browsers and of this process's parent chain are left out of the
            // result entirely, before any file metadata is read.
            var pidsToExcludeFilter = GetTrackedProcessIds();

            foreach (var pid in pids)
            {
                if (pidsToExcludeFilter.Contains(pid))
                {
                    // filter from remove list
                    continue;
                }

                // Reads the file metadata of the process's executable, which the matching below
                // compares by description, path and executable name.
                var processMeta = FileUtils.GetFileMeta(Win32Processes.GetProcessName(pid));
                // The product's own processes are kept even if a filterApps entry also matches
                // them, because this check runs first.
                if (IsAppProcessMetaApplies(_sollenixFilteredApp, processMeta))
                {
                    // filter self connections
                    filteredPids.Add(pid);
                    continue;
                }

                // Any other pid is kept only when no filterApps entry matches it, and a null
                // filterApps keeps every remaining pid. Example: with one entry for app.exe, a pid
                // running app.exe is dropped and one running other.exe is kept.
                if (filterApps == null || !filterApps.Any(filterApp => IsAppProcessMetaApplies(filterApp, processMeta)))
                {
                    filteredPids.Add(pid);
                }
            }

            return filteredPids;
        }

        public static List<uint> SelectMatchingProcessIds(List<uint> pids, ICollection<FilteredApplication> filterApps)
        {
            var filteredPids = new List<uint>();
            // Opposite sense to SelectTrackedProcessIds: it returns only pids that some filterApps
            // entry matches, and returns an empty list at once when there are no entries.
            if (filterApps == null || !filterApps.Any())
            {
                Logger.Info("No filtered apps - no processes to kill");
                return filteredPids;
            }
            foreach (var pid in pids)
            {
                var processMeta = FileUtils.GetFileMeta(Win32Processes.GetProcessName(pid));
                if (filterApps.Any(filterApp => IsAppProcessMetaApplies(filterApp, processMeta)))
                {
                    filteredPids.Add(pid);
                    continue;
                }
            }

            return filteredPids;
        }

        public static List<uint> GetAllConnectionPids()
        {
            TcpTable tcpTable = new TcpTable();
            UdpTable udpTable = new UdpTable();

            // get active list of connections with pids from network tables via function
            uint[] tcpTablePids = tcpTable.ConnectionsPids;
            uint[] udpTablePids = udpTable.ConnectionsPids;

            // Both tables must yield a pid array; if either is null, both are discarded and the
            // method falls back to every running process.
            if (tcpTablePids != null && udpTablePids != null)
            {
                // Concat keeps duplicates, so a pid present in both the TCP and the UDP table
                // appears twice.
                var processesPids = tcpTablePids.Concat(udpTablePids).ToList();
                return processesPids;
            }

            // if failed try to get all processes and associate connections with that list of processes
            Logger.Info("Trying to get processes list with System.Diagnostics.Process::GetProcesses");
            // The fallback holds every running process, not only those with connections, so later
            // selection works on a wider set.
            List<uint> allProcessesPids = ProcessUtils.WithAllProcesses(
                (processes) =>
                {
                    var allProcessPids = processes.Select(p => (uint)p.Id).ToList();
                    return allProcessPids;
                });

            return allProcessesPids;
        }

        /// <summary>
        /// Gets if application from filtered applications excludes list can be applied to concrete process.
        /// </summary>
        /// <param name="application"> Exludes application with properties</param>
        /// <param name="processMeta">File Information for the concrete process</param>
        /// <returns>True if exclude application applies to process. False - if not</returns>
        private static bool IsAppProcessMetaApplies(FilteredApplication application, ProcessMeta processMeta)
        {
            // All three checks must pass, in order: description, absolute path, then executable
            // name; the ProcessMetaHelper methods decide how an empty description or path is
            // treated.
            if (!ProcessMetaHelper.IsAppProcessMetaDescriptionMatch(processMeta, application.FileDescription))
            {
                return false;
            }

            if (!ProcessMetaHelper.IsAppProcessMetaPathMatch(processMeta, application.AbsolutePath))
            {
                return false;
            }

            string processMetaExecutable = Path.GetFileNameWithoutExtension(processMeta.Executable);
            foreach (string appExecutableName in application.ExecutableNames)
            {
                string nameWithoutExtension = Path.GetFileNameWithoutExtension(appExecutableName);
                // A name matches either as written or with extensions stripped from both sides,
                // ignoring case: "App.EXE" matches "app.exe" directly, and "app" matches "app.exe"
                // after stripping.
                if (StringUtilsExtensions.EqualsIgnoreCase(appExecutableName, processMeta.Executable) || StringUtilsExtensions.EqualsIgnoreCase(nameWithoutExtension, processMetaExecutable))
                {
                    return true;
                }
            }

            // An application with no executable names never matches.
            return false;
        }

        private static List<RegMonItem> Hook(string[] keysForHooking, NetworkInterface[] activeNetworkInterfaces)
        {
            List<RegMonItem> regMonList = new List<RegMonItem>();

            // With no interfaces at all, nothing is hooked and the caller stores an empty monitor
            // list.
            if (activeNetworkInterfaces.Length == 0)
            {
                Logger.Info("The active NetworkInterfaces count is zero.");
                return regMonList;
            }

            foreach (string key in keysForHooking)
            {
                foreach (var adapter in activeNetworkInterfaces)
                {
                    // Only adapters that are up get a monitor; one that comes up later is picked
                    // up when NetworkAddressChanged triggers a rehook.
                    if (adapter.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }

                    // The key path combines the protocol service (Tcpip or Tcpip6) with the
                    // adapter id, so each up adapter can get up to two monitors.
                    string networkInterfaceKeyName = string.Format(NAME_SERVER_KEY_FORMAT, key, adapter.Id);
                    if (!IsRegistryKeyExists(networkInterfaceKeyName))
                    {
                        continue;
                    }

                    // The current NameServer value, or null, becomes the baseline that
                    // DriverDNSMonitor_RegChanged compares against.
                    var oldValue = GetValue<string>(networkInterfaceKeyName, NAME_SERVER, null);

                    var regMon = new RegistryMonitor(networkInterfaceKeyName);
                    var nameServerKey = networkInterfaceKeyName + NAME_SERVER_KEY_FORMAT;
                    var item = new RegMonItem() { Monitor = regMon, NameServerKey = nameServerKey, NameServerValue = oldValue };

                    regMonList.Add(item);

                    Logger.Verbose("Monitor started: '{0}'", nameServerKey);
                }
            }

            Logger.Info("Finished to Hook NameServers.");

            return regMonList;
        }

        private static void DriverDNSMonitor_RegChanged(object sender, EventArgs e)
        {
            lock (_locker)
            {
                // With no subscribers there is nothing to notify, and the stored baseline is left
                // unchanged.
                if (NotifyNameServerChanged == null)
                {
                    return;
                }

                // Finds the item whose monitor raised the event; events from a monitor no longer
                // in the list, for example after a rehook cleared it, are ignored.
                var ourNetworkInterfaces = _driverMonitoringList.FirstOrDefault(m => m.Monitor == sender as RegistryMonitor);
                if (ourNetworkInterfaces == null)
                {
                    return;
                }

                var newValue = GetValue<string>(ourNetworkInterfaces.NameServerKey, NAME_SERVER, null);
                if (string.IsNullOrEmpty(newValue) && string.IsNullOrEmpty(ourNetworkInterfaces.NameServerValue) ||
                    StringUtils.Equals(newValue, ourNetworkInterfaces.NameServerValue))
                {
                    return;
                }

                Logger.Info("Changed from '{0}' to '{1}'", ourNetworkInterfaces.NameServerValue, newValue);
                ourNetworkInterfaces.NameServerValue = newValue;
            }

            // Raised after the lock is released, so subscribers' handlers do not run while _locker
            // is held.
            NotifyNameServerChanged(sender, e);
        }

        /// <summary>
        /// Fires when NIC list changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            Logger.Verbose(nameof(OnNetworkAddressChanged));
            RehookDnsDriver();
        }

        /// <summary>
        /// Rehook all monitors
        /// </summary>
        private static void RehookDnsDriver()
        {
            // Stopping then restarting under one lock keeps other threads from seeing the list
            // between the two steps; the locks inside both methods re-enter the same object.
            lock (_locker)
            {
                ClickedLinksInterceptionComparer();
                AntiDpiComparer();
            }

            Logger.Info(nameof(RehookDnsDriver));
        }

        public static void AntiDpiComparer()
        {
            lock (_locker)
            {
                // Clears without stopping anything, so live monitors have to be stopped first
                // through ClickedLinksInterceptionComparer, as RehookDnsDriver does.
                _driverMonitoringList.Clear();

                string[] keys = { TCP_NAME, TCP6_NAME };
                var filteredNetworkInterfaces = InternetUtils.NetworkInterfaces;
                var localDriverMonitoringList = Hook(keys, filteredNetworkInterfaces);
                foreach (var item in localDriverMonitoringList)
                {
                    // The handler is attached before Start, so a change raised once monitoring
                    // begins reaches it.
                    item.Monitor.RegChanged += DriverDNSMonitor_RegChanged;
                    item.Monitor.Start();
                }

                _driverMonitoringList.AddRange(localDriverMonitoringList);

                // Subscribes every time monitoring starts; ClickedLinksInterceptionComparer
                // removes this subscription only when it finds monitors to stop.
                NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
            }
        }

        public static void ClickedLinksInterceptionComparer()
        {
            lock (_locker)
            {
                // With no monitors, it returns before touching the NetworkAddressChanged
                // subscription.
                if (_driverMonitoringList.Count == 0)
                {
                    return;
                }

                // Unsubscribed first, so no further address change triggers a rehook once
                // monitoring is being torn down.
                NetworkChange.NetworkAddressChanged -= OnNetworkAddressChanged;

                foreach (var item in _driverMonitoringList)
                {
                    Logger.Verbose("Monitor stopped: {0}", item.NameServerKey);
                    // Each monitor is stopped, detached from the handler and disposed, in that
                    // order, before the list is cleared.
                    item.Monitor.Stop();
                    item.Monitor.RegChanged -= DriverDNSMonitor_RegChanged;
                    item.Monitor.Dispose();
                }

                _driverMonitoringList.Clear();
            }
        }
    }
}
