/*
 * Builds a report URL by collecting query parameters into one dictionary that every fill step
 * writes into. The parameters are fixed product fields, page details from the incoming message,
 * then enabled filter subscriptions, enabled userscripts, the WFP driver flag and stealth-mode
 * settings, all read from services resolved through ClientServiceLocator. Each write goes through
 * addParameter, which throws ArgumentException on a repeated key, so every parameter name may
 * appear only once per call. String values passed to setParameter are URL-encoded and null ones
 * skipped, while booleans become lowercase "true"/"false". The finished dictionary is joined with
 * "&" and appended to Urls.ReportsUrl after "?".
 */
using System.Collections.Generic;
using System.Text;
using Sollenix.Commons.Application;
using Sollenix.Commons.Collections;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using Sollenix.Global.Settings;
using Sollenix.Ipc.Events;
using Sollenix.UI;
using Sollenix.UI.Service;

// ReSharper disable ArrangeTypeMemberModifiers
// ReSharper disable PrivateFieldCanBeConvertedToLocalVariable

namespace Sollenix.Helpers
{
    /// <summary>
    /// Helper dedicated to generate report url from message and application settings.
    /// </summary>
    public abstract class ReportHelper
    {
        #region Static fields

        /// <summary>
        /// Joins numeric filter ids in the "filters" parameter, so enabled ids 2 and 10 give
        /// "2.10".
        /// </summary>
        private static string filterSeparator = ".";

        /// <summary>
        /// Gets separator for multiple custom filters.
        /// </summary>
        private static string customFilterSeparator = ",";
        #endregion

        #region Public static methods

        /// <summary>
        /// Create report url.
        /// </summary>
        /// <param name="msg">Message in which we parsed report.</param>
        /// <returns>Report url.</returns>
        public static string CreateReportUrl(ServiceUserscriptSendWebsiteReportMessage msg)
        {
            Logger.Verbose("Create report URL.");
            // These two entries are inserted directly rather than through setParameter, so they
            // are not URL-encoded here, and no later step may reuse these names or addParameter
            // will throw.
            var queryParts = new Dictionary<string, string>
            {
                { "product_type", "Win" },
                { "product_version", ApplicationUtils.ShownVersion }
            };

            // The fill steps write disjoint parameter names, so none of them collides; giving any
            // step a name already used by another would raise ArgumentException and abort URL
            // creation.
            fillUrlParameters(queryParts, msg);
            fillFiltersQueryParameters(queryParts);
            fillUserscriptQueryParameters(queryParts);
            fillWfpDriverQueryParameters(queryParts);
            // Receives the message because the stealth referrer falls back to the host of the page
            // URL.
            fillStealthModeQueryParameters(queryParts, msg);

            // Values added via the string setParameter overload are already encoded by the time
            // they are joined here.
            var query = UrlUtils.DictionaryToQuery(queryParts, "&");

            return Urls.ReportsUrl + "?" + query;
        }

        /// <summary>
        /// Fill main url parameters.
        /// </summary>
        /// <param name="queryParts">Query parts.</param>
        /// <param name="msg">Message in which we parsed report.</param>
        private static void fillUrlParameters(Dictionary<string, string> queryParts, ServiceUserscriptSendWebsiteReportMessage msg)
        {
            // A null message field is skipped by setParameter, so its key is absent from the query
            // rather than present and empty.
            setParameter(queryParts, "url", msg.PageUrl);
            setParameter(queryParts, "referrer", msg.Referrer);
            setParameter(queryParts, "user_agent", msg.UserAgent);
        }

