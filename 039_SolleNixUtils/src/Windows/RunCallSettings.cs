using System;

namespace SolleNix.Utils.Windows
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Settings for starting a process
    /// </summary>
    public class RunCallSettings
    {
        /// <summary>
        /// Path to .exe file to run
        /// </summary>
        public string PathToExecutable { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        /// <summary>
        /// Arguments for .exe file
        /// </summary>
        public string Argument { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// Checks whether the process has been launched. See <see cref="ProcessRunner.StartProcessFromTaskScheduler(SolleNix.Utils.Windows.RunCallSettings)"/>
        /// </summary>
        public Func<bool> CheckProcessLaunchedPredicate { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// Program data directory
        /// </summary>
        public string ProgramDataDirectory { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
    }
}
