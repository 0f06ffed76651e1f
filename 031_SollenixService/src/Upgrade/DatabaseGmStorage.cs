/*
 * Keeps per-script name/value string properties as UserscriptGmStorage records in a preferences
 * mapper, keyed by script name. Every read or write first loads the record through GetOrCreate. If
 * the mapper gives null, GetOrCreate builds a new record for that script name. Writes change the
 * record's Properties dictionary and then save the whole record back under the same key. The
 * public methods, except GetUserscriptProperties, are marked Synchronized, so their
 * load-modify-save steps on one instance run one at a time. Clear removes every record of this
 * type, and Clear(scriptName) removes one.
 */
namespace Sollenix.Service.Upgrade
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using SolleNix.Utils.Orm;

    using Sollenix.Service.Userscripts;

    /// <inheritdoc cref="IGmStorage" />
    /// <summary>
    /// Gm storage database implementation. Used only for backward compatibility with old userscripts, left by previous 6.X versions
    /// </summary>
    [Obsolete("Don't use this storage, as it was used only in 6.X version and earlier, and now - only for compatibility reasons")]
    public class DatabaseGmStorage : IGmStorage
    {
        #region Private fields

        private readonly IPreferencesMapper preferencesMapper;

        #endregion

        #region Constructors

        public DatabaseGmStorage(IPreferencesMapper preferencesMapper)
        {
            this.preferencesMapper = preferencesMapper;
        }

        #endregion
        #region Public methods

        [MethodImpl(MethodImplOptions.Synchronized)]
        public string GetValue(string scriptName, string name)
        {
            var gmStorage = this.GetOrCreate(scriptName);

            // An absent name returns null, so an absent name and a stored null value look the same
            // to callers.
            if (gmStorage.Properties.ContainsKey(name))
            {
                return gmStorage.Properties[name];
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool SetValue(string scriptName, string name, string value)
        {
            var gmStorage = this.GetOrCreate(scriptName);

            // The indexer adds a new name or overwrites an existing one. Because the whole record
            // is then saved, a script with no record gets one here.
            gmStorage.Properties[name] = value;

            this.Set(scriptName, gmStorage);

            // Always reports success. A failure in the mapper would surface as an exception, not
            // as false.
            return true;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool DeleteValue(string scriptName, string name)
        {
            var gmStorage = this.GetOrCreate(scriptName);

            // Remove returns false for an absent name. The record is still saved, which also
            // stores an empty-of-this-name record for a script that had none.
            var ret = gmStorage.Properties.Remove(name);

            this.Set(scriptName, gmStorage);

            return ret;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Clear()
        {
            this.preferencesMapper.RemoveAll<UserscriptGmStorage>();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Clear(string scriptName)
        {
            this.Remove(scriptName);
        }

        #endregion

        #region Private methods

        private UserscriptGmStorage GetOrCreate(string scriptName)
        {
            // A newly built record is not saved here. It only persists if a later Set call writes
            // it.
            var userscriptGmStorage = this.preferencesMapper.GetValue<UserscriptGmStorage>(scriptName)
                                      ?? new UserscriptGmStorage { ScriptName = scriptName };

            return userscriptGmStorage;
        }

        /// <summary>
        /// Unlike the other public members this is not Synchronized. It never saves, even for an
        /// unknown script.
        /// </summary>
        public Dictionary<string, string> GetUserscriptProperties(string scriptName)
        {
            var gmStorage = this.GetOrCreate(scriptName);

            return gmStorage.Properties;
        }


        private void Set(string key, UserscriptGmStorage value)
        {
            this.preferencesMapper.SetValue(key, value, false);
        }

        private void Remove(string key)
        {
            this.preferencesMapper.Remove<UserscriptGmStorage>(key);
        }

        #endregion
    }
}
