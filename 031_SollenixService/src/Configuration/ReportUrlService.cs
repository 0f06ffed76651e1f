namespace Sollenix.Service.Configuration
{
    using Sollenix.Commons.Application;
    using Sollenix.Commons.Model.AdBlocker;
    using Sollenix.Commons.Model.Settings;
    using Sollenix.Commons.Settings;
    using Sollenix.Network.Messages;
    using Sollenix.Service.Configuration.Strategies;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Network;
    using SolleNix.Utils.Base.Utils;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Service for create url for web assistant
    /// </summary>
    public class ReportUrlService : IReportUrlService
    {
        /// <summary>
        /// Product type param key.
        /// </summary>
        private const string PRODUCT_TYPE_PARAM_KEY = "product_type";
        /// <summary>
        /// System version param key.
        /// </summary>
        private const string SYSTEM_VERSION_PARAM_KEY = "system_version";
        /// <summary>
        /// Product version param key.
        /// </summary>
        private const string PRODUCT_VERSION_PARAM_KEY = "product_version";
        /// <summary>
        /// Product type.
        /// </summary>
        private const string PRODUCT_TYPE = "Win";
        /// <summary>
        /// Page referrer param key.
        /// </summary>
        private const string PAGE_REFERRER_PARAM_KEY = "referrer";
        /// <summary>
        /// User agent param key.
        /// </summary>
        private const string USER_AGENT_PARAM_KEY = "user_agent";
        /// <summary>
        /// Common sensitive data paths.
        /// </summary>
        private const string COMMON_SENSITIVE_DATA_PATH = @"[A-Z]:\\Users\\[^\\]+";
        /// <summary>
        /// Sensitive data param key.
        /// </summary>
        private const string SENSITIVE_DATA_PARAM_KEY = "sensitive_data";

        /// <summary>
        /// Format for joining two unencoded url parameter sets into one.
        /// </summary>
        private const string JOIN_PARAM_SETS_FORMAT = "{0}&{1}";
        
        /// <summary>
        /// Regular expressions matching sensitive data.
        /// </summary>
        private readonly List<string> _sensitiveDataRegex = new List<string>
        {
            COMMON_SENSITIVE_DATA_PATH
        };

        /// <summary>
        /// Cached instance of <see cref="IEntireConfigurationService"/>.
        /// </summary>
        private readonly IEntireConfigurationService _entireConfigurationService;

        /// <summary>
        /// Cached instance of <see cref="ISettingsUrlFactory"/>.
        /// </summary>
        private readonly ISettingsUrlFactory _settingsUrlFactory;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="entireConfigurationService">Application configuration service.</param>
        /// <param name="settingsUrlFactory">Factory for the serialization current app settings for web link generation function.</param>
        public ReportUrlService(
            IEntireConfigurationService entireConfigurationService,
            ISettingsUrlFactory settingsUrlFactory)
        {
            _entireConfigurationService = entireConfigurationService;
            _settingsUrlFactory = settingsUrlFactory;
        }

        /// <inheritdoc/>
        public string CreateReportUrl(BrowserApiSendWebsiteReportMessage reportMessage)
        {
            Logger.Verbose("Create web assistant url start working...");

            // The configuration object returned here is changed in place by the next step, so the
            // subscription filter runs before serialization and shows up in the settings part of
            // the link.
            var currentSettings = this._entireConfigurationService.FromCurrentSettings();

            // Must run before ToUrl; moving it after would put the unused language subscriptions
            // back into the exported settings.
            FilterUsELanguageSubscriptionsIfTheyAreNotUsed(currentSettings);

            // ExportPath decides the schema inside ToUrl, so the same settings can come out in
            // different formats depending on that field.
            var settingsStr = this._settingsUrlFactory.ToUrl(currentSettings);

            var parameters = new Dictionary<string, string>();

            AddClientParams(parameters);

            // Without a report message only product and system values go out; page, referrer and
            // user agent are simply absent rather than empty.
            if (reportMessage != null)
            {
                AddParametersFromReport(parameters, reportMessage);
            }

            // Added after the report values, so a duplicate key from the report side would throw
            // here in AddParam rather than be overwritten.
            AddSystemVersionParams(parameters);

            var encodedParams = EncodeParameters(parameters);

            // An empty settings string would otherwise leave a leading "&" in front of the encoded
            // parameters.
            var rawUrl = string.IsNullOrEmpty(settingsStr) ? encodedParams : string.Format(JOIN_PARAM_SETS_FORMAT, settingsStr, encodedParams);
            // Masking runs on the already encoded text, so a user folder path only matches if its
            // backslashes and colon survive encoding unchanged; a path like C:\Users\name becomes
            // "sensitive_data".
            rawUrl = SanitizeSensitiveData(rawUrl);
            // The prefix is joined with "&" rather than "?", so ReportLinkFromAssistant is
            // expected to carry its own query start.
            var url = string.Format(JOIN_PARAM_SETS_FORMAT, ForwardLinks.ReportLinkFromAssistant, rawUrl);
            
            return url;
        }

        /// <summary>
        /// Set the US subscription to disabled if it is not used. Skip such filter subscriptions during export
        /// </summary>
        /// <param name="entireConfiguration">The entire configuration object</param>
        private static void FilterUsELanguageSubscriptionsIfTheyAreNotUsed(EntireConfiguration entireConfiguration)
        {
            // The filters for that subscription are most likely missing from the export or bcakup file, so we can
            // disable that subscription, because that doesn't affect the product's output.
            // This way we allow other clients get the newest default subscriptions.
            if (entireConfiguration.ProtectionSettings.IsLanguageSpecificFilteringEnabled)
            {
                Logger.Verbose("US Federated rules are used, so we will not filter it out of export.");
                return;
            }
            
            // The null-conditional keeps a null subscription list null instead of throwing; only
            // language subscriptions (the ad-blocking filters of group 7) are dropped, all other types stay.
            entireConfiguration.FilterSubscriptions = entireConfiguration.FilterSubscriptions?
                .Where(subscription =>
                    subscription.FilterType != FilterSubscriptionType.Standard || subscription.GroupId != 7)
                .ToList();
        }

        /// <summary>
        /// Encode raw url parameters and join them with "&" separator.
        /// </summary>
        /// <param name="parameters">Raw url parameters.</param>
        /// <returns>Joined encoded url parameters.</returns>
        private static string EncodeParameters(Dictionary<string, string> parameters)
        {
            return UrlUtils.DictionaryToQuery(parameters, ",");
        }

        /// <summary>
        /// Add OS and product params to <see cref="Dictionary{TKey,TValue}"/>.
        /// </summary>
        /// <param name="parameters"><see cref="Dictionary{TKey,TValue}"/> instance.</param>
        private static void AddClientParams(Dictionary<string, string> parameters)
        {
            AddParam(parameters, PRODUCT_TYPE_PARAM_KEY, PRODUCT_TYPE);
            AddParam(parameters, PRODUCT_VERSION_PARAM_KEY, ApplicationUtils.ShownVersion);
        }

        /// <summary>
        /// Add params form <see cref="BrowserApiSendWebsiteReportMessage"/> to <see cref="Dictionary{TKey,TValue}"/>.
        /// </summary>
        /// <param name="parameters"><see cref="Dictionary{TKey,TValue}"/> instance.</param>
        /// <param name="browserApiSendWebsiteReportMessage">
        ///     <see cref="BrowserApiSendWebsiteReportMessage"/> instance with additional data for adding to params.
        /// </param>
        private static void AddParametersFromReport(Dictionary<string, string> parameters,
            BrowserApiSendWebsiteReportMessage browserApiSendWebsiteReportMessage)
        {
            AddParam(parameters, Sollenix.Commons.Constants.URL, browserApiSendWebsiteReportMessage.PageUrl, false);
            AddParam(parameters, PAGE_REFERRER_PARAM_KEY, browserApiSendWebsiteReportMessage.Referrer, false);
            AddParam(parameters, USER_AGENT_PARAM_KEY, browserApiSendWebsiteReportMessage.UserAgent, false);
        }

        /// <summary>
        /// Add OS param to <see cref="Dictionary{TKey,TValue}"/>.
        /// </summary>
        /// <param name="parameters"><see cref="Dictionary{TKey,TValue}"/> instance.</param>
        private static void AddSystemVersionParams(Dictionary<string, string> parameters)
        {
            AddParam(parameters, SYSTEM_VERSION_PARAM_KEY, WindowsTools.GetWindowsVersionWithOsName());
        }
        
        /// <summary>
        /// Add param to <see cref="Dictionary{TKey,TValue}"/>.
        /// </summary>
        /// <param name="parameters"><see cref="Dictionary{TKey,TValue}"/> instance.</param>
        /// <param name="key">Parameter <see cref="string"/> key.</param>
        /// <param name="value">Parameter <see cref="string"/> value.</param>
        /// <param name="isConvertedUri">Flag is converted uri or not.</param>
        private static void AddParam(Dictionary<string, string> parameters, string key, string value, bool isConvertedUri = false)
        {
            // Null values are skipped, so a missing referrer or user agent never produces an empty
            // "key=" entry.
            if (value == null)
            {
                Logger.Verbose("Parameter {0} is null", key);
                return;
            }
            var encodedValue = UrlUtils.UrlEncode(value);
            // Every call shown passes false, so this "#" replacement is not applied to any value
            // built here.
            if (isConvertedUri == true)
            {
                encodedValue = encodedValue.Replace(System.Uri.EscapeUriString("#"), "%23");
            }
            Logger.Verbose("Add param with key: {0} value: {1}", key, encodedValue);

            AddParam(parameters, key, encodedValue);
        }

        /// <summary>
        /// Add param to <see cref="Dictionary{TKey,TValue}"/>.
        /// </summary>
        /// <param name="parameters"><see cref="Dictionary{TKey,TValue}"/> instance.</param>
        /// <param name="key">Parameter <see cref="string"/> key.</param>
        /// <param name="value">Parameter <see cref="string"/> value.</param>
        private static void AddParam(Dictionary<string, string> parameters, string key, string value)
        {
            // Unlike the indexer alone, this makes a repeated key fail loudly instead of silently
            // replacing the earlier value.
            if (parameters.ContainsKey(key))
            {
                throw new System.ArgumentException("An element with the same key already exists.", key);
            }

            parameters[key] = value;
        }

        /// <summary>
        /// Removes all matches of <see cref="_sensitiveDataRegex"/> in the passed url string.
        /// </summary>
        /// <param name="url">Url string to be cleared.</param>
        /// <returns>Url without sensitive data.</returns>
        private string SanitizeSensitiveData(string url)
        {
            var clearedUrl = url;
            // Patterns are applied in list order, each to the output of the previous one, so a
            // later pattern sees text already masked by an earlier one.
            foreach (var regex in _sensitiveDataRegex)
            {
                clearedUrl = Regex.Replace(clearedUrl, regex, SENSITIVE_DATA_PARAM_KEY);
            }
            return clearedUrl;
        }
    }
}
