using System;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Applications
{
    using Sollenix.Global.Model.Protobuf;

    /// <summary>
    ///     Service that compute applications' protocol preferences statuses
    /// </summary>
    public interface IApplicationsFilteringStatusService
    {
        /// <summary>
        /// Gets the filtering status.
        /// All filtering options of the applicationDto should be set for the correct work.
        /// </summary>
        /// <param name="applicationDto">Application dto</param>
        /// <returns></returns>
        ApplicationFilteringStatus GetFilteringStatus(Application applicationDto);

        /// <summary>
        /// Gets the default filtering status.
        /// </summary>
        /// <param name="applicationDto">The application dto.</param>
        /// <returns></returns>
        ApplicationFilteringStatus GetDefaultFilteringStatus(Application applicationDto);

        /// <summary>
        /// Get filtering status for 7.0 application for migration
        /// </summary>
        /// <param name="filteredApplication">Application to migrate</param>
        /// <returns>Migrated status</returns>
        [Obsolete("Need only for migration form 7.0 apps")]
        ApplicationFilteringStatus GetFilteringStatusFromFilteredApplication(FilteredApplication filteredApplication);
    }
}
