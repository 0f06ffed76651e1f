/*
 * Carries the data for a registration call: email, application id, marketing consent, locale and
 * an optional source.
 */
using System;
using System.Runtime.CompilerServices;

namespace Sollenix.Global.Model.Application
{
    [Serializable]
    public class RegRequest
    {
        /// <summary>
        /// Validation codes exposed as constants for an email that is already used, invalid or
        /// empty; nothing in this class reads them.
        /// </summary>
        public const string EMAIL_USED = "validation.unique_constraint";
        public const string EMAIL_INVALID = "validation.not_valid";
        public const string EMAIL_EMPTY = "validation.not_empty";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegRequest(string email, string appId, bool marketingConsent = false, string locale = null)
        {
            // The constructor sets four properties; Source is not among them and stays null until
            // assigned. When left out, marketingConsent is false and locale is null.
            Email = email;
            ApplicationId = appId;
            MarketingConsent = marketingConsent;
            Locale = locale;
        }

        public string Email { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string ApplicationId { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Source { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool MarketingConsent { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Locale { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
