/*
 * Adapts per-script GM key/value storage onto the core API. Each method forwards its script name,
 * and where needed a property name or value, to one core API call. No values are cached here, so
 * every read reflects the core's current state.
 */
using System.Collections.Generic;
using Sollenix.CoreApi.Api;

namespace Sollenix.Service.Userscripts
{
    public class CoreGmStorage : IGmStorage
    {
        /// <summary>
        /// Core API
        /// </summary>
        private readonly ICoreApi _coreApi;

        /// <summary>
        /// CoreGmStorage constructor
        /// </summary>
        public CoreGmStorage(ICoreApi coreApi)
        {
            _coreApi = coreApi;
        }

        public string GetValue(string scriptName, string name)
        {
            return _coreApi.GetUserscriptGmProperty(scriptName, name);
        }

        /// <summary>
        /// Returns true without looking at any result from the core call, so callers cannot detect
        /// a failed write through this value.
        /// </summary>
        public bool SetValue(string scriptName, string name, string value)
        {
            _coreApi.SetUserscriptGmProperty(scriptName, name, value);

            return true;
        }

        /// <summary>
        /// As with SetValue, the true result is fixed and does not report whether the property
        /// existed.
        /// </summary>
        public bool DeleteValue(string scriptName, string name)
        {
            _coreApi.DeleteUserscriptGmProperty(scriptName, name);

            return true;
        }

        public Dictionary<string, string> GetUserscriptProperties(string scriptName)
        {
            return _coreApi.GetGmProperties(scriptName);
        }

        /// <summary>
        /// Clears GM properties for all userscripts at once, unlike the overload below, which is
        /// limited to one script name.
        /// </summary>
        public void Clear()
        {
            _coreApi.DeleteAllUserscriptsGmProperties();
        }

        public void Clear(string scriptName)
        {
            _coreApi.DeleteAllUserscriptGmProperties(scriptName);
        }
    }
}
