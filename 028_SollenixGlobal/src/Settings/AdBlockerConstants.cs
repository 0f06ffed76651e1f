/*
 * Fixed integer filter identifiers, as compile-time constants that callers refer to by name.
 */
namespace Sollenix.Global.Settings
{
    /// <summary>
    /// Sollenix blocker constants
    /// </summary>
    public static class AdBlockerConstants
    {
        /// <summary>
        /// The IDs are not consecutive; values 1 and 5 through 9 are unassigned here.
        /// </summary>
        public const int USER_FILTER_ID = 0;
        public const int ENGLISH_FILTER_ID = 2;
        public const int SPYWARE_FILTER_ID = 3;
        public const int SOCIAL_FILTER_ID = 4;
        public const int USEFUL_ADS_FILTER_ID = 10;
    }
}
