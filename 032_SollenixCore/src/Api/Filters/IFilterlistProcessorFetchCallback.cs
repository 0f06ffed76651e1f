namespace Sollenix.Core.Api.Filters
{
    /// <summary>
    /// Handler for filter fetching
    /// </summary>
    public interface IFilterlistProcessorFetchCallback
    {
        /// <summary>
        /// Returns content of the url
        /// </summary>
        byte[] OnFetchUrl(string url);
    }
}
