/*
 * Reads, writes and deletes per-userscript GM properties held by the native core library, and
 * lists stored userscripts and their properties. Each public method checks CoreLibs.IsInitialized
 * before any native call, directly or through GetUserscripts. A native OK yields data,
 * NO_KEY_IN_DB from a single read becomes null, and any other code throws
 * InvalidOperationException naming the property, script and code. Lists are read by letting native
 * code fill an ag_buffer handle whose size is the entry count, fetching each entry by index into
 * reused unmanaged ag_buffers, and releasing the handle with the matching deinit call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Base.Logging;
using Sollenix.Core.AGApi;
using static Sollenix.Core.AGApi.AGCApi;

namespace Sollenix.Core.Userscripts
{
    /// <summary>
    /// GM storage native bindings
    /// </summary>
    public class GMStorage
    {
        /// <summary>
        /// Gets the value of a UserScript's GM-property
        /// </summary>
        /// <param name="userscriptName">Userscript's name</param>
        /// <param name="gmPropertyName">GM-property name</param>
        /// <returns>Value string or null if GM-property doesn't exist</returns>
        public static string GetUserscriptGmProperty(string userscriptName, string gmPropertyName)
        {
            Logger.Info("Requesting GM {0} for {1}", gmPropertyName, userscriptName);

            // Starts as zero because the finally passes it to agc_free_buffer even when the init
            // check throws before anything is allocated.
            IntPtr valueBufferPtr = IntPtr.Zero;
            var marshaledStructsToFree = new Queue<IntPtr>();
            try
            {
                // Checked inside the try, before any allocation, so a failure here leaves nothing
                // to free but still runs the finally.
                EnsureCoreLibsInitialized();
                // An empty ag_buffer is placed in unmanaged memory for the native call to fill
                // with the property value.
                valueBufferPtr = MarshalUtils.StructureToPtr(new MarshalUtils.ag_buffer(), marshaledStructsToFree);
                AGBGMResult apiResult = agc_userscript_get_property(userscriptName, gmPropertyName, valueBufferPtr);

                if (apiResult == AGBGMResult.OK)
                {
                    // The value is copied to a managed string before the finally releases the
                    // native buffer.
                    string result = MarshalUtils.AgBufferPtrToString(valueBufferPtr);
                    Logger.Info("Userscripts's GM {0} for {1} = {2}", gmPropertyName, userscriptName, result);
                    return result;
                }
                
                // A missing key returns null, which keeps it distinct from a property whose value
                // is an empty string.
                if (apiResult == AGBGMResult.NO_KEY_IN_DB) 
                {
                    Logger.Info("GM {0} for {1} not found", gmPropertyName, userscriptName);
                    return null;
                }
                
                var msg = string.Format("Error during getting GM {0} for [{1}], code [{2}]", gmPropertyName, userscriptName, apiResult);
                throw new InvalidOperationException(msg);
            }
            finally
            {
                // Order matters: agc_free_buffer reads the ag_buffer struct to release what native
                // code put in it, so it must run before SafeFreeHGlobal frees that struct's
                // memory.
                agc_free_buffer(valueBufferPtr);
                MarshalUtils.SafeFreeHGlobal(marshaledStructsToFree);
            }
        }

        /// <summary>
        /// Sets the value of a UserScript's GM-property
        /// </summary>
        /// <param name="userscriptName">Userscript's name</param>
        /// <param name="gmPropertyName">GM-property name</param>
        /// <param name="gmPropertyValue">GM-property value</param>
        public static void SetUserscriptGmProperty(string userscriptName, string gmPropertyName, string gmPropertyValue)
        {
            Logger.Info("Setting GM {0}=\"{1}\" for {2}", gmPropertyName, gmPropertyValue, userscriptName);

            var marshaledStructsToFree = new Queue<IntPtr>();

            try
            {
                EnsureCoreLibsInitialized();
                // Both the value's bytes and the ag_buffer struct pointing to them are registered
                // in the queue, so the finally frees them together after the native call.
                var valueBuffer = MarshalUtils.StringToAgBuffer(gmPropertyValue, marshaledStructsToFree);
                var valueBufferPtr = MarshalUtils.StructureToPtr(valueBuffer, marshaledStructsToFree);
                AGBGMResult apiResult = agc_userscript_set_property(userscriptName, gmPropertyName, valueBufferPtr);

                if (apiResult == AGBGMResult.OK)
                {
                    Logger.Info("GM {0}=\"{1}\" for {2} set", gmPropertyName, gmPropertyValue, userscriptName);
                    return;
                }

                var msg = string.Format("Error during setting GM {0} for [{1}], code [{2}]", gmPropertyName, userscriptName, apiResult);
                throw new InvalidOperationException(msg);
            }
            finally
            {
                MarshalUtils.SafeFreeHGlobal(marshaledStructsToFree);
            }
        }

        /// <summary>
        /// Deletes the GM-property from the userscript's storage
        /// </summary>
        /// <param name="userscriptName">Userscript's name</param>
        /// <param name="gmPropertyName">GM-property name</param>
        public static void DeleteUserscriptGmProperty(string userscriptName, string gmPropertyName)
        {
            Logger.Info("Deleting GM {0} for {1}", gmPropertyName, userscriptName);

            // Nothing unmanaged is allocated here, so the check needs no try/finally.
            EnsureCoreLibsInitialized();

            AGBGMResult result = agc_userscript_delete_property(userscriptName, gmPropertyName);
            
            // Unlike the getter, NO_KEY_IN_DB gets no special case here; every result other than
            // OK throws.
            if (result != AGBGMResult.OK)
            {
                var msg = string.Format("Error during deleting GM {0} for [{1}], code [{2}]", gmPropertyName, userscriptName, result);
                throw new InvalidOperationException(msg);
            }

            Logger.Info("GM {0} for {1} deleted", gmPropertyName, userscriptName);
        }

        /// <summary>
        /// Deletes all GM-properties for specified userscript from the userscript's storage
        /// </summary>
        /// <param name="userscriptName">Userscript's name</param>
        public static void DeleteAllUserscriptGmProperties(string userscriptName)
        {
            Logger.Info("Deleting all GM for {0}", userscriptName);

            EnsureCoreLibsInitialized();

            AGBGMResult result = agc_userscript_delete_all_values(userscriptName);

            // Any result other than OK throws, so callers cannot tell an empty store from success
            // only by the absence of an exception.
            if (result != AGBGMResult.OK)
            {
                var msg = string.Format("Error during deleting all userscript [{0}] GM, code [{1}]", userscriptName, result);
                throw new InvalidOperationException(msg);
            }

            Logger.Info("All GM for {0} deleted", userscriptName);
        }

        /// <summary>
        /// Returns all userscripts from the storage
        /// </summary>
        /// <returns>List of the userscripts</returns>
        public static List<string> GetUserscripts()
        {
            Logger.Info("Getting all userscripts and their GM");

            // Stays zero until allocated, so the finally skips agc_userscript_deinit_names if the
            // init check throws first.
            IntPtr agUserscriptNames = IntPtr.Zero;
            var marshaledStructsToFree = new Queue<IntPtr>();
            try
            {
                EnsureCoreLibsInitialized();

                // The handle is read back as an ag_buffer, and only its size field is used, as the
                // number of names.
                MarshalUtils.ag_buffer userscriptsCount;
                
                var agUserscriptNameEmpty = new MarshalUtils.ag_buffer();
                agUserscriptNames = MarshalUtils.StructureToPtr(agUserscriptNameEmpty, marshaledStructsToFree);

                AGBGMResult result = agc_userscript_get_names(agUserscriptNames);

                if (result != AGBGMResult.OK)
                {
                    var msg = string.Format(nameof(agc_userscript_get_names) + ", code [{0}]", result);
                    throw new InvalidOperationException(msg);
                }

                // Example: a size of 3 makes the loop below fetch names at indices 0, 1 and 2.
                userscriptsCount = MarshalUtils.PtrToStructure<MarshalUtils.ag_buffer>(agUserscriptNames);

                List<string> userscriptsList = new List<string>();

                // An empty store yields an empty list, not null; the finally still deinits the
                // handle.
                if (userscriptsCount.size == 0)
                {
                    return userscriptsList;
                }

                // One unmanaged ag_buffer is reused for every name and enqueued once, so it is
                // freed a single time at the end.
                var userscriptNamePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MarshalUtils.ag_buffer)));
                marshaledStructsToFree.Enqueue(userscriptNamePtr);
                for (uint i = 0; i < userscriptsCount.size; i++)
                {
                    // Reset to an empty ag_buffer before each call, so every fetch starts from the
                    // same state as the first.
                    Marshal.StructureToPtr(new MarshalUtils.ag_buffer(), userscriptNamePtr, true);
                    agc_userscript_get_name(agUserscriptNames, i, userscriptNamePtr);
                    // The name is copied into a managed string before the next iteration
                    // overwrites the shared buffer.
                    var userscriptName = MarshalUtils.AgBufferPtrToString(userscriptNamePtr);
                    Logger.Info("Got userscript name {0}", userscriptName);
                    userscriptsList.Add(userscriptName);
                }

                Logger.Info("Got all userscripts and their GM");
                
                return userscriptsList;
            }
            finally
            {
                // Deinit reads the handle's struct, so it runs before SafeFreeHGlobal frees that
                // struct's memory.
                if (agUserscriptNames != IntPtr.Zero)
                {
                    agc_userscript_deinit_names(agUserscriptNames);
                }
                MarshalUtils.SafeFreeHGlobal(marshaledStructsToFree);
            }
        }

        /// <summary>
        /// Returns all GM-properties for specified userscript from the storage
        /// </summary>
        /// <param name="userscriptName">Userscript's name</param>
        /// <returns>Dictionary of GM-properties</returns>
        public static Dictionary<string, string> GetGmProperties(string userscriptName)
        {
            Logger.Info("Getting all GM for {0}", userscriptName);

            IntPtr agGmProperties = IntPtr.Zero;
            var marshaledStructsToFree = new Queue<IntPtr>();
            try
            {
                EnsureCoreLibsInitialized();

                MarshalUtils.ag_buffer propertiesCount;
                
                var agGmPropertiesEmpty = new MarshalUtils.ag_buffer();
                agGmProperties = MarshalUtils.StructureToPtr(agGmPropertiesEmpty, marshaledStructsToFree);

                AGBGMResult result = agc_userscript_get_values(userscriptName, agGmProperties);

                if (result != AGBGMResult.OK)
                {
                    var msg = string.Format("Error during getting userscript [{0}] GM, code [{1}]", userscriptName, result);
                    throw new InvalidOperationException(msg);
                }

                // The size field gives the number of name/value pairs to fetch by index.
                propertiesCount = MarshalUtils.PtrToStructure<MarshalUtils.ag_buffer>(agGmProperties);

                Dictionary<string, string> gmProperties = new Dictionary<string, string>();
                // No properties yields an empty dictionary; the handle is still deinitialized in
                // the finally.
                if (propertiesCount.size == 0)
                {
                    return gmProperties;
                }

                // Separate reusable buffers for name and value, both enqueued once and freed at
                // the end.
                var gmPropertyNamePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MarshalUtils.ag_buffer)));
                marshaledStructsToFree.Enqueue(gmPropertyNamePtr);

                var gmPropertyValuePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MarshalUtils.ag_buffer)));
                marshaledStructsToFree.Enqueue(gmPropertyValuePtr);

                for (uint i = 0; i < propertiesCount.size; i++)
                {
                    Marshal.StructureToPtr(new MarshalUtils.ag_buffer(), gmPropertyNamePtr, true);
                    Marshal.StructureToPtr(new MarshalUtils.ag_buffer(), gmPropertyValuePtr, true);
                    // Fills both buffers with the pair at index i; both are copied to strings
                    // before the next iteration resets them.
                    agc_userscript_get_nth_value(agGmProperties, i, gmPropertyNamePtr, gmPropertyValuePtr);
                    var gmPropertyName = MarshalUtils.AgBufferPtrToString(gmPropertyNamePtr);
                    var gmPropertyValue = MarshalUtils.AgBufferPtrToString(gmPropertyValuePtr);
                    Logger.Info("Got GM {0}={1}", gmPropertyName, gmPropertyValue);
                    // Dictionary.Add throws ArgumentException if the same name appears twice,
                    // which aborts the read; the finally still releases the handle and buffers.
                    gmProperties.Add(gmPropertyName, gmPropertyValue);
                }

                Logger.Info("Got all GM for {0}", userscriptName);
                
                return gmProperties;
            }
            finally
            {
                if (agGmProperties != IntPtr.Zero)
                {
                    agc_userscript_deinit_values(agGmProperties);
                }
                MarshalUtils.SafeFreeHGlobal(marshaledStructsToFree);
            }
        }

        /// <summary>
        /// Deletes all GM-properties for all userscripts from the storage
        /// </summary>
        public static void DeleteAllUserscriptsGmProperties()
        {
            // The names are listed first; if deleting one script's properties throws, the
            // remaining scripts are skipped and earlier deletions remain in effect.
            var userscriptNames = GetUserscripts();
            foreach (var userscriptName in userscriptNames)
            {
                DeleteAllUserscriptGmProperties(userscriptName);
            }
        }
        
        /// <summary>
        /// Shared guard that turns calls made before CoreLibs.Init into InvalidOperationException
        /// instead of native calls.
        /// </summary>
        private static void EnsureCoreLibsInitialized()
        {
            if (!CoreLibs.IsInitialized)
            {
                throw new InvalidOperationException("CoreLibs were not initialized.");
            }
        }
    }
}
