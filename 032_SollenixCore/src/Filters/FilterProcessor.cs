namespace Sollenix.Core.Filters
{
    using System;
    using System.Text;
    using Sollenix.Core.AGApi;
    using Sollenix.Core.Api.Filters;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Interop;

    /// <summary>
    /// Filter-list processor over the core's AGFPDownloadAndCompile: the list and its includes are fetched
    /// through the callbacks, directives are resolved, and the output lines and metadata are collected.
    /// </summary>
    public class FilterProcessor : IFilterProcessor
    {
        private readonly IFilterlistProcessorCallbacks callbacks;

        public FilterProcessor(IFilterlistProcessorCallbacks callbacks)
        {
            this.callbacks = callbacks;
        }

        /// <summary>
        /// The list's text as the fetch callback loads it (UTF-8), or null when it can't be loaded.
        /// </summary>
        public string FetchFilterSource(string filterListUrl)
        {
            var content = callbacks.OnFetchUrl(filterListUrl);
            return content == null ? null : Encoding.UTF8.GetString(content);
        }

        /// <summary>
        /// Compiles the list; a processor error (bad URL, failed fetch, include cycle, unbalanced
        /// directive ...) throws InvalidOperationException with its code, URL and line.
        /// </summary>
        public FilterResult CompileFilter(string filterUrl, out FilterProcessorMetadata outMetadata)
        {
            var result = new FilterResult();
            FilterProcessorMetadata metadata = null;
            var wrapper = new FilterlistProcessorCallbacksWrapper(callbacks);
            wrapper.CreateOnOutputCallback(result);
            wrapper.CreateOnMetadataCallback(m => metadata = m);

            var errorPtr = AGFilterlistProcessor.AGFPDownloadAndCompile(filterUrl,
                wrapper.OnFetchCallback, IntPtr.Zero,
                wrapper.OnOutputCallback, IntPtr.Zero,
                wrapper.OnMetadataCallback, IntPtr.Zero,
                wrapper.OnVariableCallback, IntPtr.Zero);
            // The delegates must live until the native call has returned.
            GC.KeepAlive(wrapper);

            if (errorPtr != IntPtr.Zero)
            {
                var error = MarshalUtils.PtrToStructure<AGFilterlistProcessor.AGFPError>(errorPtr);
                var message = string.Format("Filter list processing error {0} in {1}, line {2}",
                    error.code, MarshalUtils.PtrToString(error.FilterUrl), error.line);
                AGFilterlistProcessor.AGFPErrorFree(errorPtr);
                Logger.Warn("{0}", message);
                throw new InvalidOperationException(message);
            }

            outMetadata = metadata;
            return result;
        }
    }

    /// <summary>
    /// Reads the processor's metadata structure.
    /// </summary>
    internal static class FilterProcessorMetadataConverter
    {
        /// <summary>
        /// The metadata the pointer holds; a NULL pointer (no metadata in the list) gives empty metadata.
        /// </summary>
        internal static FilterProcessorMetadata AgFpMetadataToCsStruct(this IntPtr metadataPtr)
        {
            var result = new FilterProcessorMetadata();
            if (metadataPtr == IntPtr.Zero)
            {
                return result;
            }

            var structure = MarshalUtils.PtrToStructure<AGFilterlistProcessor.AGFPMetadata>(metadataPtr);
            MarshalUtils.AllPtrsToStrings(structure, result);
            result.ExpiresInSeconds = structure.ExpiresInSeconds;
            result.LastModifiedSecondsUtc = structure.LastModifiedSecondsUtc;
            return result;
        }
    }
}
