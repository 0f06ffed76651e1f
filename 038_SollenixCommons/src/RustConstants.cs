/*
 * Exposes the filter-list manager's constants and two filter ids derived from them, all filled
 * once by the static constructor on first use of the class. Custom filters are the ids at or below
 * BASE_CUSTOM_FILTER_ID, and the user filter is the manager's user-rules id.
 */
using SolleNix.FilterListManager;
using SolleNix.FilterListManager.RustInterface;
using SolleNix.FilterListManager.Utils;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Commons
{
    public static class RustConstants
    {
        public static FLMConstants FilterListManagerConstants { get; private set; }

        public const int BASE_CUSTOM_FILTER_ID = -1;

        static RustConstants()
        {
            Initialize();
        }

        private static void Initialize()
        {
            var libsDllPath = FilterManagerDllProvider.Instance.LibsDllPath;

            FilterListManagerConstants = SolleNix.FilterListManager.FilterListManager.SpawnDefaultConstants();

            // One below the manager's smallest id, so it is outside the manager's id range: a
            // smallest id of 1 gives 0.
            SpecialFilterId = FilterListManagerConstants.SmallestFilterId - 1;

            UserFilterId = FilterListManagerConstants.UserRulesId;

            Logger.Info("RustConstants: libsDllPath = {0}", libsDllPath);
        }

        /// <summary>
        /// The empty body is enough: calling any static member runs the static constructor, so
        /// Initialize completes before the caller goes on.
        /// </summary>
        public static void EnsureStaticIsReady()
        {
            // do nothing
        }

        /// <summary>
        /// Inclusive bound: -1 and -7 count as custom, while 0 does not.
        /// </summary>
        public static bool IsCustomFilterId(int filterId)
        {
            return filterId <= BASE_CUSTOM_FILTER_ID;
        }

        public static bool IsUserFilterId(int filterId)
        {
            return filterId == UserFilterId;
        }

        public static int SpecialFilterId { get; private set; }

        public static int UserFilterId { get; private set; }
    }
}
