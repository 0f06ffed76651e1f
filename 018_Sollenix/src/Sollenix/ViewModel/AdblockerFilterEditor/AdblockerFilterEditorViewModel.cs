/*
 * Backs an editor for ad-blocking filter subscriptions and their rules: it exposes list views,
 * search text, editing flags and a text document for WPF binding. The constructor stores the three
 * services, creates empty views and a placeholder selected filter, subscribes to service events
 * and loads settings. It then submits Reload as a background task. Reload marshals the filter
 * reload and then the rule reload onto the UI thread, and selects the filter id passed to the
 * constructor only on the first run. Changes to rule items are forwarded as submitted tasks, and
 * disposal finalizes both views and detaches the service and rule handlers.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Sollenix.Commons.Extensions;
using Sollenix.Commons.Threading;
using Sollenix.Commons.Utils;
using Sollenix.UI.Event;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using ICSharpCode.AvalonEdit.Document;
using Sollenix.UI;

namespace Sollenix.ViewModel.AdblockerFilterEditor
{
    /// <summary>
    /// AdblockerFilterEditorViewModel
    /// </summary>
    public partial class AdblockerFilterEditorViewModel : ViewModelBase, IReloadable
    {
        private readonly IClientFilterSubscriptionService filterSubscriptionService;
        /// <summary>
        /// Supplies the FilterRules collection that AdFilterRulesSourceCollection returns, so
        /// AttachRuleHandlers and DetachRuleHandlers hook whatever collection this service holds at
        /// the moment they run.
        /// </summary>
        private readonly IClientFilterRuleService filterRuleService;
        private readonly IClientSettingsService settingsService;
        /// <summary>
        /// Starts out wrapping an empty list, so bindings and IsSelectedFilterEmpty have a view to
        /// enumerate before the first reload completes.
        /// </summary>
        private ListCollectionView rulesView;
        private ListCollectionView filtersView;
        /// <summary>
        /// Backs SelectedFilter; the setter rejects null and the constructor assigns an empty
        /// instance, so IsSelectedFilterEmpty reads IsEditable here without a null check.
        /// </summary>
        private FilterSubscriptionUI editedFilter;
        private IList ruleSource;

        private ICommand addFilterCommand;
        private ICommand installCommand;
        private ICommand enableCommand;
        private ICommand disableCommand;
        private ICommand addRuleCommand;
        private ICommand removeRuleCommand;
        private ICommand enableRuleCommand;
        private ICommand disableRuleCommand;
        private ICommand enableAllItemsCommand;
        private ICommand cancelEditCommand;
        private ICommand beginEditCommand;
        private ICommand importFilterCommand;
        private ICommand exportFilterCommand;
        private ICommand clearSearchCommand;
        private ICommand filterRulesShowCommand;
        private ICommand cutRuleCommand;
        private ICommand copyRuleCommand;
        private ICommand pasteRuleCommand;

        private string filterRuleSearchText;
        /// <summary>
        /// Backs FilterRuleSearchText.
        /// </summary>
        private string filterRuleSearchText2;
        private string filterSearchText;
        private bool isRulesEditing;
        private bool isReloadPending;
        private TextDocument rulesDocument;
        private bool isRulesEditorVisible;
        private bool isFilterListLoaded;

        /// <summary>
        /// Passed to ThrottleEvent.Throttle for the subscription search, keyed by the name
        /// "UpdateFilterSubscriptionFilter".
        /// </summary>
        private readonly TimeSpan searchThrottleInterval = TimeSpan.FromMilliseconds(500);
        private readonly CustomPopupPlacementCallback popupPlacementCallback;
        /// <summary>
        /// Holds the filter to preselect after the first reload; Reload sets it to null once used,
        /// so later reloads do not reselect it.
        /// </summary>
        private int? selectedFilterId;

        /// <summary>
        /// Gets the CustomPopupPlacementCallback
        /// </summary>
        public CustomPopupPlacementCallback CustomPopupPlacementCallback
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return popupPlacementCallback; }
        }

        /// <summary>
        /// AdblockerFilterEditorViewModel constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AdblockerFilterEditorViewModel(IClientFilterSubscriptionService clientFilterSubscriptionService,
            IClientFilterRuleService clientFilterRuleService,
            IClientSettingsService clientSettingsService,
            int selectedFilterId)
        {
            this.filterSubscriptionService = clientFilterSubscriptionService;
            this.filterRuleService = clientFilterRuleService;
            this.settingsService = clientSettingsService;
            this.selectedFilterId = selectedFilterId;
            // Both views begin over empty lists of the item types they will show.
            filtersView = new ListCollectionView(new List<FilterSubscriptionUI>());
            rulesView = new ListCollectionView(new List<FilterSubscriptionRuleUI>());
            // Assigned while editedFilter is still null, so the setter skips
            // OnSelectedFilterChanging for this placeholder.
            SelectedFilter = new FilterSubscriptionUI();
            // Services are subscribed before the reload is scheduled, so events raised during the
            // first reload reach this view model.
            SubscribeToServiceEvents();
            // Created once and returned by the CustomPopupPlacementCallback getter, so every
            // binding gets the same delegate instance.
            popupPlacementCallback = new CustomPopupPlacementCallback(GetPopupPlacement);
            LoadAdvancedSettings();
            // Comes last, so every field above is set before the background Reload can run.
            ScheduleReload();
        }

        /// <summary>
        /// On dispose event handler
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDispose()
        {
            base.OnDispose();

            // The views are finalized before the handlers are detached.
            FinalizeView(filtersView);
            FinalizeView(rulesView);

            UnsubscribeFromServiceEvents();
            // Detaches from whatever collection the rule service holds now; handlers that were
            // attached to an earlier collection stay attached.
            DetachRuleHandlers();
        }

        /// <summary>
        /// Reloads editor data
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reload()
        {
            LogInfo("AdblockerFilterEditorViewModel.Reload: Starting", new object[0]);
            // Reloading stays true for the whole reload, and the finally block clears it even if a
            // step throws.
            Reloading = true;

            try
            {
                // Filters are reloaded before rules, each through WpfUtils.RunOnUiThread, because
                // Reload itself runs as a submitted task.
                BeginReloadOperation();
                RefreshOnUiThread();
                if (selectedFilterId.HasValue)
                {
                    int filterId = selectedFilterId.Value;
                    // The id is cleared before SelectFilterById runs, so a failing selection is
                    // not retried on the next reload.
                    selectedFilterId = null;
                    SelectFilterById(filterId);
                }
            }
            finally
            {
                Reloading = false;
            }
            LogInfo("AdblockerFilterEditorViewModel.Reload: Finished", new object[0]);
        }

        /// <summary>
        /// Gets the string representation for the window's title bar (without suffix)
        /// </summary>
        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "AdblockFilterEditor"; }
        }

        /// <summary>
        /// Reload all in common thread method
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScheduleReload()
        {
            Logger.Verbose("Reload filter editor async.");
            // Runs Reload as a task, so the constructor returns without waiting for the data.
            SubmitTask(new Action(Reload));
        }

        /// <summary>
        /// Reloads the filters on the UI thread
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BeginReloadOperation()
        {
            Action action = new Action(ReloadFilters);
            WpfUtils.RunOnUiThread(action, false, false);
        }

        /// <summary>
        /// Reloads the rules on the UI thread
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshOnUiThread()
        {
            WpfUtils.RunOnUiThread(new Action(ReloadRules), false, false);
        }

        /// <summary>
        /// Detaches the handlers from the rules collection and its items
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DetachRuleHandlers()
        {
            // Mirrors AttachRuleHandlers: each -= here undoes a matching +=, for the collection
            // and for each rule currently in it.
            ObservableCollection<FilterSubscriptionRuleUI> rules = AdFilterRulesSourceCollection;
            rules.CollectionChanged -= OnFilterRulesCollectionChanged;
            foreach (FilterSubscriptionRuleUI rule in rules)
            {
                rule.PropertyChanged -= OnRulePropertyChanged;
                rule.ItemEndEdit -= OnRuleObjectChanged;
            }
        }

        /// <summary>
        /// Attaches the handlers to the rules collection and its items
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AttachRuleHandlers()
        {
            ObservableCollection<FilterSubscriptionRuleUI> rules = AdFilterRulesSourceCollection;
            // Also hooks every rule that is already present, because CollectionChanged only
            // reports items added later.
            rules.CollectionChanged += OnFilterRulesCollectionChanged;
            foreach (FilterSubscriptionRuleUI rule in rules)
            {
                rule.PropertyChanged += OnRulePropertyChanged;
                rule.ItemEndEdit += OnRuleObjectChanged;
            }
        }

        /// <summary>
        /// Rule property changed handler
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRulePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Captures the sender, the arguments and this instance, so SyncRuleState can run later
            // as a task with the values from the moment the event fired.
            RuleSyncClosure closure = new RuleSyncClosure
            {
                Item = sender,
                PropertyArgs = e,
                Owner = this
            };
            SubmitTask(new Action(closure.SyncRuleState));
        }

        /// <summary>
        /// IsRulesEditing property.
        /// </summary>
        public bool IsRulesEditing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isRulesEditing; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // There is no equality check, so every assignment raises both notifications;
                // IsSelectedFilterEmpty is raised too because its result depends on this flag.
                isRulesEditing = value;
                OnPropertyChanged(nameof(IsRulesEditing));
                OnPropertyChanged(nameof(IsSelectedFilterEmpty));
            }
        }

        /// <summary>
        /// IsRulesEditorVisibleProperty.
        /// </summary>
        public bool IsRulesEditorVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isRulesEditorVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Also raises IsSelectedFilterEmpty, because a visible text editor forces that
                // property to false.
                isRulesEditorVisible = (value);
                OnPropertyChanged(nameof(IsRulesEditorVisible));
                OnPropertyChanged(nameof(IsSelectedFilterEmpty));
            }
        }

        /// <summary>
        /// RulesEditorDocument property.
        /// </summary>
        public TextDocument RulesEditorDocument
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The document is created lazily on first access and reused afterwards.
                if (rulesDocument == null)
                {
                    rulesDocument = new TextDocument();
                    // A SizeLimit of zero makes the AvalonEdit undo stack keep no history for this
                    // document.
                    rulesDocument.UndoStack.SizeLimit = 0;
                }
                return rulesDocument;
            }
        }

        /// <summary>
        /// IsSelectedFilterEmpty property.
        /// </summary>
        public bool IsSelectedFilterEmpty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The empty-state result is true only for an editable filter with no rule search,
                // no rule editing and a hidden text editor; each guard returns false as soon as
                // one of these fails.
                if (!SelectedFilter.IsEditable)
                    return false;
                if (!string.IsNullOrEmpty(FilterRuleSearchText))
                    return false;
                if (IsRulesEditing)
                    return false;
                if (IsRulesEditorVisible)
                    return false;

                // Copies the whole view into a list only to inspect its first element; for
                // example, three rule items give rules[0] non-null and the result false.
                List<FilterSubscriptionRuleUI> rules = new List<FilterSubscriptionRuleUI>();
                foreach (object item in rulesView)
                {
                    rules.Add(item as FilterSubscriptionRuleUI);
                }

                // An empty view returns true, and a first item that is not a
                // FilterSubscriptionRuleUI also returns true, because the as cast yields null.
                if (rules.Count > 0)
                    return rules[0] == null;
                return true;
            }
        }

        /// <summary>
        /// FilterSubscriptionSearchText property
        /// </summary>
        public string FilterSubscriptionSearchText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return filterSearchText; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Assigning the same text returns early, so no notification is raised and no
                // throttled update is queued.
                if (filterSearchText == value)
                    return;

                filterSearchText = value;
                OnPropertyChanged(nameof(FilterSubscriptionSearchText));
                // The subscription list is filtered through the throttle, while the rule search
                // below refreshes immediately.
                ThrottleEvent.Throttle("UpdateFilterSubscriptionFilter", new Action(UpdateFilterSubscriptionFilter), searchThrottleInterval);
            }
        }

        /// <summary>
        /// FilterRuleSearchText property
        /// </summary>
        public string FilterRuleSearchText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return filterRuleSearchText2; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (filterRuleSearchText2 == value)
                    return;

                filterRuleSearchText2 = value;
                OnPropertyChanged(nameof(FilterRuleSearchText));
                // While the rules text editor is visible, a change to the rule search raises only
                // the notification and skips the refresh.
                if (!isRulesEditorVisible)
                    RefreshFilterEditorUi();
            }
        }

        /// <summary>
        /// AdFilterRulesViewSource property.
        /// </summary>
        public ListCollectionView AdFilterRulesViewSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rulesView; }
        }

        /// <summary>
        /// AdFilterRulesSourceCollection property.
        /// </summary>
        public ObservableCollection<FilterSubscriptionRuleUI> AdFilterRulesSourceCollection
        {
            // The rules are not stored here; every call reads them from the rule service.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return filterRuleService.FilterRules; }
        }

        /// <summary>
        /// Filters property.
        /// </summary>
        public ListCollectionView Filters
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return filtersView; }
        }

        /// <summary>
        /// SelectedFilter property.
        /// </summary>
        public FilterSubscriptionUI SelectedFilter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return editedFilter; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Null and the current instance are both ignored, so this setter can never clear
                // the selection.
                if (value == null || value == editedFilter)
                    return;

                // Runs before the field changes, so OnSelectedFilterChanging still sees the
                // previous filter.
                if (editedFilter != null)
                    OnSelectedFilterChanging();

                editedFilter = value;
                OnPropertyChanged(nameof(SelectedFilter));
                // IsSelectedFilterEmpty is raised because its first guard reads the IsEditable
                // flag of the new filter.
                OnPropertyChanged(nameof(IsSelectedFilterEmpty));
                RefreshFilterEditorUi();
            }
        }
    }
}
