/*
 * Serves a fixed in-memory set of filter subscription rules for the UI, plus a second collection
 * holding the rules whose IsEnabled has been switched off. Once SubscribeToFilterRules has
 * attached the handler, a change to a rule's IsEnabled moves it into or out of the disabled
 * collection and reports DisabledFilterRules as changed. The operations that would reload, import
 * or edit rules throw NotSupportedException, and export only blocks the caller for twenty seconds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Sollenix.Commons.Collections;
using Sollenix.UI.Model;
using Sollenix.UI.Service;

namespace Sollenix.UI.ServiceStub
{
    public class StubFilterRuleService : AbstractNotifyPropertyChanged, IClientFilterRuleService
    {
        /// <summary>
        /// Seed data. FilterId 4 with "Rule4" appears twice and FilterId 2 carries two different
        /// texts, so the handler below matches a rule by both id and text.
        /// </summary>
        private readonly ObservableCollection<FilterSubscriptionRuleUI> filterRules = new ObservableCollection<FilterSubscriptionRuleUI>()
        {
            new FilterSubscriptionRuleUI()
            {
                FilterId = 1,
                RuleText = "Rule1",
                IsEnabled=true
            },
            new FilterSubscriptionRuleUI()
            {
                FilterId = 2,
                RuleText = "Rule2",
                IsEnabled=true
            },
            new FilterSubscriptionRuleUI()
            {
                FilterId = 3,
                RuleText = "Rule3",
                IsEnabled=true
            },
            new FilterSubscriptionRuleUI()
            {
                FilterId = 4,
                RuleText = "Rule4",
                IsEnabled=true
            },
            new FilterSubscriptionRuleUI()
            {
                FilterId = 2,
                RuleText = "Rule5",
                IsEnabled=true
            },
            new FilterSubscriptionRuleUI()
            {
                FilterId = 4,
                RuleText = "Rule4",
                IsEnabled=true
            },
            new FilterSubscriptionRuleUI()
            {
                FilterId = 9999,
                RuleText = "Rule",
                IsEnabled=true
            },
        };

        /// <summary>
        /// Starts empty and is filled only by the IsEnabled handler, so a seeded rule counts as
        /// disabled only after it is toggled off.
        /// </summary>
        private readonly ObservableCollection<FilterSubscriptionRuleUI> disabledFilterRules = new ObservableCollection<FilterSubscriptionRuleUI>();

        /// <summary>
        /// Attaches the handler to each rule present at call time; rules added to filterRules
        /// afterwards get no handler.
        /// </summary>
        private void SubscribeToFilterRules()
        {
            foreach (var filterRule in filterRules)
                filterRule.PropertyChanged += FilterUI_PropertyChanged;
        }

        private void FilterUI_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var filterRule = (FilterSubscriptionRuleUI) sender;
            // Changes to any other property are ignored; the name must match exactly.
            if (e.PropertyName == "IsEnabled")
            {
                // Disabling appends the sender itself, so disabling the same rule twice without
                // re-enabling it adds it twice.
                if (filterRule.IsEnabled)
                {
                    // Returns the first entry with the same id and text, so re-enabling either of
                    // the two FilterId 4 "Rule4" entries looks up the first one; Remove returns
                    // false rather than throwing when that entry is not in the disabled list.
                    var existingRule = filterRules.FirstOrDefault(rule => rule.FilterId == filterRule.FilterId && rule.RuleText == filterRule.RuleText);
                    disabledFilterRules.Remove(existingRule);
                }
                else
                    disabledFilterRules.Add(filterRule);
                // Raised after either direction of change, through the base class.
                OnPropertyChanged("DisabledFilterRules");
            }
        }

        public ObservableCollection<FilterSubscriptionRuleUI> FilterRules
        {
            get { return filterRules; }
        }

        public ObservableCollection<FilterSubscriptionRuleUI> DisabledFilterRules
        {
            get { return disabledFilterRules; }
        }

        /// <summary>
        /// This and the other unsupported operations below give callers a NotSupportedException
        /// instead of doing any work.
        /// </summary>
        public void ReloadFilterRules()
        {
            throw new NotSupportedException();
        }

        public void ExportUserFilter(string filePath, int userFilterId)
        {
            // Ignores both arguments and blocks the calling thread for 20000 ms.
            Thread.Sleep(20000);
        }

        public void ImportUserFilter(string filePath, int userFilterId)
        {
            throw new NotSupportedException();
        }

        public void AddUserFilterRules(List<string> rules, int userFilterId)
        {
            throw new NotSupportedException();
        }

        public void UpdateUserfilterRuleText(string oldRuleText, string newRuleText, int userFilterId)
        {
            throw new NotSupportedException();
        }

        public void RemoveUserFilterRules(List<string> rules, int userFilterId)
        {
            throw new NotSupportedException();
        }

        public void EnableFilterRules(int filterId, List<string> rules)
        {
            throw new NotSupportedException();
        }

        public void DisableFilterRules(int filterId, List<string> rules)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Synchronized locks this instance for the duration of the call, so concurrent callers
        /// wait in turn before each gets the exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Reload()
        {
            throw new NotSupportedException();
        }
    }
}
