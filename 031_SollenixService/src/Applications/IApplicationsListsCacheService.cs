using System.Collections.Generic;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Applications
{
    /// <summary>
    /// Returns the known applications of the given KnownApplicationType, as the name says, from a
    /// cache.
    /// </summary>
    public interface IApplicationsListsCacheService
    {
        /// <summary>
        /// Gets the known applications from cache.
        /// </summary>
        /// <param name="applicationType">List of known applications</param>
        /// <returns></returns>
        List<KnownApplication> GetKnownApplications(KnownApplicationType applicationType);
    }
}
