namespace Sollenix.Service.Helper.ProtocolV1
{
    // A class for compatibility with older versions.
    // Do not edit, do not use

    using Sollenix.Commons.Model.AdBlocker;
    using Sollenix.Global.Settings;
    using Sollenix.Service.AdBlocker;
    using Sollenix.Service.Models.Model.AdBlocker;
    using Sollenix.Service.Models.Models.Obsolete.Settings;

    using SolleNix.Utils.Base.Files;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Common;
    using SolleNix.Utils.Files;

    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using FileUtils = SolleNix.Utils.Base.Files.FileUtils;
    using NumberUtils = Sollenix.Commons.Utils.NumberUtils;

    public static class ProtocolV1SettingConfigurationParseHelper
    {
        #region Old Methods

        public static List<FilterSubscriptionRules> ParseFilterSubscriptionRules(
            SettingsConfiguration settingsConfiguration,
            string filterDirectoryPath,
            string disabledRulesDirectoryPath)
        {
            ((OldSettingsConfiguration)settingsConfiguration).FilterSubscriptionRules = GetFilterSubscriptionRules(filterDirectoryPath);
            UpdateFilterSubscriptionDisabledRules(disabledRulesDirectoryPath, ((OldSettingsConfiguration)settingsConfiguration).FilterSubscriptionRules);
            return ((OldSettingsConfiguration)settingsConfiguration).FilterSubscriptionRules;
        }

        private static List<FilterSubscriptionRules> GetFilterSubscriptionRules(string directoryPath)
        {
            Logger.Info("[ParseHelper.GetFilterSubscriptionRules] Begin getting filters rules");
            var filterSubscriptionRulesList = new List<FilterSubscriptionRules>();
            var filterRulePathList = DirectoryUtils.GetFiles(directoryPath);
            foreach (var filterPath in filterRulePathList)
            {
                var name = Path.GetFileNameWithoutExtension(filterPath);
                Logger.Verbose("[ParseHelper.GetFilterSubscriptionRules] Parsing filter with Id={0}", name);
                var filterId = NumberUtils.ToInt(name, -1);

                var customFilterParserResult = ProtocolV1FilterSubscriptionParser.ParseFromMeta(new FilterSubscriptionMeta { SubscriptionUrl = filterPath });
                var rules = new List<string>();
                if (customFilterParserResult != null)
                {
                    rules = customFilterParserResult.FilterSubscriptionRules.Rules;
                }

                var filterSubscriptionRules = new FilterSubscriptionRules
                {
                    FilterId = filterId,
                    DisabledRules = new List<string>(),
                    Rules = rules
                };

                filterSubscriptionRulesList.Add(filterSubscriptionRules);
                Logger.Verbose(
                    "[ParseHelper.GetFilterSubscriptionRules] {0} rules for filterSubscription.FilterId={1} readed",
                    filterSubscriptionRules.Rules.Count,
                    filterSubscriptionRules.FilterId);
            }

            Logger.Info("[ParseHelper.GetFilterSubscriptionRules] Finish getting filters rules");
            return filterSubscriptionRulesList;
        }

        private static void UpdateFilterSubscriptionDisabledRules(string directoryPath, List<FilterSubscriptionRules> filterSubscriptionRules)
        {
            var rulesListDisabledForFilter = DirectoryUtils.GetFiles(directoryPath);
            Logger.Info("[ParseHelper.GetFilterSubscriptionRules] Begin getting filters disabled rules");
            foreach (var disabledRulesPath in rulesListDisabledForFilter)
            {
                var filterIdStr = Path.GetFileNameWithoutExtension(disabledRulesPath);
                Logger.Verbose("[ParseHelper.GetFilterSubscriptionRules] Parsing filter with Id={0}", filterIdStr);
                var filterId = NumberUtils.ToInt(filterIdStr, -1);

                var filterSubscriptionRulesResult = filterSubscriptionRules.FirstOrDefault(f => f.FilterId == filterId);

                if (filterSubscriptionRulesResult != null)
                {
                    var disabledRules =
                        FileUtils.ReadAllLinesQuietly(disabledRulesPath)
                            .Where(r => !string.IsNullOrEmpty(r))
                            .ToList();
                    if (disabledRules.Any())
                    {
                        filterSubscriptionRulesResult.DisabledRules = disabledRules;
                        Logger.Verbose(
                            "[ParseHelper.GetFilterSubscriptionRules] {0} disabled rules for filterSubscription.FilterId={1} readed",
                            filterSubscriptionRulesResult.DisabledRules.Count,
                            filterSubscriptionRulesResult.FilterId);
                    }
                }
            }

            Logger.Info("[ParseHelper.GetFilterSubscriptionRules] Finish getting filters disabled rules");
        }

        #endregion Old Methods
    }
}
