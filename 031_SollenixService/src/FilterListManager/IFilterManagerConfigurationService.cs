using System.Collections.Generic;
using FilterListManager;

namespace Sollenix.Service.FilterListManager
{
    using Configuration = global::FilterListManager.Configuration;
    /// <summary>
    /// Filter manager configuration service
    /// </summary>
    public interface IFilterManagerConfigurationService
    {
        /// <summary>
        /// Configures filter manager configuration and returns configured configuration
        /// </summary>
        /// <param name="notInitializedManager">not initialized manager</param>
        /// <param name="filterType">filter type</param>
        /// <param name="compilerConditionalConstant">compiler conditional constant</param>
        /// <returns>filter manager configuration</returns>
        Configuration GetFilterManagerConfiguration(SolleNix.FilterListManager.IFilterListManager notInitializedManager, FilterListType filterType, IEnumerable<string> compilerConditionalConstant);
    }
}
