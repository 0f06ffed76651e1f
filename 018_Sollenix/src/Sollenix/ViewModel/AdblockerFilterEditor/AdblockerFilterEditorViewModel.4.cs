/*
 * Builds and filters the lists behind the adblocker filter editor and moves rule text between an
 * AvalonEdit document and the rule services. The subscription and rule predicates read the current
 * search text and treat "status:enabled" and "status:disabled" as special queries. When the editor
 * loads, the selected filter's rules are written into the document, and that text is kept in
 * filterRuleSearchText as the baseline that ConfirmDiscardChanges compares against. Replacing
 * rules parses the text, carries over disabled state, passes the old rules to RemoveUserRules,
 * saves the new ones, then reloads and refreshes the views on the UI thread.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using SollenixUI.Base;
using ICSharpCode.AvalonEdit.Document;
using Sollenix.UI;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Messages;
using Sollenix.UI.WPF;
using Sollenix.Commons.Collections;
using Sollenix.Commons.Utils;
using Sollenix.Helpers;
using Sollenix.UI.Model;
using System.Text;
using Sollenix.UI.ViewModel;
using System.Windows;
using ICSharpCode.AvalonEdit;

namespace Sollenix.ViewModel.AdblockerFilterEditor
{
    /// <summary>
    /// Adblocker filter editor view model class
    /// </summary>
    public partial class AdblockerFilterEditorViewModel : ViewModelBase, IReloadable
    {
        #region Private methods: ICollectionView filters

        /// <summary>
        /// Creates the subscriptions collection for the search control
        /// </summary>
        private ListCollectionView CreateFilterSubscriptionView()
        {
               // Only subscriptions whose Id is absent from the installed list end up in
               // installedCollection.
               var collection = filterSubscriptionService.InstalledFilterSubscriptions;
               var installedCollection = new ObservableCollection<FilterSubscriptionUI>();

               foreach (var filter in filterSubscriptionService.GetAllFilterSubscriptions())
               {
                   // A linear scan of the installed list runs for each subscription, so the cost
                   // grows with both list sizes.
                   if (collection.FirstOrDefault(x => x.Id == filter.Id) == null)
                       installedCollection.Add(filter);
               }

                // The sorted copy is wrapped in a view, and grouping is then applied to that view
                // rather than to the source list.
                ListCollectionView cv = new ListCollectionView(FilterSubscriptionHelper.Sort(installedCollection).ToList());

                FilterSubscriptionHelper.GroupBy(cv);

                return cv;
        }

        /// <summary>
        /// Updates filter subscription filter
        /// </summary>
        private void UpdateFilterSubscriptionFilter()
        {
            // Collection views are bound to WPF controls, so reapplying their filters is routed
            // through the UI thread.
            WpfUtils.RunOnUiThread(ApplyFiltersFilter, true);
        }

        /// <summary>
        /// Updates filter rules filter
        /// </summary>
        private void RefreshFilterEditorUi()
        {
            WpfUtils.RunOnUiThread(ApplyRulesFilter, true);
        }

        /// <summary>
        /// Filter function for filter subscriptions collection
        /// </summary>
        private bool IsSubscriptionVisible(object obj)
        {
            var filterSubscription = obj as FilterSubscriptionUI;

            // An empty search shows every item, even one that is not a FilterSubscriptionUI,
            // because this check comes before the null check.
            if (String.IsNullOrEmpty(filterSearchText))
            {
                return true;
            }

            if (filterSubscription == null)
            {
                return false;
            }

            // Once a search is active, unnamed subscriptions are hidden, even for the status
            // queries.
            if (String.IsNullOrEmpty(filterSubscription.Name))
            {
                return false;
            }

            // The status keywords are matched after trimming and lowercasing, so " Status:Enabled
            // " counts, but the name and description checks below use the raw, untrimmed search
            // text.
            var searchText = filterSearchText.Trim().ToLower();

            if (String.CompareOrdinal(searchText, "status:enabled") == 0)
            {
                return filterSubscription.IsEnabled;
            }

            if (String.CompareOrdinal(searchText, "status:disabled") == 0)
            {
                return !filterSubscription.IsEnabled;
            }

            if (StringUtils.ContainsIgnoreCase(filterSubscription.Name, filterSearchText))
            {
                return true;
            }

            return StringUtils.ContainsIgnoreCase(filterSubscription.Description,
                filterSearchText);
        }

        #endregion

        #region Private methods: Filter rule events (ListBox)

        /// <summary>
        /// Filter function for filter rules collection
        /// </summary>
        private bool IsRuleVisible(object obj)
        {
            var filterRule = obj as FilterSubscriptionRuleUI;

            if (filterRule == null)
                return false;

            // SelectedFilter is read without a null check, so it must be set whenever this
            // predicate runs; rules of other filters are always hidden.
            if (filterRule.FilterId != SelectedFilter.Id)
                return false;

            if (String.IsNullOrEmpty(filterRule.RuleText))
                return false;

            if (String.IsNullOrEmpty(filterRuleSearchText2))
            {
                return true;
            }

            // Unlike the subscription predicate, this text is not trimmed or lowercased, so the
            // keyword must match exactly.
            if (String.CompareOrdinal(filterRuleSearchText2, "status:enabled") == 0)
            {
                return filterRule.IsEnabled;
            }

            if (String.CompareOrdinal(filterRuleSearchText2, "status:disabled") == 0)
            {
                return !filterRule.IsEnabled;
            }

            var textForSearch = filterRuleSearchText2;

            return StringUtils.ContainsIgnoreCase(filterRule.RuleText, textForSearch);
        }

        #endregion

        #region Managing changes of current selected subscription

        /// <summary>
        /// Called when the rules editor is loaded - fills the document with the rules of selected filter
        /// </summary>
        private void OnRulesEditorLoaded(object sender)
        {
            // Rules are added before the document text is built, and the baseline is taken only
            // after the text is set.
            IsRulesEditorVisible = true;

            AddRulesToDocument();

            rulesDocument.Text = GetRulesTextForSelectedFilter();
            // The undo history is left unbounded so that every edit in a long session can be
            // undone.
            rulesDocument.UndoStack.SizeLimit = int.MaxValue;
            // This snapshot is the unchanged state that ConfirmDiscardChanges compares against.
            filterRuleSearchText = rulesDocument.Text;

            OnPropertyChanged("IsSelectedFilterEmpty");

            var textEditor = sender as TextEditor;
            if (textEditor == null)
                return;

            FocusElement(textEditor);
            TryFocusElement(textEditor);
        }

        /// <summary>
        /// Asks user whether the changes of the document should be saved
        /// </summary>
        private void ConfirmDiscardChanges()
        {
            // If the text still equals the loaded snapshot, the editor is reset without asking.
            if (filterRuleSearchText == rulesDocument.Text)
            {
                RefreshRulesView();
                return;
            }

            // Cancel keeps the edited text in place, Yes saves, and No falls through to a reset
            // that drops the edits.
            var result = MessageBox.Show(GetSaveChangesDialogText(), GetSavingProgressTitle(),
                MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

            if (result == MessageBoxResult.Cancel)
            {
                return;
            }

            if (result == MessageBoxResult.Yes)
            {
                SaveFilterRules();
                return;
            }

            RefreshRulesView();
        }

        /// <summary>
        /// Replaces rules of the filter with the rules from the text
        /// </summary>
        private void ReplaceRulesForFilter(string text, int filterId)
        {
            // The previous rules are captured before parsing so their disabled flags can be copied
            // onto the new list.
            var existingRules = AdFilterRulesSourceCollection.Where(x => x.FilterId == filterId).ToList();
            var rules = ParseRules(text, filterId);

            // Disabled state is copied first, while the old rule objects are still available to
            // compare against.
            SyncDisabledRules(existingRules, rules);
            RemoveUserRules(existingRules);
            SaveFilterRules(rules);
            InvokeReload(filterSubscriptionService);
            RefreshOnUiThread();
            RefreshFilterEditorUi();
            RefreshRulesView();
        }

        /// <summary>
        /// Keeps disabled rules disabled in the new list of rules
        /// </summary>
        private static void SyncDisabledRules(IEnumerable<FilterSubscriptionRuleUI> existingRules,
            List<FilterSubscriptionRuleUI> rules)
        {
            foreach (var filterRuleSubscriptionUi in existingRules)
            {
                if(filterRuleSubscriptionUi.IsEnabled)
                    continue;

                // Matching uses IsEqual rather than reference equality, since the parsed rules are
                // new objects.
                var existingRule = rules.FirstOrDefault(x => x.IsEqual(filterRuleSubscriptionUi));
                if (existingRule != null)
                    existingRule.IsEnabled = false;
            }
        }

        /// <summary>
        /// Creates rules from the document text
        /// </summary>
        private List<FilterSubscriptionRuleUI> ParseRules(string text, int filterId)
        {
            // Lines are split on Environment.NewLine only, empty entries are dropped and
            // duplicates removed; for "a", "", "a", "b" joined by newlines the result is two
            // lines, "a" and "b". Lines holding only spaces are kept.
            var fix = text
                        .Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                        .Distinct()
                        .ToList();

            var rules = new List<FilterSubscriptionRuleUI>();

            foreach (var rule in fix)
            {
                // Every parsed rule starts enabled; SyncDisabledRules then turns off the ones that
                // were disabled before.
                rules.Add(new FilterSubscriptionRuleUI
                        {
                            FilterId = filterId,
                            RuleText = rule,
                            IsEnabled = true,
                        });
            }

            return rules;
        }

        /// <summary>
        /// Resets the rules editor
        /// </summary>
        private void RefreshRulesView()
        {
            WpfUtils.RunOnUiThread(ResetRuleEditor, false);
        }

        /// <summary>
        /// Serializes selected filter - create document text
        /// </summary>
        private string GetRulesTextForSelectedFilter()
        {
            // This runs AddRulesToDocument again even when OnRulesEditorLoaded has just called it.
            AddRulesToDocument();

            var rules = AdFilterRulesSourceCollection.Where(x => x.FilterId == SelectedFilter.Id).ToList();
            StringBuilder stringBuilder = new StringBuilder();

            foreach (var rule in rules)
            {
                // AppendLine leaves a trailing newline, which ParseRules drops as an empty entry
                // when the text is read back.
                if (rule != null)
                    stringBuilder.AppendLine(rule.RuleText);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Selects installed filter subscription by its identifier
        /// </summary>
        private void SelectFilterById(int filterId)
        {
            // Selecting the same id again returns early and raises no property notifications.
            if (SelectedFilter != null && SelectedFilter.Id == filterId)
                return;

            // An unknown id falls back to the installed subscription with Id 0; if that is missing
            // too, SelectedFilter becomes null.
            SelectedFilter = filterSubscriptionService.InstalledFilterSubscriptions.FirstOrDefault(x => x.Id == filterId) ??
                             filterSubscriptionService.InstalledFilterSubscriptions.FirstOrDefault(x => x.Id == 0);

            OnPropertyChanged("IsEditable");
            OnPropertyChanged("IsSelectedFilterEmpty");
        }

        /// <summary>
        /// Adds the list of rules to the user filter
        /// </summary>
        private void SaveFilterRules(List<FilterSubscriptionRuleUI> rules)
        {
            // An empty list returns early, so no rules are added and no notifications are raised.
            if (rules.Count == 0)
                return;

            // The filter id comes from the first rule, so every rule in the list is expected to
            // belong to that filter.
            int filterId = rules.First().FilterId;
            List<string> uniqueText = new List<string>();
            List<FilterSubscriptionRuleUI> disabled = new List<FilterSubscriptionRuleUI>();
            foreach (FilterSubscriptionRuleUI rule in rules)
            {
                // Rules with blank or whitespace-only text are not sent to the service, but they
                // still get the handlers attached below.
                if (!String.IsNullOrWhiteSpace(rule.RuleText))
                {
                    uniqueText.Add(rule.RuleText);
                    
                    // Removing the handlers before adding them keeps a single subscription when a
                    // rule has been saved before.
                    rule.PropertyChanged -= OnRulePropertyChanged;
                    rule.ItemEndEdit -= OnRuleObjectChanged;
                }

                rule.PropertyChanged += OnRulePropertyChanged;
                rule.ItemEndEdit += OnRuleObjectChanged;

                if(!rule.IsEnabled)
                    disabled.Add(rule);
            }
            
            // All rule texts go to the service in one call.
            filterRuleService.AddUserFilterRules(uniqueText, filterId);

            // Disabling runs after the rules are added, so disabled rules are stored first and
            // switched off afterwards.
            DisableRules(disabled);

            OnPropertyChanged("FilterRuleSearchText");
            OnPropertyChanged("IsSelectedFilterEmpty");
        }

        #endregion

        #region Reloading

        /// <summary>
        /// Is chain operation
        /// </summary>
        public bool Reloading
        {
            get { return isReloadPending; }
            set
            {
                // Setting the same value again raises no PropertyChanged event.
                if (isReloadPending == value)
                    return;

                isReloadPending = value;

                OnPropertyChanged("Reloading");
            }
        }

        #endregion
    }
}
