namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// Parental control reason
    /// </summary>
    public enum ParentalControlReason
    {
        /// <summary>
        /// Rating found and it's not dangerous
        /// </summary>
        GOOD_SITE = 0,

        /// <summary>
        /// Rating not found
        /// </summary>
        RATING_NOT_FOUND = 1,

        /// <summary>
        /// Negative category found
        /// </summary>
        CATEGORY_BLACKLISTED = 2,

        /// <summary>
        /// Negative rating found
        /// </summary>
        NEGATIVE_CATEGORY = 3,

        /// <summary>
        /// Generic parental control error
        /// </summary>
        GENERIC_ERROR = 4,

        /// <summary>
        /// Names the filter's parental-control cache uses for the same verdicts
        /// </summary>
        NoRating = RATING_NOT_FOUND,
        Error = GENERIC_ERROR,

        /// <summary>
        /// Domain is on the user's parental control whitelist
        /// </summary>
        ParentalControlWhitelistedDomain = 5,

        /// <summary>
        /// Domain is on the user's parental control blacklist
        /// </summary>
        ParentalControlBlacklistedDomain = 6,
    }
}
