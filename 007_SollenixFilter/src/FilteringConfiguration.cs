/*
 * Holds the settings FilteringManager.Configure reads to build its filters, with AdBlockerFilters
 * mapping a filter id to its rule lines. Leaving the parental control, stealth mode or
 * safebrowsing settings null, or both AdBlockerFilters and Userscripts null, leaves the matching
 * filter unbuilt.
 */
using System.Collections.Generic;
using Sollenix.Filter.ParentalControl;
using Sollenix.Filter.Userscripts;
using Sollenix.Safebrowsing;
using Sollenix.Filter.StealthMode;

namespace Sollenix.Filter
{
    public class FilteringConfiguration
    {
        public Dictionary<int, List<string>> AdBlockerFilters { get; set; }

        public SafebrowsingApi SafebrowsingApi { get; set; }

        public List<SafebrowsingList> SafebrowsingLists { get; set; }

        public bool IsAnonymousStatisticEnabled { get; set; }

        public List<IUserscript> Userscripts { get; set; }

        public IGmStorage GmStorage { get; set; }

        public ParentalControlConfiguration ParentalControlConfiguration { get; set; }

        public StealthModeConfiguration StealthModeConfiguration { get; set; }

        public Dictionary<string, string> AuthorizedApiTokens { get; set; }
    }
}
