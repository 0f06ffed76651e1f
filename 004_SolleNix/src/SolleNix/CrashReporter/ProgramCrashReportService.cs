namespace SolleNix.CrashReporter
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;

    using SolleNix.CrashReporter.Client;

    /// <summary>
    /// Crash report service of the programs (the UI and the service): reports go to the configured
    /// report server, dumps are written with dbghelp.
    /// </summary>
    public abstract class ProgramCrashReportService : CrashReportService
    {
        private readonly IProgramConfigurationService programConfigurationService;

        protected ProgramCrashReportService(IProgramConfigurationService programConfigurationService, CrashType crashType)
            : base(programConfigurationService, crashType)
        {
            this.programConfigurationService = programConfigurationService;
        }

        /// <summary>
        /// Writes a minidump of the named process to the given path.
        /// </summary>
        public virtual bool CreateCrashDump(string processName, string minidumpPath, IntPtr exceptionPtr)
        {
            try
            {
                Process process = Process.GetProcessesByName(processName).FirstOrDefault() ?? Process.GetCurrentProcess();
                using (FileStream file = new FileStream(minidumpPath, FileMode.Create, FileAccess.Write))
                {
                    return MiniDumpWriteDump(process.Handle, (uint)process.Id, file.SafeFileHandle.DangerousGetHandle(), MiniDumpWithDataSegs, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the last crash info to the report server; with logs allowed, the log directories go with it.
        /// </summary>
        protected override SendState SendCrashInfo(bool isLogsAllowed, Dictionary<string, string> extraAttributes, Dictionary<string, string> tagsAttributes)
        {
            if (isLogsAllowed)
            {
                foreach (KeyValuePair<string, string> logDirectory in this.programConfigurationService.LogDirectories)
                {
                    extraAttributes[logDirectory.Key] = logDirectory.Value;
                }
            }

            ExtendedRavenClient client = new ExtendedRavenClient(this.programConfigurationService.SentryDsnUrl);
            return client.Capture(client.CreateJsonPacket(this.LastCrashInfo)) == null ? SendState.Failed : SendState.Sended;
        }

        protected virtual bool IsNativeUiException(Exception exception) => false;

        private const uint MiniDumpWithDataSegs = 1;

        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr process, uint processId, IntPtr file, uint dumpType, IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);
    }
}
