namespace Sollenix.Service.Userscripts
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using Sollenix.Commons.Orm;
    using Sollenix.Filter.Userscripts;
    using PreferencesMapper = SolleNix.Utils.Orm.PreferencesMapper;

    /// <summary>
    /// Userscript GM storage
    /// </summary>
    public class DatabaseGmStorage : IGmStorage
    {
        #region Fields

        /// <summary>
        /// Preferences mapper
        /// </summary>
        private readonly PreferencesMapper preferencesMapper;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseGmStorage"/> class.
        /// </summary>
        /// <param name="preferencesMapper">Preferences mapper</param>
        public DatabaseGmStorage(PreferencesMapper preferencesMapper)
        {
            this.preferencesMapper = preferencesMapper;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets value
        /// </summary>
        /// <param name="scriptName">Userscript metadata community name</param>
        /// <param name="name">Value name</param>
        /// <returns>Value</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public string GetValue(string scriptName, string name)
        {
            // A script with no saved storage yields a fresh empty instance, so the lookup below
            // finds nothing and null is returned rather than an exception.
            UserscriptGmStorage storage = GetStorage(scriptName);
            if (storage.Properties.ContainsKey(name))
            {
                return storage.Properties[name];
            }

            return null;
        }

        /// <summary>
        /// Sets value to GM storage
        /// </summary>
        /// <param name="scriptName">Userscript community name</param>
        /// <param name="name">Value name</param>
        /// <param name="value">Value</param>
        /// <returns>True if success</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool SetValue(string scriptName, string name, string value)
        {
            // Read-modify-write of the whole storage object; the Synchronized attribute locks on
            // this instance, so concurrent setters on it cannot lose each other's keys.
            UserscriptGmStorage storage = this.GetStorage(scriptName);
            // The indexer adds a missing key or overwrites an existing one, so SetValue never
            // fails on duplicates.
            storage.Properties[name] = value;
            this.UpdateUserscriptStorage(scriptName, storage);
            return true;
        }

        /// <summary>
        /// Deletes value storage
        /// </summary>
        /// <param name="scriptName">Userscript name</param>
        /// <param name="name">Value name</param>
        /// <returns>True if success</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool DeleteValue(string scriptName, string name)
        {
            UserscriptGmStorage storage = this.GetStorage(scriptName);
            bool removed = storage.Properties.Remove(name);
            // The storage is written back even when nothing was removed, which persists an empty
            // storage for a script that had none.
            this.UpdateUserscriptStorage(scriptName, storage);
            return removed;
        }

        /// <summary>
        /// Clears the storage
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Clear()
        {
            // When Preferences.Clear() is executing - Clear() method of DatabaseGmStorage is called too.
            // We have to wait when it finished.
            this.preferencesMapper.RemoveAll<UserscriptGmStorage>();
        }

        /// <summary>
        /// Clears the userscript storage
        /// </summary>
        /// <param name="scriptName">Userscript metadata community name</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Clear(string scriptName)
        {
            this.Delete(scriptName);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets userscript storage
        /// </summary>
        /// <param name="scriptName">Userscript name</param>
        /// <returns>Storage</returns>
        private UserscriptGmStorage GetStorage(string scriptName)
        {
            // Callers rely on a non-null result; a new storage carries the script name so a later
            // write saves under the same key.
            UserscriptGmStorage storage = this.preferencesMapper.GetValue<UserscriptGmStorage>(scriptName) ?? new UserscriptGmStorage { ScriptName = scriptName };
            return storage;
        }

        /// <summary>
        /// Gets userscript properties
        /// </summary>
        /// <param name="scriptName">Userscript name</param>
        /// <returns>Properties</returns>
        public Dictionary<string, string> GetUserscriptProperties(string scriptName)
        {
            UserscriptGmStorage storage = this.GetStorage(scriptName);
            // Returns the live dictionary of a freshly loaded storage; changes to it are not saved
            // unless passed back through SetValue or DeleteValue.
            return storage.Properties;
        }

        /// <summary>
        /// Updates value
        /// </summary>
        /// <param name="scriptName">Userscript name</param>
        /// <param name="storage">Value</param>
        private void UpdateUserscriptStorage(string scriptName, UserscriptGmStorage storage)
        {
            // The script name is the preferences key, so each script has exactly one stored entry
            // that is replaced as a whole.
            this.preferencesMapper.SetValue(scriptName, storage);
        }

        /// <summary>
        /// Deletes the storage
        /// </summary>
        /// <param name="scriptName">Userscript name</param>
        private void Delete(string scriptName)
        {
            // Removes only this script's entry; Clear() without arguments removes every
            // UserscriptGmStorage entry.
            this.preferencesMapper.Remove<UserscriptGmStorage>(scriptName);
        }

        #endregion
    }
}
