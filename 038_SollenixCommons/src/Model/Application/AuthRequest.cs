/*
 * Carries a password login request with an optional two-factor code. The constructor fixes client
 * id, scope and grant type to class constants, so a caller only supplies the user name, the
 * password and, when it has one, the code.
 */
using System;

namespace Sollenix.Commons.Model.Application
{
    [Serializable]
    public class AuthRequest
    {
        #region Constants

        private const string CLIENT_ID = "<CLIENT_ID>";
        private const string TRUST_SCOPE = "trust";
        private const string PASSWORD_2FA_GRANT_TYPE = "password_2fa";
        public const string TWO_FACTOR_AUTH_CODE = "2fa_required";
        public const string ACCOUNT_BLOCKED_CODE = "account_locked";

        #endregion

        public AuthRequest(string userName, string password, string twoFactorAuthCode = null)
        {
            ClientId = CLIENT_ID;
            Scope = TRUST_SCOPE;
            GrantType = PASSWORD_2FA_GRANT_TYPE;
            Username = userName;
            Password = password;
            // When the optional argument is omitted this stays null. The setter stays public, so
            // the code can be added to an existing request.
            TwoFactorAuthToken = twoFactorAuthCode;
        }

        #region Public properties

        public string Username { get; set; }

        public string Password { get; set; }

        public string ClientId { get; set; }

        public string GrantType { get; set; }

        public string Scope { get; set; }

        public string TwoFactorAuthToken { get; set; }

        #endregion
    }
}
