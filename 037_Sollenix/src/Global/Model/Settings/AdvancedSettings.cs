/*
 * Stores loosely typed settings as a list of key/value entries and reads them back through typed
 * getters. Each getter falls back to a caller-supplied default when the key is missing or the
 * stored value has another type. Reads go through Get, which takes the first entry whose key
 * matches. Writes go through the private Set, which updates that entry in place or appends a new
 * one, so keys stay unique as long as entries are added only through Set. Copy rebuilds a new
 * instance entry by entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using System;
using System.Reflection;
using SolleNix.Utils.Json;
using Sollenix.Commons.Model.Settings;
using Sollenix.Commons.Utils;
using JetBrains.Annotations;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    [PublicAPI]
    [Obfuscation(Exclude = true)]
    [Obsolete("This type is obsolete and should be removed after it is migrated to WindowsAdvancedSettings")]
    public class AdvancedSettings
    {
        /// <summary>
        /// The JSON name is pinned to the field name, so renaming the field does not change the
        /// serialized key.
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "m_AdvancedSettingsEntries")]
        private readonly List<AdvancedSettingsEntry> m_AdvancedSettingsEntries;

        public AdvancedSettings()
        {
            m_AdvancedSettingsEntries = new List<AdvancedSettingsEntry>();
        }

        public List<AdvancedSettingsEntry> AdvancedSettingsEntries
        {
            get { return m_AdvancedSettingsEntries; }
        }

        [CanBeNull]
        public object Get([NotNull] string key)
        {
            var entry = m_AdvancedSettingsEntries.FirstOrDefault(setting => setting.Key == key);
            return entry?.Value;
        }

        /// <summary>
        /// An absent key or a stored value that is not a bool yields defaultValue, which is false
        /// unless the caller passes another value, null included.
        /// </summary>
        [CanBeNull]
        public bool? GetNullableBool([NotNull] string key, bool? defaultValue = false)
        {
            var value = Get(key) as bool?;
            if (!value.HasValue)
            {
                return defaultValue;
            }

            return value;
        }

        [CanBeNull]
        public string GetString([NotNull] string key, [CanBeNull]string defaultValue = default(string))
        {
            return Get(key) as string ?? defaultValue;
        }

        /// <summary>
        /// Only a stored string is parsed. A key holding a boxed number returns defaultValue, and
        /// so do strings such as "-1" or "4294967296" that fall outside uint.
        /// </summary>
        [CanBeNull]
        public uint? GetUint([NotNull] string key, uint? defaultValue = default(uint?))
        {
            if (!uint.TryParse(Get(key) as string, out var value))
            {
                return defaultValue;
            }

            return value;
        }

        /// <summary>
        /// The cast succeeds only when the stored object is a List&lt;string&gt;; a string array,
        /// for example, returns defaultValue.
        /// </summary>
        [CanBeNull]
        public List<string> GetStringsList([NotNull] string key, [CanBeNull] List<string> defaultValue = null)
        {
            return Get(key) as List<string> ?? defaultValue;
        }

        public void Set(AdvancedSettingsEntry advancedSettingsEntry)
        {
            Set(advancedSettingsEntry.Key, advancedSettingsEntry.Value);
        }

        /// <summary>
        /// Updating the matching entry in place means any caller holding that entry object sees the
        /// new value; only an unmatched key adds a new entry.
        /// </summary>
        private void Set(string key, object value)
        {
            var entry = m_AdvancedSettingsEntries.FirstOrDefault(setting => setting.Key == key);
            if (entry != null)
            {
                entry.Value = value;
                return;
            }

            entry = new AdvancedSettingsEntry(key, value);
            m_AdvancedSettingsEntries.Add(entry);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetType().Name);
            sb.Append(' ');
            sb.Append(this.Serialize(Newtonsoft.Json.Formatting.Indented));
            return sb.ToString();
        }

        /// <summary>
        /// Builds fresh entries through Set, so later Set calls on the copy leave the source's
        /// entry objects alone. If the source list holds duplicate keys, they collapse into one
        /// entry carrying the last value.
        /// </summary>
        public AdvancedSettings Copy()
        {
            var newObj = new AdvancedSettings();

            foreach (var entry in m_AdvancedSettingsEntries)
            {
                newObj.Set(entry.Key, entry.Value);
            }
            return newObj;
        }
    }
}
