/*
 * Builds ParentalControlDomainInfo records that pair a domain with a block flag, a reason and an
 * expiry time, and turns reason enum names into readable text. Only the blacklist factory sets
 * Blocked to true. Whitelist, no-rating and blacklist records expire after the maximum TTL, while
 * error records expire after one hour, far sooner. Expiry is measured from DateTime.Now (local
 * time) at the moment the record is created.
 */
using System;
using Sollenix.Global.Model.Enums;

namespace Sollenix.Filter.ParentalControl
{
    public static class ParentalControlHelper
    {
        /// <summary>
        /// 60 × 60 × 1000 = 3,600,000 ms; used only for error records.
        /// </summary>
        private const int PARENTAL_CONTROL_DOMAIN_ERROR_INFO_TTL = 3600000; // 1 hour

        /// <summary>
        /// Equals int.MaxValue milliseconds, about 24.8 days; AddMilliseconds takes a double, so
        /// adding it to the current time stays in range.
        /// </summary>
        private const int PARENTAL_CONTROL_DOMAIN_INFO_MAXIMUM_TTL = 2147483647; // ~25 days

        public static ParentalControlDomainInfo CreateWhitelistParentalControlDomainInfo(string domain)
        {
            return new ParentalControlDomainInfo
            {
                Domain = domain,
                Blocked = false,
                Reason = ParentalControlReason.ParentalControlWhitelistedDomain,
                Expired = DateTime.Now.AddMilliseconds(PARENTAL_CONTROL_DOMAIN_INFO_MAXIMUM_TTL)
            };
        }

        public static ParentalControlDomainInfo CreateNoRatingParentalControlDomainInfo(string domain)
        {
            return new ParentalControlDomainInfo
            {
                Domain = domain,
                Blocked = false,
                Reason = ParentalControlReason.NoRating,
                Expired = DateTime.Now.AddMilliseconds(PARENTAL_CONTROL_DOMAIN_INFO_MAXIMUM_TTL)
            };
        }

        public static ParentalControlDomainInfo CreateBlacklistParentalControlDomainInfo(string domain)
        {
            return new ParentalControlDomainInfo
            {
                Domain = domain,
                Blocked = true,
                Reason = ParentalControlReason.ParentalControlBlacklistedDomain,
                Expired = DateTime.Now.AddMilliseconds(PARENTAL_CONTROL_DOMAIN_INFO_MAXIMUM_TTL)
            };
        }

        /// <summary>
        /// An error record leaves the domain unblocked, so a failed lookup lets the page through
        /// until the record expires.
        /// </summary>
        public static ParentalControlDomainInfo CreateErrorParentalControlDomainInfo(string domain)
        {
            return new ParentalControlDomainInfo
            {
                Domain = domain,
                Blocked = false,
                Reason = ParentalControlReason.Error,
                Expired = DateTime.Now.AddMilliseconds(PARENTAL_CONTROL_DOMAIN_ERROR_INFO_TTL)
            };
        }

        /// <summary>
        /// The reason as words, e.g. ParentalControlBlacklistedDomain gives "Parental control blacklisted domain".
        /// </summary>
        public static string GetFriendlyReason(ParentalControlReason reason)
        {
            // Enum values with no defined name give their number here, e.g. "42", which passes
            // through both branches unchanged.
            var name = reason.ToString();
            // Names with underscores are lower-cased whole, e.g. "No_Rating" gives "no rating";
            // other names get a space before each capital that follows a lowercase letter, so
            // "NoRating" gives "No rating" but a capital after another capital is not split.
            if (name.Contains("_"))
                name = name.Replace('_', ' ').ToLowerInvariant();
            else
                name = System.Text.RegularExpressions.Regex.Replace(name, "(?<=[a-z])([A-Z])", m => " " + m.Value.ToLowerInvariant());
            // Only the first character is upper-cased; the length check guards Substring and
            // name[0] on an empty string.
            return name.Length == 0 ? name : char.ToUpperInvariant(name[0]) + name.Substring(1);
        }
    }
}
