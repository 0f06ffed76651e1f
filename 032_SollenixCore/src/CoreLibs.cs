/*
 * Wraps the native core library: it initializes and deinitializes it under a shared lock, and
 * exposes thin calls that read versions, default filtering settings, developer-mode flags, the
 * callback-profiling threshold and hardcoded root cert aliases. Init and DeInit guard one static
 * flag so the native init and deinit calls run only when that flag changes state. IsInitialized
 * reads the flag under the same lock, and callers such as GMStorage check it before touching
 * native storage. Where structures are marshaled to unmanaged memory, each allocated pointer is
 * collected in a queue and freed in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Base.Logging;
using Sollenix.Core.AGApi;
using Sollenix.Core.Api.ProxyServer;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Common.Exceptions;
using Sollenix.Core.Helpers;
using Sollenix.Core.Internal;

namespace Sollenix.Core
{
    /// <summary>
    /// CoreLibs class
    /// </summary>
    public class CoreLibs
    {
        /// <summary>
        /// Shared by IsInitialized, Init and DeInit, so the flag and the native init or deinit call
        /// change together and a reader never sees a half-finished transition.
        /// </summary>
        private static readonly object Locker = new object();
        private static bool _isInitialized;
        /// <summary>
        /// Returned by GetCallbacksProfilingThresholdNs when the profiling flag is not set.
        /// </summary>
        private const int CallbacksProfilingDisabledValue = -1;

        /// <summary>
        /// Gets if CoreLibs were initialized
        /// </summary>
        public static bool IsInitialized
        {
            get
            {
                lock (Locker)
                {
                    return _isInitialized;
                }
            }
        }

        /// <summary>
        /// Initializes CoreLibs
        /// </summary>
        /// <param name="coreConfiguration">Configuration struct</param>
        /// <exception cref="InvalidOperationException">If initialization failed</exception>
        /// <exception cref="ArgumentException">If passed configuration is invalid</exception>
        public static void Init(CoreConfiguration coreConfiguration)
        {
            lock (Locker)
            {                
                // Gathers every unmanaged block allocated while converting the configuration, so
                // the finally can release them all whether init succeeds, throws or returns early.
                var marshaledAllocatedStructsQueue = new Queue<IntPtr>();
                try
                {
                    // Ensure that directory for corelibs technical file exists
                    Logger.Info("Ensure that directory for corelibs technical file exists: {0}", coreConfiguration.CorelibsDirectory);
                    // This runs before the already-initialized check, so a repeated Init still
                    // creates the directory if it has been removed.
                    if (!Directory.Exists(coreConfiguration.CorelibsDirectory))
                    {
                        Directory.CreateDirectory(coreConfiguration.CorelibsDirectory);
                    }

                    // A second Init is a no-op; the finally still runs, on an empty queue.
                    if (_isInitialized)
                    {
                        return;
                    }

                    // The converter receives the same queue, so any unmanaged memory it registers
                    // there is released by the finally below.
                    AGCoreApi.AGCoreConfig coreConfig = CommonStructsConverter.CoreConfigurationToAgCoreConfig(coreConfiguration, marshaledAllocatedStructsQueue);


                    // The struct and anything it points to are freed right after the native call
                    // returns.
                    IntPtr structPtr = MarshalUtils.StructureToPtr(coreConfig, marshaledAllocatedStructsQueue);
                    int apiResult = AGCoreApi.cyvinix_corelibs_init(structPtr);
                    // A non-zero code throws and leaves _isInitialized false, so Init can be
                    // retried.
                    if (apiResult != 0)
                    {
                        var msg = string.Format("CoreLibs initialize error. Code = [{0}]", apiResult);
                        throw new InvalidOperationException(msg);
                    }
                    _isInitialized = true;
                    Logger.Info("CoreLibs initialized");
                }
                finally
                {
                    MarshalUtils.SafeFreeHGlobal(marshaledAllocatedStructsQueue);
                }
            }
        }

        /// <summary>
        /// Deinitializes AGCoreApi
        /// </summary>
        public static void DeInit()
        {
            lock (Locker)
            {
                Logger.Info("DeInit CoreLibs");
                // DeInit without a prior successful Init only logs and returns.
                if (!_isInitialized)
                {
                    return;
                }
                AGCoreApi.cyvinix_corelibs_deinit();
                _isInitialized = false;
                Logger.Info("CoreLibs deinitialized");
            }
        }

        /// <summary>
        /// Gets versions
        /// </summary>
        /// <returns>CoreVersions</returns>
        public static CoreVersions GetVersions()
        {
            Logger.Verbose(nameof(GetVersions));

            // No lock and no initialization check here; the native pointer is only read, not
            // freed.
            var ptr = AGCoreApi.cyvinix_corelibs_versions();
            var structure = MarshalUtils.PtrToStructure<AGCoreApi.AGCoreVersions>(ptr);
            var result = new CoreVersions();

            // Fills result from the pointer fields of the native structure.
            MarshalUtils.AllPtrsToStrings(structure, result);

            Logger.Verbose(nameof(GetVersions) + " success");
            return result;
        }

        /// <summary>
        /// Gets default filtering settings
        /// </summary>
        /// <returns>DefaultFilteringSettings</returns>
        public static DefaultFilteringSettings GetDefaultFilteringSettings()
        {
            Logger.Verbose(nameof(GetDefaultFilteringSettings));

            AGCApi.AGDefaultFilteringSettings coreStructures = new AGCApi.AGDefaultFilteringSettings();
            Queue<IntPtr> queue = new Queue<IntPtr>();
            try
            {
                // A zeroed structure is copied to unmanaged memory so the native call can fill it
                // in place; it is read back on the next step.
                var coreStructureIntPtr = MarshalUtils.StructureToPtr(coreStructures, queue);

                AGCApi.agc_get_default_filtering_settings(coreStructureIntPtr);
                coreStructures = MarshalUtils.PtrToStructure<AGCApi.AGDefaultFilteringSettings>(coreStructureIntPtr);

                DefaultFilteringSettings result = CommonStructsConverter.AGDefaultFilteringSettingsToDefaultFilteringSettings(coreStructures);

                Logger.Verbose(nameof(GetDefaultFilteringSettings) + " success");
                return result;
            }
            finally
            {
                MarshalUtils.SafeFreeHGlobal(queue);
            }
        }

        /// <summary>
        /// Sets special flags
        /// </summary>
        /// <param name="developerModeFlags">Flags</param>
        public static void SetDeveloperModeFlags(AGCApi.AGDeveloperModeFlags developerModeFlags)
        {
            // The enum is passed as its raw bit mask, so combined flags reach native code as one
            // value.
            uint numFlags = (uint)developerModeFlags;
            AGCApi.agc_set_developer_mode_flags(numFlags);
        }

        /// <summary>
        /// Gets threshold for callbacks profiling
        /// </summary>
        /// <returns>-1 if callbacks profiling wasn't enabled, threshold in nanoseconds otherwise</returns>
        public static int GetCallbacksProfilingThresholdNs()
        {
            var flags = (AGCApi.AGDeveloperModeFlags)AGCApi.agc_get_developer_mode_flags();
            // Example: if the native flags include DMF_CALLBACKS_PROFILING, the native threshold
            // is returned cast to int; if that bit is clear, -1 is returned without querying the
            // threshold.
            return (flags & AGCApi.AGDeveloperModeFlags.DMF_CALLBACKS_PROFILING) == AGCApi.AGDeveloperModeFlags.DMF_CALLBACKS_PROFILING ? (int)AGCApi.agc_huge_callbacks_threshold_ns() : CallbacksProfilingDisabledValue;
        }

        /// <summary>
        /// Returns the alias for the root cert for hardcoded rules corresponding to the hardcoded cert's id
        /// </summary>
        /// <param name="hardcodedRootCert">Hardcoded root cert id</param>
        /// <returns>Alias for the root cert for hardcoded rules</returns>
        public static string GetHardcodedRootCertAlias(AGCApi.AGHardcodedRootCert hardcodedRootCert)
        {
            var ptrAlias = AGCApi.agc_get_hardcoded_root_cert_alias(hardcodedRootCert);
            // The string is copied from the native pointer, which is not freed here.
            return MarshalUtils.PtrToString(ptrAlias);
        }
    }
}
