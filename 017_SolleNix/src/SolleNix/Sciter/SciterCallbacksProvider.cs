/*
 * Lists the callback service types for the Sciter API as Type objects, not instances, for whatever
 * consumer registers them. The single property is the only member, and it keeps no state between
 * calls.
 */
using System;
using System.Collections.Generic;

namespace SolleNix.Sciter
{
    /// <summary>
    /// Provides list of Sciter API callbacks
    /// </summary>
    public class SciterCallbacksProvider
    {
        /// <summary>
        /// If in services implemented callback interfaces, those callbacks need to be added in this list 
        /// </summary>
        public List<Type> ApiCallbackTypes
        {
            // Each read builds and returns a new list, so a caller that adds or removes entries
            // changes only its own copy and never what later callers get.
            get
            {
                // Holds 25 types. A new callback service added to the services has to be listed
                // here as well, or it will not appear in this list.
                List<Type> servicesWthCallbackApi = new List<Type>
                {
                    typeof(ActionInvokedCallbackService),
                    typeof(AdblockingSettingsCallbackService),
                    typeof(SollenixVpnSettingsCallbackService),
                    typeof(AdvancedSettingsCallbackService),
                    typeof(AnnoyancesBlockingSettingsCallbackService),
                    typeof(AppInfoCallbackService),
                    typeof(ApplicationSettingsCallbackService),
                    typeof(ApplicationStartupCallbackService),
                    typeof(AppsManagementCallbackService),
                    typeof(BrowserAssistantSettingsCallbackService),
                    typeof(BrowsingSecuritySettingsCallbackService),
                    typeof(CustomProtocolCallbackService),
                    typeof(DnsProtectionSettingsCallbackService),
                    typeof(ExtensionsSettingsCallbackService),
                    typeof(LicenseCallbackService),
                    typeof(NetworkSettingsCallbackService),
                    typeof(NotifyShownCallbackService),
                    typeof(ParentalControlSettingsCallbackService),
                    typeof(ProtectionStateCallbackService),
                    typeof(RateUsCallbackService),
                    typeof(RegionalFiltersSettingsCallbackService),
                    typeof(RouterCallbackService),
                    typeof(TrackingProtectionSettingsCallbackService),
                    typeof(UpdateCallbackService),
                    typeof(UserRuleCallbackService)
                };
                // The list is never cached, so two reads give equal but separate lists.
                return servicesWthCallbackApi;
            }
        }

    }
}
