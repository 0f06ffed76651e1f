using System.Collections.Generic;
using System.ComponentModel;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Collections;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.UI.Model;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Rule lists for the ad filter and DNS filter editors, plus the editing of user filter rules.
    /// </summary>
    public interface IClientFilterRuleService : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets current filter rules.
        /// </summary>
        RangeObservableCollection<FilterSubscriptionRuleUI> FilterRules { get; }

        /// <summary>
        /// Gets current DNS filter rules.
        /// </summary>
        RangeObservableCollection<FilterSubscriptionRuleUI> DnsFilterRules { get; }

        /// <summary>
        /// Exports rules from User Filter.
        /// </summary>
        /// <param name="filePath"> File path. </param>
        /// <param name="userFilterId"> User filter id. </param>
        /// <param name="filterType"> Filter type. </param>
        void ExportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Imports rules from file to User Filter
        /// </summary>
        /// <param name="filePath"> File path. </param>
        /// <param name="userFilterId"> User filter id. </param>
        /// <param name="filterType"> Filter type. </param>
        void ImportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Adds rules to User Filter.
        /// </summary>
        /// <param name="rules"> Rules to add. </param>
        /// <param name="userFilterId"> User filter id. </param>
        /// <param name="filterType"> Filter type. </param>
        void AddUserFilterRules(List<string> rules, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Updates rule in User Filter.
        /// </summary>
        /// <param name="ruleId"> Rule id. </param>
        /// <param name="newRuleText"> New rule text. </param>
        /// <param name="userFilterId"> User filter id. </param>
        /// <param name="filterType"> Filter type. </param>
        void UpdateUserFilterRuleText(long ruleId, string newRuleText, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Removes rules from User Filter.
        /// </summary>
        /// <param name="ruleIds"> Rule ids. </param>
        /// <param name="userFilterId"> User filter id. </param>
        /// <param name="filterType"> Filter type. </param>
        void RemoveUserFilterRules(List<long> ruleIds, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Removes all rules from User Filter.
        /// </summary>
        /// <param name="userFilterId"> User filter id. </param>
        /// <param name="filterType"> Filter type. </param>
        void ClearUserFilter(int userFilterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Enables rules of a specific filter.
        /// </summary>
        /// <param name="filterId"> Filter id. </param>
        /// <param name="rulesIds"> List of rule ids. </param>
        /// <param name="filterType"> Filter type. </param>
        void EnableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType);

        /// <summary>
        /// Disables rules of a specific filter.
        /// </summary>
        /// <param name="filterId"> Filter id. </param>
        /// <param name="rulesIds"> List of rule ids. </param>
        /// <param name="filterType"> Filter type. </param>
        void DisableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType);

        /// <summary>
        /// Imports rules from file and updates filter rules in FilterEditor.
        /// </summary>
        /// <param name="path"> File path. </param>
        /// <param name="filterSubscriptionType"> Filter type. </param>
        FilterRules ImportUserRules(string path, FilterSubscriptionType filterSubscriptionType);

        /// <summary>
        /// Saves User rules.
        /// </summary>
        /// <param name="filterRules"> New rules. </param>
        void SaveUserRules(FilterRules filterRules);

        /// <summary>
        /// Returns a collection of rules of a specific filter.
        /// </summary>
        /// <param name="filterId"> Filter id. </param>
        /// <param name="filterType"> Filter type. </param>
        /// <returns> RangeObservableCollection with FilterSubscriptionRules. </returns>
        RangeObservableCollection<FilterSubscriptionRuleUI> GetFilterRules(int filterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Returns flag reflecting that filter rule is disabled.
        /// </summary>
        bool IsFilterRuleDisabled(int filterId, string filterRule, FilterSubscriptionType filterType);

        /// <summary>
        /// Sets the initial state of filter editor
        /// </summary>
        void SetFilterEditorStatus(bool status);
    }
}
