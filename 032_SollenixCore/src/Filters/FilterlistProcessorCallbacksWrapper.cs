namespace Sollenix.Core.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Sollenix.Core.Api.Filters;
    using static Sollenix.Core.AGApi.AGFilterlistProcessor;
    using SolleNix.Utils.Interop;
    using Sollenix.Core.Common.Exceptions;
    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// Filter list processor callbacks wrapper.
    /// </summary>
    internal class FilterlistProcessorCallbacksWrapper
    {
        /// <summary>
        /// Filterlist processor callbacks.
        /// </summary>
        private readonly IFilterlistProcessorCallbacks callbacks;

        /// <summary>
        /// Callback to fetch content of filterlist by url.
        /// Bound to OnFetch method, because we need to keep strong reference for callback to prevent gc killing it.
        /// </summary>
        private readonly AGFPFetchCb onFetchCb;

        /// <summary>
        /// Callback to fetch variable value by name.
        /// Bound to OnVariable method, because we need to keep strong reference for callback to prevent gc killing it.
        /// </summary>
        private readonly AGFPVariableCb onVariableCb;

        /// <summary>
        /// Callback for processor to report converted values (output),
        /// original input values are used, unless they are changed, for example, a new or
        /// replacement content is provided for a specific filterlist, in which case
        /// the new content will be output here.
        /// </summary>
        private AGFPOutputCb onOutputCb;

        /// <summary>
        /// Callback for processor to report collected metadata.
        /// </summary>
        private AGFPMetadataCb onMetadataCb;

        /// <summary>
        /// Lock object.
        /// </summary>
        private readonly object lockObject = new object();
        
        /// <summary>
        /// Keeps both delegates in readonly fields so they live as long as this wrapper; native
        /// code holds only the function pointers, and a collected delegate would make them dangle.
        /// </summary>
        internal FilterlistProcessorCallbacksWrapper(IFilterlistProcessorCallbacks callbacks)
        {
            this.callbacks = callbacks;

            this.onFetchCb = this.OnFetch;
            this.onVariableCb = this.OnVariable;
        }

        internal AGFPFetchCb OnFetchCallback => this.onFetchCb;

        internal AGFPVariableCb OnVariableCallback => this.onVariableCb;

        /// <summary>
        /// Null until CreateOnOutputCallback runs; callers must create it before passing it to
        /// native code.
        /// </summary>
        internal AGFPOutputCb OnOutputCallback => this.onOutputCb;

        /// <summary>
        /// Null until CreateOnMetadataCallback runs.
        /// </summary>
        internal AGFPMetadataCb OnMetadataCallback => this.onMetadataCb;

        #region Callbacks
        
        /// <summary>
        /// Callback to fetch filterlist content by url.
        /// </summary>
        /// <param name="cbCtx">Callback object.</param>
        /// <param name="url">Url string.</param>
        /// <param name="resultBuf">Buffer with filterlist content.</param>
        /// <returns>True if the content was passed to the result buffer.</returns>
        private bool OnFetch(IntPtr cbCtx, string url, IntPtr resultBuf)
        {
            var ag_buffer = new MarshalUtils.ag_buffer();
            Queue<IntPtr> allocs = new Queue<IntPtr>();
            byte[] content = null;

            try
            {
                // One lock serialises every callback, so the managed handlers never run at the
                // same time even if the processor calls from several threads.
                lock (this.lockObject)
                {
                    content = this.callbacks.OnFetchUrl(url);
                    // A null content means the list could not be fetched; false tells the
                    // processor nothing was written to resultBuf.
                    if (content == null)
                    {
                        return false;
                    }

                    // Every unmanaged block allocated for the buffer and its struct is queued in
                    // allocs and freed in finally, so AGFPPushDataChunk has to take its own copy
                    // before this method returns.
                    ag_buffer = MarshalUtils.BytesToAgBuffer(content, allocs);
                    IntPtr result = MarshalUtils.StructureToPtr(ag_buffer, allocs);

                    bool success = AGApi.AGFilterlistProcessor.AGFPPushDataChunk(resultBuf, result);
                    return success;
                }
            }
            catch (Exception e)
            {
                // content may be null here, and ag_buffer.size stays at its default if the failure
                // came before conversion.
                Logger.Warn("Error on fetch callback, content len: {0}, result buffer size: {1}", content?.Length, ag_buffer.size);
                CoreExceptionHandler.HandleManagedException(e);
                return false;
            }
            finally
            {
                MarshalUtils.SafeFreeHGlobal(allocs);
            }
        }

        /// <summary>
        /// Callback to return variable value.
        /// </summary>
        /// <param name="cbCtx">Callback object.</param>
        /// <param name="name">Filterlist platform variable name.</param>
        /// <param name="pname">filterlist platform variable name length in bytes.</param>
        /// <returns>Variable value.</returns>
        private bool OnVariable(IntPtr cbCtx, IntPtr name, uint pname)
        {
            try
            {
                lock (this.lockObject)
                {
                    // The name arrives as a pointer plus a byte length, not a null-terminated
                    // string, so it is wrapped in an ffstr to be decoded.
                    var variableKeyPtr = new MarshalUtils.ffstr()
                    {
                        len = (UIntPtr)pname,
                        pStr = name,
                    };

                    var variableKey = MarshalUtils.FfstrToString(variableKeyPtr);
                    bool value = this.callbacks.OnVariable(variableKey);
                    return value;
                }
            }
            catch (Exception e)
            {
                CoreExceptionHandler.HandleManagedException(e);
                // A failing handler is reported as false, the same as an unset variable.
                return false;
            }
        }

        #endregion
        
        /// <summary>
        /// Create onMetadata callback.
        /// </summary>
        /// <param name="setMetadataAction">Metadata action.</param>
        internal void CreateOnMetadataCallback(Action<FilterProcessorMetadata> setMetadataAction)
        {
            // Stored in a field so native code can keep calling it; setMetadataAction runs before
            // the handler sees the metadata.
            this.onMetadataCb = (cbCtx, metadata) =>
                {
                    try
                    {
                        lock (this.lockObject)
                        {
                            var managedMetadata = metadata.AgFpMetadataToCsStruct();
                            setMetadataAction(managedMetadata);
                            this.callbacks.OnMetadata(managedMetadata);
                        }
                    }
                    catch (Exception e)
                    {
                        CoreExceptionHandler.HandleManagedException(e);
                    }
                };
        }

        /// <summary>
        /// Create OnOutput callback.
        /// </summary>
        /// <param name="filterResult">Filter result.</param>
        internal void CreateOnOutputCallback(FilterResult filterResult)
        {
            // filterResult is captured, so every output reported through this delegate goes to the
            // same result object until it is created again.
            this.onOutputCb = (cbCtx, outputBuf) =>
                {
                    try
                    {
                        lock (this.lockObject)
                        {
                            var output = MarshalUtils.AgBufferPtrToString(outputBuf);
                            this.callbacks.OnOutput(output, filterResult);
                        }
                    }
                    catch (Exception e)
                    {
                        CoreExceptionHandler.HandleManagedException(e);
                    }
                };
        }
    }
}
