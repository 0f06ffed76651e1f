namespace Sollenix.Commons.Model.Browsers
{
    using System.Runtime.Serialization;

    using SolleNix.Utils.Json;

    using Sollenix.Commons.Resources;

    using Newtonsoft.Json;

    /// <summary>Represents extension manifest.</summary>
    /// <remarks>
    /// We do manual parse because extension manifest can't be parsed by standard DataContractSerializer.
    /// https://developer.chrome.com/extensions/runtime#method-getBackgroundPage.
    /// </remarks>
    [DataContract]
    public class ExtensionManifest
    {
        /// <summary>
        /// Version of extension manifest
        /// </summary>
        private string version;

        /// <summary>
        /// Name of extension manifest
        /// </summary>
        private string name;

        /// <summary>
        /// State of extension manifest (enabled or disabled)
        /// </summary>
        private string state;

        /// <summary>
        /// Gets version of extension manifest
        /// </summary>
        [JsonProperty("version")]
        [DataMember]
        public string Version
        {
            get
            {
                return version;
            }

            set
            {
                version = value;
            }
        }

        /// <summary>
        /// Gets name of extension manifest
        /// </summary>
        [JsonProperty("name")]
        [DataMember]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Gets state of extension manifest
        /// </summary>
        [JsonProperty("state")]
        [DataMember]
        public string State
        {
            get
            {
                return state;
            }

            set
            {
                state = value;
            }
        }

        /// <summary>
        /// The comparison is exact and case-sensitive against Strings.EnabledState. A null state
        /// counts as disabled.
        /// </summary>
        public bool IsEnabled => State == Strings.EnabledState;

        /// <summary>To string.</summary>
        /// <returns>String.</returns>
        public override string ToString()
        {
            var strResult = new System.Text.StringBuilder();

            strResult.Append(GetType().Name);
            strResult.Append(": ");

            // The manifest is written as indented JSON after the type name, for example
            // "ExtensionManifest: {...}".
            var serializedString = JsonUtilsExt.Serialize(this, Formatting.Indented);
            strResult.Append(serializedString);
            return strResult.ToString();
        }

        /// <summary>
        /// Check objects on equals
        /// </summary>
        /// <param name="obj">Object to check</param>
        /// <returns>True if objects are equals. False otherwise</returns>
        public override bool Equals(object obj)
        {
            // The type check uses is, so subclasses compare by the same fields.
            return obj is ExtensionManifest && this.Equals((ExtensionManifest)obj);
        }

        /// <summary>
        /// Check objects on equals
        /// </summary>
        /// <param name="other">Object to check</param>
        /// <returns>True if objects are equals. False otherwise</returns>
        protected bool Equals(ExtensionManifest other)
        {
            // State is left out, so the same extension still compares equal whether it is enabled
            // or disabled.
            return string.Equals(this.Version, other.Version)
                   && string.Equals(this.Name, other.Name);
        }

        /// <summary>
        /// Gets hash code of object
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash uses only Name and Version, the same fields as Equals. State must not
                // be added to one without the other.
                return ((this.Name == null ? 0 : this.Name.GetHashCode()) * 397)
                       ^ (this.Version == null ? 0 : this.Version.GetHashCode());
            }
        }
    }
}
