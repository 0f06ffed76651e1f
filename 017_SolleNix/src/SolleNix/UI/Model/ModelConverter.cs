/*
 * Converts service-side models into UI models: filter subscriptions with their groups,
 * userscripts, push notifications and filtering log records, plus log records back the other way.
 * Most conversions copy properties by reflection and then fix up selected fields. Names and
 * descriptions are resolved for the application language from each model's localization list, with
 * fixed resource texts for the user rules filter and the user strip-URL filter. Each public
 * converter catches ArgumentNullException, logs it and returns null, so callers must handle a null
 * result; other exception types propagate.
 */
using System.Collections.Generic;
using Sollenix.Commons.Localization;
using Sollenix.Commons.Model.AdBlocker;
using static Sollenix.Commons.RustConstants;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Service.Models.Model.FilteringLog;
using Sollenix.UI.Model;
using SolleNix.Utils.Annotations;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Common;
using System;
using System.Linq;
using Sollenix.UI.Properties;
using SolleNix.Utils.Workaround;
using StringUtils = SolleNix.Utils.Common.StringUtils;

namespace Sollenix.UI.Model
{
    public static class ModelConverter
    {
        /// <summary>
        /// Tag id that marks a filter as recommended when it appears in the subscription's tag
        /// list.
        /// </summary>
        private const int RECOMMENDED_FILTER_TAG_ID = 10;

        /// <summary>
        /// The user rules filter reuses its name resource as its description, the user strip-URL
        /// filter gets a fixed resource text, and any other filter gets its localized or raw
        /// description.
        /// </summary>
        private static string GetSubscriptionDescription(FilterSubscription filterSubscription)
        {
            try
            {
                if (filterSubscription.FilterId == FilterListManagerConstants.UserRulesId)
                {
                    return Resources.ResourceManager.GetString(UIConstants.filter_id_userfilter_name);
                }

                if (filterSubscription.Name == UIConstants.filter_name_Strip_Url_users)
                {
                    return GetUserStripUrlFilterDescription();
                }

                return GetModelDescription(filterSubscription);
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error("[SolleNix.UI]ModelConverter.GetSubscriptionDescription error: {0}", ex);
                return null;
            }
        }


        


        [TempWorkaround("We are deleting StrippedUrlParameters and moving to dedicated filter, so we need to move user url param from StrippedUrlParameters to filter")]
        private static string GetUserStripUrlFilterName()
        {
            return Resources.UserStripUrlsFilterName;
        }

        [TempWorkaround("We are deleting StrippedUrlParameters and moving to dedicated filter, so we need to move user url param from StrippedUrlParameters to filter")]
        private static string GetUserStripUrlFilterDescription()
        {
            return Resources.UserStripUrlsFilterDescription;
        }

        /// <summary>
        /// Works like GetSubscriptionDescription but for names, with the same two special cases
        /// before the localized or raw name.
        /// </summary>
        private static string GetSubscriptionName(FilterSubscription filterSubscription)
        {
            try
            {
                if (filterSubscription.FilterId == FilterListManagerConstants.UserRulesId)
                {
                    return Resources.ResourceManager.GetString(UIConstants.filter_id_userfilter_name);
                }

                if (filterSubscription.Name == UIConstants.filter_name_Strip_Url_users)
                {
                    return GetUserStripUrlFilterName();
                }

                return GetModelName(filterSubscription);
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error("[SolleNix.UI]ModelConverter.GetSubscriptionName error: {0}", ex);
                return null;
            }
        }

        public static List<ExtensionUI> ToExtensionUI(List<UserscriptBaseInfo> userscripts)
        {
            // A null list gives null, while an empty list gives an empty result.
            if (userscripts == null)
            {
                Logger.Verbose("[SolleNix.UI]ModelConverter.ToExtension(userscript). Source == null");
                return null;
            }

            try
            {
                var result = new List<ExtensionUI>();
                foreach (var userscript in userscripts)
                {
                    var extensionUi = new ExtensionUI();
                    ReflectionUtils.CopyProperties(userscript, extensionUi);
                    // The new lists stop later changes to the source lists from reaching the UI
                    // model; a null source list makes the List constructor throw
                    // ArgumentNullException, which turns the whole call's result into null.
                    extensionUi.LocalizedNames = new List<UserscriptLocalizationItem>(userscript.LocalizedNames);
                    extensionUi.LocalizedDescriptions = new List<UserscriptLocalizationItem>(userscript.LocalizedDescriptions);
                    extensionUi.Content = userscript.Content;
                    result.Add(extensionUi);
                }
                return result;
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error("[SolleNix.UI]ModelConverter.ToExtensionUI error: {0}", ex);
                return null;
            }
        }


        /// <summary>
        /// Takes a non-empty localized name for the application language if there is one, otherwise
        /// the model's own name, trimmed in both cases.
        /// </summary>
        internal static string GetModelName(ILocalizableModel localizableModel)
        {
            var localization = FindLocalization(localizableModel);

            if (localization != null && !string.IsNullOrEmpty(localization.Name))
            {
                return StringUtils.Trim(localization.Name);
            }

            return StringUtils.Trim(localizableModel.Name);
        }

        /// <summary>
        /// Same rule as GetModelName, applied to descriptions.
        /// </summary>
        internal static string GetModelDescription(ILocalizableModel localizableModel)
        {
            var localization = FindLocalization(localizableModel);

            if (localization != null && !string.IsNullOrEmpty(localization.Description))
            {
                return StringUtils.Trim(localization.Description);
            }

            return StringUtils.Trim(localizableModel.Description);
        }

