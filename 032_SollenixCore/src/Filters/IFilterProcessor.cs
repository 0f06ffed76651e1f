namespace Sollenix.Core.Filters
{
    using Sollenix.Core.Api.Filters;

    /// <summary>
    /// FilterProcessor
    /// </summary>
    public interface IFilterProcessor
    {
        #region Methods

        /// <summary>
        /// FetchFilterSource
        /// </summary>
        /// <param name="filterListUrl"></param>
        /// <returns></returns>
        string FetchFilterSource(string filterListUrl);

        /// <summary>
        /// CompileFilter
        /// </summary>
        /// <param name="filterUrl"></param>
        /// <param name="outMetadata"></param>
        /// <returns></returns>
        FilterResult CompileFilter(string filterUrl, out FilterProcessorMetadata outMetadata);
        #endregion
    }
}
