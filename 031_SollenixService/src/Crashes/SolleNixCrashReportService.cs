/*
 * Customizes the program crash reporter for this service. Crashes are reported with the
 * SolleNixWindows crash type. When crash info is being built, the files in the minidump directory
 * are protected. Application tags are added to each report, and a test crash can be triggered on
 * demand.
 */
using Sollenix.Commons.Application;
using System;
using System.Collections.Generic;
using SolleNix.CrashReporter;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Files;
using static Sollenix.Commons.Settings.Locations;

namespace Sollenix.Service.Crashes
{
    internal class SolleNixCrashReportService : ProgramCrashReportService
    {
        public SolleNixCrashReportService(IProgramConfigurationService crashConfigurationService) : base(crashConfigurationService, CrashType.SolleNixWindows)
        {
        }

        protected override void OnCrashInfoCreating(CrashInfo crashInfo, Exception exception)
        {
            base.OnCrashInfoCreating(crashInfo, exception);

            // This runs after the base step. A missing directory means there is nothing to
            // protect. Any failure while listing or protecting files is only logged, so crash-info
            // creation carries on.
            try
            {
                if (!System.IO.Directory.Exists(MinidumpDirectoryLocation))
                {
                    return;
                }

                var files = System.IO.Directory.GetFiles(MinidumpDirectoryLocation);
                foreach (var f in files)
                {
                    AccessControlUtils.ProtectFile(f, true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[SolleNixCrashReportService.OnCrashInfoCreating]: Exception occurred: {0}", ex);
            }
        }

        protected override void OnTagsAdding(Dictionary<string, string> tags)
        {
            base.OnTagsAdding(tags);
            ApplicationUtils.AddTagsToCrashReport(tags);
        }

        /// <summary>
        /// Creates a dump labelled "TestCrash" with the given message and a zero exception pointer,
        /// and returns the base method's result.
        /// </summary>
        public bool HandleTestCrash(string message)
        {
            return CreateCrashDump("TestCrash", message, IntPtr.Zero);
        }
    }
}