        /// <summary>
        /// The group is matched on both group id and filter type, so a group with the right id but
        /// another filter type is not used.
        /// </summary>
        public static FilterSubscriptionUI ToFilterSubscriptionUi(this FilterSubscription source, IEnumerable<FilterSubscriptionGroup> filterSubscriptionGroups, bool isEnabled, bool isInstalled)
        {
            try
            {
                var result = new FilterSubscriptionUI();
                ReflectionUtils.CopyProperties(source, result);
                result.Description = GetSubscriptionDescription(source);
                result.Name = GetSubscriptionName(source);
                result.Type = source.FilterType;
                result.IsEnabled = isEnabled;
                result.IsInstalled = isInstalled;
                // This writes into the source subscription itself: a group id of 0 becomes the
                // custom group id on the object the caller passed in, before the group lookup uses
                // it.
                if (source.GroupId == 0) source.GroupId = FilterListManagerConstants.CustomGroupId;
                var group = filterSubscriptionGroups.FirstOrDefault(x => x.GroupId == source.GroupId && x.FilterType == source.FilterType);
    
                result.Languages = source.Languages;
                // A null tag list counts as not recommended.
                result.IsRecommended = source.Tags != null && source.Tags.Contains(RECOMMENDED_FILTER_TAG_ID);

                // With no matching group an empty placeholder group is used, and its DisplayNumber
                // takes the group id only when that id is the custom group id.
                if (group == null)
                {
                    var emptyGroup = FilterSubscriptionGroupUI.EmptyGroup();
                    if (source.GroupId == FilterListManagerConstants.CustomGroupId)
                    {
                        emptyGroup.DisplayNumber = source.GroupId;
                    }

                    result.FilterSubscriptionGroup = emptyGroup;
                }
                else
                {
                    // ToFilterSubscriptionGroupUI returns null after an ArgumentNullException, in
                    // which case the result carries a null group.
                    var groupUI = ToFilterSubscriptionGroupUI(group);
                    result.FilterSubscriptionGroup = groupUI;
                }
                return result;
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error("[SolleNix.UI]ModelConverter.ToFilterSubscriptionUi error: {0}", ex);
                return null;
            }
        }

        /// <summary>
        /// Plain reflective copy with no fields adjusted afterwards.
        /// </summary>
        public static PushNotificationUI ToPushNotificationUI(this PushNotification source)
        {
            try
            {
                var result = new PushNotificationUI();
                ReflectionUtils.CopyProperties(source, result);
                return result;
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error("[SolleNix.UI]ModelConverter.ToPushNotificationUI error: {0}", ex);
                return null;
            }
        }

        /// <summary>
        /// Plain reflective copy; ToLogRecord below does the same in the other direction.
        /// </summary>
        public static LogRecordUI ToLogRecordUI(LogRecord record)
        {
            try
            {
                var result = new LogRecordUI();
                ReflectionUtils.CopyProperties(record, result);
                return result;
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error("[SolleNix.UI]ModelConverter.ToLogRecordUI error: {0}", ex);
                return null;
            }
        }

        public static LogRecord ToLogRecord(LogRecordUI recordUI)
        {
            try
            {
                var result = new LogRecord();
                ReflectionUtils.CopyProperties(recordUI, result);
                return result;
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error("[SolleNix.UI]ModelConverter.ToLogRecord error: {0}", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns null when the model has no localizations or none matches the application
        /// language.
        /// </summary>
        private static LocalizationItem FindLocalization(ILocalizableModel localizableModel)
        {
            const string DASH = "-";
            const string UNDERSCORE = "_";

            try
            {
                if (localizableModel.Localizations == null || localizableModel.Localizations.Count == 0)
                {
                    return null;
                }

                var appLanguage = Localization.ApplicationLanguage;
                // Items are checked in list order and each one may match by either test, so an
                // earlier item of the same language is returned before a later exact match.
                foreach (var item in localizableModel.Localizations)
                {
                    // Dashes become underscores before comparing, e.g. "sr-CS" becomes "sr_CS",
                    // which the workaround below then rewrites.
                    var langCode = item.LanguageCode.Replace(DASH, UNDERSCORE);
                    langCode = ApplyLanguageCodeWorkarounds(langCode);

                    if (StringUtils.EqualsIgnoreCase(langCode, appLanguage.Name))
                    {
                        return item;
                    }
                    // The second test compares only the two-letter language of the item's code
                    // with that of the application culture.
                    if (StringUtils.EqualsIgnoreCase(System.Globalization.CultureInfo.GetCultureInfo(langCode).TwoLetterISOLanguageName, appLanguage.TwoLetterISOLanguageName))
                    {
                        return item;
                    }
                }

                return null;
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error("[SolleNix.UI]ModelConverter.FindLocalization error: {0}", ex);
                return null;
            }


        }

        [TempWorkaround("Workaround to avoid crash on Windows 8 where sr-CS is not supported")]
        private static string ApplyLanguageCodeWorkarounds(string languageCode)
        {
            // Every occurrence of "sr_CS" in the code is rewritten to "sr_Cyrl_RS" before the
            // culture lookup.
            return languageCode.Replace("sr_CS", "sr_Cyrl_RS");
        }
    

        private static FilterSubscriptionGroupUI ToFilterSubscriptionGroupUI(FilterSubscriptionGroup filterSubscriptionGroup)
        {
            try
            {
                var result = new FilterSubscriptionGroupUI();
                ReflectionUtils.CopyProperties(filterSubscriptionGroup, result);
                // The custom group shows the placeholder group's name instead of the name it came
                // with.
                var groupName = result.GroupId == FilterListManagerConstants.CustomGroupId ? FilterSubscriptionGroupUI.EmptyGroup().GroupName : filterSubscriptionGroup.Name;
                result.GroupName = groupName;

                return result;
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error("[SolleNix.UI]ModelConverter.ToFilterSubscriptionGroupUI error: {0}", ex);
                return null;
            }

        }
    }
}
