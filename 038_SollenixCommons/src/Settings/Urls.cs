namespace Sollenix.Commons.Settings
{
    using Sollenix.Commons.Application;
    using Sollenix.Commons.Model.Enums;
    using Sollenix.Commons.Resources;
    using Sollenix.Global.Settings;

    /// <summary>
    /// Urls of ForwardLinks and API methods
    /// </summary>
    public static class Urls
    {
        /// <summary>
        /// Prefix for all API methods
        /// </summary>
        private const string Prefix = "https://";

        #region ApiMethods

        /// <summary>
        /// Gets api url
        /// </summary>
        public static string BackendUrl => Prefix + Domains.BackendDomain;

        /// <summary>
        /// Gets url of auth api
        /// </summary>
        public static string AuthUrl => Prefix + Domains.AuthDomain;

        /// <summary>
        /// Gets url of account api
        /// </summary>
        public static string AccountUrl => Prefix + Domains.BackendDomain;

        /// <summary>
        /// Gets url of filter api
        /// </summary>
        public static string BackendFilterUrl => Prefix + Domains.BackendFilterDomain;

        /// <summary>
        /// Telemetry url
        /// </summary>
        public static string TelemetryUrl => Prefix + Domains.TelemetryDomain;

        #endregion

        /// <summary>
        /// Gets link to release notes
        /// </summary>
        /// <returns>Link to release notes</returns>
        public static string GetReleaseNotesUrl(UpdateChannel updateChannel)
        {
            // The channel name is lowercased with the invariant culture, so the link does not
            // depend on the current UI culture, which this class's callers may have changed.
            var updateChannelName = updateChannel.ToString().ToLowerInvariant();
            // The parts are joined in this order: release-notes link, channel parameter, channel
            // name, version parameter, then the product version. Every separator comes from
            // Strings, so a changed separator changes every link.
            return ForwardLinks.ReleaseNotesLink + Strings.Change + updateChannelName + Strings.AmpVersion +
                   ApplicationUtils.ProductVersion;
        }

        /// <summary>
        /// Gets url to authorize with social account
        /// </summary>
        /// <param name="socialNetworkType">Social account</param>
        /// <returns>Authorize url</returns>
        public static string GetAuthorizeSocialLinkUrl(AuthSocialNetworkType socialNetworkType)
        {
            return GetSocialLinkUrl(socialNetworkType, Strings.Authorize);
        }

        /// <summary>
        /// Gets url to register with social account
        /// </summary>
        /// <param name="socialNetworkType">Social account</param>
        /// <returns>Register url</returns>
        public static string GetRegisterSocialLinkUrl(AuthSocialNetworkType socialNetworkType)
        {
            return GetSocialLinkUrl(socialNetworkType, Strings.Register);
        }

        /// <summary>
        /// Gets url for <see cref="AuthSocialNetworkType"/>
        /// </summary>
        /// <param name="authType">Social network</param>
        /// <param name="type">Authorize or register</param>
        /// <returns>Url for social network</returns>
        private static string GetSocialLinkUrl(AuthSocialNetworkType authType, string type)
        {
            var authTypeName = authType.ToString().ToLower();
            // Authorize and register links differ only in the type value. The provider name always
            // comes last in the query.
            return ForwardLinks.AuthorizeSocialLink + Strings.QuestionType + type + Strings.AmpProvider + authTypeName;
        }

        /// <summary>
        /// Gets upgrade url with code param
        /// </summary>
        /// <returns>Upgrade url</returns>
        public static string GetLongTrialActivationLink()
        {
            // The link ends with the code parameter name and no value. Callers must append the
            // code themselves.
            return ForwardLinks.LicensetrialLink + Strings.QuestionCode;
        }

        /// <summary>
        /// Gets auth url with code param
        /// </summary>
        /// <returns>Auth url</returns>
        public static string GetAuthLink()
        {
            return ForwardLinks.LicenseActivateLink + Strings.QuestionCode;
        }

        /// <summary>
        /// Gets license bind url
        /// </summary>
        /// <param name="licenseKey">License key</param>
        /// <returns>License bind url</returns>
        public static string GetBindLink(string licenseKey)
        {
            // The license key is appended exactly as given, with no escaping. A null key adds
            // nothing, and the result then still ends with the code parameter.
            return ForwardLinks.LicenseBindLink + Strings.QuestionUserID + licenseKey + Strings.QuestionCode;
        }
    }
}
