/*
 * Fills application records with metadata read from the locally installed program found at each
 * record's path, and modifies the given records in place.
 */
namespace Sollenix.UI.Service.Impl
{
    using System.Collections.Generic;
    using SolleNix.Utils.Base.Logging;
    using Logger = SolleNix.Utils.Base.Logging.Logger;
    using Sollenix.Global.Model.Protobuf;
    using Commons.Utils;
    using Commons.Utils.ApplicationMeta;

    public class ClientApplicationMetaService : IApplicationMetaService
    {
        #region Fields

        private readonly IClientWindowsManagementService m_WindowsManagementService;

        #endregion

        #region Constructors

        public ClientApplicationMetaService(IClientWindowsManagementService windowsManagementService)
        {
            m_WindowsManagementService = windowsManagementService;
        }

        #endregion

        #region Public methods

        #region IApplicationMetaService

        /// <summary>
        /// Each application is handled on its own. One that is not found only logs a warning and
        /// does not stop the loop.
        /// </summary>
        public void UpdateAppMeta(IEnumerable<Application> applications)
        {
            foreach (var app in applications)
            {
                this.UpdateAppMeta(app);
            }
        }

        public void UpdateAppMeta(Application application)
        {
            var installedApp = m_WindowsManagementService.GetInstalledApplication(application.Path);
            // A missing or invalid installation leaves the record untouched. The warning's name is
            // null when nothing was found.
            if (installedApp == null || !installedApp.IsValid)
            {
                Logger.Warn(va.vb.aZ(), installedApp?.Name);
                return;
            }
            // The executable names are replaced only when the installation lists some. A null list
            // keeps the existing names.
            if (installedApp.ProgramFileNames != null)
            {
                application.ExecutableNames.Clear();
                application.ExecutableNames.AddRange(installedApp.ProgramFileNames);
            }
            // A missing description becomes an empty string rather than null.
            application.FileDescription = installedApp.FileDescription ?? string.Empty;
        }

        #endregion

        #endregion
    }
}
