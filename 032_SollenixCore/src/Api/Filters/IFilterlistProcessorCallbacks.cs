namespace Sollenix.Core.Api.Filters
{
    using System.Diagnostics.CodeAnalysis;
    using Sollenix.Core.Filters;

    /// <summary>
    /// IFilterlistProcessorCallbacks
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1601: PartialElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
    public interface IFilterlistProcessorCallbacks
    {
        /// <summary>
        /// FetchUrl
        /// </summary>
        /// <param name="url">Filter source url</param>        
        /// <returns>Filter source</returns>
        byte[] OnFetchUrl(string url);

        /// <summary>
        /// OnMetadata
        /// </summary>
        /// <param name="metadata">Filter source metadata</param>
        void OnMetadata(FilterProcessorMetadata metadata);

        /// <summary>
        /// Called when we have to define if passed variable is defined or not.
        /// </summary>
        /// <param name="name">variable name</param>
        /// <returns>Is variable defined</returns>
        bool OnVariable(string name);

        /// <summary>
        /// OnOutput
        /// </summary>
        /// <param name="line">Src line</param>
        /// <param name="result">Filter result</param>       
        void OnOutput(string line, FilterResult result);
    }
}
