namespace Sollenix.Service.AdBlocker
{
    using System;
    using System.IO;
    using Sollenix.Core.Api.Filters;
    using Sollenix.Core.Filters;
    using Sollenix.Service.Helper;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Rules;

    /// <summary>
    /// Callbacks of the native filter-list processor: the lists and their includes are read from a
    /// local file or loaded over HTTP (ParserDownloadCallbackBase), each output line becomes a rule of
    /// the result. No platform variable (!#if) is defined here.
    /// </summary>
    internal class FilterlistProcessorCallback : ParserDownloadCallbackBase, IFilterlistProcessorCallbacks
    {
        public virtual byte[] OnFetchUrl(string url)
        {
            return url.IsLocalFile() ? GetLocalFileBytes(url) : OnUrlLoaded(url);
        }

        /// <summary>
        /// The bytes of a local list (a path or a file URI), or null when it can't be read.
        /// </summary>
        protected byte[] GetLocalFileBytes(string url)
        {
            try
            {
                var path = Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : url;
                return File.ReadAllBytes(path);
            }
            catch (Exception ex)
            {
                Logger.Warn("Can't read the filter list {0}: {1}", url, ex.Message);
                return null;
            }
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
