using System.Collections.Generic;
using Sollenix.Core.Api.Filters;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Filters;
using A;

namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    /// Filter list processor.
    /// </summary>
    internal partial class FilterListProcessor : Antibanner.CoreFiltersProvider, IFilterlistProcessorCallbacks
    {
        private readonly HashSet<string> filterDefines;

        /// <summary>
        /// Creates a new instance of a <see cref="FilterListProcessor"/> class.
        /// </summary>
        public FilterListProcessor()
        {
            DefaultFilteringSettings defaultFilteringSettings = Sollenix.Core.CoreLibs.GetDefaultFilteringSettings();
            filterDefines = new HashSet<string>(defaultFilteringSettings.FilterPreprocessingDefines);
        }

        /// <summary>
        /// Fetches nested filter url.
        /// </summary>
        /// <param name="url">nested filter url</param>
        /// <returns>filter as array of bytes</returns>
        public virtual byte[] OnFetchUrl(string url)
        {
            return GetAntibannerFilterContent(url);
        }

        /// <summary>
        /// Processes metadata from a top-level filter.
        /// </summary>
        /// <param name="metadata">metadata</param>
        public void OnMetadata(FilterProcessorMetadata metadata)
        {
        }

        /// <summary>
        /// Processes variable defined "!#if ..." directives.
        /// </summary>
        /// <param name="name">variable name</param>
        /// <returns>is variable declared</returns>
        public bool OnVariable(string name)
        {
            return filterDefines.Contains(name);
        }
    }
}
