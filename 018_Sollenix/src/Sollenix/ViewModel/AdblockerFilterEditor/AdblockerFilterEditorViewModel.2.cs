/*
 * Handles rule, collection, client-settings and subscription-service change events for the
 * ad-blocker filter editor, and exposes its commands. Grid edits and collection changes pass
 * through the private handlers. These handlers check whether the matching installed subscriptions
 * may be edited and stamp added rules with the selected filter's id. They then hand saving,
 * removal, refreshing and reloading to methods defined elsewhere in the class. Each command
 * property builds a DelegateCommand around one class method on first read and caches it in a
 * field, so later reads return that same instance.
 */
namespace Sollenix.ViewModel.AdblockerFilterEditor
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Dynamic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;

    using Sollenix.Helpers;
    using Sollenix.UI;
    using Sollenix.UI.Command;
    using Sollenix.UI.Model;
    using Sollenix.UI.Service;

    using ICSharpCode.AvalonEdit;
    using ICSharpCode.AvalonEdit.Document;
    using ICSharpCode.AvalonEdit.Folding;
    using ICSharpCode.AvalonEdit.Highlighting;
    using ICSharpCode.AvalonEdit.Rendering;

    /// <summary>
    /// AdblockerFilterEditor ViewModel
    /// </summary>
    public partial class AdblockerFilterEditorViewModel : ViewModelBase, IReloadable
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether is tool tip enabled
        /// </summary>
        public bool IsTooltipEnabled
        {
            get
            {
                // The getter and setter both read and write the isFilterListLoaded field, so any
                // other change to that field also changes this property's value.
                return this.isFilterListLoaded;
            }

            set
            {
                // Assigning the value it already holds leaves the field alone and raises no
                // notification.
                if (this.isFilterListLoaded == value)
                {
                    return;
                }
                this.isFilterListLoaded = value;

                // The property name is passed as a literal string, so renaming the property
                // without updating this string stops bound views from refreshing.
                this.OnPropertyChanged("IsTooltipEnabled");
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Rule object changed event handler
        /// </summary>
        /// <param name="sender">the changing object</param>
        /// <param name="args">changed information</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRuleObjectChanged(object sender, AbstractObjectChangedEventArgs args)
        {
            // A new context is built for each change. Its MatchesOldRule and MatchesNewRule
            // predicates and its EditRule method work from the fields set here, so they must be
            // filled before those members are used.
            var context = new RuleEditContext();
            context.Owner = this;
            // The event's NewValue is stored as OldRule. A null value, or one that is not a
            // FilterSubscriptionRuleUI, ends the handler with nothing changed.
            context.OldRule = args.NewValue as FilterSubscriptionRuleUI;
            if (context.OldRule == null)
            {
                return;
            }

            // Takes the first installed subscription that MatchesOldRule accepts. When none
            // matches, the result is null and it places no restriction on the edit below.
            var oldFilterSource = this.filterSubscriptionService.InstalledFilterSubscriptions.FirstOrDefault(context.MatchesOldRule);
            // The event's OldValue becomes NewRule. A null or non-rule value stops the handler
            // here, before any editability check runs.
            context.NewRule = args.OldValue as FilterSubscriptionRuleUI;
            if (context.NewRule == null)
            {
                return;
            }

            var newFilterSource = this.filterSubscriptionService.InstalledFilterSubscriptions.FirstOrDefault(context.MatchesNewRule);
            // If either matched subscription is not editable, the whole change is dropped. A
            // subscription that was not found (null) never blocks the change.
            if (oldFilterSource != null && !IsFilterEditable(oldFilterSource))
            {
                return;
            }

            if (newFilterSource != null && !IsFilterEditable(newFilterSource))
            {
                return;
            }

            // When OldRule's text is blank, the pending grid edit is committed first and the rule
            // is then removed from the view source.
            if (IsBlank(GetRuleText(context.OldRule)))
            {
                this.CommitPendingEdit();
                this.AdFilterRulesViewSource.Remove(context.OldRule);
            }

            // This check runs regardless of the blank check above, so a blank rule can be both
            // removed and edited. string.Equals compares ordinally and case-sensitively: "a"
            // against "a" does nothing, while "a" against "A" queues EditRule through SubmitTask
            // instead of calling it directly.
            if (!string.Equals(GetRuleText(context.NewRule), GetRuleText(context.OldRule)))
            {
                SubmitTask(new Action(context.EditRule));
            }
        }

        /// <summary>
        /// When client settings changed
        /// </summary>
        /// <param name="sender">When client settings changed</param>
        /// <param name="e">Arguments</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClientSettingsServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change on the client settings reloads the advanced settings, whatever
            // the property's name.
            this.LoadAdvancedSettings();
        }

        /// <summary>
        /// On property change event handler
        /// </summary>
        /// <param name="sender">Filter subscription</param>
        /// <param name="args">Arguments</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFilterSubscriptionPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The event's property name is matched against literal strings, and any other name is
            // ignored.
            if (string.Equals(args.PropertyName, "FilterRules"))
            {
                // Rule changes run both refreshes and then return, so the installed-subscriptions
                // branch is never reached for them.
                this.RefreshOnUiThread();
                this.RefreshFilterEditorUi();
                return;
            }

            if (string.Equals(args.PropertyName, "InstalledFilterSubscriptions"))
            {
                // The selected filter's id is read before the reload so the same filter can be
                // selected again after the subscription filter is rebuilt. SelectedFilter must not
                // be null at this point.
                var filterId = this.SelectedFilter.FilterId;
                this.BeginReloadOperation();
                this.UpdateFilterSubscriptionFilter();
                this.SelectFilterById(filterId);
            }
        }

        /// <summary>
        /// On filter change collection changed event handler
        /// </summary>
        /// <param name="sender">Collection</param>
        /// <param name="notifyCollectionChangedEventArgs">Arguments</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFilterRulesCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            {
                var action = notifyCollectionChangedEventArgs.Action;
                // Only Remove and Add are handled here. Replace, Move and Reset go straight to the
                // empty-row step.
                if (action == NotifyCollectionChangedAction.Remove)
                {
                    // OfType keeps only FilterSubscriptionRuleUI items, and ToList copies them
                    // into a list before they are handed to RemoveUserRules.
                    var oldItems = notifyCollectionChangedEventArgs.OldItems.OfType<FilterSubscriptionRuleUI>().ToList();
                    this.RemoveUserRules(oldItems);
                }

                if (action == NotifyCollectionChangedAction.Add)
                {
                    // The foreach casts every new item, so an item of any other type throws
                    // InvalidCastException. Each rule gets the selected filter's id and is saved
                    // in its own one-item list, so adding three rules makes three SaveFilterRules
                    // calls.
                    foreach (FilterSubscriptionRuleUI filterRule in notifyCollectionChangedEventArgs.NewItems)
                    {
                        SetRuleFilterId(filterRule, this.SelectedFilter.FilterId);
                        this.SaveFilterRules(new List<FilterSubscriptionRuleUI> { filterRule });
                    }
                }

                #region Empty row support

                // A row whose RuleNumbers is null is treated as the placeholder empty row. The
                // helper is given the sender and the event arguments to decide whether to remove
                // it.
                Sollenix.Helpers.DataGridHelper.RemoveEmptyItemIfNeeded<FilterSubscriptionRuleUI>(
                    sender,
                    notifyCollectionChangedEventArgs,
                    filter => filter.RuleNumbers == null);

                #endregion

                // Raised after every collection change, whatever the action.
                this.OnPropertyChanged("IsSelectedFilterEmpty");
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets commad which add custom filter
        /// </summary>
        public ICommand FilterSubscriptionInstallCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The ?? assignment creates the command on first read, stores it in
                // installCommand, and returns the stored instance on later reads. It runs
                // DownloadFilterSubscriptions.
                return this.installCommand ?? (this.installCommand = new DelegateCommand(this.DownloadFilterSubscriptions));
            }
        }

        #region Remove command

        /// <summary>
        /// Gets command which remove some filter subscription
        /// </summary>
        public ICommand FilterSubscriptionRemoveCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in addFilterCommand. Running the command calls RemoveSelectedFilter.
                return this.addFilterCommand ?? (this.addFilterCommand = new DelegateCommand(this.RemoveSelectedFilter));
            }
        }
        #endregion

        #region Enable command

        /// <summary>
        /// Gets command which enable some filter subscription
        /// </summary>
        public ICommand FilterSubscriptionEnableCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in enableCommand. The command calls SaveFilterState.
                return this.enableCommand ?? (this.enableCommand = new DelegateCommand(this.SaveFilterState));
            }
        }
        #endregion

        #region Disable command

        /// <summary>
        /// Gets command which disables some filter subscription
        /// </summary>
        public ICommand FilterSubscriptionDisableCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in disableCommand. The command calls DiscardFilterChanges.
                return this.disableCommand ?? (this.disableCommand = new DelegateCommand(this.DiscardFilterChanges));
            }
        }
        #endregion

        #region Show Enabled command

        /// <summary>
        /// Gets commad which shows some enabled filter subscriptions
        /// </summary>
        public ICommand FilterSubscriptionShowEnabledCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in addRuleCommand. The command calls ShowEnabledFilters.
                return this.addRuleCommand ?? (this.addRuleCommand = new DelegateCommand(this.ShowEnabledFilters));
            }
        }
        #endregion
        #region Show Disabled command

        /// <summary>
        /// Gets commad which shows some disabled filter subscriptions
        /// </summary>
        public ICommand FilterSubscriptionShowDisabledCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in removeRuleCommand. The command calls ShowDisabledFilters.
                return this.removeRuleCommand ?? (this.removeRuleCommand = new DelegateCommand(this.ShowDisabledFilters));
            }
        }
        #endregion
        #region Show All command

        /// <summary>
        /// Gets commad which shows some filter subscriptions
        /// </summary>
        public ICommand FilterSubscriptionShowAllCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in enableRuleCommand. The command calls ClearFilterSearch.
                return this.enableRuleCommand ?? (this.enableRuleCommand = new DelegateCommand(this.ClearFilterSearch));
            }
        }

        #endregion

        #region ShowDisabledRules command

        /// <summary>
        /// Gets command which shows disabled rules
        /// </summary>
        public ICommand ShowDisabledRulesCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in disableRuleCommand. The command calls ShowDisabledRules.
                return this.disableRuleCommand ?? (this.disableRuleCommand = new DelegateCommand(this.ShowDisabledRules));
            }
        }
        #endregion

        #region EnableAll command

        /// <summary>
        /// Gets the command EnableAll
        /// </summary>
        public ICommand EnableAllCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in enableAllItemsCommand. The command calls FilterRulesBySearch.
                return this.enableAllItemsCommand ?? (this.enableAllItemsCommand = new DelegateCommand(this.FilterRulesBySearch));
            }
        }
        #endregion

        #region Enable command

        /// <summary>
        /// Gets command which enable some filter rule
        /// </summary>
        public ICommand FilterRuleEnableCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in cancelEditCommand. The command calls SyncRuleList.
                return this.cancelEditCommand ?? (this.cancelEditCommand = new DelegateCommand(this.SyncRuleList));
            }
        }
        #endregion

        #region Switch command

        /// <summary>
        /// Gets command which switch state of some filter rule
        /// </summary>
        public ICommand FilterRuleSwitchState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in pasteRuleCommand. The command calls UpdateRuleSelection.
                return this.pasteRuleCommand ?? (this.pasteRuleCommand = new DelegateCommand(this.UpdateRuleSelection));
            }
        }

        #endregion

        #region Disable command

        /// <summary>
        /// Gets command which disable some fitler rule
        /// </summary>
        public ICommand FilterRuleDisableCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in beginEditCommand. The command calls CopyRulesFromSource.
                return this.beginEditCommand ?? (this.beginEditCommand = new DelegateCommand(this.CopyRulesFromSource));
            }
        }

        #endregion

        #region Import command

        /// <summary>
        /// Gets command which imports filter rule
        /// </summary>
        public ICommand FilterRuleImportCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in importFilterCommand. The command calls ImportFilterRules.
                return this.importFilterCommand ?? (this.importFilterCommand = new DelegateCommand(this.ImportFilterRules));
            }
        }

        #endregion

        #region Export command

        /// <summary>
        /// Gets command which export filter rule
        /// </summary>
        public ICommand FilterRuleExportCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Cached in exportFilterCommand. The command calls ExportFilterRules.
                return this.exportFilterCommand ?? (this.exportFilterCommand = new DelegateCommand(this.ExportFilterRules));
            }
        }
        #endregion

        #region Filter change selection command

        /// <summary>
        /// Gets command which changes selection of filter rule
        /// </summary>
        public ICommand FilterRuleSelectionChangedCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Unlike the other commands, this one is the generic DelegateCommand<object>, so
                // the command parameter supplied by the binding is passed to SetFilterRules. It is
                // cached in clearSearchCommand.
                return this.clearSearchCommand ?? (this.clearSearchCommand = new DelegateCommand<object>(this.SetFilterRules));
            }
        }
        #endregion

        #endregion

    }
}
