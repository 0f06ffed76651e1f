/*
 * Sends user registration to a web service. The constructor fixes the endpoint, taking the base
 * address from the SOLLENIX_REGISTRATION_URL environment variable when it is set, or the built-in
 * default otherwise. RegisterUser passes the form template and its values to the inherited
 * RestClient Post.
 */
using System.Globalization;
using Sollenix.Burn.Commons;

namespace Sollenix.Burn
{
    public class ServiceClient : RestClient
    {
        #region Constants

        const string SERVICE_URL = @"http://api.registration.example";
        private const string REGISTER_FORMAT_TEMPLATE = @"email={0}&marketing_consent={1}&app_id={2}&sys_locale={3}";

        #endregion

        #region fields

        readonly string m_RegisterUrl;

        #endregion

        #region Ctor

        public ServiceClient()
        {
            // The environment variable, when set, points registration at another service.
            var serviceUrl = System.Environment.GetEnvironmentVariable("SOLLENIX_REGISTRATION_URL") ?? SERVICE_URL;
            // The register path is appended to the chosen base after a slash.
            m_RegisterUrl = string.Format("{0}/api/1.0/register.html", serviceUrl);
        }

        #endregion

        #region Methods

        public void RegisterUser(string email, bool allowMarketingConsent, string appId)
        {
            // The arguments fill the template's four placeholders in order: email, consent, app
            // id, and the installed UI culture.
            Post(
                m_RegisterUrl,
                REGISTER_FORMAT_TEMPLATE,
                email, allowMarketingConsent, appId, CultureInfo.InstalledUICulture);
        }

        #endregion
    }
}
