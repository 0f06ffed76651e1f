/*
 * Reads a process path, argument, launch-check predicate and program data directory from
 * RunCallSettings into locals.
 */
namespace SolleNix.Utils.Windows
{
    using System.Runtime.CompilerServices;
    using System.Security.Principal;

    /// <summary>
    /// Provides methods for running processes in Windows environment
    /// </summary>
    public abstract class ProcessRunner
    {
        #region Private fields

        /// <summary>
        /// Command prefix for a forced kill by image name; the image name goes after /IM.
        /// </summary>
        private static readonly string ProcessKill = @"taskkill /F /IM";

        #endregion

        /// <summary>
        /// Starts a process from the task scheduler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StartProcessFromTaskScheduler(RunCallSettings callSettings)
        {
            // A null callSettings throws NullReferenceException here, before any other property is
            // read.
            var path = callSettings.PathToExecutable;
            var argument = callSettings.Argument;
            var checkProcessPredicate = callSettings.CheckProcessLaunchedPredicate;
            var programDataDirectory = callSettings.ProgramDataDirectory;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetUniqId(object obj)
        {
            return null;
        }
    }
}
