/*
 * Runs a WPF filter editor for one FilterSubscriptionType. It lists the installed subscriptions of
 * that type and shows the rules of the selected one, either in a data grid or as plain text in an
 * AvalonEdit document. Every rule or subscription change is sent to the client services on
 * FastThreadPool tasks. Reloads and selection changes run under m_ReloadSyncObject through
 * ExecuteThreadSafeWhileReloading: data is fetched off the UI thread, then new ListCollectionView
 * instances are swapped in on the UI thread through WpfUtils.RunOnUiThread. The rules of a
 * selected filter reach the grid in 2000-item chunks from a Timer, and a generation counter lets a
 * newer load abandon an older one. Collection events from the grid source drive inline adds and
 * deletes, so the handler is detached whenever the code replaces or bulk-edits that collection,
 * and reattached afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Helpers;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel.Dialogs;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons;
using Sollenix.Network.Core;
using Sollenix.Network.Dns;
using SolleNix.Sciter.Types;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.UI.Helpers;
using SolleNix.Utils.Base.Files;
using Sollenix.Commons.Settings;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Threading;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Settings;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using App.Resources;
using TinyMessenger;

namespace Sollenix.ViewModel.FilterEditor
{
    using Application = System.Windows.Application;
    using Exception = System.Exception;
    using StringTable = global::App.Resources.StringTable;
    using TrackingSettingsLevel = SolleNix.Sciter.Types.TrackingSettingsLevel;

    /// <summary>
    /// FilterEditorViewModel class
    /// Represents a dialog for Filter Editor
    /// </summary>
    public abstract class FilterEditorViewModel : ViewModelBase, IReloadable
    {
        // The view model is initialized on the UI thread, which allows us to get the UI synchronization context.
        // However, handling network requests in an WeakEvent can be quite heavy and cause issues with responsiveness.
        // So, we perform the Reload operation asynchronously using ThreadPool.

        #region Private fields

        private readonly IClientFilterSubscriptionService m_ClientFilterSubscriptionService;
        /// <summary>
        /// Used by ShowConsentDialog to show the filters consent dialog, and passed to the install
        /// dialog view model when that dialog opens.
        /// </summary>
        private readonly IClientAnnoyancesConsentDialogService m_ClientAnnoyancesConsentDialogService;
        /// <summary>
        /// Backs FilterSubscriptionSearchTextSource, so the subscription search text lives in this
        /// service and not in a field of this class.
        /// </summary>
        private readonly IClientUserPreferencesFilterSubscriptionService m_ClientUserPreferencesFilterSubscriptionService;
        /// <summary>
        /// Every read and write of rules goes through this service. Its PropertyChanged event is
        /// also what starts Reload, OnRulesChanged and OnSubscriptionsChanged in
        /// ClientFilterSubscriptionServicePropertyChanged.
        /// </summary>
        private readonly IClientFilterRuleService m_ClientFilterRuleService;
        /// <summary>
        /// Publishes the rule-changed message on dispose and the bring-to-top message before a
        /// consent dialog, and delivers tracking preset change messages to
        /// OnTrackingProtectionPresetChanged.
        /// </summary>
        private readonly ITinyMessengerHub m_Hub;
        /// <summary>
        /// Only passed on to FilterSubscriptionsDialogViewModel when the install dialog is built.
        /// </summary>
        private IMappingService<AnnoyancesBlockingSettings> m_AnnoyancesBlockingSettingsMappingService;
        /// <summary>
        /// Supplies the ProtectionSettings and GeneralTrackingProtectionSettings that
        /// IsGroupEnabled, RefreshGroupEnabledStates and UpdateFilterTrackingLevelExclusion read at
        /// call time.
        /// </summary>
        private readonly IClientSettingsService m_ClientSettingsService;
        /// <summary>
        /// Decides whether the toggle of a subscription group is on, given the current protection
        /// settings and, in one overload, the subscription type and DNS settings.
        /// </summary>
        private readonly IToggleGroupMappingService m_ToggleGroupMappingService;
        /// <summary>
        /// Its Reloaded event, and that of the DNS storage below, calls RefreshGroupEnabledStates;
        /// the DNS storage also provides the DnsSettings value read there.
        /// </summary>
        private readonly IReloadableStorage<ProtectionSettings> m_ProtectionSettingsStorage;
        private readonly IReloadableStorage<DnsSettings> m_DnsSettingsStorage;
        /// <summary>
        /// The grid's view. Reloads replace it with a new view instead of refilling it, so bindings
        /// see the change only through OnPropertyChanged(nameof(FilterRulesViewSource)).
        /// </summary>
        private ListCollectionView m_FilterRulesViewSource;
        /// <summary>
        /// Non-null only between BeginFilterRulesBatchUpdate and EndFilterRulesBatchUpdate. While
        /// it is set, FilterRulesCollectionChanged ignores every event.
        /// </summary>
        private HashSet<FilterSubscriptionRuleUI> m_BatchUpdateSnapshot;
        /// <summary>
        /// Grouped view over the sorted subscriptions of this type; ReloadFilterSubscriptions
        /// builds a new one each time.
        /// </summary>
        private ListCollectionView m_InstalledFilterSubscriptions;
        /// <summary>
        /// Backing field for SelectedFilter. SelectFilter and ReloadFilterSubscriptions write it
        /// directly so they bypass the setter, which would cancel edits and queue a rule reload.
        /// </summary>
        private FilterSubscriptionUI m_SelectedFilter;
        /// <summary>
        /// The grid's current multi-selection as handed over by FilterRuleSelectionChangedCommand.
        /// The enable, disable and switch handlers and both IsAnySelectedRule properties read it.
        /// </summary>
        private IList m_SelectedFilterRules;
        /// <summary>
        /// Each command field stays null until its public property is first read; from then on the
        /// property returns the same DelegateCommand instance.
        /// </summary>
        private ICommand m_FilterSubscriptionRemoveCommand;
        private ICommand m_FilterSubscriptionInstallCommand;
        private ICommand m_FilterSubscriptionEnableCommand;
        private ICommand m_FilterSubscriptionDisableCommand;
        private ICommand m_FilterSubscriptionShowEnabledCommand;
        private ICommand m_FilterSubscriptionShowDisabledCommand;
        private ICommand m_FilterSubscriptionShowAllCommand;
        private ICommand m_FilterSubscriptionTrustFilterCommand;
        private ICommand m_ShowDisabledRulesCommand;
        private ICommand m_EnableAllCommand;
        private ICommand m_FilterRuleEnableCommand;
        private ICommand m_FilterRuleDisableCommand;
        private ICommand m_FilterRuleImportCommand;
        private ICommand m_FilterRuleExportCommand;
        private ICommand m_FilterRuleSelectionChangedCommand;
        private ICommand m_FilterRulesEditorShowCommand;
        private ICommand m_FilterRulesEditorCancelCommand;
        private ICommand m_FilterRulesEditorSaveCommand;
        private ICommand m_FilterRuleSwitchState;
        private ICommand m_FilterRuleEditorRedoCommand;
        private ICommand m_NavigateToFeatureSettingsCommand;
        /// <summary>
        /// Token returned by the hub subscription; disposing it in UnsubscribeFromServiceEvents
        /// ends delivery of preset change messages.
        /// </summary>
        private TinyMessageSubscriptionToken m_TrackingProtectionPresetChangedToken;
        /// <summary>
        /// Snapshot of the editor text taken when the plain-text editor opens. Comparing it with
        /// the current text tells Cancel and Save whether anything changed; FilterRulesEditorClose
        /// resets it to null.
        /// </summary>
        private string m_FilterRulesEditorDialogText;
        /// <summary>
        /// Backing field for FilterRuleSearchText. FilterRuleCallback and ReplaceFilterRulesSource
        /// read it directly.
        /// </summary>
        private string m_FilterRuleSearchText;
        private bool m_IsRulesEditing;
        /// <summary>
        /// Backing field for Reloading, which SetReloadingState sets true around every
        /// ExecuteThreadSafeWhileReloading call.
        /// </summary>
        private bool m_Reloading;
        /// <summary>
        /// Created by the RulesEditorDocument getter on first read. FilterRulesEditorShow and
        /// FilterRulesEditorCancel use the field directly, so that getter must already have run.
        /// </summary>
        private TextDocument m_RulesEditorDocument;
        private bool m_IsRulesEditorVisible;
        /// <summary>
        /// Backing field for IsLoadingFilterRules: true from the start of a batch load until its
        /// last batch is added or it is cancelled.
        /// </summary>
        private bool m_IsLoadingFilterRules;
        /// <summary>
        /// Incremented by CancelRulesBatchLoading. Each batch load captures the value at its start
        /// and stops once it no longer matches, so only the newest load keeps adding rows.
        /// </summary>
        private int m_RulesLoadGeneration;
        /// <summary>
        /// The collection that currently carries FilterRulesCollectionChanged. It is tracked so the
        /// handler sits on at most one collection and can be removed from exactly that one.
        /// </summary>
        private INotifyCollectionChanged m_SubscribedRulesCollection;

        // Search text for disabled filter rules

        private const string SEARCH_DISABLED_RULES = "status:disabled";

        // Search text for enabled filter rules

        private const string SEARCH_ENABLED_RULES = "status:enabled";

        /// <summary>
        /// Default file name offered by the export dialog for DNS editors;
        /// GetFileNameForExportFilterRule chooses between this and the next constant.
        /// </summary>
        private const string SOLLENIX_DNS_USER_FILTER_FILE_NAME = "sollenix_dns_user_filter.txt";

        private const string SOLLENIX_USER_FILTER_FILE_NAME = "sollenix_user_filter.txt";

        // Limitation of avalon edit editor in case of large text data, UndoStack may take more than 2GB, which leads to OutOfMemory exception
        // https://stackoverflow.com/questions/26385867/avalonedit-large-document-fails-with-out-of-memory-exception
        private const int RULES_EDITOR_UNDO_SIZE_LIMIT = int.MaxValue;

        // Retry parameters for collection modification issues
        private const int COLLECTION_MODIFICATION_MAX_RETRIES = 3;
        /// <summary>
        /// CreateListCollectionViewWithRetry makes at most 3 attempts and sleeps 10 ms after each
        /// failed attempt except the last.
        /// </summary>
        private const int COLLECTION_MODIFICATION_RETRY_DELAY_MS = 10;

        // Custom placement policy for popup
        private readonly CustomPopupPlacementCallback m_CustomPopupPlacementCallback;

        // Synchronizes reload actions
        private readonly object m_ReloadSyncObject = new object();

        // Applies search text filter delayed

        private readonly TimeSpan m_UpdateFilterSubscriptionFilterThrottleMSec = TimeSpan.FromMilliseconds(500);

        // Synchronizes batch loading of rules
        private readonly object RULE_RELOAD_SYNC_OBJECT = new object();

        // Provide rule validity check function map
        private readonly Dictionary<FilterSubscriptionType, Func<string, bool>> m_RuleValidationFuncsMap = new()
        {
            { FilterSubscriptionType.Standard, Sollenix.Core.Utils.ProxyUtils.IsRuleValid },
            { FilterSubscriptionType.Dns, Sollenix.Commons.Network.DnsUtils.IsRuleValid }
        };

        // Id of filter, which is selected after the first reload
        private int? m_InitiallySelectedFilterId = null;

        // Id of filter, which is selected by default
        private readonly int m_DefaultFilterId;
        // Represents the FilterSubscriptionType in the current filter editor view
        private readonly FilterSubscriptionType m_FilterSubscriptionType;
        #endregion

        #region Private internal fields

        // Text of the placeholder row used for adding a new rule
        internal const string NEW_ITEM_PLACEHOLDER_RULE_TEXT = "{NewItemPlaceholder}";

        // Number of items to load in each batch for filter rules
        private const int BATCH_SIZE = 2000;

        // Delay between batches in milliseconds
        private const int BATCH_DELAY_MS = 10;

        // inactive reason factories by Filter Group Id

        private static readonly Dictionary<int, Func<InactiveReason>> INACTIVE_REASON_FACTORIES = new()
        {
            [1] = static () => new InactiveReason(Resources.InactiveReasonAdBlocking, RouteName.ProtectionAdBlocking),
            [2] = static () => new InactiveReason(Resources.InactiveReasonTrackingProtection, RouteName.ProtectionTrackingProtection),
            [4] = static () => new InactiveReason(Resources.InactiveReasonAnnoyanceBlocking, RouteName.ProtectionAnnoyanceBlocking),
            [3] = static () => new InactiveReason(Resources.InactiveReasonAnnoyanceBlocking, RouteName.ProtectionAnnoyanceBlocking),
            [6] = static () => new InactiveReason(Resources.InactiveReasonAdBlocking, RouteName.ProtectionAdBlocking),
            [RustConstants.FilterListManagerConstants.CustomGroupId] = static () => new InactiveReason(Resources.InactiveReasonAdBlocking, RouteName.ProtectionAdBlocking),
        };

        // map tracking filters to preset predicates for tracking filter state derivation

        private static readonly Dictionary<int, Func<TrackingProtectionSettingsPreset, bool>> TRACKING_FILTER_PRESET_MAP = new()
        {
            [3] = static p => p.BlockTrackers,
            [17] = static p => p.StripUrl,
        };
        #endregion

        #region Ctor

        /// <summary>
        /// Class constructor
        /// </summary>
        protected FilterEditorViewModel(
            IClientFilterSubscriptionService clientFilterSubscriptionService,
            IClientAnnoyancesConsentDialogService clientAnnoyancesConsentDialogService,
            IClientFilterRuleService clientFilterRuleService,
            int selectedFilterId,
            FilterSubscriptionType filterSubscriptionType,
            IClientUserPreferencesFilterSubscriptionService clientUserPreferencesFilterSubscriptionService,
            ITinyMessengerHub hub,
            IMappingService<AnnoyancesBlockingSettings> annoyancesBlockingSettingsMappingService,
            IClientSettingsService clientSettingsService,
            IToggleGroupMappingService toggleGroupMappingService,
            IReloadableStorage<ProtectionSettings> protectionSettingsStorage,
            IReloadableStorage<DnsSettings> dnsSettingsStorage
            )
        {
            // Stores the dependencies. The passed filter id is kept only as a one-time request
            // that the first ReloadInternal consumes and clears.
            m_ClientFilterSubscriptionService = clientFilterSubscriptionService;
            m_ClientFilterRuleService = clientFilterRuleService;
            m_InitiallySelectedFilterId = selectedFilterId;
            m_FilterSubscriptionType = filterSubscriptionType;
            m_ClientAnnoyancesConsentDialogService = clientAnnoyancesConsentDialogService;
            m_ClientUserPreferencesFilterSubscriptionService = clientUserPreferencesFilterSubscriptionService;
            m_Hub = hub;
            m_AnnoyancesBlockingSettingsMappingService = annoyancesBlockingSettingsMappingService;
            m_ClientSettingsService = clientSettingsService;
            m_ToggleGroupMappingService = toggleGroupMappingService;
            m_ProtectionSettingsStorage = protectionSettingsStorage;
            m_DnsSettingsStorage = dnsSettingsStorage;

            // Starts with an empty subscription view so bindings have a non-null source before the
            // background reload replaces it.
            m_InstalledFilterSubscriptions = new ListCollectionView(new List<FilterSubscriptionUI>());

            // Empty rules view for the same reason; FilterRulesSourceCollection needs its source
            // to be an ObservableCollection, or it returns a throwaway collection.
            m_FilterRulesViewSource = CreateListCollectionViewWithRetry(new ObservableCollection<FilterSubscriptionRuleUI>());

            // Service events are attached before the first reload is queued, so changes that
            // arrive while it runs are still handled.
            SubscribeToServiceEvents();

            m_CustomPopupPlacementCallback = PositionTooltip;
            // Tells the rule service that the editor is open; OnDispose reports false again.
            m_ClientFilterRuleService.SetFilterEditorStatus(true);

            // The first Reload runs as a thread pool task, not inline, so the constructor returns
            // without waiting for service calls or the reload lock.
            FastThreadPool.SubmitTask(Reload);

            // The user filter is the fallback whenever nothing is selected or a requested id is
            // not installed.
            m_DefaultFilterId = RustConstants.UserFilterId;
            // Picks the rule syntax check for this editor's type. The dictionary only holds
            // Standard and Dns, so any other type makes the indexer throw KeyNotFoundException.
            IsRuleValid = m_RuleValidationFuncsMap[filterSubscriptionType];
        }

        /// <inheritdoc />
        public Func<string, bool> IsRuleValid { get; set; }

        /// <summary>
        /// Answers from the current ProtectionSettings alone. The per-subscription refresh below
        /// uses the overload that also takes the subscription type and the DNS settings.
        /// </summary>
        public bool IsGroupEnabled(int groupId)
        {
            var protectionSettings = m_ClientSettingsService.ProtectionSettings;
            return m_ToggleGroupMappingService.IsGroupEnabled(groupId, protectionSettings);
        }
        #endregion

        #region ViewModelBase overrides

        /// <inheritdoc />
        protected override void OnDispose()
        {
            // Teardown stops the batch timer, releases both views, detaches the rule collection
            // handler and the service handlers, and then publishes a rule-changed message carrying
            // this editor's subscription type before telling the rule service that the editor is
            // closed.
            base.OnDispose();

            // Dispose batch timer
            m_CurrentBatchTimer?.Dispose();

            ListCollectionViewHelper.FinalizeCollectionView(m_InstalledFilterSubscriptions);
            ListCollectionViewHelper.FinalizeCollectionView(m_FilterRulesViewSource);

            UnsubscribeFromFilterRulesEvents();
            UnsubscribeFromServiceEvents();

            m_Hub.PublishAsync(new ServiceFilterRuleChangedMessage(m_FilterSubscriptionType));
            m_ClientFilterRuleService?.SetFilterEditorStatus(false);
        }

        #endregion

        #region IReloadable implementation

        /// <inheritdoc />
        public void Reload()
        {
            Logger.InfoBeforeCall();
            // Serialised with selection changes and service-driven reloads by m_ReloadSyncObject;
            // Reloading stays true for the whole body, even if it throws.
            ExecuteThreadSafeWhileReloading(ReloadInternal);
            Logger.InfoAfterCall();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Snapshot \ diff-based updates for bulk modifications
        /// </summary>
        public void BeginFilterRulesBatchUpdate()
        {
            // A second Begin before the matching End only logs and returns, so the first snapshot
            // is kept and later diffs are measured against it.
            if (m_BatchUpdateSnapshot != null)
            {
                Logger.Warn("[AG-46847] FilterEditorViewModel.BeginFilterRulesBatchUpdate called with existing batch update snapshot");
                return;
            }

            // The snapshot holds the rules present now. HashSet membership below uses
            // FilterSubscriptionRuleUI's own equality.
            m_BatchUpdateSnapshot = new HashSet<FilterSubscriptionRuleUI>(FilterRulesSourceCollection);

            // With the handler detached, each bulk edit of the grid collection stays local.
            // EndFilterRulesBatchUpdate then sends the net difference once.
            UnsubscribeFromFilterRulesEvents();
        }

        /// <summary>
        /// Called after replacing for bulk modifications
        /// </summary>
        public void EndFilterRulesBatchUpdate()
        {
            if (m_BatchUpdateSnapshot == null)
            {
                Logger.Warn("[AG-47134] FilterEditorViewModel.EndFilterRulesBatchUpdate called with no batch update snapshot");
                return;
            }

            try
            {
                // Diff against the snapshot. Example: snapshot {A, B, C} and current {B, C, D}
                // give added [D] and removed [A]. A rule removed and re-added during the batch
                // appears in neither list.
                var currentRules = new HashSet<FilterSubscriptionRuleUI>(FilterRulesSourceCollection);

                var addedRules = FilterRulesSourceCollection
                    .Where(rule => !m_BatchUpdateSnapshot.Contains(rule))
                    .ToList();

                var removedRules = m_BatchUpdateSnapshot
                    .Where(rule => !currentRules.Contains(rule))
                    .ToList();

                // Removal is sent before addition; both helpers return at once for an empty list.
                FilterRuleDeleteFromUserFilter(removedRules);
                FilterRuleAddToUserFilter(addedRules);
            }
            finally
            {
                // Runs even if a service call throws. It clears the snapshot and reattaches the
                // handler to whatever collection the view now holds, so later inline edits reach
                // the service again.
                m_BatchUpdateSnapshot = null;
                SubscribeForFilterRulesEvents();
            }
        }

        /// <summary>
        /// Replaces the entire filter rules source collection with a new set of rules.
        /// Called after save is complete.
        /// </summary>
        public void ReplaceFilterRulesSource(IEnumerable<FilterSubscriptionRuleUI> remainingRules)
        {
            // Builds a new view instead of editing the old collection, so no Add or Remove events
            // fire and nothing is sent to the rule service. This method does not attach
            // FilterRulesCollectionChanged to the new collection; SubscribeForFilterRulesEvents,
            // as EndFilterRulesBatchUpdate calls it, does that.
            var newCollection = new RangeObservableCollection<FilterSubscriptionRuleUI>(remainingRules);
            m_FilterRulesViewSource = CreateListCollectionViewWithRetry(newCollection);
            // The rule search is reapplied only when search text exists; with an empty search the
            // new view stays unfiltered.
            if (!string.IsNullOrEmpty(m_FilterRuleSearchText))
            {
                m_FilterRulesViewSource.SetFilterQuietly(FilterRuleCallback);
            }
            OnPropertyChanged(nameof(FilterRulesViewSource));
            OnPropertyChanged("IsRulesEditorElementsEnabled");
        }
        #endregion

        #region Private methods

        // Internal reload logic

        private void ReloadInternal()
        {
            // Remembers the current selection before the subscription list is rebuilt, using the
            // user filter when nothing is selected.
            var preliminarySelectedFilterId = SelectedFilter?.FilterId ?? m_DefaultFilterId;
            ReloadFilterSubscriptions();

            // Once the constructor's request has been used, later reloads simply restore the
            // previous choice and then load its rules in batches.
            if (!m_InitiallySelectedFilterId.HasValue)
            {
                SelectFilter(preliminarySelectedFilterId);
                var selectedFilterId = SelectedFilter?.FilterId ?? m_DefaultFilterId;
                Logger.Info("[AG-39324] FilterEditorViewModel.ReloadInternal select filter by user's request " +
                    "with filter id: {0}", selectedFilterId);

                ReloadFilterSubscriptionRuleBatches();
                return;
            }

            // The requested id is read and cleared together, so it affects only the first reload.
            // If it is not installed, SelectFilter falls back to the user filter.
            var localInitiallySelectedFilterId = m_InitiallySelectedFilterId.Value;
            m_InitiallySelectedFilterId = null;
            SelectFilter(localInitiallySelectedFilterId);

            // SelectedFilter is still null only when neither the requested filter nor the user
            // filter is installed; in that case no rules are loaded.
            if (SelectedFilter == null)
            {
                // Nothing to select, interrupt the logic
                return;
            }

            Logger.Info("[AG-38794] FilterEditorViewModel.ReloadInternal trying to select initial filter {0} and it was succeeded",
                SelectedFilter.FilterId);

            ReloadFilterSubscriptionRuleBatches();
        }

        private void ReloadFilterSubscriptions()
        {
            Logger.InfoBeforeCall();

            // Keeps only this editor's type and sorts with Sort() on the calling thread. ToList
            // fixes the result, so the UI-thread lambda below works on a stable list.
            var sortedFilters = m_ClientFilterSubscriptionService.InstalledFilterSubscriptions
                .Where(a => a.Type == m_FilterSubscriptionType)
                .Sort()
                .ToList();

            m_ClientFilterSubscriptionService.ReloadUserConsent();

            WpfUtils.RunOnUiThread(() =>
            {
                // Create a new collection view and group it with a custom section name generator
                var newView = new ListCollectionView(sortedFilters);
                newView.GroupBy();
                m_InstalledFilterSubscriptions = newView;

                // Saving current selected filter before reset filter.
                FilterSubscriptionUI currentSelectedFilter = null;
                // The previously selected object is not in the new list, so the item with the same
                // FilterId is looked up and made current in the new view.
                if (m_SelectedFilter != null)
                {
                    currentSelectedFilter = sortedFilters.FirstOrDefault(f => f.FilterId == m_SelectedFilter.FilterId);
                    if (currentSelectedFilter != null)
                    {
                        newView.MoveCurrentTo(currentSelectedFilter);
                    }
                }

                // Applies the current subscription search to the new view before bindings are told
                // it changed.
                UpdateFilterSubscriptionFilter();
                OnPropertyChanged(nameof(FilterSubscriptions));

                // refresh pre-resolved enabled states after view source replacement
                RefreshGroupEnabledStates();

                // Set last available filter as selected
                if (currentSelectedFilter != null)
                {
                    // Assigned to the field instead of the property, so no rule reload is queued
                    // from here; callers that need rules load them afterwards.
                    m_SelectedFilter = currentSelectedFilter;
                    OnPropertyChanged(nameof(SelectedFilter));
                    OnPropertyChanged("IsRulesEditorElementsEnabled");
                    OnPropertyChanged(nameof(IsDefaultFilterSelected));
                }
            }, false);

            Logger.InfoAfterCall();
        }

        private void UpdateRulesNumber(int filterId)
        {
            // The counts are shown on the subscription object, so that object is found in the
            // current view's source by id and type. If it is missing, nothing is updated.
            var filterSubscriptionUi = m_InstalledFilterSubscriptions.SourceCollection
                .OfType<FilterSubscriptionUI>()
                .FirstOrDefault(filter => filter.FilterId == filterId && filter.Type == m_FilterSubscriptionType);

            if (filterSubscriptionUi == null)
            {
                return;
            }
            // The counts come from the grid's current source collection, not from the service.
            // filterId is used only to find the subscription that displays them.
            CountRules(out var disabled, out var enabled);

            // Updates the current view
            WpfUtils.RunOnUiThread(() =>
            {
                filterSubscriptionUi.SetRulesNumber(enabled, disabled);
            }, false);
        }

        /// <summary>
        /// Gets actual rules collection from FilterRuleService
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        /// <returns>Collection of <see cref="FilterSubscriptionRuleUI"/></returns>
        private RangeObservableCollection<FilterSubscriptionRuleUI> GetActualRulesCollection(int filterId)
        {
            Logger.InfoBeforeCall();
            Logger.Verbose("Getting actual rules collection from FilterRuleService for filter id {0}", filterId);

            // The service returns a RangeObservableCollection for the id and type. The batch path
            // adds its items one by one to a new collection; the direct path copies them into a
            // new RangeObservableCollection.
            var actualCollection = m_ClientFilterRuleService.GetFilterRules(filterId, m_FilterSubscriptionType);
            Logger.InfoAfterCall();

            return actualCollection;
        }

        /// <summary>
        /// Creates a ListCollectionView with retry mechanism to handle potential collection modification issues
        /// </summary>
        /// <param name="sourceCollection">The source collection to create the view from</param>
        /// <returns>A ListCollectionView instance</returns>
        private static ListCollectionView CreateListCollectionViewWithRetry(ObservableCollection<FilterSubscriptionRuleUI> sourceCollection)
        {
            // Retries only on InvalidOperationException. Example: two failures followed by a
            // success cost two 10 ms sleeps. If the third attempt also fails, an error is logged
            // and a view over an empty List is returned; FilterRulesSourceCollection then treats
            // that source as uninitialised.
            ListCollectionView result = null;
            var retryCount = 0;

            while (result == null && retryCount < COLLECTION_MODIFICATION_MAX_RETRIES)
            {
                try
                {
                    result = new ListCollectionView(sourceCollection);
                }
                catch (InvalidOperationException ex)
                {
                    retryCount++;
                    if (retryCount >= COLLECTION_MODIFICATION_MAX_RETRIES)
                    {
                        Logger.Error(string.Format(Resources.CollectionModificationErrorLogMessage, COLLECTION_MODIFICATION_MAX_RETRIES, ex.Message));
                        // Create a fallback empty collection view
                        result = new ListCollectionView(new List<FilterSubscriptionRuleUI>());
                    }
                    else
                    {
                        // Wait a bit before retrying
                        Thread.Sleep(COLLECTION_MODIFICATION_RETRY_DELAY_MS);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Cancels the current batch loading operation
        /// </summary>
        private void CancelRulesBatchLoading()
        {
            // Bumping the generation first invalidates the pending timer callbacks and queued
            // UI-thread adds of every earlier load, because each compares its captured value with
            // this field.
            Interlocked.Increment(ref m_RulesLoadGeneration);

            // IsLoadingFilterRules is cleared only when a timer is still running; a load that
            // already finished has nulled the field.
            if (m_CurrentBatchTimer != null)
            {
                m_CurrentBatchTimer.Dispose();
                m_CurrentBatchTimer = null;
                IsLoadingFilterRules = false;
            }
        }

        /// <summary>
        /// Loads filter rules in batches for better performance
        /// </summary>
        /// <param name="allRules">All rules to load</param>
        private void LoadRulesInBatches(ObservableCollection<FilterSubscriptionRuleUI> allRules, int loadGeneration)
        {
            // Points the grid at a new empty collection at once and fills it from a timer in
            // chunks, so the first rows appear before all rules have been added.
            Logger.InfoBeforeCall();

            // Create a collection to hold the batched rules
            var batchedRules = new ObservableCollection<FilterSubscriptionRuleUI>();

            // Update
            WpfUtils.RunOnUiThread(() =>
            {
                // Create a collection view with the batched collection, content must be always up-to-date
                m_FilterRulesViewSource = CreateListCollectionViewWithRetry(batchedRules);

                // The view is replaced before the timer starts, so every batch is added to the
                // collection the grid is already bound to.
                OnPropertyChanged(nameof(FilterRulesViewSource));
            }, false);

            // Set up batch loading
            var currentIndex = 0;

            // Reference to the batch timer
            Timer batchTimer = null;

            // Store the batch timer reference
            batchTimer = new Timer(_ => { ReloadRules(ref currentIndex, batchedRules, allRules, loadGeneration, batchTimer); });
            // Stored so CancelRulesBatchLoading and OnDispose can stop it. Change(0,
            // BATCH_DELAY_MS) fires at once and then every 10 ms, and the lock in ReloadRules
            // keeps overlapping ticks from running together. Example: 4500 rules take three ticks
            // that add 2000, 2000 and 500 rows.
            m_CurrentBatchTimer = batchTimer;

            // Start the timer
            batchTimer.Change(0, BATCH_DELAY_MS);
            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Loads rules sequentially, adding them to the view at once.
        /// </summary>
        private void ReloadRules(
            ref int currentIndex,
            ObservableCollection<FilterSubscriptionRuleUI> batchedRules,
            ObservableCollection<FilterSubscriptionRuleUI> allRules,
            int loadGeneration,
            Timer batchTimer)
        {
            // Serialises timer ticks, so currentIndex is advanced by only one tick at a time. A
            // tick from a superseded load returns without touching the collection.
            lock (RULE_RELOAD_SYNC_OBJECT)
            {
                if (loadGeneration != Volatile.Read(ref m_RulesLoadGeneration))
                    return;

                var sw = new Stopwatch();
                sw.Start();

                // Queues one chunk on the UI thread and moves currentIndex past it.
                LoadRulesOnUiThread(ref currentIndex, allRules, batchedRules, loadGeneration);

                // The load is finished once the index has reached the count and no newer load has
                // started; an empty rule list finishes on the first tick. Disposing stops further
                // ticks, and the field is cleared only if it still holds this timer, so a newer
                // load's timer is left running.
                if (loadGeneration == Volatile.Read(ref m_RulesLoadGeneration) && currentIndex >= allRules.Count)
                {
                    batchTimer?.Dispose();
                    if (ReferenceEquals(m_CurrentBatchTimer, batchTimer))
                        m_CurrentBatchTimer = null;

                    // Only the last tick of a load that is still current raises the completion
                    // notifications.
                    OnFilterRulesChanged();
                }

                sw.Stop();
                Logger.Verbose("Loaded rules chuck {0}. Operation took the time {1} seconds", BATCH_SIZE, sw.Elapsed.TotalSeconds);
            }
        }

        /// <summary>
        /// Raises notifications after filter rules have been loaded from batches.
        /// </summary>
        private void OnFilterRulesChanged()
        {
            // The handler is attached only after the last chunk, so rows added during batch
            // loading never reach FilterRulesCollectionChanged or the rule service.
            WpfUtils.RunOnUiThread(() =>
            {
                IsLoadingFilterRules = false;

                OnPropertyChanged(nameof(FilterRulesViewSource));
                OnPropertyChanged("IsRulesEditorElementsEnabled");
                SubscribeForFilterRulesEvents();
            }, false);

            // The recount is queued after the UI-thread work above and reads the collection the
            // batches have filled.
            if (SelectedFilter != null)
            {
                UpdateRulesNumber(SelectedFilter.FilterId);
            }
        }

        /// <summary>
        /// Loads a batch of rules from the given collection of rules and adds them to the given collection of batched rules, 
        /// starting from the given index.
        /// </summary>
        /// <param name="currentIndex">The index to start loading from.</param>
        /// <param name="allRules">The collection of all rules.</param>
        /// <param name="batchedRules">The collection of batched rules to add the loaded rules to.</param>
        /// <param name="loadGeneration">The generation of the load operation.</param>
        private void LoadRulesOnUiThread(
            ref int currentIndex,
            ObservableCollection<FilterSubscriptionRuleUI> allRules,
            ObservableCollection<FilterSubscriptionRuleUI> batchedRules,
            int loadGeneration)
        {
            // Calculate the end index for this batch
            var endIndex = Math.Min(currentIndex + BATCH_SIZE, allRules.Count);
            // startIndex is a copy because a ref parameter cannot be captured in a lambda.
            // endIndex is clamped, so the last chunk is partial. Example: currentIndex 4000 with
            // 4500 rules adds items 4000 to 4499 and leaves currentIndex at 4500.
            var startIndex = currentIndex;

            // Use dispatcher to update UI
            WpfUtils.RunOnUiThread(() =>
            {
                // A chunk queued for a superseded load is dropped here even if its timer tick
                // passed the check in ReloadRules.
                if (loadGeneration != Volatile.Read(ref m_RulesLoadGeneration))
                {
                    return;
                }

                // Add rules to the batched collection
                for (var i = startIndex; i < endIndex; i++)
                {
                    batchedRules.Add(allRules[i]);
                }
            },
            false);

            // Move to next batch
            currentIndex = endIndex;
        }

        /// <summary>
        /// Counts the enabled and disabled rules in the current filter rules source collection
        /// </summary>
        /// <param name="disabledRules">Number of disabled rules</param>
        /// <param name="enabledRules">Number of enabled rules</param>
        private void CountRules(out int disabledRules, out int enabledRules)
        {
            // Rows with blank text or an Empty type are left out; disabled is what remains after
            // the enabled ones. Example: 10 rows, one blank placeholder and 6 enabled give enabled
            // 6 and disabled 3.
            disabledRules = 0;
            enabledRules = 0;

            var filteredRules = FilterRulesSourceCollection
                .Where(r => !string.IsNullOrEmpty(r.RuleText) && r.RuleType != AdFilterRuleType.Empty)
                .ToList();

            enabledRules = filteredRules.Count(r => r.IsEnabled);

            disabledRules = filteredRules.Count - enabledRules;
        }

        /// <summary>
        /// Reloads the current selected filter rules
        /// </summary>
        private void ReloadFilterSubscriptionRules()
        {
            // Non-batched reload, used after selection changes, editor close and service changes.
            // Any batch load is cancelled first, so its timer cannot keep adding rows of another
            // filter while this method replaces the view.
            Logger.InfoBeforeCall();
            CancelRulesBatchLoading();
            WpfUtils.RunOnUiThread(() =>
            {
                // The handler is detached and inline editing is cancelled before the source is
                // swapped, so the swap raises no service calls.
                UnsubscribeFromFilterRulesEvents();
                FilterRuleCancelAction();
            }, false);

            var filterId = SelectedFilter?.FilterId ?? m_DefaultFilterId;

            Logger.Info("[AG-36868] FilterEditorViewModel.ReloadFilterSubscriptionRules() {0}", filterId);

            // Reload all the rules
            var rules = GetActualRulesCollection(filterId);

            // Unlike the batch path, every rule goes in through one collection constructor, and
            // the handler is attached straight away on the UI thread.
            WpfUtils.RunOnUiThread(() =>
            {
                // RangeObservableCollection allows adding all items in one notification and produce one UI refresh,
                // not for each item as it was with simple ObservableCollection
                var newRangeCollection = new RangeObservableCollection<FilterSubscriptionRuleUI>(rules);
                // Recreate ListCollectionView with retry mechanism, because it is not thread safe, so it can produce an InvalidOperationException
                var tempListCollectionView = CreateListCollectionViewWithRetry(newRangeCollection);

                m_FilterRulesViewSource = tempListCollectionView;
                SubscribeForFilterRulesEvents();

                if (!string.IsNullOrEmpty(m_FilterRuleSearchText))
                {
                    m_FilterRulesViewSource.SetFilterQuietly(FilterRuleCallback);
                }

                OnPropertyChanged(nameof(FilterRulesViewSource));
                OnPropertyChanged("IsRulesEditorElementsEnabled");
            }, false);

            // Counts are refreshed from the collection that the UI-thread step installed.
            UpdateRulesNumber(filterId);
            Logger.InfoAfterCall();
        }

        private void ReloadFilterSubscriptionRuleBatches()
        {
            Logger.InfoBeforeCall();

            // First, cancel any ongoing batch loading operation to prevent multiple batch loads in progress
            CancelRulesBatchLoading();
            // The generation is read after the cancel has bumped it, so this load owns the newest
            // value and any older load stops.
            IsLoadingFilterRules = true;

            var loadGeneration = Volatile.Read(ref m_RulesLoadGeneration);

            // Temporarily unsubscribe from events to avoid collection modification issues during reload
            WpfUtils.RunOnUiThread(UnsubscribeFromFilterRulesEvents, false);

            // Cancel any active popup action (e.g. inline editing)
            // to avoid conflicts with the upcoming collection replacement.
            FilterRuleCancelAction();

            // The user filter is loaded when nothing is selected.
            var filterId = SelectedFilter?.FilterId ?? m_DefaultFilterId;
            Logger.Info("[AG-36868] FilterEditorViewModel.ReloadFilterSubscriptionRules() {0}", filterId);

            // Get all rules in one go but load them into UI in batches
            var allRules = GetActualRulesCollection(filterId);

            // The complete collection is fetched on this thread; only its insertion into the grid
            // is spread over timer ticks.
            Logger.Verbose("Loaded full rules collection with total {0} rules", allRules.Count);

            // Now handle batch loading
            LoadRulesInBatches(allRules, loadGeneration);

            Logger.InfoAfterCall();
        }

        internal void UnsubscribeFromFilterRulesEvents()
        {
            // When nothing is attached, the method only logs a warning and returns, so an extra
            // call changes nothing.
            if (m_SubscribedRulesCollection == null)
            {
                Logger.Warn("FilterEditorViewModel.UnsubscribeFromFilterRulesEvents() is called with no subscribed collection");
                return;
            }

            // The handler is removed from the collection it was added to, which may differ from
            // the view's current source after a swap.
            m_SubscribedRulesCollection.CollectionChanged -= FilterRulesCollectionChanged;
            m_SubscribedRulesCollection = null;
        }

        internal void SubscribeForFilterRulesEvents()
        {
            // Attaches to the current view's source. A repeat call on the same collection returns
            // early, and any previous collection is detached first, so at most one collection is
            // ever attached.
            if (m_FilterRulesViewSource?.SourceCollection is not INotifyCollectionChanged newCollection)
            {
                Logger.Warn("FilterEditorViewModel.SubscribeForFilterRulesEvents() is called with invalid source collection");
                return;
            }

            if (ReferenceEquals(m_SubscribedRulesCollection, newCollection))
                return; // already subscribed

            UnsubscribeFromFilterRulesEvents();

            newCollection.CollectionChanged += FilterRulesCollectionChanged;
            m_SubscribedRulesCollection = newCollection;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Indicates whether the selected filter is a default filter.
        /// </summary>
        public bool IsDefaultFilterSelected => m_SelectedFilter?.FilterId == m_DefaultFilterId;

        /// <inheritdoc />
        public override string DisplayName => Resources.DialogWindowTitle;

        // Popup calculator for empty filter tooltip
        public CustomPopupPlacementCallback CustomPopupPlacementCallback => m_CustomPopupPlacementCallback;

        // Flag signalizes that rules are being edited
        public bool IsRulesEditing
        {
            get => m_IsRulesEditing;
            set
            {
                // Every flag setter also raises IsRulesEditorElementsEnabled, so controls that
                // depend on editing, editor visibility or loading state re-evaluate together.
                m_IsRulesEditing = value;
                OnPropertyChanged(nameof(IsRulesEditing));
                OnPropertyChanged("IsRulesEditorElementsEnabled");
            }
        }

        // Flag signalizes that rules editor is visible
        public bool IsRulesEditorVisible
        {
            get => m_IsRulesEditorVisible;
            set
            {
                m_IsRulesEditorVisible = value;
                OnPropertyChanged(nameof(IsRulesEditorVisible));
                OnPropertyChanged("IsRulesEditorElementsEnabled");
            }
        }

        // Document varialbel for rule editor
        public TextDocument RulesEditorDocument
        {
            get
            {
                // The undo stack starts with size 0, so nothing is recorded until
                // FilterRulesEditorShow loads text and then raises the limit.
                if (m_RulesEditorDocument == null)
                {
                    m_RulesEditorDocument = new TextDocument();
                    m_RulesEditorDocument.UndoStack.SizeLimit = 0;
                }

                return m_RulesEditorDocument;
            }
        }

        public bool IsLoadingFilterRules
        {
            get => m_IsLoadingFilterRules;
            set
            {
                // The setter raises both notifications with no equality check, even when the value
                // does not change.
                m_IsLoadingFilterRules = value;
                OnPropertyChanged(nameof(IsLoadingFilterRules));
                OnPropertyChanged("IsRulesEditorElementsEnabled");
            }
        }

        public bool IsSelectedFilterEmpty
        {
            get
            {
                // True only for an editable filter with no rule search, no inline editing, the
                // text editor hidden, and no row in the filtered view. A filter that is not
                // editable always reports false.
                if (SelectedFilter?.IsEditable != true)
                {
                    return false;
                }

                if (!string.IsNullOrEmpty(FilterRuleSearchText) || IsRulesEditing || IsRulesEditorVisible)
                {
                    return false;
                }

                // Enumerates the view, so its filter applies; that is why the search case above is
                // handled first, since a search matching nothing would otherwise count as empty.
                return !m_FilterRulesViewSource.OfType<FilterSubscriptionRuleUI>().Any();
            }
        }

        // The key for the throttle event, is virtual so that we can change it in the successors if needed.
        // Allows you to reuse the StopWatch in the successor class for the same operation.
        protected virtual string UpdateFilterSubscriptionFilterThrottleKey => nameof(UpdateFilterSubscriptionFilterThrottleKey);

        // A variable for the search text for filter subscriptions
        protected virtual string FilterSubscriptionSearchTextSource
        {
            // Derived editors can override this pair to keep their own search text in a different
            // place.
            get => m_ClientUserPreferencesFilterSubscriptionService.FilterSubscriptionSearchText;
            set => m_ClientUserPreferencesFilterSubscriptionService.FilterSubscriptionSearchText = value;
        }

        // Search text for filter subscriptions
        public string FilterSubscriptionSearchText
        {
            get => FilterSubscriptionSearchTextSource;
            set
            {
                // Setting the same text again returns early without notifying or scheduling a
                // refilter.
                if (FilterSubscriptionSearchTextSource == value)
                {
                    return;
                }

                FilterSubscriptionSearchTextSource = value;
                OnPropertyChanged(nameof(FilterSubscriptionSearchText));

                // The view is refiltered through ThrottleEvent.Throttle with a 500 ms window under
                // UpdateFilterSubscriptionFilterThrottleKey, not on every keystroke.
                ThrottleEvent.Throttle(UpdateFilterSubscriptionFilterThrottleKey, UpdateFilterSubscriptionFilter, m_UpdateFilterSubscriptionFilterThrottleMSec);
            }
        }

        // Search text for filter rule
        public string FilterRuleSearchText
        {
            get => m_FilterRuleSearchText;
            set
            {
                if (m_FilterRuleSearchText == value)
                {
                    return;
                }

                m_FilterRuleSearchText = value;
                OnPropertyChanged(nameof(FilterRuleSearchText));

                // The rule search is applied without throttling; while the text editor is visible,
                // UpdateFilterRuleFilter skips it.
                UpdateFilterRuleFilter();
            }
        }

        // Variable for rule collection source
        public ListCollectionView FilterRulesViewSource => m_FilterRulesViewSource;

        // A variable for filter rule collection source
        public ObservableCollection<FilterSubscriptionRuleUI> FilterRulesSourceCollection
        {
            get
            {
                // When the source is not an ObservableCollection, as with the fallback empty List
                // view, a new empty collection is returned each time, and edits to it change
                // nothing shown.
                if (m_FilterRulesViewSource?.SourceCollection is ObservableCollection<FilterSubscriptionRuleUI> current)
                {
                    return current;
                }

                Logger.Warn("FilterEditorViewModel.FilterRulesSourceCollection: Current source collection is not initialized or it is not an ObservableCollection - {0}", nameof(FilterRulesSourceCollection));

                return new RangeObservableCollection<FilterSubscriptionRuleUI>();
            }
        }

        // A variable for filter subscription list source
        public ListCollectionView FilterSubscriptions => m_InstalledFilterSubscriptions;

        // Current selected filter
        public FilterSubscriptionUI SelectedFilter
        {
            get => m_SelectedFilter;
            set
            {
                // Null and the same instance are ignored, so the selection cannot be cleared
                // through this setter and reselecting triggers no reload.
                if (value == null || ReferenceEquals(value, m_SelectedFilter))
                {
                    return;
                }

                if (m_SelectedFilter != null)
                {
                    // Any pending inline add or edit on the old filter's rows is cancelled before
                    // the rows are replaced.
                    FilterRuleCancelAction();
                }

                IsRulesEditing = false;
                m_SelectedFilter = value;
                OnPropertyChanged(nameof(SelectedFilter));
                OnPropertyChanged("IsRulesEditorElementsEnabled");
                OnPropertyChanged(nameof(IsDefaultFilterSelected));

                Logger.Info("[AG-38903] FilterEditorViewModel.SelectedFilter user selects new filter to edit with id {0}", value.FilterId);

                // The rules reload runs on the thread pool under the reload lock, after the new
                // selection has been published to bindings.
                FastThreadPool.SubmitTask(OnSelectedFilterChanged);
            }
        }

        // The "How to add a new filter" link should be different for different types of filter subscriptions.
        // This property provides a link to the appropriate website page depending on the FilterSubscriptionType.
        public string HowToCreateFiltersFilterEditorLink => m_FilterSubscriptionType switch
        {
            FilterSubscriptionType.Dns => ForwardLinks.HowToCreateDnsFiltersDnsFilterEditorLink,
            _ => ForwardLinks.HowToCreateFiltersFilterEditorLink
        };

        public bool IsAnySelectedRuleEnabled
        {
            get
            {
                // Rows with an Empty type are ignored; a null selection or one with no matching
                // row gives false. The next property applies the same rules to disabled rows.
                if (m_SelectedFilterRules == null)
                {
                    return false;
                }

                foreach (var obj in m_SelectedFilterRules)
                {
                    if (obj is FilterSubscriptionRuleUI ruleUI &&
                        ruleUI.RuleType != AdFilterRuleType.Empty && ruleUI.IsEnabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsAnySelectedRuleDisabled
        {
            get
            {
                if (m_SelectedFilterRules == null)
                {
                    return false;
                }

                foreach (var obj in m_SelectedFilterRules)
                {
                    if (obj is FilterSubscriptionRuleUI ruleUI &&
                        ruleUI.RuleType != AdFilterRuleType.Empty && !ruleUI.IsEnabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // Updates selected filter rule
        public void FilterRuleEndEdit(FilterSubscriptionRuleUI oldUserFilterRule, FilterSubscriptionRuleUI newUserFilterRule)
        {
            // Ends an inline edit. A null side is ignored.
            if (oldUserFilterRule == null || newUserFilterRule == null)
            {
                return;
            }

            // Both filters are looked up in the service's list. If either is installed but not
            // editable, the edit is dropped; an id missing from the list does not block it.
            var filterSubscription = m_ClientFilterSubscriptionService.InstalledFilterSubscriptions.FirstOrDefault(filter => filter.FilterId == newUserFilterRule.FilterId);
            var oldFilterSubscription = m_ClientFilterSubscriptionService.InstalledFilterSubscriptions.FirstOrDefault(filter => filter.FilterId == oldUserFilterRule.FilterId);

            if ((filterSubscription != null && !filterSubscription.IsEditable) ||
                (oldFilterSubscription != null && !oldFilterSubscription.IsEditable))
            {
                return;
            }

            // Blank new text cancels the pending add or edit instead of sending anything to the
            // service.
            if (string.IsNullOrWhiteSpace(newUserFilterRule.RuleText))
            {
                Logger.Warn("[AG-34700] FilterEditorViewModel.FilterRuleEndEditUserFilter - new rule has empty text, canceling the edit");

                FilterRuleCancelNew();
                return;
            }

            // Text over 10000 characters shows a warning and the new text becomes null. The
            // comparison below then differs, and FilterRuleUpdateUserFilter treats null as blank,
            // so the old rule is deleted.
            if (newUserFilterRule.RuleText.Length > 10000)
            {
                ShowWarningWindowTooLongRule();
                newUserFilterRule.RuleText = null;
            }

            // Unchanged text sends nothing to the service.
            if (oldUserFilterRule.RuleText != newUserFilterRule.RuleText)
            {
                FilterRuleUpdateUserFilter(oldUserFilterRule, newUserFilterRule);
            }
        }

        // Occurs when the user or client service subscribes to: install a filter list, enable or disable a filter list subscription etc.
        // Handles changes to filter subscriptions.
        private void ClientFilterSubscriptionServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts to property names raised by the rule service. An InstalledFilterSubscriptions
            // change runs Reload here and OnSubscriptionsChanged further down, each under the
            // reload lock, one after the other.
            if (e.PropertyName == nameof(IClientFilterSubscriptionService.InstalledFilterSubscriptions))
            {
                Logger.Verbose("Property {0} changed for filters", e.PropertyName);

                Reload();
            }

            // A rule change only counts when the property matches this editor's type: FilterRules
            // for Standard, DnsFilterRules for Dns.
            if ((e.PropertyName == nameof(IClientFilterRuleService.FilterRules) && m_FilterSubscriptionType == FilterSubscriptionType.Standard) ||
                (e.PropertyName == nameof(IClientFilterRuleService.DnsFilterRules) && m_FilterSubscriptionType == FilterSubscriptionType.Dns))
            {
                Logger.Verbose("Property {0} changed for filter rules", e.PropertyName);

                OnRulesChanged();
            }

            if (e.PropertyName == nameof(IClientFilterSubscriptionService.InstalledFilterSubscriptions))
            {
                Logger.Verbose("Property {0} changed for filter subscriptions", e.PropertyName);

                OnSubscriptionsChanged();
            }
        }

        // Handles additions and removals in the filter rules collection
        private void FilterRulesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // During a batch update the event is ignored; EndFilterRulesBatchUpdate sends the net
            // difference instead.
            if (m_BatchUpdateSnapshot != null)
            {
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (SelectedFilter == null)
                    {
                        Logger.Warn("FilterEditorViewModel.FilterRulesCollectionChanged() is called with no filter selected");
                    }
                    else
                    {
                        // Rows added in the grid are stamped with the selected filter's id before
                        // being sent, and FilterRuleAddToUserFilter takes the target filter from
                        // the first of them.
                        var newRules = e.NewItems.OfType<FilterSubscriptionRuleUI>().ToList();
                        foreach (var newRule in newRules)
                        {
                            newRule.FilterId = SelectedFilter.FilterId;
                        }

                        FilterRuleAddToUserFilter(newRules);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Rows with RuleId -1 are left out of removal.
                    var removedRules = e.OldItems.OfType<FilterSubscriptionRuleUI>()
                        .Where(rule => rule.RuleId != -1)
                        .ToList();
                    FilterRuleDeleteFromUserFilter(removedRules);
                    break;
            }

            // Runs for every action, after any service calls. The predicate treats a row whose
            // text is empty or equals StringTable.GetString102() as an empty item.
            DataGridHelper.RemoveEmptyItemIfNeeded<FilterSubscriptionRuleUI>(sender, e,
                x => Equals(x.RuleText, string.Empty) || Equals(x.RuleText, StringTable.GetString102()));
            OnPropertyChanged("IsRulesEditorElementsEnabled");
        }

        private void ShowWarningWindowTooLongRule()
        {
            // The 10000 limit is formatted into the warning text, matching the check in
            // FilterRuleEndEdit.
            var tooLongRuleWarningDescription = string.Format(
                Sollenix.UI.Properties.Resources.TooLongRuleWarningDescription,
                10000);

            // Without a main window no message box is shown, but FilterRuleEndEdit still clears
            // the rule text.
            var appWindow = Application.Current.MainWindow;
            if (appWindow == null)
            {
                return;
            }

            MessageBoxEx.Show(
                Sollenix.UI.Properties.Resources.TooLongRuleWarningTitle,
                tooLongRuleWarningDescription,
                MessageBoxButton.OK,
                appWindow
            );
        }
        #endregion

        #region Command handlers

        // Represents `FilterSubscriptionInstallCommand` command handler
        public ICommand FilterSubscriptionInstallCommand =>
            m_FilterSubscriptionInstallCommand ??
            (m_FilterSubscriptionInstallCommand = new DelegateCommand(ShowFilterSubscriptionInstallDialog));

        public ICommand FilterRuleEditorRedoCommand =>
            m_FilterRuleEditorRedoCommand ??
            (m_FilterRuleEditorRedoCommand = new DelegateCommand(() =>
            {
                // Null-conditional calls make redo a no-op before the document exists.
                m_RulesEditorDocument?.UndoStack?.Redo();
            }));

        // Represents `FilterSubscriptionRemoveCommand` command handler
        public ICommand FilterSubscriptionRemoveCommand =>
            m_FilterSubscriptionRemoveCommand ??
            (m_FilterSubscriptionRemoveCommand = new DelegateCommand(FilterSubscriptionRemove));

        // Represents `FilterSubscriptionEnableCommand` command handler
        public ICommand FilterSubscriptionEnableCommand =>
            m_FilterSubscriptionEnableCommand ??
            (m_FilterSubscriptionEnableCommand = new Command.DelegateCommand<FilterSubscriptionUI>(FilterSubscriptionEnable));

        // Represents `FilterSubscriptionDisableCommand` command handler
        public ICommand FilterSubscriptionDisableCommand =>
            m_FilterSubscriptionDisableCommand ??
            (m_FilterSubscriptionDisableCommand = new Command.DelegateCommand<FilterSubscriptionUI>(FilterSubscriptionDisable));

        // Represents `FilterSubscriptionShowEnabledCommand` command handler
        public ICommand FilterSubscriptionShowEnabledCommand =>
            m_FilterSubscriptionShowEnabledCommand ??
            (m_FilterSubscriptionShowEnabledCommand = new DelegateCommand(FilterSubscriptionShowEnabled));

        // Represents `FilterSubscriptionShowDisabledCommand` command handler
        public ICommand FilterSubscriptionShowDisabledCommand =>
            m_FilterSubscriptionShowDisabledCommand ??
            (m_FilterSubscriptionShowDisabledCommand = new DelegateCommand(FilterSubscriptionShowDisabled));

        // Represents `FilterSubscriptionShowAllCommand` command handler
        public ICommand FilterSubscriptionShowAllCommand =>
            m_FilterSubscriptionShowAllCommand ?? (m_FilterSubscriptionShowAllCommand =
                new DelegateCommand(FilterSubscriptionShowAll));

        // Represents `FilterSubscriptionTrustFilterCommand` command handler
        public ICommand FilterSubscriptionTrustFilterCommand =>
            m_FilterSubscriptionTrustFilterCommand ??
            (m_FilterSubscriptionTrustFilterCommand = new Command.DelegateCommand<FilterSubscriptionUI>(FilterSubscriptionTrustFilter));

        // Represents `NavigateToFeatureSettingsCommand` command handler
        public ICommand NavigateToFeatureSettingsCommand =>
            m_NavigateToFeatureSettingsCommand ??
            (m_NavigateToFeatureSettingsCommand = new Command.DelegateCommand<RouteName>(OnNavigateToFeatureSettings));

        // Represents `ShowDisabledRulesCommand` command in UI
        public ICommand ShowDisabledRulesCommand =>
            m_ShowDisabledRulesCommand ??
            (m_ShowDisabledRulesCommand = new DelegateCommand(ShowDisabledRules));

        // Represents `EnableAllCommand` command in UI
        public ICommand EnableAllCommand =>
            m_EnableAllCommand ??
            (m_EnableAllCommand = new DelegateCommand(EnableAll));

        // Represents `FilterRuleEnableCommand` command in UI
        public ICommand FilterRuleEnableCommand =>
            m_FilterRuleEnableCommand ??
            (m_FilterRuleEnableCommand = new DelegateCommand(EnableSelectedFilterRules));

        // Enable disable switcher command
        public ICommand FilterRuleSwitchState =>
            m_FilterRuleSwitchState ??
            (m_FilterRuleSwitchState = new DelegateCommand(SwitchRuleState));

        // Represents `FilterRuleDisableCommand` command in UI
        public ICommand FilterRuleDisableCommand =>
            m_FilterRuleDisableCommand ??
            (m_FilterRuleDisableCommand = new DelegateCommand(DisableSelectedFilterRules));

        // Represents `FilterRuleImportCommand` command in UI
        public ICommand FilterRuleImportCommand =>
            m_FilterRuleImportCommand ??
            (m_FilterRuleImportCommand = new DelegateCommand(FilterRuleImport));

        // Represents `FilterRuleExportCommand` command in UI
        public ICommand FilterRuleExportCommand =>
            m_FilterRuleExportCommand ??
            (m_FilterRuleExportCommand = new DelegateCommand(FilterRuleExport));

        // Represents `FilterRuleSelectionChangedCommand` command in UI
        public ICommand FilterRuleSelectionChangedCommand =>
            m_FilterRuleSelectionChangedCommand ??
            (m_FilterRuleSelectionChangedCommand = new Command.DelegateCommand<object>(FilterRuleSelectionChanged));

        // Represents `FilterRulesEditorShowCommand` command handler
        public ICommand FilterRulesEditorShowCommand =>
            m_FilterRulesEditorShowCommand ??
            (m_FilterRulesEditorShowCommand = new Command.DelegateCommand<object>(FilterRulesEditorShow));

        // Represents `FilterRulesEditorCancelCommand` command handler
        public ICommand FilterRulesEditorCancelCommand =>
            m_FilterRulesEditorCancelCommand ??
            (m_FilterRulesEditorCancelCommand = new DelegateCommand(FilterRulesEditorCancel));

        // Represents `FilterRulesEditorSaveCommand` command handler
        public ICommand FilterRulesEditorSaveCommand =>
            m_FilterRulesEditorSaveCommand ??
            (m_FilterRulesEditorSaveCommand = new DelegateCommand(ShowSaveChangesDialog));
        #endregion

        #region Private command handler methods

        //Represents `FilterRuleSelectionChanged` action
        private void FilterRuleSelectionChanged(object obj)
        {
            // The command parameter must be an IList or null; any other type makes the cast throw
            // InvalidCastException.
            m_SelectedFilterRules = (IList)obj;
            UpdateSelectEnabled();
        }

        internal void UpdateSelectEnabled()
        {
            OnPropertyChanged(nameof(IsAnySelectedRuleEnabled));
            OnPropertyChanged(nameof(IsAnySelectedRuleDisabled));
        }

        // Represents `FilterSubscriptionEnableCommand` command handler method
        private void FilterSubscriptionEnable(FilterSubscriptionUI filterSubscription)
        {
            // Falls back to SelectedFilter when the command has no parameter. When consent is
            // needed, only the consent dialog is shown and IsEnabled stays unchanged here.
            var filter = filterSubscription ?? SelectedFilter;
            if (filter == null)
            {
                Logger.Warn("FilterEditorViewModel.FilterSubscriptionEnable() is called with wrong parameters");
                return;
            }

            if (IsConsentNeeded(filter))
            {
                ShowConsentDialog(filter);
                return;
            }

            // Only the UI object's flag is set here; nothing else in this method contacts a
            // service.
            filter.IsEnabled = true;
        }

        // Represents `FilterSubscriptionDisableCommand` command handler method
        private void FilterSubscriptionDisable(FilterSubscriptionUI filterSubscription)
        {
            // Same fallback as enabling, but no consent check is needed to switch a subscription
            // off.
            var filter = filterSubscription ?? SelectedFilter;
            if (filter == null)
            {
                Logger.Warn("FilterEditorViewModel.FilterSubscriptionDisable() is called with wrong parameters");
                return;
            }

            filter.IsEnabled = false;
        }

        // Represents `FilterSubscriptionShowEnabledCommand` command handler method
        private void FilterSubscriptionShowEnabled()
        {
            // The subscription list accepts the same status keywords as the rules grid;
            // FilterSubscriptionCallback compares them after trimming and lower-casing.
            FilterSubscriptionSearchText = SEARCH_ENABLED_RULES;
        }

        // Represents `FilterSubscriptionShowDisabledCommand` command handler method
        private void FilterSubscriptionShowDisabled()
        {
            FilterSubscriptionSearchText = SEARCH_DISABLED_RULES;
        }

        // Represents `FilterSubscriptionShowAllCommand` command handler method
        private void FilterSubscriptionShowAll()
        {
            // An empty search makes FilterSubscriptionCallback show every item.
            FilterSubscriptionSearchText = string.Empty;
        }

        // Represents `FilterSubscriptionTrustFilterCommand` command handler method
        private void FilterSubscriptionTrustFilter(FilterSubscriptionUI filterSubscription)
        {
            // Flips the trusted flag on the UI object first, then sends the object to the service
            // on the current thread.
            if (filterSubscription == null)
            {
                Logger.Warn("FilterEditorViewModel.FilterSubscriptionTrustFilter() is called with wrong parameters");
                return;
            }

            // Update UI.
            filterSubscription.IsTrusted = !filterSubscription.IsTrusted;

            // Update service.
            m_ClientFilterSubscriptionService.UpdateFilterSubscriptionTrustedState(filterSubscription);
        }

        // Represents `FilterRuleExportCommand` command handler method
        private void FilterRuleExport()
        {
            try
            {
                // Cancelling the save dialog returns without any other effect.
                string path;
                var dialog = new SaveFileDialog()
                {
                    Title = Resources.FilterRuleExportDialogTitle,
                    FileName = GetFileNameForExportFilterRule(),
                    DefaultExt = ".filter",
                    Filter = "Filter Lists (*.filter)|*.filter|Text Document (*.txt)|*.txt"
                };
                if (dialog.ShowDialog().GetValueOrDefault())
                {
                    path = dialog.FileName;
                }
                else
                {
                    return;
                }

                // The export runs inside a ProgressDialogViewModel whose delegate returns null.
                // SelectedFilter is read when that delegate runs, not when the path was chosen.
                InnerDialogViewModel = new ProgressDialogViewModel(() =>
                {
                    m_ClientFilterRuleService.ExportUserFilter(path, SelectedFilter.FilterId, m_FilterSubscriptionType);
                    // Pass the return value to details and check success\failure state
                    return null;
                }, null)
                {
                    Title = Resources.ProgressDialogExportFilter,
                    InvokeButtonText = Resources.ProgressDialogClose,
                    ProgressText = Resources.ProgressDialogExportingFilter,
                    SuccessText = Resources.ProgressDialogFilterExported,
                    SuccessAction = () =>
                    {
                        InnerDialogViewModel = null;
                    },
                    Height = 548,
                    Width = 640
                };
            }
            catch (Exception ex)
            {
                // The catch covers the dialog and the view-model setup; an exception thrown later
                // inside the progress delegate is outside this try.
                Logger.Error("[AG-34702] FilterEditorViewModel.FilterRuleExport(): exception while exporting filter rule, {0}",
                    StringUtils.FormatException(ex));
            }
        }

        // Represents `FilterRuleImportCommand` command handler method
        private void FilterRuleImport()
        {
            try
            {
                string path;
                var dialog = new OpenFileDialog
                {
                    Title = Resources.FilterRuleImportDialogTitle,
                    DefaultExt = ".filter",
                    Filter = "Filter Lists (*.filter)|*.filter|Text Document (*.txt)|*.txt"
                };

                // Cancelling the open dialog returns without any other effect.
                if (dialog.ShowDialog().GetValueOrDefault())
                {
                    path = dialog.FileName;
                }
                else // cancel
                {
                    return;
                }

                // A file that FileUtils.IsBinaryFile reports as binary is skipped with no progress
                // dialog and no message.
                if (FileUtils.IsBinaryFile(path) == false)
                {
                    InnerDialogViewModel = new ProgressDialogViewModel(() =>
                        {
                            // SelectedFilter is read when the delegate runs, as in the export.
                            m_ClientFilterRuleService.ImportUserFilter(path, SelectedFilter.FilterId, m_FilterSubscriptionType);

                            // Pass the return value to details and check success\failure state
                            return null;
                        }, null)
                    {
                        Title = Resources.ProgressDialogImportFilter,
                        InvokeButtonText = Resources.ProgressDialogClose,
                        ProgressText = Resources.ProgressDialogImportingFilter,
                        SuccessText = Resources.ProgressDialogFilterImported,
                        SuccessAction = () => { InnerDialogViewModel = null; },
                        Height = 548,
                        Width = 640
                    };
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[AG-34702] FilterEditorViewModel.FilterRuleImport(): exception while importing filter rule, {0}",
                    StringUtils.FormatException(ex));
            }
        }

        // Switch active disable command
        private void SwitchRuleState()
        {
            // FirstOrDefault takes only the state of the first non-empty selected rule: if it is
            // enabled, the selection is disabled; otherwise, including when no such rule exists,
            // the selection is enabled.
            if (m_SelectedFilterRules == null)
            {
                return;
            }

            var selectedFilterRules = m_SelectedFilterRules.Cast<object>()
                    .Select(selectedFilterRule => selectedFilterRule as FilterSubscriptionRuleUI)
                    .Where(filterRuleUi => filterRuleUi != null && filterRuleUi.RuleType != AdFilterRuleType.Empty)
                    .Select(filterRuleUi => filterRuleUi.IsEnabled);

            // disable if there is at least one enabled rule
            if (selectedFilterRules.FirstOrDefault())
            {
                DisableSelectedFilterRules();
                return;
            }

            EnableSelectedFilterRules();
        }

        // Represents `FilterRuleDisableCommand` command handler method
        private void DisableSelectedFilterRules()
        {
            if (m_SelectedFilterRules == null)
            {
                return;
            }

            // Rows are matched by text against the view's visible rows, so every visible row with
            // the same text changes. Example: selecting 'a' when rows are 'a', 'b', 'a' disables
            // both 'a' rows, while a row hidden by the search is not touched.
            var filterRules = m_FilterRulesViewSource.OfType<FilterSubscriptionRuleUI>().ToList();

            var selectedRulesToDisable = new List<FilterSubscriptionRuleUI>();
            foreach (var selectedRule in m_SelectedFilterRules.OfType<FilterSubscriptionRuleUI>())
            {
                if (selectedRule.RuleType == AdFilterRuleType.Empty)
                {
                    continue;
                }

                var ruleToDisable = filterRules.Where(fsr => fsr.RuleText == selectedRule.RuleText);
                selectedRulesToDisable.AddRange(ruleToDisable);
            }

            // A selection with only Empty rows, or with text no longer visible, ends here without
            // a service call.
            if (!selectedRulesToDisable.Any())
            {
                return;
            }

            DisableFilterRule(selectedRulesToDisable);
        }

        // Represents `FilterRuleEnableCommand` command handler method
        private void EnableSelectedFilterRules()
        {
            if (m_SelectedFilterRules == null)
            {
                return;
            }

            // Same text matching over visible rows as disabling, with the opposite state.
            var filterRules = m_FilterRulesViewSource.OfType<FilterSubscriptionRuleUI>().ToList();

            var selectedRulesToEnable = new List<FilterSubscriptionRuleUI>();
            foreach (var selectedRule in m_SelectedFilterRules.OfType<FilterSubscriptionRuleUI>())
            {
                if (selectedRule.RuleType == AdFilterRuleType.Empty)
                {
                    continue;
                }

                var ruleToEnable = filterRules.Where(fsr => fsr.RuleText == selectedRule.RuleText);
                selectedRulesToEnable.AddRange(ruleToEnable);
            }

            if (!selectedRulesToEnable.Any())
            {
                return;
            }

            EnableFilterRule(selectedRulesToEnable);
        }

        // Represents `EnableAllCommand` command handler method
        private void EnableAll() =>
            EnableFilterRule(
                FilterRulesSourceCollection
                    .Where(rule => rule.FilterId == SelectedFilter?.FilterId && rule.IsEnabled == false)
                    .ToList());

        // Represents `ShowDisabledRulesCommand` command handler method
        private void ShowDisabledRules() =>
            FilterRuleSearchText = SEARCH_DISABLED_RULES;

        // Represents `FilterSubscriptionRemoveCommand` command handler method
        private void FilterSubscriptionRemove()
        {
            // The user filter can never be removed; both the selection and the item found in the
            // view are checked against the default id.
            var selectedFilter = SelectedFilter;
            if (selectedFilter == null || selectedFilter.FilterId == m_DefaultFilterId)
            {
                return;
            }

            var filterSubscription = FilterSubscriptions.SourceCollection.Cast<FilterSubscriptionUI>()
                .FirstOrDefault(filter => filter.FilterId == selectedFilter.FilterId);
            if (filterSubscription == null || filterSubscription.FilterId == m_DefaultFilterId)
            {
                return;
            }

            // The confirmation is owned by the editor window that matches this editor's type.
            var parentWindow = m_FilterSubscriptionType == FilterSubscriptionType.Dns
                ? App.DnsFilterEditorView
                : App.AdBlockerFilterEditorView;

            var result = WindowUtils.WithMainWindowAsTemporaryOwner(parentWindow, () =>
            {
                return MessageBoxEx.Show(
                    Resources.AdblockerDialogRemoveFilterTitle,
                    Resources.AdblockerDialogRemoveFilterDescription,
                    MessageBoxButton.OKCancel,
                    parentWindow);
            });

            // Anything but OK leaves the subscription installed.
            if (result != MessageBoxResult.OK)
            {
                return;
            }

            // Removal is queued to the service while the row is removed from the view at once,
            // without waiting for the service call.
            FastThreadPool.SubmitTask(
                () => m_ClientFilterSubscriptionService.RemoveFilterSubscription(
                    selectedFilter,
                    m_FilterSubscriptionType));

            FilterSubscriptions.Remove(filterSubscription);
        }

        // Represents `FilterSubscriptionInstallCommand` command handler method
        private void ShowFilterSubscriptionInstallDialog()
        {
            // The local is written by the progress delegate and read by SuccessAction, so the
            // install dialog is built only after metadata has been reloaded.
            ListCollectionView availableToInstallSubscriptions = null;

            var progress = new ProgressDialogViewModel(() =>
            {
                m_ClientFilterSubscriptionService.ReloadMetaData();
                availableToInstallSubscriptions = GetAvailableToInstallSubscriptions();
                return null;
            }, this, null)
            {
                Title = Resources.FilterSubscriptionsDownloadingProgressHeader,
                ProgressText = Resources.FilterSubscriptionsDownloadingProgressDescription,
                InvokeButtonText = Resources.FilterSubscriptionsDownloadingProgressButton,
                AutoInvokeSuccess = true,
                CloseCommand = new DelegateCommand(() => { InnerDialogViewModel = null; }),
                SuccessAction = () =>
                {
                    // ShowDialog is passed so the install dialog can show further dialogs through
                    // this view model.
                    var dialog = new FilterSubscriptionsDialogViewModel(
                        m_ClientFilterSubscriptionService,
                        m_ClientAnnoyancesConsentDialogService,
                        availableToInstallSubscriptions,
                        ShowDialog,
                        m_FilterSubscriptionType,
                        m_AnnoyancesBlockingSettingsMappingService, m_Hub);
                    ShowDialog(dialog);
                },
                Height = 548,
                Width = 640
            };
            ShowDialog(progress);
        }

        /// <summary>
        /// Shows the dialog window on the UI thread asynchronously
        /// </summary>
        /// <param name="dialogViewModel">The dialog view model that should be displayed</param>
        public void ShowDialog(ViewModelBase dialogViewModel)
        {
            // Makes the base ShowDialog public, so it can be passed as a delegate to the install
            // dialog and to the save progress dialog.
            base.ShowDialog(dialogViewModel);
        }

        // Show filters save changes dialog from the filter editor (when the save button is clicked)
        private void ShowSaveChangesDialog()
        {
            // A null document text is treated as empty, so an empty editor is still compared and
            // saved normally.
            var rulesText = RulesEditorDocument.Text;
            if (rulesText == null)
            {
                Logger.Warn(
                    "FilterEditorViewModel.ShowSaveChangesDialog() Editor document rule text is null is called, replacing with empty string to avoid null reference");
                rulesText = string.Empty;
            }

            if (SelectedFilter == null)
            {
                Logger.Warn(
                    "FilterEditorViewModel.ShowSaveChangesDialog() is called with no filter selected");
                return;
            }

            // The text and filter id are captured now, so the save works on this snapshot even if
            // the selection changes while the progress dialog runs.
            var userFilterId = SelectedFilter.FilterId;

            // Unchanged text simply closes the editor, which also reloads the rules from the
            // service.
            if (m_FilterRulesEditorDialogText == rulesText)
            {
                // Means changes are not exist, close the editor
                FilterRulesEditorClose();
                return;
            }

            // Until the work is done, do not allow to edit and use filter rules
            var progress = new ProgressDialogViewModel(() =>
            {
                // Saves and then recounts the enabled and disabled rules of the same filter.
                FilterRulesEditorSave(rulesText, userFilterId);
                UpdateRulesNumber(userFilterId);
                return null;
            }, this, showViewCommand: ShowDialog)
            {
                Title = Resources.FilterEditorSavingProgressTitle,
                InvokeButtonText = Resources.FilterEditorSavingProgressButton,
                ProgressText = Resources.FilterEditorSavingProgressText,
                SuccessText = Resources.FilterEditorSavingProgressSuccess,
                AutoInvokeSuccess = true,
                SuccessAction = () => { ShowDialog(null); },
                Height = 548,
                Width = 640,
            };

            ShowDialog(progress);
        }

        private ListCollectionView GetAvailableToInstallSubscriptions()
        {
            // The full catalogue comes from the service; the extension method narrows it to
            // subscriptions of this type.
            return m_ClientFilterSubscriptionService.GetAllFilterSubscriptions().GetAvailableToInstallSubscriptions(m_FilterSubscriptionType);
        }

        /// <summary>
        /// Updates filter subscription filter via signaling filter text changed
        /// </summary>
        private void UpdateFilterSubscriptionFilter()
        {
            // The subscription filter is applied on the UI thread that owns the bound view.
            WpfUtils.RunOnUiThread(() => m_InstalledFilterSubscriptions.SetFilterQuietly(FilterSubscriptionCallback));
        }

        /// <summary>
        /// Updates filter rule filter via signaling filter text changed
        /// </summary>
        private void UpdateFilterRuleFilter()
        {
            // Avoid updating the filter in the rules editor
            if (m_IsRulesEditorVisible)
            {
                // While the text editor is open, the grid filter is left alone;
                // FilterRulesEditorClose reapplies it.
                return;
            }

            // Forwards to the UI-thread version below.
            UpdateFilterRuleFilterInternal();
        }

        /// <summary>
        /// Does UpdateFilterRuleFilter operation within the main UI thread for preventing 'InvalidOperationException' exception
        /// in some cases when the view model data source is triggered from another thread.
        /// Also, it should invalidate the grid after the setter property ends work
        /// </summary>
        private void UpdateFilterRuleFilterInternal()
        {
            // Inline editing is cancelled first, because a ListCollectionView does not allow
            // changing its filter during an AddNew or EditItem transaction.
            WpfUtils.RunOnUiThread(() =>
            {
                FilterRuleCancelAction();
                m_FilterRulesViewSource.SetFilterQuietly(FilterRuleCallback);

                OnPropertyChanged("IsRulesEditorElementsEnabled");
            }, true);
        }

        /// <summary>
        /// Callback method for filter and subscription filtering
        /// </summary>
        /// <param name="obj">subscription object for filtering</param>
        /// <returns><c>True</c> if subscription should be shown to user, <c>False</c> otherwise</returns>
        private bool FilterSubscriptionCallback(object obj)
        {
            // An empty search shows every item, even non-subscriptions; otherwise unnamed items
            // are hidden. Keywords are compared after Trim and ToLower, so ' Status:Enabled '
            // matches; any other text is a case-insensitive substring match on the name, without
            // trimming.
            var subscription = obj as FilterSubscriptionUI;
            if (string.IsNullOrEmpty(FilterSubscriptionSearchText))
            {
                return true;
            }

            if (subscription == null || string.IsNullOrEmpty(subscription.Name))
            {
                return false;
            }

            var lowerFilter = FilterSubscriptionSearchText.Trim().ToLower();
            switch (lowerFilter)
            {
                case SEARCH_DISABLED_RULES:
                    return !subscription.IsEnabled;
                case SEARCH_ENABLED_RULES:
                    return subscription.IsEnabled;
                default:
                    return StringUtils.ContainsIgnoreCase(subscription.Name, FilterSubscriptionSearchText);
            }
        }

        /// <summary>
        /// Callback method for rules filtering
        /// </summary>
        /// <param name="obj">rule object for filtering</param>
        /// <returns><c>True</c> if rule should be shown to user, <c>False</c> otherwise</returns>
        private bool FilterRuleCallback(object obj)
        {
            // Rows with empty text are always hidden, even with no search. Keywords must match
            // exactly, case and spaces included, and never match Empty-type rows; any other text,
            // such as 'Status:disabled', is treated as a case-insensitive substring of the rule.
            if (!(obj is FilterSubscriptionRuleUI rule))
            {
                return false;
            }

            if (string.IsNullOrEmpty(rule.RuleText))
            {
                return false;
            }

            if (string.IsNullOrEmpty(m_FilterRuleSearchText))
            {
                return true;
            }

            switch (m_FilterRuleSearchText)
            {
                case SEARCH_DISABLED_RULES:
                    return !rule.IsEnabled && rule.RuleType != AdFilterRuleType.Empty;
                case SEARCH_ENABLED_RULES:
                    return rule.IsEnabled && rule.RuleType != AdFilterRuleType.Empty;
                default:
                    return StringUtils.ContainsIgnoreCase(rule.RuleText, m_FilterRuleSearchText);
            }
        }

        /// <summary>
        /// Shows filter rules editor
        /// </summary>
        private void FilterRulesEditorShow(object filterRulesEditorObject)
        {
            // Opens the plain-text editor for editable filters only.
            if (SelectedFilter == null)
            {
                Logger.Warn("FilterEditorViewModel.FilterRulesEditorShow() is called with no filter selected");
                return;
            }

            if (!SelectedFilter.IsEditable)
                return;

            // Made visible before the text is built, so UpdateFilterRuleFilter skips the grid
            // while the editor is open.
            IsRulesEditorVisible = true;

            // On the first open the undo limit is still 0, so loading the text leaves nothing to
            // undo; raising the limit afterwards lets the user's own edits be undone.
            m_RulesEditorDocument.Text = BuildRulesEditorText();
            m_RulesEditorDocument.UndoStack.SizeLimit = RULES_EDITOR_UNDO_SIZE_LIMIT;

            // Save initial string representation of the rules list
            m_FilterRulesEditorDialogText = m_RulesEditorDocument.Text;

            OnPropertyChanged("IsRulesEditorElementsEnabled");

            // Focus moves only when the command parameter is the AvalonEdit TextEditor.
            if (filterRulesEditorObject is not ICSharpCode.AvalonEdit.TextEditor editor)
            {
                return;
            }

            Keyboard.Focus(editor);
            editor.Focus();
        }

        /// <summary>
        /// Cancellation of filter rules editing (via Cancel button, via ESC hotkey and programmatically).
        /// </summary>
        private void FilterRulesEditorCancel()
        {
            // If the text changed, the user is asked: Cancel keeps the editor open, No discards
            // the changes and closes, Yes goes through ShowSaveChangesDialog. With no change, the
            // editor closes directly.
            if (m_FilterRulesEditorDialogText != m_RulesEditorDocument.Text)
            {
                // Open MessageBox and ask user, what to do
                var result = MessageBoxEx.Show(
                    Resources.FilterEditorSavingProgressTitle,
                    Resources.FilterEditorSaveChangesDialog,
                    MessageBoxButton.YesNoCancel);

                if (result == MessageBoxResult.Cancel)
                {
                    return;
                }


                if (result == MessageBoxResult.No)
                {
                    FilterRulesEditorClose();
                    return;
                }

                if (result == MessageBoxResult.Yes)
                {
                    // Save and exit (done in editor)
                    ShowSaveChangesDialog();
                    return;
                }
            }

            FilterRulesEditorClose();
        }

        /// <summary>
        /// Saves changes filter rules editor (if there are unsaved changes) and closes the editor.
        /// </summary>
        private void FilterRulesEditorSave(string rulesText, int userFilterId)
        {
            // Replaces the whole rule set of the filter: every current rule is deleted and every
            // parsed line is added back, with disabled states carried over by matching text.
            var currentUserRuleSet = FilterRulesSourceCollection
                .Where(rule => rule.FilterId == userFilterId)
                .ToList();

            // Lines that fail IsRuleValid are dropped here, unless they start with the comment
            // marker.
            var newRuleSet = GetFilterRulesFromText(rulesText, userFilterId);

            // Check if any rule from currentUserRuleSet has IsEnabled false,
            // find the same rule in newRuleSet and set IsEnabled to false.
            ApplyDisabledRuleToNewCollection(currentUserRuleSet, newRuleSet);

            /* The following operations must be completed while on the main thread.
            This avoids krashes in case binded context, triggered from another thread, e.g. erasing rule while typing */
            WpfUtils.RunOnUiThread(() =>
            {
                // Dump current quantity of rules.
                FilterRuleDeleteFromUserFilter(currentUserRuleSet);

                // Add new rules.
                ApplyRuleSetToRulesGrid(newRuleSet);
                // Adding also re-disables the carried-over disabled rules, through
                // FilterRuleAddToUserFilter's disabled list.
                FilterRuleAddToUserFilter(newRuleSet);

                // Refresh search.
                UpdateFilterRuleFilter();

                // false skips the service reload, because the grid was just rebuilt from the
                // editor text.
                FilterRulesEditorClose(false);
            }, false);

            ((IReloadable)m_ClientFilterSubscriptionService).Reload();
        }

        /// <summary>
        /// Applies the new rule set to the rules grid.
        /// This method clears the current rules grid and adds the new rules to it.
        /// If the source collection is null, it creates a new collection with the new rules.
        /// </summary>
        /// <param name="newRules">New rule set</param>
        private void ApplyRuleSetToRulesGrid(IEnumerable<FilterSubscriptionRuleUI> newRules)
        {
            // at this point, the collection is already saved in view
            var currentRangeCollection = m_FilterRulesViewSource?.SourceCollection as ObservableCollection<FilterSubscriptionRuleUI>;

            // Reduce the number of UI updates while we are updating the collection
            UnsubscribeFromFilterRulesEvents();

            // Just in case, because in-line edit could be enabled sometimes
            FilterRuleCancelAction();

            // Detaches the handler first, so clearing and refilling the grid sends nothing to the
            // service; the caller sends the delete and add itself. When the source is not an
            // ObservableCollection, a new view is built instead.
            if (currentRangeCollection == null)
            {
                Logger.Warn(
                    "FilterEditorViewModel.ApplyRuleSetToRulesGrid() did not find range collection and will be fallback to regular collection");

                m_FilterRulesViewSource = CreateListCollectionViewWithRetry(new ObservableCollection<FilterSubscriptionRuleUI>(newRules));

                SubscribeForFilterRulesEvents();
                OnPropertyChanged(nameof(FilterRulesViewSource));
                OnPropertyChanged("IsRulesEditorElementsEnabled");

                return;
            }

            // The existing collection is cleared and refilled, so the view object stays the same.
            // finally reattaches the handler even if an Add throws.
            try
            {
                // Remove items from view
                currentRangeCollection.Clear();

                // Add new items from rules editor
                foreach (var newRule in newRules)
                {
                    currentRangeCollection.Add(newRule);
                }
            }
            finally
            {
                SubscribeForFilterRulesEvents();
            }

            OnPropertyChanged("IsRulesEditorElementsEnabled");
        }

        /// <summary>
        /// Applies the disabled state of the current user filter rule set to the new rule set.
        /// Iterates through the current user filter rule set and finds the corresponding rule in the new rule set.
        /// If the rule is disabled in the current set, sets the corresponding rule in the new set as disabled as well.
        /// </summary>
        /// <param name="currentUserFilterRuleSet">Current user filter rule set</param>
        /// <param name="newRuleSet">New rule set</param>
        private static void ApplyDisabledRuleToNewCollection(
            IEnumerable<FilterSubscriptionRuleUI> currentUserFilterRuleSet,
            List<FilterSubscriptionRuleUI> newRuleSet)
        {
            // Example: the old set has 'a' disabled and 'b' enabled, and the new text has 'a',
            // 'a', 'c'. Both new 'a' rows become disabled and 'c' stays enabled; rules removed
            // from the text have nothing to match.
            foreach (var filterSubscriptionRuleUI in currentUserFilterRuleSet)
            {
                if (filterSubscriptionRuleUI.IsEnabled)
                {
                    continue;
                }
                var rules = newRuleSet.Where(rule => rule.RuleText == filterSubscriptionRuleUI.RuleText);

                foreach (var rule in rules)
                {
                    rule.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Gets the filter rules from the given text.
        /// </summary>
        /// <param name="filterRulesText">The text containing the filter rules.</param>
        /// <param name="userFilterId"></param>
        /// <returns>
        /// A list of <see cref="FilterSubscriptionRuleUI"/> objects representing the filter rules.
        /// </returns>
        private List<FilterSubscriptionRuleUI> GetFilterRulesFromText(string filterRulesText, int userFilterId)
        {
            // Splits on Environment.NewLine only and drops blank entries. Example: 'a', blank
            // line, 'b' joined by NewLine give ['a', 'b'].
            return ConvertRulesToUiList(filterRulesText.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries),
                userFilterId: userFilterId, isRuleValidFunc: IsRuleValid);
        }

        internal static List<FilterSubscriptionRuleUI> ConvertRulesToUiList(string[] rules, int userFilterId, int baseRuleId = 0, Func<string, bool> isRuleValidFunc = null)
        {
            // RuleId is baseRuleId + i over the input array, so skipped entries leave gaps: ['a',
            // invalid, 'b'] gives ids 0 and 2. Comment lines are kept even if the validator
            // rejects them, a null validator accepts every line, and the placeholder text is
            // always dropped.
            var uiRules = new List<FilterSubscriptionRuleUI>();
            for (var i = 0; i < rules.Length; i++)
            {
                var ruleText = rules[i];
                if (string.IsNullOrEmpty(ruleText))
                {
                    continue;
                }

                if (string.Equals(ruleText, NEW_ITEM_PLACEHOLDER_RULE_TEXT, StringComparison.Ordinal))
                {
                    continue;
                }

                if (StringUtils.StartsWith(ruleText, RustConstants.FilterListManagerConstants.SingleCommentRuleMarker) ||
                    isRuleValidFunc == null || isRuleValidFunc(ruleText))
                {
                    uiRules.Add(new FilterSubscriptionRuleUI()
                    {
                        FilterId = userFilterId,
                        RuleText = ruleText,
                        IsEnabled = true,
                        RuleId = baseRuleId + i
                    });
                }
            }
            return uiRules;
        }

        // Cancels any inline editing that can be performed in filter rules editable collection, also does close the filter rules editor window
        private void FilterRulesEditorClose(bool reloadRules = true)
        {
            // Runs on the UI thread. Clearing the snapshot text makes a later Cancel see no
            // pending changes.
            WpfUtils.RunOnUiThread(() =>
            {
                m_FilterRulesEditorDialogText = null;
                IsRulesEditorVisible = false;
                FilterRuleSearchText = FilterRuleSearchText; // to reapply filtering

                // Closing without saving reloads the rules from the service, which discards any
                // row changes made while the editor was open.
                if (reloadRules)
                {
                    ReloadFilterSubscriptionRules();
                }

                OnPropertyChanged("IsRulesEditorElementsEnabled");
            });
        }

        // Check if a user should agree with AG filters usage conditions
        public bool IsConsentNeeded(FilterSubscriptionUI filter)
        {
            // The service decides whether the filter needs the user's agreement before it can be
            // enabled.
            return m_ClientFilterSubscriptionService.NeedConsent(filter);
        }

        // Shows consent dialog with the text of the filter usage consent
        public void ShowConsentDialog(FilterSubscriptionUI filter)
        {
            // The main window is brought to the top before the consent dialog is shown.
            m_Hub.Publish(new ClientBringMainWindowToTopMessage());
            m_ClientAnnoyancesConsentDialogService.ShowFiltersConsentDialog(filter);
        }

        // Make a rule set for filter rules editor
        private string BuildRulesEditorText()
        {
            // Any inline edit is cancelled first, so a half-entered row is not written into the
            // text.
            FilterRuleCancelAction();
            var rulesTextCollection = new StringBuilder();
            if (SelectedFilter == null)
            {
                Logger.Warn("FilterEditorViewModel.BuildRulesEditorText() is called with no filter selected, returning empty string");

                return string.Empty;
            }

            var userFilterId = SelectedFilter.FilterId;

            if (FilterRulesSourceCollection == null)
            {
                Logger.Warn("FilterEditorViewModel.BuildRulesEditorText() is called with no subscriptions, returning empty string");

                return string.Empty;
            }

            // Only rules of the selected filter, in RuleId order, one per line; rules with a
            // negative id are skipped. AppendLine uses Environment.NewLine, the same separator
            // GetFilterRulesFromText splits on.
            foreach (var rule in FilterRulesSourceCollection
                .Where(rule => rule.FilterId == userFilterId)
                .OrderBy(rule => rule.RuleId)
                .ToList())
            {
                if (rule?.RuleId >= 0)
                {
                    rulesTextCollection.AppendLine(rule.RuleText);
                }
            }

            return rulesTextCollection.ToString();
        }

        // Choose a filter for different app views
        private string GetFileNameForExportFilterRule() =>
            m_FilterSubscriptionType switch
            {
                FilterSubscriptionType.Dns => SOLLENIX_DNS_USER_FILTER_FILE_NAME,
                _ => SOLLENIX_USER_FILTER_FILE_NAME
            };

        // Selects the filter by user's input of using default filter id if the request filter id hasn't been found
        public void SelectFilter(int filterId)
        {
            // Looks up the service's full list, not the filtered view, so the subscription search
            // does not hide the requested filter.
            Logger.Info("[AG-39324] FilterEditorViewModel.SelectFilter() with id: {0}", filterId);

            // Exclude unnecessary code execution
            var currentSelectedFilter = SelectedFilter;
            // Reselecting the current filter returns without any notifications.
            if (currentSelectedFilter != null && currentSelectedFilter.FilterId == filterId)
            {
                Logger.Info("[AG-38794] FilterEditorViewModel.SelectFilter() requested filter with id {0} has been already selected", filterId);
                return;
            }

            var filterSubscriptionUI = m_ClientFilterSubscriptionService.InstalledFilterSubscriptions
                .FirstOrDefault(filter => filter.FilterId == filterId && m_FilterSubscriptionType == filter.Type);

            if (filterSubscriptionUI == null)
            {
                var ids = string.Join(", ", m_ClientFilterSubscriptionService.InstalledFilterSubscriptions.Select(f => f.FilterId));
                Logger.Info("[AG-38794] FilterEditorViewModel.SelectFilter() cannot find the requested filter with id {0}, " +
                           "trying to find default filter with id {1} - available filter ids {2}", filterId, m_DefaultFilterId, ids);

                // The fallback lookup matches the default id alone, without the type check used
                // above.
                filterSubscriptionUI = m_ClientFilterSubscriptionService.InstalledFilterSubscriptions
                    .FirstOrDefault(filter => filter.FilterId == m_DefaultFilterId);
            }

            if (filterSubscriptionUI == null)
            {
                Logger.Info("[AG-38794] FilterEditorViewModel.SelectFilter() cannot find any filter, passing");
                return;
            }

            // Logs the previously selected id, since the field is assigned on the next line.
            Logger.Info("[AG-38794] FilterEditorViewModel.SelectFilter() '{0}' filter has been selected", SelectedFilter?.FilterId);

            // Set on the field, bypassing the setter, so no rule reload is queued; callers load
            // the rules themselves.
            m_SelectedFilter = filterSubscriptionUI;
            OnPropertyChanged(nameof(SelectedFilter));
            OnPropertyChanged("IsRulesEditorElementsEnabled");
            OnPropertyChanged(nameof(IsDefaultFilterSelected));
        }

        public bool Reloading
        {
            get => m_Reloading;
            set
            {
                // Equal values return early, so bindings are notified only on a real change.
                if (m_Reloading == value)
                {
                    return;
                }

                m_Reloading = value;
                OnPropertyChanged(nameof(Reloading));
            }
        }

        /// <summary>
        /// Method that provides setting the state to reloading, executes the UI thread via WpfUtils
        /// </summary>
        private void SetReloadingState(bool isReloading)
        {
            // Entering the reloading state also cancels any inline row edit before the collections
            // change.
            WpfUtils.RunOnUiThread(() =>
            {
                if (isReloading)
                {
                    // Cancel the row editing if there was one.
                    FilterRuleCancelAction();
                }

                Reloading = isReloading;
            }, false);
        }
        #endregion

        #region User filter methods

        private void FilterRuleAddToUserFilter(List<FilterSubscriptionRuleUI> newFilterSubscriptionRulesUi)
        {
            // An empty list returns at once. The filter id comes from the first rule, blank rows
            // are not sent, and disabled rows are collected so they can be disabled after the add.
            // The add and the disable each go to the service as a separate FastThreadPool task.
            if (newFilterSubscriptionRulesUi.Count == 0)
            {
                return;
            }

            if (m_SelectedFilter == null)
            {
                Logger.Warn("FilterEditorViewModel.FilterRuleAddToUserFilter: newFilterSubscriptionRulesUi filter id not specified");
                return;
            }

            var userFilterId = newFilterSubscriptionRulesUi.First().FilterId;

            var addedRules = new List<string>();
            var disabledFilterRuleList = new List<FilterSubscriptionRuleUI>();
            for (int i = newFilterSubscriptionRulesUi.Count, j = 0; j < i; j++)
            {
                var newFilterSubscriptionRuleUi = newFilterSubscriptionRulesUi[j];

                if (!string.IsNullOrWhiteSpace(newFilterSubscriptionRuleUi.RuleText))
                {
                    addedRules.Add(newFilterSubscriptionRuleUi.RuleText);
                }

                if (!newFilterSubscriptionRuleUi.IsEnabled)
                {
                    disabledFilterRuleList.Add(newFilterSubscriptionRuleUi);
                }
            }

            if (!addedRules.Any())
            {
                Logger.Info("[AG-36868] FilterEditorViewModel.FilterRuleAddToUserFilter: No rules to add to the current list");
                return;
            }

            FastThreadPool.SubmitTask(() => { m_ClientFilterRuleService.AddUserFilterRules(addedRules, userFilterId, m_FilterSubscriptionType); });

            // After the add is queued, every row in the grid collection is renumbered to its
            // position there.
            UpdateRulesIds();
            UpdateRulesNumber(userFilterId);

            // Re-disabling marks the rows and sends their new ids to the service.
            DisableFilterRule(disabledFilterRuleList);

            OnPropertyChanged(nameof(FilterRuleSearchText));
            OnPropertyChanged("IsRulesEditorElementsEnabled");
            OnPropertyChanged(nameof(FilterRulesViewSource));
        }

        private void FilterRuleDeleteFromUserFilter(List<FilterSubscriptionRuleUI> filterSubscriptionRulesUi)
        {
            // Rows with RuleId -1 are left out. The ids are copied before UpdateRulesIds renumbers
            // the remaining rows, so the service receives the ids the rows had before this change.
            var rulesToRemove = filterSubscriptionRulesUi.Where(rule => rule.RuleId != -1).ToList();

            if (rulesToRemove.Count == 0)
            {
                return;
            }

            var userFilterId = rulesToRemove.First().FilterId;

            var rulesIdToRemove = rulesToRemove.Select(fr => fr.RuleId).ToList();

            UpdateRulesIds();

            // If the removal fails, the grid is reloaded from the service on the UI thread, so it
            // shows the stored rules again.
            FastThreadPool.SubmitTask(() =>
            {
                try
                {
                    m_ClientFilterRuleService.RemoveUserFilterRules(rulesIdToRemove, userFilterId, m_FilterSubscriptionType);
                }
                catch (Exception ex)
                {
                    Logger.Error("[AG-36021] FilterEditorViewModel failed to remove rules for filter {0}, Exception - {1}", userFilterId, StringUtils.FormatException(ex));

                    WpfUtils.RunOnUiThread(ReloadFilterSubscriptionRules, true);
                }
            });

            // The counts are read from the grid collection right away, without waiting for the
            // queued removal.
            UpdateRulesNumber(userFilterId);
            OnPropertyChanged(nameof(FilterRuleSearchText));
            OnPropertyChanged("IsRulesEditorElementsEnabled");
        }

        /// <summary>
        /// Renumbers the ids of the rules in the source collection sequentially.
        /// </summary>
        private void UpdateRulesIds()
        {
            // Example: after the second of three rows is removed, the remaining rows get ids 0 and
            // 1.
            var rulesTextCollection = FilterRulesSourceCollection.ToList();
            var ruleId = 0;
            foreach (var rule in rulesTextCollection)
            {
                rule.RuleId = ruleId;
                ruleId++;
            }
        }

        private void FilterRuleUpdateUserFilter(
            FilterSubscriptionRuleUI oldFilterSubscriptionRuleUI,
            FilterSubscriptionRuleUI newFilterSubscriptionRuleUI)
        {
            // Blank new text deletes the old rule, blank old text adds the new one, and otherwise
            // the text is replaced in place by the old RuleId.
            if (string.IsNullOrWhiteSpace(newFilterSubscriptionRuleUI.RuleText))
            {
                FilterRuleDeleteFromUserFilter(new List<FilterSubscriptionRuleUI> { oldFilterSubscriptionRuleUI  });
            }
            else if (string.IsNullOrWhiteSpace(oldFilterSubscriptionRuleUI.RuleText))
            {
                FilterRuleAddToUserFilter(new List<FilterSubscriptionRuleUI> { newFilterSubscriptionRuleUI });
            }
            else
            {
                FastThreadPool.SubmitTask(() =>
                {
                    m_ClientFilterRuleService.UpdateUserFilterRuleText(
                        oldFilterSubscriptionRuleUI.RuleId,
                        newFilterSubscriptionRuleUI.RuleText,
                        newFilterSubscriptionRuleUI.FilterId,
                        m_FilterSubscriptionType);
                });
            }

            // Afterwards the row's enabled state is read back from the service for the new text,
            // and the counts are refreshed.
            OnPropertyChanged(nameof(FilterRuleSearchText));
            UpdateRuleStateIfNeeded(newFilterSubscriptionRuleUI);
            UpdateRulesNumber(newFilterSubscriptionRuleUI.FilterId);
        }

        /// <summary>
        /// Since the client service only deals with adding or removing rules we have to apply
        /// disabled state via InnerRulesService.
        /// </summary>
        /// <param name="filterSubscriptionRuleUI">Rule to update</param>
        private void UpdateRuleStateIfNeeded(FilterSubscriptionRuleUI filterSubscriptionRuleUI)
        {
            // Blank text has no stored state to query.
            if (string.IsNullOrWhiteSpace(filterSubscriptionRuleUI.RuleText))
            {
                // Skip disabled check
                return;
            }

            // Asks the service whether this text is disabled in the filter and copies the answer
            // into IsEnabled.
            var isDisabled = m_ClientFilterRuleService.IsFilterRuleDisabled(
                filterSubscriptionRuleUI.FilterId,
                filterSubscriptionRuleUI.RuleText,
                m_FilterSubscriptionType);

            filterSubscriptionRuleUI.IsEnabled = !isDisabled;
        }

        private void EnableFilterRule(List<FilterSubscriptionRuleUI> rules)
        {
            // Empty-type rows are skipped. The filter id is taken from the first rule passed in,
            // even if that rule was skipped.
            var rulesIdsToEnable = new List<long>();

            foreach (var rule in rules)
            {
                if (rule.RuleType == AdFilterRuleType.Empty)
                {
                    continue;
                }

                rulesIdsToEnable.Add(rule.RuleId);

                // Suppress logic executions in the FilterRuleChangeEnabled callback
                // by using the Reloading flag while we are changing the property inside the callback 
                rule.Reloading = true;
                rule.IsEnabled = true;
                rule.Reloading = false;
            }

            if (rulesIdsToEnable.Count == 0)
            {
                return;
            }

            var filterId = rules.First().FilterId;

            // Counts and the visible filter are refreshed at once; the service call runs later on
            // the thread pool.
            UpdateRulesNumber(filterId);
            FastThreadPool.SubmitTask(() => { m_ClientFilterRuleService.EnableFilterRules(filterId, rulesIdsToEnable, m_FilterSubscriptionType); });

            OnPropertyChanged(nameof(FilterRuleSearchText));
            UpdateFilterRuleFilter();
        }

        private void DisableFilterRule(List<FilterSubscriptionRuleUI> rules)
        {
            // Mirror of EnableFilterRule with the flag cleared instead of set.
            var rulesIdsToDisable = new List<long>();

            foreach (var rule in rules)
            {
                if (rule.RuleType == AdFilterRuleType.Empty)
                {
                    continue;
                }

                rulesIdsToDisable.Add(rule.RuleId);

                // Suppress logic executions in the FilterRuleChangeEnabled callback
                // by using the Reloading flag while we are changing the property inside the callback 
                rule.Reloading = true;
                rule.IsEnabled = false;
                rule.Reloading = false;
            }

            if (rulesIdsToDisable.Count == 0)
            {
                return;
            }

            var filterId = rules.First().FilterId;
            UpdateRulesNumber(filterId);
            FastThreadPool.SubmitTask(() => { m_ClientFilterRuleService.DisableFilterRules(filterId, rulesIdsToDisable, m_FilterSubscriptionType); });

            OnPropertyChanged(nameof(FilterRuleSearchText));
            UpdateFilterRuleFilter();
        }
        #endregion

        #region Events methods

        // Subscribe to WeakEvents triggered from ClientService.cs
        private void SubscribeToServiceEvents()
        {
            // Paired with UnsubscribeFromServiceEvents, which OnDispose calls.
            m_ClientFilterRuleService.PropertyChanged += ClientFilterSubscriptionServicePropertyChanged;
            m_ProtectionSettingsStorage.Reloaded += OnProtectionSettingsReloaded;
            m_DnsSettingsStorage.Reloaded += OnDnsSettingsReloaded;
            m_TrackingProtectionPresetChangedToken = m_Hub.Subscribe<ServiceTrackingProtectionPresetChangedMessage>(OnTrackingProtectionPresetChanged);
        }

        private void UnsubscribeFromServiceEvents()
        {
            // Disposing the token ends the hub subscription; the null check covers a token that
            // was never assigned.
            m_ClientFilterRuleService.PropertyChanged -= ClientFilterSubscriptionServicePropertyChanged;
            m_ProtectionSettingsStorage.Reloaded -= OnProtectionSettingsReloaded;
            m_DnsSettingsStorage.Reloaded -= OnDnsSettingsReloaded;
            m_TrackingProtectionPresetChangedToken?.Dispose();
        }

        /// <summary>
        /// Called when protection settings are reloaded.
        /// Refreshes pre-resolved IsGroupEnabled and IsExcludedByTrackingLevel for all filters.
        /// </summary>
        private void OnProtectionSettingsReloaded(object sender, ProtectionSettings protectionSettings)
        {
            // Both storage reloads and the preset message lead to the same full refresh.
            RefreshGroupEnabledStates();
        }

        private void OnDnsSettingsReloaded(object sender, DnsSettings dnsSettings)
        {
            RefreshGroupEnabledStates();
        }

        /// <summary>
        /// Refreshes pre-resolved IsGroupEnabled and IsExcludedByTrackingLevel for all filters.
        /// </summary>
        private void RefreshGroupEnabledStates()
        {
            // If either settings object is null, the refresh is abandoned with a warning and the
            // previous states stay shown.
            var view = m_InstalledFilterSubscriptions;
            if (view == null) return;

            var protectionSettings = m_ClientSettingsService.ProtectionSettings;
            if (protectionSettings == null)
            {
                Logger.Warn("FilterEditorViewModel.RefreshGroupEnabledStates: ProtectionSettings is null");
                return;
            }

            var dnsSettings = m_DnsSettingsStorage.GetValue();
            if (dnsSettings == null)
            {
                Logger.Warn("FilterEditorViewModel.RefreshGroupEnabledStates: DnsSettings is null");
                return;
            }

            UpdateFiltersGroupEnabledStates(view, protectionSettings, dnsSettings);
        }

        /// <summary>
        /// Updates group enabled state for all filters ofview
        /// </summary>
        private void UpdateFiltersGroupEnabledStates(ListCollectionView view, ProtectionSettings protectionSettings, DnsSettings dnsSettings)
        {
            // The work is marshalled to the UI thread, which owns the bound FilterSubscriptionUI
            // objects.
            WpfUtils.RunOnUiThread(() =>
            {
                foreach (var item in view.SourceCollection.OfType<FilterSubscriptionUI>())
                {
                    UpdateFilterGroupEnabledState(item, protectionSettings, dnsSettings);
                }
            }, false);
        }

        /// <summary>
        /// Updates the group enabled state, inactive reason and tracking level exclusion for a single filter.
        /// </summary>
        private void UpdateFilterGroupEnabledState(
            FilterSubscriptionUI filter,
            ProtectionSettings protectionSettings,
            DnsSettings dnsSettings)
        {
            // A subscription without a group keeps its previous states.
            if (filter.FilterSubscriptionGroup == null)
            {
                Logger.Trace("FilterEditorViewModel.UpdateFilterGroupEnabledStates for filterId:{0}, null FilterSubscriptionGroup ",
                    filter.FilterId);
                return;
            }

            // The group state is set first, because both steps below read filter.IsGroupEnabled.
            var isGroupEnabled = m_ToggleGroupMappingService.IsGroupEnabled(filter.FilterSubscriptionGroup.GroupId, m_FilterSubscriptionType, protectionSettings, dnsSettings);
            filter.IsGroupEnabled = isGroupEnabled;

            UpdateFilterInactiveReason(filter, protectionSettings);
            UpdateFilterTrackingLevelExclusion(filter);
        }

        private void UpdateFilterInactiveReason(FilterSubscriptionUI filter, ProtectionSettings protectionSettings)
        {
            var reason = ResolveInactiveReason(filter, protectionSettings);
            SetInactiveReason(filter, reason);
        }

        private static void SetInactiveReason(FilterSubscriptionUI filter, InactiveReason reason)
        {
            // A null reason clears the link text and resets the route to default, which
            // OnNavigateToFeatureSettings rejects.
            filter.GroupInactiveReasonLinkText = reason?.LinkText;
            filter.GroupInactiveReasonRoute = reason?.Route ?? default;
        }

        internal static InactiveReason ResolveInactiveReason(FilterSubscriptionUI filter, ProtectionSettings protectionSettings)
        {
            // No reason while the group is enabled. A disabled DNS filter always points to DNS
            // protection. Group 7 chooses by the language toggle, other ids come from
            // INACTIVE_REASON_FACTORIES, and an unmapped id gives null after a warning.
            if (filter.IsGroupEnabled)
            {
                return null;
            }

            if (filter.Type == FilterSubscriptionType.Dns)
            {
                return new InactiveReason(Resources.InactiveReasonDnsProtection, RouteName.ProtectionDnsProtection);
            }

            if (filter.FilterSubscriptionGroup == null)
            {
                Logger.Warn("FilterEditorViewModel.ResolveInactiveReason: FilterSubscriptionGroup is null for filterId:{0}",
                    filter.FilterId);
                return null;
            }

            var groupId = filter.FilterSubscriptionGroup.GroupId;

            // Language-specific (7) is special: disabled by one toggle but enabled by another
            if (groupId == 7)
            {
                if (!protectionSettings.IsLanguageSpecificFilteringEnabled)
                {
                    return new InactiveReason(
                        Resources.InactiveReasonLanguageSpecific,
                        RouteName.ProtectionLanguageSpecificAdBlocking);
                }

                return new InactiveReason(Resources.InactiveReasonAdBlocking, RouteName.ProtectionAdBlocking);
            }

            if (INACTIVE_REASON_FACTORIES.TryGetValue(groupId, out var factory))
            {
                return factory();
            }

            Logger.Warn("FilterEditorViewModel.ResolveInactiveReason: unmapped group id:{0}, defaulting to AcceptableAds",
                groupId);
            return null;
        }

        private void UpdateFilterTrackingLevelExclusion(FilterSubscriptionUI filter)
        {
            // Only Standard filters in group 2 with the group enabled and an id in
            // TRACKING_FILTER_PRESET_MAP (3 or 17) can be excluded; every other path sets false.
            if (filter.Type != FilterSubscriptionType.Standard ||
                filter.FilterSubscriptionGroup?.GroupId != 2)
            {
                filter.IsExcludedByTrackingLevel = false;
                return;
            }

            if (!filter.IsGroupEnabled)
            {
                filter.IsExcludedByTrackingLevel = false;
                return;
            }

            if (!TRACKING_FILTER_PRESET_MAP.TryGetValue(filter.FilterId, out var presetPredicate))
            {
                filter.IsExcludedByTrackingLevel = false;
                return;
            }

            var trackingSettings = m_ClientSettingsService.GeneralTrackingProtectionSettings;
            if (trackingSettings == null)
            {
                Logger.Warn("FilterEditorViewModel.UpdateFilterTrackingLevelExclusion: GeneralTrackingProtectionSettings is null");
                filter.IsExcludedByTrackingLevel = false;
                return;
            }

            var level = trackingSettings.Level;
            if (level == TrackingSettingsLevel.Custom)
            {
                // Custom mode — users explicitly configured subscriptions to their deliberate choice, do not override
                filter.IsExcludedByTrackingLevel = false;
                return;
            }

            // Converted by numeric value to the protobuf enum that the preset lookup expects.
            var preset = TrackingProtectionSettingsPreset.GetTrackingProtectionSettingsByLevel((Sollenix.Global.Model.Protobuf.TrackingSettingsLevel)level);
            if (preset == null)
            {
                Logger.Warn("FilterEditorViewModel.UpdateFilterTrackingLevelExclusion: no preset found for tracking level {0}", level);
                filter.IsExcludedByTrackingLevel = false;
                return;
            }

            // Example: a level whose preset has BlockTrackers false marks filter 3 as excluded,
            // while StripUrl decides for filter 17.
            var relevantFilterInPreset = presetPredicate(preset);
            filter.IsExcludedByTrackingLevel = !relevantFilterInPreset;
        }

        // Event raised when tracking protection level preset is changed in service
        private void OnTrackingProtectionPresetChanged(ServiceTrackingProtectionPresetChangedMessage message)
        {
            RefreshGroupEnabledStates();
        }

        // Navigates to the feature settings page in the main window.
        private void OnNavigateToFeatureSettings(RouteName routeName)
        {
            // The default RouteName is treated as no route, which is what SetInactiveReason stores
            // for a null reason.
            if (routeName == default)
            {
                Logger.Warn("FilterEditorViewModel.OnNavigateToFeatureSettings: routeName is invalid, navigation aborted");
                return;
            }

            App.OpenTab(routeName);
        }

        // Custom policy to represent the tooltip above if a filter editor is empty
        private CustomPopupPlacement[] PositionTooltip(Size popupSize, Size targetSize, Point offset)
        {
            // Places the popup above its target. Example: a 200×40 popup gives x = (200 − 16) / −2
            // = −92 and y = −40.
            const int pinWidthInPixels = 16;

            var y = popupSize.Height * -1;
            var x = (popupSize.Width - pinWidthInPixels) / -2.0;

            return new[]
            {
                new CustomPopupPlacement(new Point(x, y), PopupPrimaryAxis.None)
            };
        }
        #endregion

        /// <summary>
        /// Cancels the current action if the sender is in edit mode.
        /// </summary>
        public void FilterRuleCancelNew()
        {
            // Public entry point, so code outside the class can cancel a pending inline add or
            // edit.
            FilterRuleCancelAction();
        }

        /// <summary>
        /// Method cancel current actions if popup is used (e.g. when new rule saved)
        /// </summary>
        private void FilterRuleCancelAction()
        {
            // A pending AddNew is cancelled before a pending edit, and CancelEdit is called only
            // when the view reports it can cancel.
            if (m_FilterRulesViewSource == null)
            {
                return;
            }

            if (m_FilterRulesViewSource.IsAddingNew)
            {
                m_FilterRulesViewSource.CancelNew();
            }

            if (m_FilterRulesViewSource.IsEditingItem && m_FilterRulesViewSource.CanCancelEdit)
            {
                m_FilterRulesViewSource.CancelEdit();
            }
        }
        /// <summary>
        /// Executes the action after entering to lock region
        /// </summary>
        private void ExecuteThreadSafeWhileReloading(Action action)
        {
            // The lock is held for the whole action. Reloading is set true before it starts and
            // false in finally, even if the action throws.
            lock (m_ReloadSyncObject)
            {
                SetReloadingState(true);
                try
                {
                    action();
                }
                finally
                {
                    SetReloadingState(false);
                }
            }
        }
        /// <summary>
        /// The batch timer of the current load; it is cleared when that load finishes or is
        /// cancelled, and disposed on dispose.
        /// </summary>
        private Timer m_CurrentBatchTimer;

        /// <summary>
        /// Event called when the SelectedFilter is changed
        /// </summary>
        private void OnSelectedFilterChanged()
        {
            // The rules reload starts on a thread pool task from the SelectedFilter setter.
            ExecuteThreadSafeWhileReloading(ReloadFilterSubscriptionRules);
        }

        /// <summary>
        /// Event raised when filter subscriptions are updated via service
        /// </summary>
        private void OnSubscriptionsChanged()
        {
            // Rebuilds the subscription list, reapplies its search, reselects the previous filter
            // or the user filter, then reloads the rules of that filter without batching.
            ExecuteThreadSafeWhileReloading(() =>
            {
                // Fixes moving selected filter subscription under the text cursor
                FilterRuleCancelAction();

                var preliminarySelectedFilterId = SelectedFilter?.FilterId ?? RustConstants.UserFilterId;
                ReloadFilterSubscriptions();

                UpdateFilterSubscriptionFilter();

                // Filter updates drops our SelectedFilter variable
                SelectFilter(preliminarySelectedFilterId);
                ReloadFilterSubscriptionRules();
            });
        }

        /// <summary>
        /// Event raised when custom rules are updated via service
        /// </summary>
        private void OnRulesChanged()
        {
            // Reloads the rules of the current filter and reapplies the rule search, unless the
            // text editor is open.
            ExecuteThreadSafeWhileReloading(() =>
            {
                FilterRuleCancelAction();
                ReloadFilterSubscriptionRules();
                UpdateFilterRuleFilter();
            });
        }
    }
}
