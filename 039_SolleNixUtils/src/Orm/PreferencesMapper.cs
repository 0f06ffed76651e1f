/*
 * Stores typed preferences as JSON in PreferenceEntry rows through a DataMapper taken from the
 * MappingController. Each row key is the type's full name, a colon, then the caller's key, so one
 * key can hold one value per type and reads must name that type. Stores not marked silent,
 * successful Remove calls and every RemoveAll call raise Changed.
 */
namespace SolleNix.Utils.Orm
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class PreferencesMapper
    {
        private readonly MappingController mappingController;
        private readonly DataMapper<PreferenceEntry> preferenceDataMapper;

        public EventHandler<UnhandledExceptionEventArgs> Exception;

        /// <summary>
        /// Raised after a value is stored (unless silently) or removed.
        /// </summary>
        public event EventHandler Changed;

        internal PreferencesMapper(MappingController mappingController)
        {
            this.mappingController = mappingController;
            this.preferenceDataMapper = mappingController.GetMapper<PreferenceEntry>();
        }

        public void SetValue(dynamic key, dynamic value, bool isSilent = false)
        {
            // The value's own type scopes the key, so GetValue<T> must ask with that type.
            Type type = ((object)value).GetType();
            // Example: key "size" with int value 5 gives Key "System.Int32:size", Type
            // "System.Int32" and Value "5".
            var entry = new PreferenceEntry
            {
                Key = GetTypedKey(type, Convert.ToString(key)),
                Type = GetTypeName(type),
                Value = JsonConvert.SerializeObject((object)value)
            };

            // Select returning null means no row exists yet, so the entry is inserted; otherwise
            // the existing row is overwritten.
            if (this.preferenceDataMapper.Select(entry.Key) == null)
                this.preferenceDataMapper.Insert(entry);
            else
                this.preferenceDataMapper.Update(entry);

            if (!isSilent)
                NotifyChanged();
        }

        public T GetValue<T>(dynamic key)
        {
            // Casting the key to object binds this call at compile time instead of through dynamic
            // dispatch.
            return GetValue<T>((object)key, default(T));
        }

        public T GetValue<T>(dynamic key, T defaultValue)
        {
            PreferenceEntry entry = this.preferenceDataMapper.Select(GetTypedKey<T>(Convert.ToString(key)));
            // A missing row yields defaultValue; a row that is found is deserialized from its JSON
            // text as T.
            return entry == null ? defaultValue : JsonConvert.DeserializeObject<T>(entry.Value);
        }

        public List<T> GetValues<T>()
        {
            return GetEntries<T>().Select(e => JsonConvert.DeserializeObject<T>(e.Value)).ToList();
        }

        public Dictionary<string, object> GetProperties<T>(dynamic key)
        {
            PreferenceEntry entry = this.preferenceDataMapper.Select(GetTypedKey<T>(Convert.ToString(key)));
            if (entry == null)
                return null;
            // JObject.Parse throws when the stored JSON is not an object, such as "5" for an int,
            // so this suits only object-valued preferences.
            return JObject.Parse(entry.Value).Properties().ToDictionary(p => p.Name, p => p.Value.ToObject<object>());
        }

        public List<string> GetKeys<T>()
        {
            string prefix = GetTypedKey<T>(string.Empty);
            // Example: for T int the prefix is "System.Int32:", so "System.Int32:size" gives back
            // "size".
            return GetEntries<T>().Select(e => e.Key.Substring(prefix.Length)).ToList();
        }

        public bool Remove<T>(dynamic key)
        {
            PreferenceEntry entry = this.preferenceDataMapper.Select(GetTypedKey<T>(Convert.ToString(key)));
            if (entry == null)
                return false;
            this.preferenceDataMapper.Delete(entry);
            NotifyChanged();
            return true;
        }

        public void RemoveAll<T>()
        {
            foreach (var entry in GetEntries<T>())
                this.preferenceDataMapper.Delete(entry);
            // Changed is raised even when no rows matched.
            NotifyChanged();
        }

        public bool ContainsKey<T>(string key)
        {
            // Unlike the other lookups, the key is already a string and is used without
            // conversion.
            return this.preferenceDataMapper.Select(GetTypedKey<T>(key)) != null;
        }

        private string GetTypedKey<T>(string key)
        {
            return GetTypedKey(typeof(T), key);
        }

        private void NotifyChanged()
        {
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        private static string GetTypedKey(Type type, string key)
        {
            return GetTypeName(type) + ":" + key;
        }

        private List<PreferenceEntry> GetEntries<T>()
        {
            // Matches the exact type name, so a value stored under a derived runtime type is not
            // listed under its base type.
            return this.preferenceDataMapper.SelectWhere("\"type\"=?", GetTypeName(typeof(T)));
        }

        private static string GetTypeName(Type type)
        {
            return type.FullName;
        }
    }
}
