using System;
using System.Runtime.InteropServices;
using Sollenix.Core.Common.Exceptions;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Core.Api.Common
{
    /// <summary>
    /// Each maintainer owns one callbacks adapter, created through the parameterless constructor
    /// that the new() constraint requires, so the HTTP callback has to be supplied afterwards.
    /// </summary>
    public abstract class BaseMaintainer<TMaintainerCallbacksAdapter> : IBaseMaintainer where TMaintainerCallbacksAdapter : BaseMaintainerCallbacksAdapter, new()
    {
        #region Constructor

        /// <summary>
        /// Constructor of maintainer
        /// </summary>
        /// <param name="requestCallback">Implementation of IHttpRequestCallback</param>
        protected BaseMaintainer(IHttpRequestCallback requestCallback)
        {
            MaintainerCallbacksAdapter = new TMaintainerCallbacksAdapter();
            // Without this the adapter's request callback stays null and every native HTTP request
            // ends in an exception that is reported as status 0.
            MaintainerCallbacksAdapter.InitializeCallback(requestCallback);
        }

        #endregion        

        #region Protected properties

        /// <summary>
        /// Callback Adapter: native methods => realize the IHttpRequestCallback interface methods
        /// </summary>
        protected TMaintainerCallbacksAdapter MaintainerCallbacksAdapter { get; }

        #endregion

        #region Public methods

        /// <summary>
        /// Update task for Maintainer
        /// </summary>
        public abstract int PerformUpdate(out bool updated);

        #endregion

        #region Protected methods

        /// <summary>
        /// Perform update task method. It is wrapper to safety call "updateFunc" native updater method.
        /// The result of executing "updateFunc" puts in "pUpdated" parameter.
        /// </summary>
        protected int PerformUpdateInner(Func<IntPtr, int> updateFunc, out bool updated)
        {
            // Starts at zero so the finally block has nothing to free if logging throws before the
            // allocation.
            var pUpdated = IntPtr.Zero;
            try
            {
                // Using the Logger.InfoBeforeCall with our parameters to log before and after calls
                Logger.InfoBeforeCall();

                // The flag is zeroed before the call, so a routine that never writes it leaves
                // "updated" false.
                var buffer = (byte)0;
                pUpdated = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)));
                Marshal.WriteByte(pUpdated, buffer);
                var res = updateFunc(pUpdated);
                // Read back after the call returns; the native side is expected to write the flag
                // only during the call, since the memory is freed right after.
                buffer = Marshal.ReadByte(pUpdated);
                updated = buffer != 0;
                    
                Logger.Info(LogResources.BaseMaintainer_PerformUpdateInner_Updater_completed_with_result___0_, res);

                return res;
            }
            finally
            {
                // Runs on every path, including when updateFunc throws; in that case "updated" is
                // never assigned and the exception propagates.
                MarshalUtils.SafeFreeHGlobal(pUpdated);

                // Using the Logger.InfoAfterCall with our parameters to log before and after calls
                Logger.InfoAfterCall();
            }
        }
    }

    #endregion
}