        /// <summary>
        /// Fill query parameter related to subscriptions.
        /// </summary>
        /// <param name="queryParts">Query parts.</param>
        private static void fillFiltersQueryParameters(Dictionary<string, string> queryParts)
        {
            // When ad blocking is off, both keys are still sent, with empty values, so the report
            // states that no filters apply.
            if (!ClientServiceLocator.IoC.Resolve<IClientSettingsService>().ProtectionSettingsUI.IsAdBlockerEnabled)
            {
                setParameter(queryParts, "filters", string.Empty);
                setParameter(queryParts, "custom_filters", string.Empty);
                return;
            }

            var filterSubscriptions = ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>().InstalledFilterSubscriptions;
            var filtersId = new StringBuilder();
            var customFilters = new StringBuilder();
            // Only enabled subscriptions count. Custom ones add their subscription URL to
            // custom_filters, comma-separated, and the rest add their numeric id to filters,
            // dot-separated, with id 0 dropped. For example, enabled custom URL A, enabled id 5,
            // disabled id 7 and enabled id 0 give filters "5" and custom_filters "A".
            foreach(var filterSubscription in filterSubscriptions)
            {
                if (filterSubscription.IsEnabled)
                {
                    if (filterSubscription.IsCustom)
                    {
                        // The separator is appended only before the second and later entries,
                        // which avoids a leading separator.
                        if (customFilters.Length != 0)
                        {
                            customFilters.Append(customFilterSeparator);
                        }
                        customFilters.Append(filterSubscription.SubscriptionUrl);
                    }
                    else if (filterSubscription.FilterId != 0)
                    {
                        if (filtersId.Length != 0)
                        {
                            filtersId.Append(filterSeparator);
                        }
                        filtersId.Append(filterSubscription.FilterId);
                    }
                }
            }

            // Each joined list is encoded as a whole by setParameter, separators included.
            setParameter(queryParts, "filters", filtersId.ToString());
            setParameter(queryParts, "custom_filters", customFilters.ToString());
        }

        /// <summary>
        /// Fill query parameter related to userscripts.
        /// </summary>
        /// <param name="queryParts">Query parts.</param>
        private static void fillUserscriptQueryParameters(Dictionary<string, string> queryParts)
        {
            // As with filters, the key is still sent with an empty value when extensions are
            // disabled.
            if (!ClientServiceLocator.IoC.Resolve<IClientSettingsService>().ProtectionSettingsUI.IsExtensionsEnabled)
            {
                setParameter(queryParts, "userscripts", string.Empty);
                return;
            }

            var userscripts = ClientServiceLocator.IoC.Resolve<IClientUserscriptService>();
            var sb = new StringBuilder();
            // Paths of enabled userscripts are joined with the same comma used for custom filters.
            foreach (var userscript in userscripts.Userscripts)
            {
                if (userscript.IsEnabled)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(customFilterSeparator);
                    }
                    sb.Append(userscript.Path);
                }
            }

