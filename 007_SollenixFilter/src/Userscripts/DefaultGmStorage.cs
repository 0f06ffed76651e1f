/*
 * Keeps per-script string key/value storage in memory, holding one inner dictionary per script
 * name in a shared outer map. GetValue, SetValue and DeleteValue all go through
 * GetUserscriptProperties, so even a read creates an empty entry for an unknown script. Errors in
 * those three are logged and returned as null or false instead of being thrown. The Clear
 * overloads empty either the whole map or one script's entry.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Utils;

namespace Sollenix.Filter.Userscripts
{
    public class DefaultGmStorage : IGmStorage
    {
        readonly Dictionary<string, Dictionary<string, string>> m_PropertiesMap = new Dictionary<string, Dictionary<string, string>>();

        public string GetValue(string scriptName, string name)
        {
            try
            {
                var userscriptProperties = GetUserscriptProperties(scriptName);
                // A missing key returns null, the same as a stored null value, so callers cannot
                // tell the two cases apart.
                if (!userscriptProperties.ContainsKey(name))
                {
                    return null;
                }
                return userscriptProperties[name];
            }
            catch (Exception ex)
            {
                Logger.Error("Error while getting name from GM_Storage: {0}", ex);
            }
            return null;
        }

        public bool SetValue(string scriptName, string name, string value)
        {
            try
            {
                var userscriptProperties = GetUserscriptProperties(scriptName);
                // Assigning through the indexer overwrites an existing value, where Add would
                // throw on a duplicate key.
                userscriptProperties[name] = value;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("Error while setting name from GM_Storage: {0}", ex);
            }
            return false;
        }

        public bool DeleteValue(string scriptName, string name)
        {
            try
            {
                var userscriptProperties = GetUserscriptProperties(scriptName);
                // Remove returns false for an absent key, and that result goes straight to the
                // caller.
                return userscriptProperties.Remove(name);
            }
            catch (Exception ex)
            {
                Logger.Error("Error while deleting name from GM_Storage: {0}", ex);
            }
            return false;
        }

        /// <summary>
        /// Returns the stored inner dictionary itself, so any change a caller makes to it changes
        /// the stored values. A null scriptName makes ContainsKey throw, and the three wrappers
        /// catch and log that.
        /// </summary>
        public Dictionary<string, string> GetUserscriptProperties(string scriptName)
        {
            if (!m_PropertiesMap.ContainsKey(scriptName))
            {
                m_PropertiesMap.Add(scriptName, new Dictionary<string, string>());
            }
            return m_PropertiesMap[scriptName];
        }

        public void Clear()
        {
            m_PropertiesMap.Clear();
        }

        /// <summary>
        /// After removal, the next access for this script creates a fresh empty dictionary.
        /// </summary>
        public void Clear(string scriptName)
        {
            m_PropertiesMap.Remove(scriptName);
        }
    }
}
