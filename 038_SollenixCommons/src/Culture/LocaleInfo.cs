using System.Collections.Generic;

namespace Sollenix.Commons.Culture
{
    /// <summary>
    /// Localization info model
    /// </summary>
    public class LocaleInfo
    {
        /// <summary>
        /// A null countries argument becomes an empty list, so Countries is never null. Entries are
        /// compared with the lowercased country part of a culture name.
        /// </summary>
        public LocaleInfo(string shortName, string fullName, List<string> countries = null)
        {
            ShortName = shortName;
            FullName = fullName;
            Countries = countries ?? new List<string>();
        }

        /// <summary>
        /// Locale code
        /// </summary>
        public string ShortName { get; private set; }

        /// <summary>
        /// Locale display name
        /// </summary>
        public string FullName { get; private set; }

        /// <summary>
        /// Countries for which this locale is suitable
        /// </summary>
        public List<string> Countries { get; private set; }

        /// <summary>
        /// Shows FullName wherever the object is turned into text, for example in list controls.
        /// </summary>
        public override string ToString()
        {
            return FullName;
        }
    }
}