            setParameter(queryParts, "userscripts", sb.ToString());
        }

        /// <summary>
        /// Fill parameters related to WFP driver.
        /// </summary>
        /// <param name="queryParts">Query parts.</param>
        private static void fillWfpDriverQueryParameters(Dictionary<string, string> queryParts)
        {
            var settings = ClientServiceLocator.IoC.Resolve<IClientSettingsService>();
            var value = settings.NetworkSettingsUI.IsWfpDriverEnabled;
            // The bool overload writes "true" or "false" without encoding.
            setParameter(queryParts, "win.wfp", value);
        }

        /// <summary>
        /// Fill stealth mode settings.
        /// </summary>
        /// <param name="queryParts">Query parts.</param>
        /// <param name="msg">Message in which we parsed report.</param>
        private static void fillStealthModeQueryParameters(Dictionary<string, string> queryParts, ServiceUserscriptSendWebsiteReportMessage msg)
        {
            var settings = ClientServiceLocator.IoC.Resolve<IClientSettingsService>();
            var s = settings.ProtectionSettingsUI.StealthModeSettings;
            var enabled = settings.ProtectionSettingsUI.IsStealthModeEnabled;
            // stealth.enabled is always written, but every other stealth key is written only when
            // stealth mode is on.
            setParameter(queryParts, "stealth.enabled", enabled);
            if (!enabled)
            {
                return;
            }

            setParameter(queryParts, "stealth.hide_search_queries", s.HideSearchQueries);
            setParameter(queryParts, "stealth.DNT", s.SendDoNotTrackHeader);
            setParameter(queryParts, "stealth.x_client", s.RemoveXClientDataHeader);

            // The cookie entries go straight to addParameter with the numeric setting turned into
            // a string, so they skip encoding and the null check, and they appear only when the
            // matching block flag is set.
            if (s.BlockFirstPartyCookies)
            {
                addParameter(queryParts, "stealth.first_party_cookies", s.BlockFirstPartyCookiesMin.ToString());
            }

            if (s.BlockThirdPartyCookies)
            {
                addParameter(queryParts, "stealth.third_party_cookies", s.BlockThirdPartyCookiesPeriodMin.ToString());
            }

            setParameter(queryParts, "stealth.disable_third_party_cache", s.DisableThirdPartyCache);
            setParameter(queryParts, "stealth.webrtc", s.BlockWebRtc);
            setParameter(queryParts, "stealth.push", s.BlockBrowserPushApi);
            setParameter(queryParts, "stealth.location", s.BlockBrowserLocationApi);

            // The referrer is the custom value when it is non-empty, otherwise the host of the
            // page URL. If that host comes back null, setParameter omits the key.
            if (s.RemoveReferrerFromThirdPartyRequests)
            {
                var value = string.IsNullOrEmpty(s.CustomReferrer)
                    ? UrlUtils.GetHost(msg.PageUrl)
                    : s.CustomReferrer;
                setParameter(queryParts, "stealth.referrer", value);
            }

            if (s.HideUserAgent)
            {
                var value = s.CustomUserAgent;
                // An empty or null custom user agent is recorded as an empty value via
                // addParameter instead of being skipped, so the key stays present whenever
                // HideUserAgent is set.
                if (string.IsNullOrEmpty(value))
                {
                    addParameter(queryParts, "stealth.user_agent", string.Empty);
                }
                else
                {
                    setParameter(queryParts, "stealth.user_agent", value);
                }
            }

            if (s.HideIp)
            {
                var value = s.CustomIp;
                // A null CustomIp leaves stealth.ip out of the query because of setParameter's
                // null check.
                setParameter(queryParts, "stealth.ip", value);
            }

            setParameter(queryParts, "stealth.flash", s.BlockBrowserFlash);
            setParameter(queryParts, "stealth.java", s.BlockBrowserJava);
            setParameter(queryParts, "stealth.strip_url", s.StripUrl);
            setParameter(queryParts, "stealth.block_third_party_auth", s.BlockThirdPartyAuthorization);
        }

        /// <summary>
        /// Set key in parameter dictionary.
        /// Encode value with <see cref="UrlUtils.UrlEncode(string)"/>.
        /// </summary>
        /// <param name="queryParts">Dictionary in which we sets key.</param>
        /// <param name="paramName">Key name.</param>
        /// <param name="paramValue">Parameter value.</param>
        private static void setParameter(Dictionary<string, string> queryParts, string paramName, string paramValue)
        {
            // A null value is logged and dropped rather than stored, so callers can pass
            // possibly-null fields without guarding them.
            if (paramValue == null)
            {
                Logger.Verbose("Value is null while setting parameter: {0}, ignore it.", paramName);
                return;
            }
            var encoded = UrlUtils.UrlEncode(paramValue);
            Logger.Verbose("Set parameter with name: {0} to {1}", paramName, encoded);

            addParameter(queryParts, paramName, encoded);
        }

        /// <summary>
        /// Overload version of <see cref="setParameter(Dictionary{string,string},string,string)"/>.
        /// Convert value to string.
        /// </summary>
        /// <param name="queryParts">Query parts.</param>
        /// <param name="paramName">Parameter Name.</param>
        /// <param name="paramValue">Pareameter value.</param>
        private static void setParameter(Dictionary<string, string> queryParts, string paramName, bool paramValue)
        {
            // bool.ToString yields "True" or "False", and lowercasing produces "true" or "false".
            var value = paramValue.ToString().ToLowerInvariant();
            addParameter(queryParts, paramName, value);
        }

        /// <summary>
        /// Add parameter to dictionary. Throws exception when key in dictionary already exist.
        /// </summary>
        /// <param name="queryParts">Dictionary in which we add parameter.</param>
        /// <param name="paramName">Parameter name.</param>
        /// <param name="paramValue">Parameter value</param>
        /// <exception cref="System.ArgumentException">
        /// Dictionary already contains key with parameter name.
        /// </exception>
        private static void addParameter(Dictionary<string, string> queryParts, string paramName, string paramValue)
        {
            // The explicit check turns a duplicate name into an ArgumentException naming the
            // parameter, whereas the indexer assignment below would otherwise overwrite the
            // earlier value silently.
            if (queryParts.ContainsKey(paramName))
            {
                throw new System.ArgumentException("Parameters already contains key.", paramName);
            }

            queryParts[paramName] = paramValue;
        }
        #endregion
    }
}
