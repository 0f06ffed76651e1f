namespace Sollenix.Service.AdBlocker
{
    using Sollenix.Core.Api.Filters;
    using Sollenix.Core.Filters;
    using Sollenix.Service.Helper;

    /// <summary>
    /// Callbacks of the native filter-list processor: the lists and their includes are loaded over
    /// HTTP (ParserDownloadCallbackBase), each output line becomes a rule of the result. No
    /// platform variable (!#if) is defined here.
    /// </summary>
    internal class FilterlistProcessorCallback : ParserDownloadCallbackBase, IFilterlistProcessorCallbacks
    {
        public virtual byte[] OnFetchUrl(string url)
        {
            return OnUrlLoaded(url);
        }

        public virtual void OnMetadata(FilterProcessorMetadata metadata)
        {
        }

        public virtual bool OnVariable(string name)
        {
            return false;
        }

        public virtual void OnOutput(string line, FilterResult result)
        {
            result.Rules.Add(line);
        }
    }
}
