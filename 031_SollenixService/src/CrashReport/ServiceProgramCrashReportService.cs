/*
 * Service-side crash report service that derives from ProgramCrashReportService and overrides both
 * of its hooks with empty bodies, so it adds no crash info fields of its own.
 */
#region

using System;
using System.Collections.Generic;
using SolleNix.CrashReporter;
using SolleNix.Utils.Debugging;
using Sollenix.Core;
using Sollenix.Core.AntiBanner.Filters;
using Sollenix.Service.AdBlocker.Filtering;
using Sollenix.Service.AdBlocker.Filtering.Filtration;
using Sollenix.Service.Settings;

#endregion

namespace Sollenix.Service.CrashReport
{
    internal class ServiceProgramCrashReportService : ProgramCrashReportService
    {
        protected override void OnCrashInfoCreating(CrashInfo crashInfo, Exception exception)
        {
        }

        /// <summary>
        /// Leaves the tag dictionary unchanged.
        /// </summary>
        protected override void OnTagsAdding(Dictionary<string, string> tags)
        {
        }
    }
}
