/*
 * Converts annoyance-blocking flags between the two settings models in both directions. One model
 * holds each flag as a plain bool and the other as a consent-settings object. The overloaded Map
 * pair does the conversion, and the compiler picks the overload by the argument's type.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Models;

namespace Sollenix.Service.Mappers.Obsolete
{
    public class AnnoyancesSettingsToAnnoyancesBlockingSettingsMapper : AutoMapper<AnnoyancesSettings, AnnoyancesBlockingSettings>
    {
        protected override void MapInternal(AnnoyancesSettings source, AnnoyancesBlockingSettings target)
        {
            target.BlockCookieNotices = Map(source.BlockCookieNotices);
            target.BlockPopups = Map(source.BlockPopups);
            target.BlockMobileAppBanners = Map(source.BlockMobileAppBanners);
            target.BlockWidgets = Map(source.BlockWidgets);
            target.BlockOtherAnnoyances = Map(source.BlockOtherAnnoyances);
            // The support-chats flag on this side is paired with the social-buttons flag on the
            // other, and the reverse method pairs the same two properties back.
            target.BlockSupportChatsAndAssistantWindows = Map(source.BlockSocialButtons);
        }

        protected override void MapInternal(AnnoyancesBlockingSettings source, AnnoyancesSettings target)
        {
            target.BlockCookieNotices = Map(source.BlockCookieNotices);
            target.BlockPopups = Map(source.BlockPopups);
            target.BlockMobileAppBanners = Map(source.BlockMobileAppBanners);
            target.BlockWidgets = Map(source.BlockWidgets);
            target.BlockOtherAnnoyances = Map(source.BlockOtherAnnoyances);
            target.BlockSocialButtons = Map(source.BlockSupportChatsAndAssistantWindows);
        }

        /// <summary>
        /// Builds a fresh consent object with only Enabled set, so its other properties take their
        /// defaults.
        /// </summary>
        private static AnnoyancesFiltersConsentSettings Map(bool enabled)
            => new()
            {
                Enabled = enabled,
            };

        private static bool Map(AnnoyancesFiltersConsentSettings settings)
        {
            // A missing consent object reads as false, so a null on one side comes back as a
            // disabled object after a round trip.
            if (settings == null)
            {
                return false;
            }

            return settings.Enabled;
        }
    }
}
