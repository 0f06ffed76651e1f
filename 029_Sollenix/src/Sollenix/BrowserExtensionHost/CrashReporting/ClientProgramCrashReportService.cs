using System.Collections.Generic;
using SolleNix.CrashReporter;
using Sollenix.Commons.Application;

namespace Sollenix.BrowserExtensionHost.CrashReporting
{
    /// <summary>
    /// The extension host's crash reporter: the program reporter with the host's crash type and the application tags.
    /// </summary>
    public class ClientProgramCrashReportService : ProgramCrashReportService
    {
        public ClientProgramCrashReportService(IProgramConfigurationService crashConfigurationService)
            : base(crashConfigurationService, CrashType.ExtensionHost)
        {
        }

        protected override void OnTagsAdding(Dictionary<string, string> tags)
        {
            base.OnTagsAdding(tags);
            ApplicationUtils.AddTagsToCrashReport(tags);
        }
    }
}
