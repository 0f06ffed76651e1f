using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// Resource helpers.
    /// </summary>
    public static class ResourcesUtils
    {
        /// <summary>
        /// The strings of the resource set for a language whose keys start with the prefix (a page's
        /// localization table). The two flags are those of ResourceManager.GetResourceSet.
        /// </summary>
        public static Dictionary<string, string> GetLocalizationResources(ResourceManager resourceManager,
            CultureInfo language, string prefix, bool createIfNotExists, bool tryParents)
        {
            var result = new Dictionary<string, string>();
            var resourceSet = resourceManager.GetResourceSet(language, createIfNotExists, tryParents);
            if (resourceSet == null)
            {
                return result;
            }

            foreach (DictionaryEntry entry in resourceSet)
            {
                var key = entry.Key as string;
                var value = entry.Value as string;
                if (key != null && value != null && key.StartsWith(prefix))
                {
                    result[key] = value;
                }
            }

            return result;
        }
    }
}
