/*
 * Builds the shareable settings URL from a configuration and supplies the helpers that derived,
 * schema-specific generators use to fill the parameter dictionary. GetUrl drives the flow: the
 * derived GetGeneralConfiguration fills a key-to-value dictionary, usually through the
 * SetParameter helpers and the filter and userscript string builders. The dictionary is then
 * joined into a query with the fragment separator, flagged if too long, and scrubbed of
 * user-profile paths. The helpers write into a dictionary owned by the caller, and a later write
 * to the same key replaces the earlier one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Settings;
using static Sollenix.Commons.RustConstants;
using Sollenix.Global.Settings;
using Sollenix.Service.Configuration.Strategies.Interfaces;
using Sollenix.Service.Dns;
using Sollenix.Service.License;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using Sollenix.Global.Model.Userscripts;
using SolleNix.Utils.Rules;

namespace Sollenix.Service.Configuration.Strategies.Implementation
{
    public abstract class SettingsUrlGeneratorBase : ISettingsUrlGenerator
    {
        public abstract string SchemaVersion { get; }

        /// <summary>
        /// Derived generators return the full key-to-value map here; GetUrl passes an empty report
        /// page and asks for disabled settings to be included.
        /// </summary>
        protected abstract Dictionary<string, string>
            GetGeneralConfiguration(SettingsConfiguration settingsConfiguration, string reportPage, bool includeDisabledSettings);

        protected const string LICENSE_PREMIUM = "paid";
        protected const string LICENSE_FREE = "free";
        protected const string LICENSE_TYPE = "license_type";
        protected const string USERS_SEARCH_PATTERN = @"[A-Z]:\\Users\\[^\\]+";
        protected const string SENSITIVE_DATA_REPLACE_STR = "sensitive_data";
        /// <summary>
        /// Together with ONE_KB_SIZE this sets the limit at 30 * 1024 = 30720 characters; length is
        /// counted in chars, not in encoded bytes.
        /// </summary>
        protected const double MAX_STRING_SIZE_KB = 30;
        protected const double ONE_KB_SIZE = 1024;
        protected const string OVERSIZED_FORMAT = "{0}&error=url_oversized";

        public const string STYLE_REPORT_VALUE = "style";
        public const string SCRIPT_REPORT_VALUE = "script";
        public const string NONE_URL_PLACEHOLDER = "none";

        protected readonly IDnsApiConfigurationService m_DnsApiConfigurationService;

        protected readonly ILicenseService m_LicenseService;

        /// <summary>
        /// ReplaceSensitiveData applies these patterns in list order, each case-insensitively; the
        /// only entry matches a drive letter followed by \Users\ and one folder name, so
        /// C:\Users\name becomes sensitive_data.
        /// </summary>
        protected readonly List<string> SENSITIVE_REGEX_PATTERNS = new List<string>
        {
            USERS_SEARCH_PATTERN
        };

        protected SettingsUrlGeneratorBase(IDnsApiConfigurationService dnsApiConfiguration, ILicenseService licenseService)
        {
            m_LicenseService = licenseService;
            m_DnsApiConfigurationService = dnsApiConfiguration;
        }

        public string GetUrl(EntireConfiguration entireConfiguration)
        {
            var parameters = GetGeneralConfiguration(entireConfiguration, string.Empty, true);

            var res = GetQueryFromParameters(parameters);

            // The size check runs before redaction, so it measures the URL with the original path
            // text; the error marker is appended at the very end with '&'.
            res = AddErrorIfUrlOversized(res);

            res = ReplaceSensitiveData(res);

            return res;
        }

        protected virtual string EncodeBoolean(bool value)
        {
            //transform 'bool' to 'true' or 'false'
            return value.ToString().ToLower();
        }

        /// <summary>
        /// Joins the ids of non-custom filters with dots and puts no dot before the first id: ids
        /// 2, 10 and the user rules id give "2.10". No enabled check is made here, and an empty
        /// input yields an empty string.
        /// </summary>
        protected virtual string GetRegularFiltersConfigurationString(IEnumerable<FilterSubscription> filters)
        {
            var sb = new StringBuilder();

            foreach (var filter in filters)
            {
                if (filter.IsCustom)
                {
                    continue;
                }

                if (filter.FilterId == FilterListManagerConstants.UserRulesId)
                {
                    // Skip user rules. They cannot be installed from sharing settings url
                    continue;
                }

                if (sb.Length > 0)
                {
                    sb.Append(".");
                }

                sb.Append(filter.FilterId);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Null or empty values leave the key absent, or keep an earlier value for it, instead of
        /// writing an empty entry.
        /// </summary>
        protected void SetParameter(Dictionary<string, string> parameters, string key, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            parameters[key] = value;
        }

        protected void SetBooleanParameter(Dictionary<string, string> parameters, string key, bool value)
        {
            parameters[key] = EncodeBoolean(value);
        }

        /// <summary>
        /// With forceEncode set, a null or empty value is still written as the encoding of an empty
        /// string, so the key appears in the URL.
        /// </summary>
        protected void SetParameterWithEncode(Dictionary<string, string> parameters, string key, string value, bool forceEncode = false)
        {
            if (string.IsNullOrEmpty(value) && !forceEncode)
            {
                return;
            }

            parameters[key] = UrlUtils.UrlEncode(value ?? string.Empty);
        }

        /// <summary>
        /// Each entry of addedParameters maps an output key to the name of a public property on
        /// classInstance. The property is read by reflection and written as "true" or "false";
        /// names that resolve to no property are logged and skipped.
        /// </summary>
        protected void SetBooleanParameters(Dictionary<string, string> addedParameters, Dictionary<string, string> existedParameters, object classInstance)
        {
            foreach (var parameter in addedParameters)
            {
                var boolValue = GetBooleanValueFromField(classInstance, parameter.Value);

                if (!boolValue.HasValue)
                {
                    Logger.Verbose($"SettingsUrlGeneratorBase_SetGeneralParameters(): cannot cast''{parameter}'' value to bool");
                    continue;
                }

                SetBooleanParameter(existedParameters, parameter.Key, boolValue.Value);
            }
        }

        protected bool? GetBooleanValueFromField(object classInstance, string propertyName)
        {
            var propertyInfo = classInstance.GetType().GetProperty(propertyName);
            if (propertyInfo == null)
            {
                Logger.Verbose($"SettingsUrlGeneratorBase_SetGeneralParameters(): {propertyName} is null");
                return null;
            }

            // Convert.ToBoolean turns a null property value into false and throws for values it
            // cannot convert.
            var value = Convert.ToBoolean(propertyInfo.GetValue(classInstance));
            return value;
        }

        protected string GetQueryFromParameters(
            Dictionary<string, string> parameters)
        {
            return UrlUtils.DictionaryToQuery(parameters, UrlUtils.FRAGMENT_SEPARATOR);
        }

        /// <summary>
        /// Example: a 40960-character URL gives 40960 / 1024 = 40 &gt; 30, so
        /// "&amp;error=url_oversized" is appended; exactly 30720 characters gives 30 and passes
        /// unchanged.
        /// </summary>
        protected string AddErrorIfUrlOversized(string sharingUrl)
        {
            var size = sharingUrl.Length / ONE_KB_SIZE;

            if (size > MAX_STRING_SIZE_KB)
            {
                Logger.Warn($"URL is oversized - {size} kb (max is {MAX_STRING_SIZE_KB}");
                return string.Format(OVERSIZED_FORMAT, sharingUrl);
            }

            return sharingUrl;
        }

        protected string ReplaceSensitiveData(string sharingUrl)
        {
            var res = sharingUrl;

            foreach (var regexPattern in SENSITIVE_REGEX_PATTERNS)
            {
                res = Regex.Replace(res, regexPattern, SENSITIVE_DATA_REPLACE_STR, RegexOptions.IgnoreCase);
            }

            return res;
        }

        protected void FillLicenseType(Dictionary<string, string> parameters)
        {
            // Only an Active status counts as paid, and any other status reports free; both values
            // are non-empty, so SetParameter always writes the key.
            var licenceType = m_LicenseService.LicenseInfo.Status == Global.Model.License.LicenseStatus.Active
                ? LICENSE_PREMIUM
                : LICENSE_FREE;

            SetParameter(parameters, LICENSE_TYPE, licenceType);
        }

        /// <summary>
        /// Builds a comma-separated list of enabled userscripts as name,kind,url triples, where
        /// kind is style or script. For example, an enabled style Dark with a local file and an
        /// enabled script Foo give "Dark,style,none,Foo,script," followed by Foo's URL.
        /// </summary>
        protected string GetExtensionsConfigurationString(List<UserscriptInfo> userscripts)
        {
            var sb = new StringBuilder();

            foreach (var userscript in userscripts)
            {
                Logger.Verbose($"SettingsUrlGeneratorBase_GetExtensionsConfigurationString(): username = {userscript.Meta.Name}");

                if (!userscript.IsEnabled)
                {
                    continue;
                }

                if (sb.Length > 0)
                {
                    sb.Append(',');
                }

                var url = userscript.Meta.DownloadUrl;
                // Empty or local-file download URLs are written as "none", so no local path goes
                // into the shared URL.
                if (string.IsNullOrEmpty(url) || ValidationUtils.IsLocalFile(url))
                {
                    Logger.Verbose($"SettingsUrlGeneratorBase_GetExtensionsConfigurationString(): url '{url}' of '{userscript.Meta.Name}' is local - using 'none'");
                    url = NONE_URL_PLACEHOLDER;
                }

                var escapedString = $"{userscript.Meta.Name},{(userscript.Meta.IsStyle ? STYLE_REPORT_VALUE : SCRIPT_REPORT_VALUE)},{url}";

                sb.Append(escapedString);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Produces name,url pairs for custom filters only, joined by commas, with empty or
        /// local-file URLs written as "none"; the input is not checked for enabled state here.
        /// </summary>
        protected string GetCustomFiltersConfigurationString(IEnumerable<FilterSubscription> enabledFilters)
        {
            var sb = new StringBuilder();

            foreach (var enabledFilter in enabledFilters)
            {
                if (!enabledFilter.IsCustom)
                {
                    continue;
                }

                if (sb.Length > 0)
                {
                    sb.Append(',');
                }

                var url = enabledFilter.SubscriptionUrl;
                if (string.IsNullOrEmpty(url) || ValidationUtils.IsLocalFile(url))
                {
                    Logger.Verbose($"SettingsUrlGeneratorBase_GetCustomFiltersConfigurationString(): url '{url}' of '{enabledFilter.Name}' is local - using 'none'");
                    url = NONE_URL_PLACEHOLDER;
                }

                var escapedString = $"{enabledFilter.Name},{url}";

                sb.Append(escapedString);
            }

            return sb.ToString();
        }

        protected bool IsBlockTrackersEnabled(SettingsConfiguration settingsConfiguration)
        {
            var enabledFilters = settingsConfiguration.FilterSubscriptions
                .Where(b => b.FilterType == FilterSubscriptionType.Standard && b.IsEnabled)
                .ToList();

            // Only enabled standard-type filters count; the result depends on one having id 3.
            return enabledFilters.Any(b => b.FilterId == 3);
        }
    }
}
