namespace SolleNix.Utils.Orm
{
    using System;
    using System.Collections.Generic;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Typed key, type and value access over the preference table; the type parameter scopes keys,
    /// so equal keys of different types stay separate.
    /// </summary>
    public class PreferencesMapper
    {
        private readonly MappingController mappingController;
        private readonly DataMapper<PreferenceEntry> preferenceDataMapper;

        public EventHandler<UnhandledExceptionEventArgs> Exception;

        internal PreferencesMapper(MappingController mappingController)
        {
        }

        /// <summary>
        /// isSilent lets a caller store a value without raising a change notification.
        /// </summary>
        public void SetValue(dynamic key, dynamic value, bool isSilent = false)
        {
        }

        public T GetValue<T>(dynamic key)
        {
            return default(T);
        }

        /// <summary>
        /// The defaultValue overload exists for keys that have no stored value.
        /// </summary>
        public T GetValue<T>(dynamic key, T defaultValue)
        {
            return default(T);
        }

        public List<T> GetValues<T>()
        {
            return default(List<T>);
        }

        public Dictionary<string, object> GetProperties<T>(dynamic key)
        {
            return default(Dictionary<string, object>);
        }

        public List<string> GetKeys<T>()
        {
            return default(List<string>);
        }

        /// <summary>
        /// Returns a flag so callers can tell whether a value was removed.
        /// </summary>
        public bool Remove<T>(dynamic key)
        {
            return true;
        }

        public void RemoveAll<T>()
        {
        }

        public bool ContainsKey<T>(string key)
        {
            return true;
        }

        /// <summary>
        /// Combines the key with the type so lookups match the composite primary key.
        /// </summary>
        private string GetTypedKey<T>(string key)
        {
            return default(string);
        }

        private void NotifyChanged()
        {
        }

        private static string GetTypeName(Type type)
        {
            return default(string);
        }
    }
}
