/*
 * Keeps license notice state in application settings: the constructor loads the trial-seen flag
 * and expiration stage from Settings.Default, and OnPropertyUpdate writes both back.
 */
using Sollenix.Global.Model.License;
using Sollenix.Properties;
using System.Runtime.CompilerServices;

namespace Sollenix.Proxies
{
    internal class LicenseParamsSettingsProxy : LicenseParamsProxy
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseParamsSettingsProxy()
        {
            base.TrialSeen = Settings.Default.TrialSeen;
            // ExpirationNotifyStage is stored under the setting named ExpirationSeenCount.
            base.ExpirationNotifyStage = Settings.Default.ExpirationSeenCount;
        }

        /// <summary>
        /// Writes both values on every update, not only the one that changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] protected override void OnPropertyUpdate()
        {
            (Settings.Default).TrialSeen = base.TrialSeen;
            (Settings.Default).ExpirationSeenCount = base.ExpirationNotifyStage;
        }
    }
}
