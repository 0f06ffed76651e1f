using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Json;

namespace Sollenix.Service.Helper
{
    /// <summary>
    /// Merges settings in their raw JSON form (plain dictionaries, as JsonUtilsExt.ToDictionary
    /// gives them) before they are deserialized, so that a field changed inside a scheme version is
    /// not lost. Written from its callers: SettingsImportService (an archive over the current
    /// settings) and EntireConfigurationService (exported JSON over the configuration JSON).
    /// </summary>
    public static class RawSettingsUpdateHelper
    {
        /// <summary>
        /// Returns the JSON of the current settings with the new settings laid over them: a value
        /// present in the new settings wins, objects merge key by key, and on upgrade the keys
        /// named in <paramref name="preservedKeys"/> keep their current value.
        /// </summary>
        public static string UpdateSettings(Dictionary<string, object> currentSettings, Dictionary<string, object> newSettings, bool isUpgrade, List<string> preservedKeys)
        {
            var preserved = isUpgrade && preservedKeys != null
                ? new HashSet<string>(preservedKeys.Where(key => !string.IsNullOrEmpty(key)))
                : new HashSet<string>();
            return Merge(currentSettings ?? new Dictionary<string, object>(), newSettings, preserved).JsonStringify();
        }

        private static Dictionary<string, object> Merge(Dictionary<string, object> current, Dictionary<string, object> update, HashSet<string> preserved)
        {
            var result = new Dictionary<string, object>(current);
            if (update == null)
            {
                return result;
            }

            foreach (var pair in update)
            {
                if (pair.Value == null || (preserved.Contains(pair.Key) && result.ContainsKey(pair.Key)))
                {
                    continue;
                }

                result[pair.Key] = result.TryGetValue(pair.Key, out var old) && old is Dictionary<string, object> oldObject && pair.Value is Dictionary<string, object> newObject
                    ? Merge(oldObject, newObject, preserved)
                    : pair.Value;
            }

            return result;
        }
    }
}
