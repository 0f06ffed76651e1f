using Sollenix.Service.Models;

namespace Sollenix.Service.Applications
{
    using Sollenix.Global.Model.Protobuf;

    /// <summary>
    ///     Service that compute applications' protocol preferences statuses
    /// </summary>
    public interface IApplicationsFilteringProblemStatusService
    {
        /// <summary>
        /// Gets the default filtering problem status.
        /// </summary>
        /// <param name="applicationDto">The application dto.</param>
        /// <returns></returns>
        ApplicationFilteringProblemStatus GetDefaultFilteringProblemStatus(Application applicationDto);
    }
}
