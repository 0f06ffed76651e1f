namespace Sollenix.Commons.Model.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.Serialization;

    using SolleNix.Utils.Base.Collections;

    using Newtonsoft.Json;

    /// <summary>
    /// Advanced Settings entry
    /// </summary>
    [DataContract]
    [Obfuscation(Exclude = true)]
    [Obsolete("Use WindowsAdvancedSettings instead")]
    public class AdvancedSettingsEntry
    {
        /// <summary>
        /// Advanced setting, boolean value
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "m_AdvancedSettingBool")]
        private bool? m_AdvancedSettingBool;

        /// <summary>
        /// Advanced setting, string value
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "m_AdvancedSettingString")]
        private string m_AdvancedSettingString;

        /// <summary>
        /// Advanced setting, multiline value
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "m_AdvancedSettingStringMultiLine")]
        private List<string> m_AdvancedSettingStringMultiLine;

        /// <summary>
        /// Dropbox advanced setting
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "m_AdvancedSettingDropBox")]
        private AdvancedSettingDropBox m_AdvancedSettingDropBox;

        /// <summary>
        /// Key/Name setting
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "m_AdvancedSettingKey")]
        private string m_AdvancedSettingKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedSettingsEntry"/> class.
        /// </summary>
        public AdvancedSettingsEntry()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedSettingsEntry"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public AdvancedSettingsEntry(string key, object value)
        {
            this.m_AdvancedSettingKey = key;
            this.SetValue(value);
            // Every entry built from a key and value starts as enabled. Entries created by the
            // parameterless constructor or by deserialization keep false unless the data sets the
            // flag.
            this.IsEnabled = true;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        public string Key
        {
            get
            {
                return this.m_AdvancedSettingKey;
            }

            set
            {
                this.m_AdvancedSettingKey = value;
            }
        }

        /// <summary>
        /// Gets value of stored bool, string or string multiLine
        /// </summary>
        public object Value
        {
            get
            {
                return this.GetValue();
            }

            set
            {
                this.SetValue(value);
            }
        }

        /// <summary>
        /// Gets or sets if setting written to registry or not.
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "IsEnabled")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Returns the stored value
        /// </summary>
        /// <returns>Object of value</returns>
        private object GetValue()
        {
            // Reads the value slots in priority order: string, then lines, then dropdown, then the
            // nullable bool. If more than one slot is filled, the earlier one hides the later
            // ones.
            if (this.m_AdvancedSettingString != null)
            {
                return this.m_AdvancedSettingString;
            }

            if (this.m_AdvancedSettingStringMultiLine != null)
            {
                return this.m_AdvancedSettingStringMultiLine;
            }

            if (this.m_AdvancedSettingDropBox != null)
            {
                return this.m_AdvancedSettingDropBox;
            }

            // The result is a boxed bool, or null when nothing has been stored.
            return this.m_AdvancedSettingBool;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetValue(object value)
        {
            // Only null clears every slot. A new non-null value fills its own slot and leaves the
            // others as they were, so a stale string still wins in GetValue over a newer bool.
            if (value == null)
            {
                this.m_AdvancedSettingBool = null;
                this.m_AdvancedSettingString = null;
                this.m_AdvancedSettingDropBox = null;
                this.m_AdvancedSettingStringMultiLine = null;
                return;
            }

            // A boxed bool unboxes here. Any other value type, such as an int, fails every check
            // below and is ignored without an error.
            var boolValue = value as bool?;
            if (boolValue != null)
            {
                this.m_AdvancedSettingBool = boolValue;
                return;
            }

            var stringValue = value as string;
            if (stringValue != null)
            {
                this.m_AdvancedSettingString = stringValue;
                return;
            }

            // Only an exact List<string> is accepted, so an array or another IEnumerable<string>
            // falls through and is dropped.
            var multiLineValue = value as List<string>;
            if (multiLineValue != null)
            {
                this.m_AdvancedSettingStringMultiLine = multiLineValue;
                return;
            }

            var advancedSettingDropBox = value as AdvancedSettingDropBox;
            if (advancedSettingDropBox != null)
            {
                this.m_AdvancedSettingDropBox = advancedSettingDropBox;
                return;
            }
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        public override string ToString()
        {
            var val = this.GetValue();
            // Example: a multiline value of "a" and "b" gives "Key : a, b". A boxed bool prints as
            // "True" or "False", and no value prints as "Key : ".
            var valStr = val == null
                ? string.Empty
                : val is IEnumerable<object>
                ? string.Join(", ", (val as IEnumerable<object>)) :
                val.ToString();
            return this.Key + " : " + valStr;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var other = obj as AdvancedSettingsEntry;
            return other != null && this.Equals(other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="AdvancedSettingsEntry" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The other advanced settings entry.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="AdvancedSettingsEntry" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        private bool Equals(AdvancedSettingsEntry other)
        {
            // The key and every value slot must match. The lines are compared through
            // CollectionUtils, while the dropdown falls back to its own Equals.
            return this.m_AdvancedSettingBool == other.m_AdvancedSettingBool && string.Equals(this.m_AdvancedSettingString, other.m_AdvancedSettingString) && CollectionUtils.CollectionsEquals(this.m_AdvancedSettingStringMultiLine, other.m_AdvancedSettingStringMultiLine) && object.Equals(this.m_AdvancedSettingDropBox, other.m_AdvancedSettingDropBox) && string.Equals(this.m_AdvancedSettingKey, other.m_AdvancedSettingKey);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = this.m_AdvancedSettingBool.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.m_AdvancedSettingString != null ? this.m_AdvancedSettingString.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.m_AdvancedSettingKey != null ? this.m_AdvancedSettingKey.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.m_AdvancedSettingDropBox != null ? this.m_AdvancedSettingDropBox.GetHashCode() : 0);
                // Only the line count goes into the hash, not the lines themselves, so lists of
                // equal length share hash buckets. Equal lists still always hash alike.
                hashCode = (hashCode * 397) ^ (this.m_AdvancedSettingStringMultiLine != null ? this.m_AdvancedSettingStringMultiLine.Count : 0);

                return hashCode;
            }
        }
    }

    /// <summary>
    /// Advanced Settings DropBox
    /// </summary>
    [DataContract]
    [Obfuscation(Exclude = true)]
    public class AdvancedSettingDropBox
    {
        /// <summary>
        /// Index of combobox
        /// </summary>
        [JsonProperty(PropertyName = "m_SelectedIndex")]
        [DataMember]
        private int m_SelectedIndex;

        /// <summary>
        /// Full name of the source enum type
        /// </summary>
        [JsonProperty(PropertyName = "m_SourceEnumType")]
        [DataMember]
        private string m_SourceEnumType;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedSettingDropBox"/> class.
        /// </summary>
        /// <remarks>For import/export configuration</remarks>
        public AdvancedSettingDropBox()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedSettingDropBox"/> class.
        /// </summary>
        /// <param name="selectedIndex">Index of the selected.</param>
        /// <param name="sourceEnumType">Type of the source enum.</param>
        public AdvancedSettingDropBox(int selectedIndex, Type sourceEnumType)
        {
            this.SelectedIndex = selectedIndex;
            this.SourceEnumType = sourceEnumType;
        }

        /// <summary>
        /// Gets the index of the selected.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this.m_SelectedIndex;
            }

            private set
            {
                this.m_SelectedIndex = value;
            }
        }

        /// <summary>
        /// Gets the type of the source enum.
        /// </summary>
        public Type SourceEnumType
        {
            get
            {
                // Only the type's full name is stored, so it survives serialization. The Type
                // object is looked up again on every read.
                if (this.m_SourceEnumType == null)
                {
                    return null;
                }

                return GetEnumType(this.m_SourceEnumType);
            }

            set
            {
                if (value == null)
                {
                    this.m_SourceEnumType = null;
                    return;
                }

                // FullName leaves out the assembly, so if two loaded assemblies define the same
                // name, the first one that is an enum wins.
                this.m_SourceEnumType = value.FullName;
            }
        }

        /// <summary>
        /// Gets the type of the enum.
        /// </summary>
        /// <param name="enumName">Name of the enum.</param>
        /// <returns>Type of enum, or null if it is not found</returns>
        private static Type GetEnumType(string enumName)
        {
            // Only assemblies already loaded into the current AppDomain are searched. If the
            // defining assembly is not loaded yet, the result is null.
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = asm.GetType(enumName);
                if (type != null && type.IsEnum)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var other = obj as AdvancedSettingDropBox;
            if (other == null)
            {
                return false;
            }

            return this.Equals(other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="AdvancedSettingDropBox" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The other advanced settings drop box</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="AdvancedSettingDropBox" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        private bool Equals(AdvancedSettingDropBox other)
        {
            if (other == null)
            {
                return false;
            }

            // Compares the stored type name as text, so equality never needs the enum type to be
            // loaded.
            return string.Equals(this.m_SourceEnumType, other.m_SourceEnumType) && this.m_SelectedIndex == other.m_SelectedIndex;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            return (this.m_SelectedIndex.GetHashCode() * 397) ^ (this.m_SourceEnumType != null ? this.m_SourceEnumType.GetHashCode() : 0);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The index is parsed as the enum's underlying numeric value. For example, index 2
            // gives the member whose value is 2, or "2" when no member has that value. A null
            // SourceEnumType makes Enum.Parse throw.
            return Enum.Parse(this.SourceEnumType, this.m_SelectedIndex.ToString()).ToString();
        }
    }
}
