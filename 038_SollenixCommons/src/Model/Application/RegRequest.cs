using System;

namespace Sollenix.Commons.Model.Application
{
    /// <summary>
    /// Sign-up request body; Source is always set to the fixed AppId value by the constructor.
    /// </summary>
    [Serializable]
    public class RegRequest
    {
        private const string AppId = "APPLICATION";
        /// <summary>
        /// Error codes a caller compares against the server reply to tell a used, invalid or empty
        /// email apart.
        /// </summary>
        public const string EMAIL_USED = "validation.unique_constraint";
        public const string EMAIL_INVALID = "validation.not_valid";
        public const string EMAIL_EMPTY = "validation.not_empty";

        /// <summary>
        ///     Creates RegRequest.
        /// </summary>
        /// <param name="email">User email.</param>
        /// <param name="appId">Application identifier.</param>
        /// <param name="marketingConsent">If true, marketing consent option will be checked.</param>
        /// <param name="locale">Prefered email language.</param>
        public RegRequest(string email, string appId, bool marketingConsent = false, string locale = null)
        {
            Source = AppId;
            Email = email;
            ApplicationId = appId;
            Locale = locale;
            MarketingConsent = marketingConsent;
        }

        public string Email { get; set; }

        public string ApplicationId { get; set; }

        public string Source { get; set; }

        public bool MarketingConsent { get; set; }

        public string Locale { get; set; }
    }
}
