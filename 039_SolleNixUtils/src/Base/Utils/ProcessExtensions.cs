namespace SolleNix.Utils.Base.Utils
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Process helpers in the extension form the service's statistics callers write.
    /// </summary>
    public static class ProcessExtensions
    {
        /// <summary>
        /// Runs the action on the process with this id and disposes it afterwards. Throws
        /// ArgumentException when no such process runs (Process.GetProcessById).
        /// </summary>
        public static void WithProcessById(this int processId, Action<Process> action)
        {
            using (var process = Process.GetProcessById(processId))
            {
                action(process);
            }
        }

        /// <summary>
        /// The function's result for the process with this id, disposed afterwards; throws as the
        /// action form does.
        /// </summary>
        public static T WithProcessById<T>(this int processId, Func<Process, T> func)
        {
            using (var process = Process.GetProcessById(processId))
            {
                return func(process);
            }
        }

        public static Process GetParentProcess(this Process process) => SolleNix.Utils.Windows.ProcessUtils.GetParentProcess(process);
    }
}
