/*
 * Fills a configuration object from the parameters in a settings URL's fragment and serves as the
 * shared base for schema-specific parsers that implement Parse. Plain flags are read by key and
 * written to properties that reflection finds by name. Paired stealth-mode keys both switch a
 * feature on and carry its value, so their presence alone enables it. Depending on the helper, a
 * missing or empty parameter either leaves the target property untouched or resets it to off with
 * default values.
 */
using System;
using System.Collections.Generic;
using Sollenix.Core;
using Sollenix.Global.Model.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using Sollenix.Commons.Model.Settings;
using Sollenix.Service.Configuration.Strategies.Interfaces;

namespace Sollenix.Service.Configuration.Strategies.Implementation
{
    public abstract class SettingsUrlParserBase : ISettingsUrlParser
    {
        public abstract string SchemaVersion { get; }

        public abstract EntireConfiguration Parse(string settingsUrl);

        /// <summary>
        /// An absent or empty parameter keeps the property's current value. Convert.ToBoolean
        /// accepts true or false in any letter case and throws FormatException for other text, and
        /// that exception reaches the caller.
        /// </summary>
        protected virtual void SetBooleanParameter(object obj, string propertyName, string paramKey, string sharingUrl)
        {
            var paramValue = UrlUtils.GetQueryFragmentParameter(sharingUrl, paramKey);
            if (string.IsNullOrEmpty(paramValue))
            {
                Logger.Verbose($"SettingsUrlParserBase_SetBooleanParameter(): cannot get parameter '{paramKey}' value");
                return;
            }

            var prop = obj.GetType().GetProperty(propertyName);
            if (prop == null)
            {
                Logger.Info($"SettingsUrlParserBase_SetBooleanParameter(): cannot get property name '{propertyName}' from class '{obj.GetType().Name}'");
                return;
            }

            var value = Convert.ToBoolean(paramValue);
            prop.SetValue(obj, value);
        }

        /// <summary>
        /// Keys are URL parameter keys and values are property names, the reverse of the argument
        /// order that SetBooleanParameter takes.
        /// </summary>
        protected void SetBooleanParameters(Dictionary<string, string> parameters, string sharingUrl, object obj)
        {
            foreach (var parameter in parameters)
            {
                SetBooleanParameter(obj, parameter.Value, parameter.Key, sharingUrl);
            }
        }

        protected void SetStealthModePairedParameters(StealthModeSettings stealthModeSettings, string sharingUrl)
        {
            // A missing hide-IP key leaves HideIp and CustomIp as they were, unlike the other
            // paired keys, which reset their feature to off.
            var customIpAddress = UrlUtils.GetQueryFragmentParameter(sharingUrl, SettingsKeyBase.HIDE_IP_KEY);
            if (!string.IsNullOrEmpty(customIpAddress))
            {
                stealthModeSettings.HideIp = true;
                stealthModeSettings.CustomIp = customIpAddress;
            }

            var customUserAgent = UrlUtils.GetQueryFragmentParameter(sharingUrl, SettingsKeyBase.HIDE_USER_AGENT_KEY);
            // Only a missing key turns the user-agent option off; a key present with an empty
            // value still sets HideUserAgent, with an empty custom agent.
            if (customUserAgent != null)
            {
                stealthModeSettings.HideUserAgent = true;
                stealthModeSettings.CustomUserAgent = customUserAgent;
            }
            else
            {
                stealthModeSettings.HideUserAgent = false;
                stealthModeSettings.CustomUserAgent = string.Empty;
            }

            var customReferrer = UrlUtils.GetQueryFragmentParameter(sharingUrl, SettingsKeyBase.REMOVE_REFERRER_FROM_THIRD_PARTY_REQUESTS_KEY);
            if (string.IsNullOrEmpty(customReferrer))
            {
                stealthModeSettings.RemoveReferrerFromThirdPartyRequests = false;
                stealthModeSettings.CustomReferrer = string.Empty;
            }
            else
            {
                stealthModeSettings.RemoveReferrerFromThirdPartyRequests = true;
                stealthModeSettings.CustomReferrer = customReferrer;
            }

            // An absent cookie key turns blocking off and restores the core library's default TTL.
            // A present value must be an integer: "60" gives 60 minutes, and non-numeric text
            // makes Convert.ToInt32 throw.
            var defaultFilteringSettings = CoreLibs.GetDefaultFilteringSettings();
            var firstPartyCookiesMinString = UrlUtils.GetQueryFragmentParameter(sharingUrl, SettingsKeyBase.BLOCK_FIRST_PARTY_COOKIES_MIN_KEY);
            if (string.IsNullOrEmpty(firstPartyCookiesMinString))
            {
                stealthModeSettings.BlockFirstPartyCookies = false;
                stealthModeSettings.BlockFirstPartyCookiesMin = defaultFilteringSettings.DefaultFirstPartyCookiesTtlMin;
            }
            else
            {
                stealthModeSettings.BlockFirstPartyCookies = true;
                stealthModeSettings.BlockFirstPartyCookiesMin = Convert.ToInt32(firstPartyCookiesMinString);
            }

            var thirdPartyCookiesMinString = UrlUtils.GetQueryFragmentParameter(sharingUrl, SettingsKeyBase.BLOCK_THIRD_PARTY_COOKIES_PERIOD_MIN_KEY);
            if (string.IsNullOrEmpty(thirdPartyCookiesMinString))
            {
                stealthModeSettings.BlockThirdPartyCookies = false;
                stealthModeSettings.BlockThirdPartyCookiesPeriodMin = defaultFilteringSettings.DefaultThirdPartyCookiesTtlMin;
            }
            else
            {
                stealthModeSettings.BlockThirdPartyCookies = true;
                stealthModeSettings.BlockThirdPartyCookiesPeriodMin = Convert.ToInt32(thirdPartyCookiesMinString);
            }
        }

        protected void SetBrowsingSecurityParameters(string sharingUrl, ProtectionSettings protectionSettings)
        {
            SetBooleanParameter(protectionSettings, nameof(protectionSettings.IsBrowsingSecurityEnabled),
                SettingsKeyBase.IS_BROWSING_SECURITY_ENABLED_KEY, sharingUrl);

            // The flag is checked after it may have been set from the URL; if the key was absent,
            // the object's previous value decides.
            if (!protectionSettings.IsBrowsingSecurityEnabled)
            {
                Logger.Verbose("SettingsUrlParserBase_SetBrowsingSecurityParameters(): Browsing security is disabled - not setting the 'protectionLevel' key");
                return;
            }

            // The settings model has no such property any more; the reflection finds none and skips it.
            SetBooleanParameter(protectionSettings, "BrowsingSecurityExtendedValidation",
                SettingsKeyBase.BROWSING_SECURITY_EXTENDED_CHECK_KEY, sharingUrl);
        }
    }
}
