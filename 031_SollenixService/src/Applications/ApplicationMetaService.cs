/*
 * Fills in executable names and the file description on protobuf Application records, using the
 * installed application found by each record's Path. The collection overload runs the
 * single-record overload once per item, and every change is made in place on the passed objects. A
 * record whose path finds no valid installed application is logged and left unchanged.
 */
using System.Collections.Generic;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Utils.ApplicationMeta;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Service.Helper;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Windows.Models;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Applications
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    public class ApplicationMetaService : IApplicationMetaService
    {
        private readonly IWindowsManagementService _windowsManagementService;

        public ApplicationMetaService(IWindowsManagementService windowsManagementService)
        {
            _windowsManagementService = windowsManagementService;
        }

        /// <inheritdoc/>
        public void UpdateAppMeta(IEnumerable<Application> applications)
        {
            foreach (var application in applications)
            {
                UpdateAppMeta(application);
            }
        }

        /// <inheritdoc/>
        public void UpdateAppMeta(Application application)
        {
            var foundApp = _windowsManagementService.GetInstalledApplication(application.Path);

            if (foundApp == null || !foundApp.IsValid)
            {
                Logger.Warn(@"ApplicationMetaService.UpdateAppMeta: Expected installed application by path: {0}", foundApp?.Name);
                return;
            }

            // A null ProgramFileNames keeps the record's existing names; a non-null one, even an
            // empty one, replaces them entirely.
            if (foundApp.ProgramFileNames != null)
            {
                application.ExecutableNames.Clear();
                application.ExecutableNames.AddRange(foundApp.ProgramFileNames);
            }

            // A null description becomes an empty string, so the field is never set to null.
            application.FileDescription = foundApp.FileDescription ?? string.Empty;
        }
    }
}
