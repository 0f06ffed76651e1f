/*
 * Describes one available language; equality and hashing use only LanguageCode, so two items with
 * the same code are treated as equal.
 */
using System.Runtime.Serialization;
using Sollenix.Commons.Utils;

namespace Sollenix.Global.Localization
{
    public class LocalizationItem
    {
        [DataMember]
        public string LanguageCode { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public string Description { get; set; }

        private bool Equals(LocalizationItem other)
        {
            return !other.IsNull() && (other.LanguageCode == LanguageCode);
        }

        public override bool Equals(object obj)
        {
            // The as-cast yields null for objects that are not a LocalizationItem, and the private
            // overload checks that with IsNull.
            return Equals(obj as LocalizationItem);
        }

        public override int GetHashCode() => LanguageCode.GetHashCode();
    }
}
