// ReSharper disable StringLiteralTypo
namespace SolleNix.Utils.Windows
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.ServiceProcess;
    using System.Text;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Principal;

    using Files;
    using SolleNix.Utils.Extensions;

    /// <summary>
    /// Utils for processes
    /// </summary>
    public abstract class ProcessUtils
    {
        #region Private fields

        /// <summary>
        /// Dictionary of file path to process meta of this file
        /// Used to prevent reinitializing process meta when does not necessary
        /// </summary>
        private static readonly ConcurrentDictionary<string, ProcessMeta> ProcessMetaByPath = new ConcurrentDictionary<string, ProcessMeta>();

        #endregion

        #region Pinvoke methods

        /// <summary>
        /// Retrieves information about the specified process
        /// </summary>
        [DllImport("ntdll.dll", EntryPoint = "NtQueryInformationProcess")]
        private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass, ref ProcessBasicInformation processInformation, int processInformationLength, out int returnLength);

        #endregion

        #region Public methods

        /// <summary>
        /// Returns processes list by name
        /// </summary>
        /// <param name="processName">Process unique name</param>
        /// <param name="fullMatch">True if need exactly equality, false if enough wildcard matching</param>
        /// <returns>List of processes or null in case of any exception</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Process> FindProcesses(string processName, bool fullMatch)
        {
            // ReSharper disable once CatchAllClause
            try
            {
                // An exception filter turns only these four types into a null result; any other
                // exception reaches the caller. With fullMatch false the test is
                // ContainsIgnoreCase on the process name.
                return Process.GetProcesses().Where(p => fullMatch ? p.ProcessName.EqualsIgnoreCase(processName) : p.ProcessName.ContainsIgnoreCase(processName)).ToList();
            }
            catch (Exception ex) when (ex is ArgumentException || ex is PlatformNotSupportedException || ex is InvalidOperationException || ex is NotSupportedException)
            {
                // Null here is distinct from an empty list, which means the scan succeeded and
                // nothing matched.
                return null;
            }
        }

        /// <summary>
        /// Tries to find first process with specified name
        /// </summary>
        /// <param name="processName">Process unique name</param>
        /// <param name="fullMatch">True if need exactly equality, false if enough wildcard matching</param>
        /// <returns>Process or null</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Process FindProcess(string processName, bool fullMatch)
        {
            // ReSharper disable once CatchAllClause
            try
            {
                // Returns the first match in the order GetProcesses yields processes, so when
                // several match, which one comes back is not fixed.
                return Process.GetProcesses().FirstOrDefault(p => fullMatch ? p.ProcessName.EqualsIgnoreCase(processName) : p.ProcessName.ContainsIgnoreCase(processName));
            }
            catch (Exception ex) when (ex is ArgumentException || ex is PlatformNotSupportedException || ex is InvalidOperationException || ex is NotSupportedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Finds meta for executable file by specified path
        /// </summary>
        /// <param name="processPath">Executable file path</param>
        /// <returns>Built ProcessMeta on specified process path</returns>
        /// <exception cref="ArgumentException">May be thrown in case of invalid process path</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ProcessMeta GetProcessMeta(string processPath)
        {
            ProcessMeta GetProcessMetaFromLocalCache(string path)
            {
                // GetOrAdd may run the factory more than once when threads race on a new path, but
                // only one ProcessMeta is stored and every caller gets that one. Keys use the
                // default ordinal comparer, so paths that differ only in case get separate
                // entries. Nothing in this class removes an entry, and a null path throws
                // ArgumentNullException.
                return ProcessMetaByPath.GetOrAdd(path, key => new ProcessMeta(key));
            }

            return GetProcessMetaFromLocalCache(processPath);
        }

        /// <summary>
        /// Determines whether process is running or not
        /// </summary>
        /// <param name="processName">Process name</param>
        /// <param name="fullMatch">true to match exactly</param>
        /// <returns>True if process is running now</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsProcessRunning(string processName, bool fullMatch = false)
        {
            // A null result from a failed lookup is also reported as not running.
            return FindProcess(processName, fullMatch) != null;
        }

        /// <summary>
        /// Kills running process
        /// </summary>
        /// <param name="process">Process instance</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Kill(Process process)
        {
            // ReSharper disable once EmptyGeneralCatchClause
            try
            {
                // A null process is a no-op. A process that already exited or cannot be opened
                // throws, and that is swallowed, so callers get no sign of failure.
                process?.Kill();
            }
            catch { } // ignored
        }

        /// <summary>
        /// Kills all processes with specified name
        /// </summary>
        /// <param name="processName">Process name</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void KillByName(string processName)
        {
            // ReSharper disable once CatchAllClause
            try
            {
                foreach (var process in Process.GetProcesses())
                {
                    // Exact, case-insensitive name comparison only; unlike FindProcess there is no
                    // partial match here.
                    if (!process.ProcessName.EqualsIgnoreCase(processName))
                    {
                        continue;
                    }

                    process.Kill();
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Determines whether service is running now or not
        /// </summary>
        /// <param name="serviceName">Service name</param>
        /// <returns>True if service is running now</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsServiceActive(string serviceName)
        {
            // An unknown service name makes Status throw InvalidOperationException, which is not
            // caught here.
            var serviceController = new ServiceController(serviceName);
            return serviceController.Status == ServiceControllerStatus.Running;
        }

        /// <summary>
        /// Checks whether current process runs under the system account
        /// </summary>
        /// <returns>True if current process runs under the system account</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckIsCurrentProcessRunFromSystem()
        {
            var identity = WindowsIdentity.GetCurrent();
            // IsSystem is true only for the LocalSystem account; other service accounts report
            // false.
            return identity != null && identity.IsSystem;
        }

        /// <summary>
        /// Returns processes list by name
        /// </summary>
        /// <param name="processName">Process name</param>
        /// <param name="useProcessNameAsPrefix">Use process name as prefix</param>
        /// <returns>List of processes or null in case of any exception</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Process> FindAllProcesses(string processName, bool useProcessNameAsPrefix = false)
        {
            // ReSharper disable once CatchAllClause
            try
            {
                List<Process> Get()
                {
                    var processes = Process.GetProcesses().ToList();
                    var res = new List<Process>();
                    foreach (var process in processes)
                    {
                        // MainModule throws for protected processes or across bitness; this catch
                        // drops just that process and the scan goes on.
                        try
                        {
                            // ProcessName is checked before MainModule and || short-circuits, so a
                            // name match is kept even when the module cannot be read. && binds
                            // tighter than ||, so the prefix test applies only when
                            // useProcessNameAsPrefix is set.
                            if (process.ProcessName.EqualsIgnoreCase(processName) ||
                                process.MainModule.FileName.EqualsIgnoreCase(processName) ||
                                useProcessNameAsPrefix && process.ProcessName.ContainsIgnoreCase(processName))
                            {
                                res.Add(process);
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }

                    return res;
                }

                // Exceptions thrown inside the local function still pass through the outer
                // filtered catch.
                return Get();
            }
            catch (Exception ex) when (ex is ArgumentException || ex is PlatformNotSupportedException || ex is InvalidOperationException || ex is NotSupportedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns process parent processes
        /// </summary>
        /// <param name="maxKinshipDepth">Desired kinship depth</param>
        /// <returns>List of processes or null in case of any exception</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Process> GetParentProcesses(int maxKinshipDepth)
        {
            // ReSharper disable once CatchAllClause
            try
            {
                // One snapshot is used throughout, so IDs are unique within it and every lookup by
                // ID finds at most one process.
                var processes = Process.GetProcesses().ToList();
                // Values stored here are counts of matching IDs in the snapshot, so each is 0 or
                // 1: 1 when the parent is in the snapshot, 0 when it has exited or could not be
                // queried. Example: maxKinshipDepth 0 keeps only value-0 entries, 1 or more keeps
                // all, and a negative value returns an empty list.
                var depthDict = new Dictionary<int, int>();
                var finalKinship = new List<Process>();

                foreach (var process in processes)
                {
                    // A failure on one process, such as denied access, skips the rest of its walk;
                    // entries already written stay in the dictionary.
                    try
                    {
                        // Here we start building a kinship chain

                        // Current process (from cycle)
                        var currentProcess = process;

                        // Parent process ID of the current process
                        var parentProcessId = GetParentProcess(currentProcess)?.Id;

                        // Determine kinship depth for current process by checking the parent process ID
                        var currentKinshipDepth = processes.AsParallel().Count(x => x.Id == parentProcessId);

                        // While we are building a chain, we will create a dictionary
                        // that helps us to sort process list after chain will be built
                        // {ProcessId => KinshipDepth}
                        depthDict[currentProcess.Id] = currentKinshipDepth;

                        // Here we move up through chain
                        while (true)
                        {
                            // Get current process from list of all processes
                            var localCurrentProcess = processes.FirstOrDefault(x => x.Id == currentProcess.Id);

                            if (localCurrentProcess == null)
                                break;

                            // Parent process ID of the process from the list
                            var localParentProcessId = GetParentProcess(localCurrentProcess)?.Id;

                            // Get head process from list of all processes
                            var headProcess = processes.FirstOrDefault(x => x.Id == localParentProcessId);
                            // Nonzero only when headProcess is found, so every ancestor recorded
                            // below gets 1.
                            var headKinshipDepth = processes.AsParallel().Count(x => x.Id == localParentProcessId);

                            // The walk stops at the first parent that is missing from the snapshot
                            // or could not be queried.
                            if (headProcess == null)
                                break;

                            // Add last found process to kinship dict
                            depthDict[headProcess.Id] = headKinshipDepth;

                            // Move up to the head process
                            currentProcess = headProcess;
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                var kinship = new List<Process>();

                // We will add only processes that kinship depth is less than maximum desired
                foreach (var depth in depthDict.Where(x => x.Value <= maxKinshipDepth))
                {
                    // Keys come from snapshot IDs, so each lookup finds its process.
                    kinship.Add(processes.FirstOrDefault(x => x.Id == depth.Key));
                }

                // We have to sort our list by kinship. Here it is
                foreach (var depth in depthDict.OrderByDescending(x => x.Value))
                {
                    // OrderByDescending puts value-1 entries first; ties keep dictionary
                    // enumeration order, which is not guaranteed. Keys filtered out above give
                    // null here and are removed next.
                    finalKinship.Add(kinship.FirstOrDefault(x => x != null && x.Id == depth.Key));
                }

                // Get rid of nulls in our list
                finalKinship = finalKinship.Where(x => x != null).ToList();

                return finalKinship;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is PlatformNotSupportedException || ex is InvalidOperationException || ex is NotSupportedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns parent process
        /// </summary>
        /// <param name="process">Child process</param>
        /// <returns>Parent process or null in case of any exception</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Process GetParentProcess(Process process)
        {
            // ReSharper disable once CatchAllClause
            try
            {
                // Handle throws Win32Exception when access is denied and InvalidOperationException
                // once the process has exited. GetProcessById throws ArgumentException when the
                // parent ID is no longer running. All three become null.
                return GetParentProcess(process.Handle);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is PlatformNotSupportedException || ex is InvalidOperationException || ex is NotSupportedException || ex is Win32Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a text report: each distinct main module path on its own line, a separator line,
        /// a "Process names:" header, then every process name with duplicates kept. Any failure
        /// outside the per-process catch yields an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetActiveProcesses()
        {
            try
            {
                var procPaths = new List<string>();
                var sbPaths = new StringBuilder();
                var procNames = new StringBuilder();
                var processes = Process.GetProcesses();
                foreach (var clearProcess in processes)
                {
                    if (!string.IsNullOrEmpty(clearProcess.ProcessName) && clearProcess.ProcessName.Length > 0)
                        procNames.Append(clearProcess.ProcessName + Environment.NewLine);

                    // MainModule throws for protected or other-bitness processes; those processes
                    // still appear in the name list.
                    try
                    {
                        var path = clearProcess.MainModule.FileName;
                        // List.Contains compares ordinally, so several instances of one executable
                        // add one line, but paths differing only in case add two.
                        if (!procPaths.Contains(path) && path.Length > 0)
                        {
                            procPaths.Add(path);
                            sbPaths.Append(path + Environment.NewLine);
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
                return sbPaths + "******************************" + Environment.NewLine + "Process names: " + Environment.NewLine + procNames;
            }
            catch
            { return string.Empty; }
        }

        /// <summary>
        /// Matches running processes against every file in the same directory that has the same
        /// base name, with any extension. Example: for C:\App\tool.exe, the files tool.exe,
        /// tool.dll and tool.config in C:\App are candidates; subdirectories are not searched.
        /// A name without a directory, such as firefox.exe, matches the processes of that name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Process> GetProcessesByPath(string processName)
        {
            try
            {
                // A bare executable name (ConnectionKiller's browser list) matches the running
                // processes of that name.
                if (processName != null && Path.GetDirectoryName(processName) == string.Empty)
                {
                    return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(processName)).ToList();
                }

                // Path.GetDirectoryName returns null for a root path or a null input, and
                // DirectoryInfo then throws ArgumentNullException, which ends as null.
                var directoryInfo = new DirectoryInfo(Path.GetDirectoryName(processName));
                var fileName = Path.GetFileNameWithoutExtension(processName);
                // A missing directory throws DirectoryNotFoundException, handled by the second
                // catch.
                var fullFilePaths = directoryInfo.GetFiles(fileName + ".*", SearchOption.TopDirectoryOnly);
                // Each process is compared with full file paths, ignoring case under the current
                // culture.
                var processes = Process.GetProcesses().Where(y => fullFilePaths.Any(filename => string.Equals(y.CheckIfNull(), filename.FullName, StringComparison.CurrentCultureIgnoreCase)));

                // Where is lazy; calling ToList inside the try keeps exceptions raised during
                // enumeration inside these catch blocks.
                return processes.ToList();
            }
            catch (Exception ex) when (ex is ArgumentException || ex is PlatformNotSupportedException || ex is InvalidOperationException || ex is NotSupportedException)
            {
                return null;
            }
            catch
            { return null; }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Returns parent process of the process with the specified handle
        /// </summary>
        /// <param name="handle">Process handle</param>
        /// <returns>Parent process or null if it could not be queried</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Process GetParentProcess(IntPtr handle)
        {
            var information = new ProcessBasicInformation();
            // Information class 0 requests the basic information record. Status 0 means success;
            // any other NTSTATUS yields null. Marshal.SizeOf gives 24 bytes in a 32-bit process
            // and 48 in a 64-bit one.
            var status = NtQueryInformationProcess(handle, 0, ref information, Marshal.SizeOf(information), out _);
            // Process IDs fit in 32 bits, so ToInt32 keeps the value. Windows reuses IDs, so this
            // ID may belong to a newer process, and GetProcessById throws if no process with it is
            // running.
            return status != 0 ? null : Process.GetProcessById(information.InheritedFromUniqueProcessId.ToInt32());
        }

        #endregion

        /// <summary>
        /// Basic information about a process
        /// </summary>
        private struct ProcessBasicInformation
        {
            /// <summary>
            /// Six pointer-sized fields in this order mirror the native record, so the struct size
            /// tracks process bitness; reordering or retyping a field breaks the query.
            /// </summary>
            internal IntPtr ExitStatus;
            internal IntPtr PebBaseAddress;
            internal IntPtr AffinityMask;
            internal IntPtr BasePriority;
            internal IntPtr UniqueProcessId;
            internal IntPtr InheritedFromUniqueProcessId;
        }
    }
}
