/*
 * Stores each preference as one row whose key is the value's type name and the given key joined by
 * a colon, with the value run through the serializer given at construction. Writes look the row up
 * by that key and insert or update; reads and removals rebuild the same key from the requested
 * type T, so a value is found only when T is exactly the type it was stored as. Writes and
 * removals raise Changed through NotifyChanged, except silent writes and removals that find
 * nothing.
 */
namespace SolleNix.Utils.Orm
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SolleNix.Utils.Serializers;

    /// <summary>
    /// Preferences mapper whose values are stored through a serializer (JSON text or protobuf bytes); the key is
    /// scoped by the value's type name, as in PreferencesMapper.
    /// </summary>
    public class PreferencesMapper<TValue> : IPreferencesMapper
    {
        private readonly DataMapper<PreferenceEntry<TValue>> preferenceDataMapper;
        private readonly ISerializer<TValue> serializer;

        /// <summary>
        /// Raised after a value is stored (unless silently) or removed.
        /// </summary>
        public event EventHandler Changed;

        internal PreferencesMapper(MappingController mappingController, ISerializer<TValue> serializer)
        {
            this.serializer = serializer;
            this.preferenceDataMapper = mappingController.GetMapper<PreferenceEntry<TValue>>();
        }

        public void SetValue(dynamic key, dynamic value, bool isSilent = false)
        {
            Store((object)key, (object)value);
            if (!isSilent)
                NotifyChanged();
        }

        public void SetValues(IEnumerable<KeyValuePair<object, object>> values, bool isSilent = false)
        {
            foreach (var pair in values)
                Store(pair.Key, pair.Value);
            // A batch raises Changed once, after all pairs are stored.
            if (!isSilent)
                NotifyChanged();
        }

        public T GetValue<T>(dynamic key)
        {
            PreferenceEntry<TValue> entry = this.preferenceDataMapper.Select(GetTypedKey(typeof(T), Convert.ToString((object)key)));
            // A missing row gives default(T), e.g. 0 for int, not an error.
            return entry == null ? default(T) : (T)this.serializer.Deserialize(entry.Value, typeof(T));
        }

        public List<T> GetValues<T>()
        {
            return GetEntries(typeof(T)).Select(e => (T)this.serializer.Deserialize(e.Value, typeof(T))).ToList();
        }

        public bool Remove<T>(dynamic key)
        {
            PreferenceEntry<TValue> entry = this.preferenceDataMapper.Select(GetTypedKey(typeof(T), Convert.ToString((object)key)));
            if (entry == null)
                return false;
            this.preferenceDataMapper.Delete(entry);
            NotifyChanged();
            return true;
        }

        public void RemoveAll<T>()
        {
            foreach (var entry in GetEntries(typeof(T)))
                this.preferenceDataMapper.Delete(entry);
            // Raised even when no entry of the type existed.
            NotifyChanged();
        }

        public bool ContainsKey<T>(string key)
        {
            return this.preferenceDataMapper.Select(GetTypedKey(typeof(T), key)) != null;
        }

        private void Store(object key, object value)
        {
            // The key scope comes from the runtime type: SetValue("a", 5) stores "System.Int32:a",
            // which GetValue<long>("a") does not find. A null value has no type and throws here.
            Type type = value.GetType();
            var entry = new PreferenceEntry<TValue>
            {
                Key = GetTypedKey(type, Convert.ToString(key)),
                Type = type.FullName,
                Value = this.serializer.Serialize(value)
            };

            // Looked up by the Key column alone; the Type column repeats the scope already in the
            // key.
            if (this.preferenceDataMapper.Select(entry.Key) == null)
                this.preferenceDataMapper.Insert(entry);
            else
                this.preferenceDataMapper.Update(entry);
        }

        private List<PreferenceEntry<TValue>> GetEntries(Type type)
        {
            return this.preferenceDataMapper.SelectWhere("\"type\"=?", type.FullName);
        }

        private void NotifyChanged()
        {
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        private static string GetTypedKey(Type type, string key)
        {
            return type.FullName + ":" + key;
        }
    }
}
