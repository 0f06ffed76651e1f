/*
 * Groups static helpers for legacy data migration: a check that reports whether migration is
 * needed, and a migration entry point that receives the preferences, protection settings,
 * userscript and filter subscription services.
 */
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Settings;
using Sollenix.Service.Userscripts;
using Newtonsoft.Json;


namespace Sollenix.Service.Database
{
    public abstract class LegacyUtils
    {
        #region Public methods

        /// <summary>
        /// Reads no input or state, so every call returns true.
        /// </summary>
        public static bool CheckIsMigrationNeed()
        {
            return true;
        }

        public static void MigrateLegacyData(IPreferencesService preferencesService,
            IProtectionSettingsService protectionSettingsService, IUserscriptService userscriptService, IFilterSubscriptionService filterSubscriptionService)
        {

        }

        #endregion
    }
}
