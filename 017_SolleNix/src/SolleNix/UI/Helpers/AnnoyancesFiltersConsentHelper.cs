/*
 * Runs a callback on every consent settings object held in the public properties of an annoyances
 * blocking settings instance, found by reflection over the type's properties.
 */
using System;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using Sollenix.UI;

namespace Sollenix.UI.Helpers
{
    public static class AnnoyancesFiltersConsentHelper
    {
        public static void IterateOverAnnoyancesFiltersConsentSettings(AnnoyancesBlockingSettings annoyancesBlockingSettings, Action<AnnoyancesFiltersConsentSettings> action)
        {
            foreach (var propertyInfo in typeof(AnnoyancesBlockingSettings).GetProperties())
            {
                // A property whose value is null or of another type fails the pattern match and is
                // skipped with a trace entry, so the action never receives null.
                if (!(propertyInfo.GetValue(annoyancesBlockingSettings) is AnnoyancesFiltersConsentSettings annoyancesFiltersConsentSettings))
                {
                    Logger.Trace("[SolleNix.UI]AnnoyancesFiltersConsentHelper.IterateOverDisableAnnoyancesFiltersConsentSettings. Retrieved empty AnnoyancesFilterConsentSettings from property {0}", propertyInfo.Name);
                    continue;
                }

                action(annoyancesFiltersConsentSettings);
            }
        }
    }
}
