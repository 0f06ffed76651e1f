using System.Globalization;
using System.Runtime.Serialization;
using SolleNix.Utils.Workaround;
using Newtonsoft.Json;

namespace Sollenix.Global.Model.Userscripts
{
    /// <summary>
    /// Represents a userscript localized value (title, description, etc)
    /// </summary>
    [DataContract]
    public class UserscriptLocalizationItem
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="UserscriptLocalizationItem"/> class.
        /// </summary>
        /// <param name="languageCode">The language code.</param>
        /// <param name="value">The value.</param>
        public UserscriptLocalizationItem(string languageCode, string value)
        {
            // The code is normalized before the CultureInfo is built. Any code containing an
            // underscore is replaced outright with "zh-CN", whatever language it named.
            languageCode = FixLanguageCode(ref languageCode);
            // A null code throws in FixLanguageCode, and a code that CultureInfo does not
            // recognize throws here.
            this.Culture = new CultureInfo(languageCode);
            this.Value = value;
        }

        /// <summary>
        /// Any underscore, as in "pt_BR", maps to Chinese (China). The ref parameter and the return
        /// value carry the same string.
        /// </summary>
        [TempWorkaround("Remove once https://tracker.example/browse/AG-19006 implemented")]
        private static string FixLanguageCode(ref string languageCode)
        {
            if (languageCode.Contains("_"))
            {
                languageCode = "zh-CN";
            }

            return languageCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserscriptLocalizationItem"/> class.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value.</param>
        [JsonConstructor]
        public UserscriptLocalizationItem(CultureInfo culture, string value)
        {
            // The JSON path uses this overload, so deserialized items skip the language-code
            // normalization applied by the string constructor.
            this.Culture = culture;
            this.Value = value;
        }

        #endregion Constructors

        #region Properties
        
        /// <summary>
        /// Gets the culture info
        /// </summary>
        [DataMember]
        public CultureInfo Culture { get; private set; }

        /// <summary>
        /// Gets the value for this culture info
        /// </summary>
        [DataMember]
        public string Value { get; private set; }

        #endregion Properties

        #region Overriden methods

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The other object to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        protected bool Equals(UserscriptLocalizationItem other)
        {
            // CultureInfo equality is compared by culture name, so items built from the same code
            // are equal; two null cultures also count as equal.
            return Equals(this.Culture, other.Culture) && this.Value == other.Value;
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
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // The exact runtime types must match, so a subclass instance never equals a base
            // instance.
            return obj.GetType() == this.GetType() && this.Equals((UserscriptLocalizationItem)obj);
        }

        /// <summary>
        /// Serves as a hash function for this type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The culture hash is multiplied by 397 before the value hash is XORed in, so
                // swapping culture and value does not collide. A null on either side contributes
                // 0.
                return ((this.Culture != null ? this.Culture.GetHashCode() : 0) * 397) ^ (this.Value != null ? this.Value.GetHashCode() : 0);
            }
        }

        #endregion Overriden methods
    }
}
