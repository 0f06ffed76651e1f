/*
 * Does two separate jobs. CloseEstablishedTcpConnections reads the executable of every process
 * that owns a TCP connection and matches it against filtered applications with ad blocking on,
 * plus a built-in SolleNix VPN entry. For each match it asks the TCP table to close that process's
 * connections, repeated over several rounds. StartDnsServerMonitoring attaches a registry monitor
 * to each up network interface's Tcpip and Tcpip6 parameters and records its NameServer value;
 * SystemDnsChanged is raised only when a stored value really changes. Any network address change
 * tears down all monitors and rebuilds them, and the monitor list and the change check share one
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using Sollenix.Commons.Network;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Utils;
using SolleNix.Utils.Common;
using SolleNix.Utils.Files;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Network;
using SolleNix.Utils.Threading;
using SolleNix.Utils.Windows;

namespace Sollenix.CoreApi.Utils
{
    internal static class NetworkUtils
    {
        internal static void CloseEstablishedTcpConnections(List<FilteredApplication> filteredApplications)
        {
            // A null list closes nothing at all, including the SolleNix VPN connections that are
            // otherwise always closed.
            if (filteredApplications == null)
            {
                return;
            }

            // One process snapshot, built from a single TcpTable, is reused for every application.
            // A process that opens its first connection later in this call is never matched.
            var excludedProcessesIds = GetExcludedProcessesIds();
            var curPidsTcpTable = new TcpTable();
            var processMetas = GetActiveProcessesMetas(excludedProcessesIds, curPidsTcpTable);

            Logger.Verbose("Closing application's established connections");
            foreach (var filteredApplication in filteredApplications)
            {
                if (filteredApplication.AdBlockingEnabled == false)
                {
                    // Check applications that have AdBlocking on only
                    continue;
                }

                // Each application runs its own full set of retry rounds, so applications are
                // handled one after another.
                CloseEstablishedTcpConnections(GetClosingSocketsPids(filteredApplication, processMetas));
            }

            // The VPN entry is matched against the same snapshot, whatever the filtered list
            // contains.
            Logger.Verbose("Closing SolleNix VPN established connections");
            // Always close connections for SolleNix Vpn app
            CloseEstablishedTcpConnections(GetClosingSocketsPids(SOLLENIX_VPN_FILTERED_APPLICATION, processMetas));
        }

        private static List<uint> GetExcludedProcessesIds()
        {
            // These are the ids that ProcessUtils.GetParentProcesses returns for depth
            // MAX_KINSHIP_DEPTH (5). Their connections are never closed, because
            // GetActiveProcessesMetas skips them.
            return SolleNix.Utils.Windows.ProcessUtils.GetParentProcesses(MAX_KINSHIP_DEPTH).Select(x => (uint)x.Id).ToList();
        }

        private static void CloseEstablishedTcpConnections(List<int> pidList)
        {
            // Runs MAX_CONNECTION_CLOSING_ATTEMPT (3) rounds whatever the job results. Each round
            // runs every closing function once per pid, so one function and 4 pids give 3 × 4 = 12
            // close jobs in total.
            for (var retry = 0; retry < MAX_CONNECTION_CLOSING_ATTEMPT; retry++)
            {
                foreach (var connectionClosingFunction in CONNECTION_CLOSING_FUNCTIONS)
                {
                    var stopwatch = new Stopwatch();
                    stopwatch.Start();
                    // An empty pid list skips both the work and the timing log.
                    if (pidList.Count == 0)
                    {
                        stopwatch.Stop();
                        continue;
                    }

                    // A new TcpTable is built for each round and shared by all of that round's
                    // jobs.
                    var tcpTable = new TcpTable();
                    var jobs = new Func<bool>[pidList.Count];
                    for (var i = 0; i < pidList.Count; i++)
                    {
                        // Copying the pid into a local gives each lambda its own value. The
                        // foreach variable connectionClosingFunction is already captured per
                        // iteration in C# 5 and later.
                        var pid = pidList[i];
                        jobs[i] = () =>
                        {
                            var result = connectionClosingFunction.Invoke(pid, tcpTable);
                            if (result == false)
                            {
                                Logger.Trace("Pid {0} wasn't closed", pid);
                            }

                            return result;
                        };
                    }

                    // Hands the jobs to ThreadingUtils.WaitAll with
                    // MAX_CLOSING_CONNECTIONS_POOL_TASK (20). A false result is only traced and
                    // does not stop the rounds.
                    ThreadingUtils.WaitAll(MAX_CLOSING_CONNECTIONS_POOL_TASK, jobs);
                    stopwatch.Stop();
                    Logger.Info("Closing connections {0} round: closing connections for {1} processes overall took {2} ms",
                        retry, pidList.Count, stopwatch.ElapsedMilliseconds);
                }
            }
        }

        private static List<int> GetClosingSocketsPids(FilteredApplication filteredApplication, Dictionary<uint, ProcessMeta> processMetas)
        {
            // The keys of processMetas are uint pids. They are cast to int here and back to uint
            // inside the closing function.
            var closingSocketsPids = new List<int>();
            foreach (var processMeta in processMetas)
            {
                if (IsFilteredProcess(filteredApplication, processMeta.Value))
                {
                    closingSocketsPids.Add((int)processMeta.Key);
                }
            }

            return closingSocketsPids;
        }

        private static Dictionary<uint, ProcessMeta> GetActiveProcessesMetas(List<uint> excludedProcessesIds, TcpTable tcpTable)
        {
            var processMetas = new Dictionary<uint, ProcessMeta>();
            // Only processes that own a TCP connection are examined. If the table yields no pid
            // list, every running process is examined instead.
            var pids = tcpTable.ConnectionsPids;
            if (pids == null)
            {
                Logger.Info("Cannot obtain connections pids from TCP table");
                pids = Process.GetProcesses().Select(p => (uint)p.Id).ToArray();
            }

            foreach (var pid in pids)
            {
                if (excludedProcessesIds.Contains(pid))
                {
                    continue;
                }

                var processFullPath = Sollenix.Core.Utils.ProcessUtils.GetProcessName(pid);
                // A pid that appears more than once simply overwrites the same entry.
                processMetas[pid] = FileUtils.GetFileMeta(processFullPath);
            }

            return processMetas;
        }

        /// <summary>
        /// A process is ruled out by description or path only when both sides are non-empty and the
        /// process value does not contain the filtered value, ignoring case. A process that
        /// survives both checks matches only if ad blocking is on and one of its executable names
        /// matches.
        /// </summary>
        private static bool IsFilteredProcess(FilteredApplication checkFilteredProcess, ProcessMeta connectionProcessMeta)
        {
            /*
            Since FilteredApplication doesn't contain absolute path for filters - where filter was created - by default
            we should use executable name and description
            For the SolleNixVpn absolute path is set, thus provided path is checking too
            This is necessary cause by default SolleNix is created not until full path is not given in 'Filtering mode' mode
            and executables can overlap among different apps
            */
            if (!string.IsNullOrEmpty(checkFilteredProcess.FileDescription) && !string.IsNullOrEmpty(connectionProcessMeta.FileDescription)
                && !StringUtils.ContainsIgnoreCase(connectionProcessMeta.FileDescription, checkFilteredProcess.FileDescription)
            )
            {
                return false;
            }

            if (!string.IsNullOrEmpty(checkFilteredProcess.AbsolutePath) && !string.IsNullOrEmpty(connectionProcessMeta.FullPath)
                && !StringUtils.ContainsIgnoreCase(connectionProcessMeta.FullPath, checkFilteredProcess.AbsolutePath)
            )
            {
                return false;
            }

            // Repeats the caller's ad blocking filter, so this predicate gives the right answer on
            // its own.
            if (checkFilteredProcess.AdBlockingEnabled == false)
            {
                return false;
            }

            // Names are compared both as given and without their extension. For example, the
            // listed "SolleNixVpnSvc.exe" matches a process executable "SolleNixVpnSvc.EXE" as
            // well as "SolleNixVpnSvc".
            var checkExecutableName = System.IO.Path.GetFileNameWithoutExtension(connectionProcessMeta.Executable);
            foreach (var executableName in checkFilteredProcess.ExecutableNames)
            {
                var checkName = System.IO.Path.GetFileNameWithoutExtension(executableName);
                if (StringUtils.EqualsIgnoreCase(executableName, connectionProcessMeta.Executable) || StringUtils.EqualsIgnoreCase(checkName, checkExecutableName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Pairs one registry monitor with the NameServer key path and the last NameServer value
        /// seen for it. OnRegChanged reads that stored value and updates it.
        /// </summary>
        private class RegMonItem
        {
            public RegistryMonitor Monitor { get; set; }
            public string NameServerKey { get; set; }
            public string NameServerValue { get; set; }
        }

        /// <summary>
        /// Raised after the lock is released, and only once the stored value has been updated to
        /// the new reading.
        /// </summary>
        public static event EventHandler SystemDnsChanged;

        /// <summary>
        /// Each function closes the connections of one pid using the current round's TcpTable and
        /// reports success. Every entry in this list runs in every round.
        /// </summary>
        private static readonly List<Func<int, TcpTable, bool>> CONNECTION_CLOSING_FUNCTIONS = new List<Func<int, TcpTable, bool>>
        {
            (pid, tcpTable) => tcpTable.CloseTcpConnectionsByPid((uint)pid)
        };

        /// <summary>
        /// No AbsolutePath is set, so only the description and executable name decide whether a
        /// process matches this entry.
        /// </summary>
        private static readonly FilteredApplication SOLLENIX_VPN_FILTERED_APPLICATION = new FilteredApplication
        {
            Name = "SolleNix VPN for Windows",
            FileDescription = "SolleNix VPN for Windows",
            ExecutableNames = new List<string> { "SolleNixVpnSvc.exe" },
            HttpsFilteringEnabled = true,
            AdBlockingEnabled = true
        };

        private const int MAX_KINSHIP_DEPTH = 5;
        private const int MAX_CONNECTION_CLOSING_ATTEMPT = 3;
        private const int MAX_CLOSING_CONNECTIONS_POOL_TASK = 20;

        /// <summary>
        /// Filled in with the stack key (Tcpip or Tcpip6) and the network interface id.
        /// </summary>
        private const string TCP_IP_REG_MON_INTERFACES = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\{0}\Parameters\Interfaces\{1}";

        private const string TCP_IP_REG_MON_KEY = "NameServer";
        private const string TCP_IP_REG_MON_KEY_V4 = "Tcpip";
        private const string TCP_IP_REG_MON_KEY_V6 = "Tcpip6";

        private static readonly object REG_MON_SYNC_ROOT = new object();
        private static readonly List<RegMonItem> REGISTRY_MONITORS = new List<RegMonItem>();

        private static void AddRegistryMonitors(string[] keys, NetworkInterface[] networkInterfaces)
        {
            // With no interfaces nothing is added, and the list the caller just cleared stays
            // empty.
            if (networkInterfaces.Length == 0)
            {
                Logger.Info("Cannot find any available network interfaces");
                return;
            }

            foreach (var keyName in keys)
            {
                foreach (var networkInterface in networkInterfaces)
                {
                    // Only interfaces that are up get a monitor. An interface whose key is missing
                    // for one stack is skipped for that stack only.
                    if (networkInterface.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }

                    var keyPath = string.Format(TCP_IP_REG_MON_INTERFACES, keyName, networkInterface.Id);
                    if (!RegistryUtils.IsRegistryKeyExists(keyPath))
                    {
                        continue;
                    }

                    // This reading is the baseline that OnRegChanged compares its next reading
                    // with.
                    var nameServerValue = RegistryUtils.GetValue(keyPath, TCP_IP_REG_MON_KEY, (string)null);
                    // The monitor is created but neither subscribed nor started here.
                    // StartDnsServerMonitoring does both for every collected item.
                    var regMon = new RegistryMonitor(keyPath);
                    var nameServerKey = keyPath + "\\" + TCP_IP_REG_MON_KEY;
                    var monItem = new RegMonItem
                    {
                        Monitor = regMon,
                        NameServerKey = nameServerKey,
                        NameServerValue = nameServerValue
                    };
                    REGISTRY_MONITORS.Add(monItem);

                    Logger.Verbose("Add monitoring for {0}", nameServerKey);
                }
            }

            Logger.Info("On start DNS monitoring");
        }

        private static void OnRegChanged(object sender, EventArgs e)
        {
            lock (REG_MON_SYNC_ROOT)
            {
                // With no subscribers nothing is read and the stored value is left at its old
                // reading.
                if (SystemDnsChanged == null)
                {
                    return;
                }

                // Finds the item whose monitor raised the event, matching the sender by reference.
                // An unknown sender is ignored.
                var monItem = REGISTRY_MONITORS.FirstOrDefault(a => a.Monitor == sender as RegistryMonitor);
                if (monItem == null)
                {
                    return;
                }

                var nameServerValue = RegistryUtils.GetValue(monItem.NameServerKey, TCP_IP_REG_MON_KEY, (string)null);
                if (string.IsNullOrEmpty(nameServerValue) && string.IsNullOrEmpty(monItem.NameServerValue))
                {
                    // Don't send event on empty values
                    return;
                }

                if (StringUtils.Equals(nameServerValue, monItem.NameServerValue))
                {
                    // Skip third party reg monitor - probably requested key, that is monitored
                    return;
                }

                Logger.Info("System DNS changed: {0} => {1}", monItem.NameServerValue, nameServerValue);
                // Storing the new value means a later notification carrying the same value raises
                // nothing.
                monItem.NameServerValue = nameServerValue;
            }

            // Raised with the original sender and arguments once the lock is no longer held.
            SystemDnsChanged(sender, e);
        }

        private static void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            Logger.Verbose("Network has been changed");
            // Every address change rebuilds all monitors, so interfaces that came up or went down
            // are picked up.
            UpdateDnsServerMonitoring();
        }

        public static void StartDnsServerMonitoring()
        {
            lock (REG_MON_SYNC_ROOT)
            {
                // Starts from an empty list. UpdateDnsServerMonitoring calls
                // StopDnsServerMonitoring first, which stops and disposes the previous monitors.
                REGISTRY_MONITORS.Clear();
                var keys = new[] { TCP_IP_REG_MON_KEY_V4, TCP_IP_REG_MON_KEY_V6 };
                var networkInterfaces = InternetUtils.NetworkInterfaces;

                AddRegistryMonitors(keys, networkInterfaces);

                foreach (var monitor in REGISTRY_MONITORS)
                {
                    monitor.Monitor.RegChanged += OnRegChanged;
                    monitor.Monitor.Start();
                }

                // Address changes trigger UpdateDnsServerMonitoring, which keeps the monitored
                // interfaces in step with the network.
                NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
            }
        }

        public static void StopDnsServerMonitoring()
        {
            lock (REG_MON_SYNC_ROOT)
            {
                // The address-change handler is removed before the early return, so it is removed
                // even when no monitor exists.
                NetworkChange.NetworkAddressChanged -= OnNetworkAddressChanged;

                if (REGISTRY_MONITORS.Count == 0)
                {
                    return;
                }

                foreach (var monitor in REGISTRY_MONITORS)
                {
                    Logger.Verbose("On stop DNS monitoring {0}", monitor.NameServerKey);
                    // Each monitor is stopped, detached from OnRegChanged and disposed before the
                    // list is cleared.
                    monitor.Monitor.Stop();
                    monitor.Monitor.RegChanged -= OnRegChanged;
                    monitor.Monitor.Dispose();
                }

                REGISTRY_MONITORS.Clear();
            }
        }

        private static void UpdateDnsServerMonitoring()
        {
            lock (REG_MON_SYNC_ROOT)
            {
                // Both calls re-enter REG_MON_SYNC_ROOT, which C# lock allows on the same thread.
                // This makes stop-then-start a single step as far as OnRegChanged is concerned.
                StopDnsServerMonitoring();
                StartDnsServerMonitoring();
            }

            Logger.Info("On DNS monitoring updated");
        }
    }
}
