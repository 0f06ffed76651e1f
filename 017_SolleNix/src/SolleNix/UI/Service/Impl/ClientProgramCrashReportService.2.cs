/*
 * Extends ProgramCrashReportService and overrides its after-sending and tag-adding hooks with
 * empty bodies, so neither step adds anything here.
 */
using SolleNix.CrashReporter;

using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SolleNix.UI.Service.Impl
{
    public class ClientProgramCrashReportService : ProgramCrashReportService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnAfterSending()
        {

        }

        /// <summary>
        /// Leaves the passed tags dictionary unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnTagsAdding(Dictionary<string, string> tags)
        {
        }
    }
}
