/*
 * Carries the credentials and client settings for an authentication call; a two-factor token can
 * be added when a second attempt needs one.
 */
using System;
using System.Runtime.CompilerServices;

namespace Sollenix.Global.Model.Application
{
    [Serializable]
    public class AuthRequest
    {
        /// <summary>
        /// String codes exposed as constants; nothing in this class reads them.
        /// </summary>
        public const string TWO_FACTOR_AUTH_CODE = "2fa_required";
        public const string ACCOUNT_BLOCKED_CODE = "account_locked";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AuthRequest(string userName, string password, string twoFactorAuthCode = null)
        {
            // Only the user name, password and two-factor value are set here; ClientId, GrantType
            // and Scope stay null until assigned. The parameter twoFactorAuthCode is stored in
            // TwoFactorAuthToken and is null when left out.
            Username = userName;
            Password = password;
            TwoFactorAuthToken = twoFactorAuthCode;
        }

        public string Username { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Password { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string ClientId { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string GrantType { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Scope { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string TwoFactorAuthToken { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
