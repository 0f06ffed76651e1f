/*
 * Static lookup from filter ids to names, shared process-wide; registering and unregistering leave
 * the dictionary unchanged.
 */
using System.Collections.Generic;

namespace Sollenix.Global.Localization
{
    public class LocalizationHelper
    {
        private static readonly Dictionary<int, string> FiltersNames = new Dictionary<int, string>();

        public static void RegisterFilter(int filterId, string name)
        {
        }

        public static void UnregisterFilter(int filterId)
        {
        }

        public static string GetFilterNameByFilterId(int filterId)
        {
            // Null for every id, registered or not.
            return null;
        }
    }
}
