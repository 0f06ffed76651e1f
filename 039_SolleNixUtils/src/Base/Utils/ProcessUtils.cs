namespace SolleNix.Utils.Base.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// The process helpers under the name the installer base (016) and the custom actions (019) use; they stand in
    /// SolleNix.Utils.Windows.ProcessUtils.
    /// </summary>
    public abstract class ProcessUtils : SolleNix.Utils.Windows.ProcessUtils
    {
        public static int GetCurrentProcessId()
        {
            using (var process = Process.GetCurrentProcess())
            {
                return process.Id;
            }
        }

        public static string GetCurrentProcessName()
        {
            using (var process = Process.GetCurrentProcess())
            {
                return process.ProcessName;
            }
        }

        /// <summary>
        /// Hands a snapshot of all processes to the action and disposes them after it.
        /// </summary>
        public static T WithAllProcesses<T>(Func<Process[], T> action)
        {
            Process[] processes = Process.GetProcesses();
            try
            {
                return action(processes);
            }
            finally
            {
                foreach (Process process in processes)
                {
                    process.Dispose();
                }
            }
        }

        /// <summary>
        /// Hands each running process to the action (see WithAllProcesses: they are disposed after it).
        /// </summary>
        public static void ForEachProcess(Action<Process> action)
        {
            WithAllProcesses(processes =>
            {
                foreach (Process process in processes)
                {
                    action(process);
                }

                return processes.Length;
            });
        }

        /// <summary>
        /// Hands the running processes of the name (without extension) to the function and disposes them after it.
        /// </summary>
        public static T WithProcessesByName<T>(string processName, Func<Process[], T> function)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            try
            {
                return function(processes);
            }
            finally
            {
                foreach (Process process in processes)
                {
                    process.Dispose();
                }
            }
        }

        /// <summary>
        /// Hands the process with the id to the function and disposes it after; throws when no such process runs.
        /// </summary>
        public static T WithProcessById<T>(int processId, Func<Process, T> function)
        {
            using (var process = Process.GetProcessById(processId))
            {
                return function(process);
            }
        }

        /// <summary>
        /// Full path of the process's main module image.
        /// </summary>
        public static string GetImagePath(Process process) => process.MainModule?.FileName;

        /// <summary>
        /// Hands the current process to the action and disposes it after.
        /// </summary>
        public static void WithCurrentProcess(Action<Process> action)
        {
            using (var process = Process.GetCurrentProcess())
            {
                action(process);
            }
        }

        /// <summary>
        /// Disposes every process of the list; a null list is skipped.
        /// </summary>
        public static void DisposeAll(IEnumerable<Process> processes)
        {
            if (processes == null)
            {
                return;
            }

            foreach (var process in processes)
            {
                process?.Dispose();
            }
        }
    }
}
