/*
 * Backs the main window's summary tab. It exposes protection state, blocking statistics, license
 * flags, update availability and counts of enabled filters and rules as bindable properties, and
 * it runs the protection switch and recovery commands. Data comes from client services: the view
 * model listens to their PropertyChanged events, to the installed filter subscription collection
 * and to messenger hub messages, and turns each change into property-change notifications, mostly
 * sent on the UI thread. Rule and filter counts are cached in fields and recomputed whenever their
 * getters are read, and a notification is raised only when the value changes. A dispatcher timer
 * refreshes the relative filter-update text while the main window is active.
 */
namespace Sollenix.ViewModel.MainWindow
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    using Sollenix.Global;
    using Sollenix.Global.Localization;
    using Sollenix.Global.Model.AdBlocker;
    using Sollenix.Global.Model.Application;
    using Sollenix.Global.Model.License;
    using Sollenix.Global.Settings;
    using Sollenix.Ipc.Client;
    using Sollenix.UI;
    using Sollenix.UI.Command;
    using Sollenix.UI.Controls.Help;
    using Sollenix.UI.Converters;
    using Sollenix.UI.Events;
    using Sollenix.UI.Exceptions;
    using Sollenix.UI.Model;
    using Sollenix.UI.Properties;
    using Sollenix.UI.Service;
    using Sollenix.ViewModel.License;

    using SolleNix.Updater;
    using SolleNix.Utils.Commands;
    using SolleNix.Utils.Common;
    using SolleNix.Utils.Lang;
    using SolleNix.Utils.Logging;
    using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
    using SolleNix.Utils.Threading;
    using SolleNix.Utils.UI.Wpf;
    using SolleNix.Utils.UI.Wpf.Model;

    using TinyMessenger;

    #endregion

    public class SummaryViewModel : ViewModelBase
    {
        #region Readonly fields

        private readonly IClientLicenseService clientLicenseService;

        /// <summary>
        /// Ticks every timerDelayTime (3 seconds) to re-raise LastFilterUpdateTimeString. It is
        /// started in SubscribeToEvents and is then switched on and off by
        /// OnClientMainWindowStateChanged.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimerForTimings;

        private readonly IClientFilterSubscriptionService filterSubscriptionService;

        private readonly IClientProtectionService protectionService;

        private readonly IClientSettingsService settingsService;

        private readonly IClientStatisticService statisticService;

        private readonly IClientFilterRuleService filterRuleService;

        private readonly IClientDnsService dnsService;

        private readonly IClientDnsSettingsService clientDnsSettingsService;

        #endregion

        #region Fields

        private ICommand activateCommand;

        private ICommand disableCommand;

        private readonly IClientUpdateService updateService;

        private readonly LicenseDialogViewModel licenseDialogViewModel;

        /// <summary>
        /// Set when FixConnection catches a CriticalServiceException and cleared on a successful
        /// connection message. Only this class reads it.
        /// </summary>
        private bool isConnectionRecoveringFailed;

        /// <summary>
        /// True while FixConnection is running. UpdateUi folds it into IsInProgressNow, so the view
        /// stays blocked during the attempt.
        /// </summary>
        private bool isConnectionRecoveringInProcess;

        private bool isErrorOnConnect;

        /// <summary>
        /// Backing field for the flag that blocks SwitchProtection. UpdateUi derives it from the
        /// protection state and both recovery flags, and the connection and restore paths also set
        /// it directly.
        /// </summary>
        private bool isInProgressNow;

        private bool isProtectionRecoveringFailed;

        /// <summary>
        /// True while RestoreProtection is starting protection. Like the connection flag, it keeps
        /// IsInProgressNow true through UpdateUi.
        /// </summary>
        private bool isProtectionRecoveringInProcess;

        private ICommand pleaseTurnOnCommand;

        private ICommand switchProtectionCommand;

        /// <summary>
        /// Creation time of this view model. StatisticCollectingStartTimeString falls back to it
        /// when the statistics carry no start date.
        /// </summary>
        private readonly DateTime startDateTime;

        private ICommand updateCommand;

        private FormattedTextViewModel httpsFilteringDescriptionHelp;

        /// <summary>
        /// Counter's delay interval
        /// </summary>
        private readonly TimeSpan timerDelayTime;

        /// <summary>
        /// Rules counter
        /// </summary>
        private long rulesCounter = -1;

        /// <summary>
        /// Cached number of enabled filters from CalculateCountOfActiveFilters. It starts at 0, so
        /// the first calculation notifies only if at least one filter is enabled.
        /// </summary>
        private int countOfActiveFilters;

        /// <summary>
        /// Holds one unsubscribe action for each subscription hooked in
        /// OnFilterSubscriptionsCollectionChanged. A Reset invokes all of them and then clears the
        /// event.
        /// </summary>
        private event Action UnsubscribeFromFilters;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates summary tab view model
        /// </summary>
        /// <param name="statisticService">Service for getting statistics</param>
        /// <param name="settingsService">Service for getting settings</param>
        /// <param name="licenseService">Service for working with license</param>
        /// <param name="protectionService">Service for working with full protection state</param>
        /// <param name="filterSubscriptionService">Service for working with filter subscriptions</param>
        /// <param name="filterRuleService">Service for working with filter rules</param>
        /// <param name="updateService">Service for checking app updates</param>
        public SummaryViewModel(
            IClientStatisticService statisticService,
            IClientSettingsService settingsService,
            IClientLicenseService licenseService,
            IClientProtectionService protectionService,
            ITinyMessengerHub hub,
            IClientFilterSubscriptionService filterSubscriptionService,
            IClientFilterRuleService filterRuleService,
            IClientUpdateService updateService,
            IClientDnsService dnsService,
            IClientDnsSettingsService clientDnsSettingsService,
            LicenseDialogViewModel licenseDialogViewModel)
        {
            // Captured before anything else so that a statistics start date of DateTime.MinValue
            // still has a display value.
            this.startDateTime = DateTime.Now;
            this.timerDelayTime = TimeSpan.FromSeconds(3);

            // -1 acts as a "not yet computed" marker. A sum over an empty filter set is 0, so the
            // first RulesFiltering call almost always differs from it and raises the rules
            // notifications.
            this.rulesCounter = -1;

            this.dispatcherTimerForTimings = new DispatcherTimer { Interval = this.timerDelayTime };

            this.statisticService = statisticService;

            this.settingsService = settingsService;

            this.clientLicenseService = licenseService;

            this.protectionService = protectionService;

            this.filterSubscriptionService = filterSubscriptionService;
            this.updateService = updateService;

            this.filterRuleService = filterRuleService;
            this.dnsService = dnsService;
            this.clientDnsSettingsService = clientDnsSettingsService;

            this.licenseDialogViewModel = licenseDialogViewModel;

            // Connection messages from the hub drive IsErrorOnConnect, IsInProgressNow and the
            // connection recovery flags. Their handlers marshal onto the UI thread themselves.
            hub.Subscribe<DisconnectedMessage>(this.ClientOnDisconnected);

            hub.Subscribe<ClientConnectionErrorMessage>(this.ClientOnConnectionError);

            hub.Subscribe<ClientConnectionInProgressMessage>(this.ClientOnConnectionInProgress);

            hub.Subscribe<ClientConnectionSuccessMessage>(this.ClientOnConnectionSuccess);

            // Pauses or resumes the refresh timer according to whether the main window is active.
            hub.Subscribe<ClientMainWindowStateChanged>(this.OnClientMainWindowStateChanged);

            // Hooks the services and starts the timer first, then seeds the rule and filter
            // counters so their first values raise notifications.
            this.SubscribeToEvents();
            this.RulesFiltering();
            this.CalculateCountOfActiveFilters();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Created lazily on first read. Its text action opens the HTTPS filtering wizard link in
        /// the browser.
        /// </summary>
        public FormattedTextViewModel HttpsFilteringDescriptionHelp =>
            this.httpsFilteringDescriptionHelp ??
            (this.httpsFilteringDescriptionHelp = new FormattedTextViewModel(
                 Resources.WizardHttpsFilteringDescriptionHelp,
                 new TextActionMap(null, () => App.OpenBrowser(ForwardLinks.HttpsFilteringWizardLink, null))));

        public FilteringStatisticUI FilteringStatisticUI => this.statisticService.FilteringStatisticUI;

        public ProtectionState ProtectionState => this.protectionService.State;

        /// <summary>
        /// AsyncDelegateCommand takes StartProtection, which returns an object; the null result
        /// carries no meaning.
        /// </summary>
        public ICommand EnableProtectionCommand =>
            this.activateCommand ?? (this.activateCommand = new AsyncDelegateCommand(this.StartProtection));

        public ICommand OpenPasswordDialogCommand => this.pleaseTurnOnCommand ?? (this.pleaseTurnOnCommand = new DelegateCommand(
                                                        () => App.ShowPasswordDialog()));

        /// <summary>
        /// The field is named disableCommand, but this command turns HTTPS filtering on. It also
        /// removes the installed subscription whose FilterId is 15, if one exists, and removes it
        /// as a Dns type subscription.
        /// </summary>
        public ICommand EnableFilterHttpsCommand => this.disableCommand ?? (this.disableCommand = new DelegateCommand(
                                                        () =>
                                                            {
                                                                var subscription = this.filterSubscriptionService
                                                                    .InstalledFilterSubscriptions.FirstOrDefault(
                                                                        filter => filter.FilterId == 15);
                                                                this.NetworkSettingsUI.IsFilterHttpsEnabled = true;
                                                                // FirstOrDefault returns null when no installed
                                                                // subscription has that id. In that case only the
                                                                // setting changes.
                                                                if (subscription != null)
                                                                {
                                                                    this.filterSubscriptionService
                                                                        .RemoveFilterSubscription(
                                                                            subscription,
                                                                            FilterSubscriptionType.Dns);
                                                                }
                                                            }));

        public ProtectionSettingsUI ProtectionSettingsUI => this.settingsService.ProtectionSettingsUI;

        public NetworkSettingsUI NetworkSettingsUI => this.settingsService.NetworkSettingsUI;

        public LicenseDialogViewModel LicenseDialogViewModel => this.licenseDialogViewModel;

        /// <summary>
        /// The action is chosen from the current ProtectionState inside SwitchProtection, not when
        /// the command is created.
        /// </summary>
        public ICommand SwitchProtectionCommand => this.switchProtectionCommand ?? (this.switchProtectionCommand =
                                                       new DelegateCommand(this.SwitchProtection));

        public ICommand UpdateCommand => this.updateCommand ?? (this.updateCommand = new DelegateCommand(
                                             () => { this.updateService.ShowReleaseNotes(); }));

        /// <summary>
        /// Reports an update only when the update info carries a version and protection is not in
        /// the Error state. A null CurrentUpdateInfo gives null through ?. and so returns false.
        /// </summary>
        public bool IsUpdateAvailable => this.updateService.CurrentUpdateInfo?.Version != null &&
                                         this.ProtectionState != ProtectionState.Error;

        private bool IsFiltersUpdated
        {
            get
            {
                var subscriptions = this.filterSubscriptionService.InstalledFilterSubscriptions;
                if (subscriptions == null)
                {
                    return false;
                }

                var filter = subscriptions
                    .OrderByDescending(it => it.LastUpdateCheckTime)
                    .FirstOrDefault(x => x.Version != "0.0.0.0");
                if (filter == null)
                {
                    return false;
                }

                return !(DateTime.Now.Subtract(filter.LastUpdateCheckTime).TotalDays > 1000);
            }
        }

        public DateTime LastFilterUpdateTime
        {
            get
            {
                if (this.filterSubscriptionService.LastFilterUpdateTime != DateTime.MinValue)
                {
                    return this.filterSubscriptionService.LastFilterUpdateTime;
                }

                var filter = this.filterSubscriptionService.InstalledFilterSubscriptions
                    .OrderByDescending(it => it.LastUpdateCheckTime).ToList()
                    .FirstOrDefault(x => x.Version != "0.0.0.0");

                return filter?.LastUpdateCheckTime ?? DateTime.MinValue;
            }
        }

        public string StatisticCollectingStartTimeString
        {
            get
            {
                // StartDate equal to DateTime.MinValue means no start date is known. The view
                // model's creation time is shown in its place.
                var statisticCollectingStartTime = this.FilteringStatisticUI.StartDate;

                if (statisticCollectingStartTime == DateTime.MinValue)
                    statisticCollectingStartTime = this.startDateTime;

                // Formats the date for the current application language through the same converter
                // used in bindings. The result is cast to string.
                return (string)new DateTimeCultureConverter().Convert(
                    statisticCollectingStartTime,
                    null,
                    null,
                    Localization.ApplicationLanguage);
            }
        }

        public long BlockedAdsCounter => this.FilteringStatisticUI.AdsBlockedCount;

        public long BlockedTrackersCounter => this.FilteringStatisticUI.TrackersBlockedCount;

        public long BlockedThreatsCounter => this.FilteringStatisticUI.PhishingSitesBlockedCount;

        public string LastFilterUpdateTimeString
        {
            get
            {
                // Shows the "not loaded" message unless IsFiltersUpdated holds. Otherwise it
                // inserts a relative time built from LastFilterUpdateTime into the "updated"
                // format. The timer re-raises this property so the relative text stays current.
                return !this.IsFiltersUpdated ? Resources.MainWindowFiltersDatabaseHaveNotBeenLoad :
                    string.Format(Resources.MainWindowFiltersWereUpdated, new TimeSpanConverter().Convert(this.LastFilterUpdateTime, null, null, Localization.ApplicationLanguage));
            }
        }

        public string DiscountText => this.clientLicenseService.LicenseInfo.DiscountText;

        /// <summary>
        /// Whether the license counts as blocked is decided by LicenseHelper from the status alone.
        /// </summary>
        public bool IsLicenseExpired => LicenseHelper.IsLicenseBlocked(this.clientLicenseService.LicenseInfo.Status);

        public bool IsTrial => LicenseHelper.IsTrial(this.clientLicenseService.LicenseInfo.Status,
            this.clientLicenseService.LicenseInfo.ApplicationKey);

        /// <summary>
        /// Setters in this class raise PropertyChanged unconditionally, even when the value does
        /// not change.
        /// </summary>
        public bool IsErrorOnConnect
        {
            get
            {
                return this.isErrorOnConnect;
            }

            set
            {
                this.isErrorOnConnect = value;
                this.OnPropertyChanged(nameof(IsErrorOnConnect));
            }
        }

        public bool IsInProgressNow
        {
            get
            {
                return this.isInProgressNow;
            }

            set
            {
                this.isInProgressNow = value;
                this.OnPropertyChanged(nameof(IsInProgressNow));
            }
        }

        public bool IsProtectionError => this.protectionService.State == ProtectionState.Error;

        /// <summary>
        /// Private, but it still raises PropertyChanged, and its value is read by UpdateUi.
        /// </summary>
        private bool IsProtectionRecoveringInProcess
        {
            get
            {
                return this.isProtectionRecoveringInProcess;
            }

            set
            {
                this.isProtectionRecoveringInProcess = value;
                this.OnPropertyChanged(nameof(IsProtectionRecoveringInProcess));
            }
        }

        private bool IsProtectionRecoveringFailed
        {
            get
            {
                return this.isProtectionRecoveringFailed;
            }

            set
            {
                this.isProtectionRecoveringFailed = value;
                this.OnPropertyChanged(nameof(IsProtectionRecoveringFailed));
            }
        }

        public bool IsConnectionRecoveringInProcess
        {
            get
            {
                return this.isConnectionRecoveringInProcess;
            }

            set
            {
                this.isConnectionRecoveringInProcess = value;
                this.OnPropertyChanged(nameof(this.IsConnectionRecoveringInProcess));
            }
        }

        private bool IsConnectionRecoveringFailed
        {
            get
            {
                return this.isConnectionRecoveringFailed;
            }

            set
            {
                this.isConnectionRecoveringFailed = value;
                this.OnPropertyChanged(nameof(IsConnectionRecoveringFailed));
            }
        }

        /// <summary>
        /// Every read recomputes the count, so reading FiltersCountText can itself queue another
        /// FiltersCountString notification when the count has changed.
        /// </summary>
        private int CountOfActiveFilters
        {
            get
            {
                this.CalculateCountOfActiveFilters();
                return this.countOfActiveFilters;
            }
        }

        public string FiltersCountText
        {
            get
            {
                // Builds the text from three pieces: a declension of "enabled", the formatted
                // number and a declension of "filter". Both declensions use the count capped by
                // LimitForDeclension.
                var count = this.CountOfActiveFilters;
                var enabledDeclension = DeclensionUtils.ChooseDeclensionForNumber(
                    this.LimitForDeclension(count),
                    Localization.ApplicationLanguage,
                    new[]
                        {
                        Resources.MainWindowAdblockerFilterEnabledDeclensionSingular,
                        Resources.MainWindowAdblockerFilterEnabledDeclensionDual,
                        Resources.MainWindowAdblockerFilterEnabledDeclensionPlural
                        });

                var filterDeclension = DeclensionUtils.ChooseDeclensionForNumber(
                    this.LimitForDeclension(count),
                    Localization.ApplicationLanguage,
                    new[]
                        {
                        Resources.MainWindowAdblockerFilterDeclensionSingular,
                        Resources.MainWindowAdblockerFilterDeclensionDual,
                        Resources.MainWindowAdblockerFilterDeclensionPlural
                        });

                // The number itself is not capped. With 1500 filters the declension forms are
                // chosen for 1000, but "1500" is formatted in full.
                var countString = PrettyNumberPrintConverter.Convert(count);
                return string.Format(Resources.MainWindowAdblockerSubHeaderFormat, enabledDeclension, countString, filterDeclension);
            }
        }

        private void CalculateCountOfActiveFilters()
        {
            // Counts the subscriptions in the active set that are enabled. Because the
            // notification below fires only on a change, repeated reads with the same count stay
            // silent.
            var filters = this.FilterSubscriptionUIs().Count(x => x.IsEnabled);
            if (filters == this.countOfActiveFilters)
            {
                return;
            }

            this.countOfActiveFilters = filters;
            this.NotifyCounterChanged();
        }

        private int LimitForDeclension(int number)
        {
            // Caps the number given to the declension chooser at 1000. For example, 1500 becomes
            // 1000 and 42 stays 42.
            return number < 1000 ? number : 1000;
        }

        /// <summary>
        /// Appends a separator for use in a longer sentence: "、" when the application language name
        /// starts with "zh", and ", " otherwise.
        /// </summary>
        public string FiltersCountString => string.Format(
                                                StringUtils.StartsWith(Localization.ApplicationLanguage.ToString(), "zh") ? "{0}、" : "{0}, ",
                                                this.FiltersCountText);

        [SuppressMessage("ReSharper", "JoinDeclarationAndInitializer")]
        private IEnumerable<FilterSubscriptionUI> FilterSubscriptionUIs()
        {
            // Both switches are read once, when the method is called. The Where below runs lazily,
            // so the collection is read at enumeration time but uses these captured flags.
            var enabledProtection = this.settingsService.ProtectionSettingsUI.IsAdBlockerEnabled;

            var enabledDns = this.clientDnsSettingsService.DnsSettingsUI.IsEnabled;

            var filters = this.filterSubscriptionService.InstalledFilterSubscriptions.Where(delegate (FilterSubscriptionUI filter)
            {
                // Standard subscriptions count only while the ad blocker is enabled, and Dns
                // subscriptions count only while DNS is enabled. Any other type is always
                // excluded.
                if (enabledProtection && filter.Type == FilterSubscriptionType.Standard)
                {
                    return true;
                }

                return enabledDns && filter.Type == FilterSubscriptionType.Dns;
            });
            return filters;
        }

        public string RulesCountText
        {
            get
            {
                // RulesCount is a long and is cast to int before capping. The full value,
                // converted back to long, is what gets formatted.
                var count = (int)this.RulesCount;
                var format = DeclensionUtils.ChooseDeclensionForNumber(
                    this.LimitForDeclension(count),
                    Localization.ApplicationLanguage,
                    new[]
                        {
                        Resources.MainWindowsCountRulesSingular,
                        Resources.MainWindowsCountRulesDual,
                        Resources.MainWindowsCountRulesPlural
                        });

                var countString = PrettyNumberPrintConverter.Convert((long)count);
                return string.Format(format, countString);
            }
        }

        public long RulesCount
        {
            get
            {
                // Reading the count recomputes the sum. If the sum differs from the cached value,
                // RulesFiltering raises RulesCount and RulesCountText again.
                this.RulesFiltering();
                return this.rulesCounter;
            }
        }

        [SuppressMessage("ReSharper", "JoinDeclarationAndInitializer")]
        private void RulesFiltering()
        {
            // Sums EnabledRulesNumber over the enabled subscriptions in the active set. With no
            // matching subscriptions the sum is 0.
            long counter = this.FilterSubscriptionUIs()
                .Where(filter => filter.IsEnabled).Sum(filter => filter.EnabledRulesNumber);
            if (counter == this.rulesCounter)
            {
                return;
            }

            this.rulesCounter = counter;
            this.NotifyRulesChanged();
        }

        /// <summary>
        /// Fills the localized "statistics since" format with the date string described above.
        /// </summary>
        public string StatisticSince => string.Format(Resources.MainWindowStatisticsDate, this.StatisticCollectingStartTimeString);

        public override string DisplayName => "Summary";

        #endregion

        #region Private methods

        /// <summary>
        /// Each service must implement INotifyPropertyChanged, or the cast throws
        /// InvalidCastException in the constructor. Settings, statistics and license changes all
        /// lead to a full refresh through UiOnPropertyChanged.
        /// </summary>
        private void SubscribeToEvents()
        {
            ((INotifyPropertyChanged)this.settingsService).PropertyChanged += this.UiOnPropertyChanged;
            ((INotifyPropertyChanged)this.statisticService).PropertyChanged += this.UiOnPropertyChanged;
            ((INotifyPropertyChanged)this.protectionService).PropertyChanged += this.OnProtectionServicePropertyChanged;
            this.updateService.StateChanged += this.OnUpdateServiceStateChanged;
            ((INotifyPropertyChanged)this.filterSubscriptionService).PropertyChanged += this.OnFilterSubscriptionServicePropertyChanged;
            // Only subscriptions added after this point get item handlers through
            // OnFilterSubscriptionsCollectionChanged. Items already in the collection are not
            // hooked here.
            this.filterSubscriptionService.InstalledFilterSubscriptions.CollectionChanged += this.OnFilterSubscriptionsCollectionChanged;
            ((INotifyPropertyChanged)this.filterRuleService).PropertyChanged += this.OnFilterRuleServicePropertyChanged;
            ((INotifyPropertyChanged)this.clientLicenseService).PropertyChanged += this.UiOnPropertyChanged;
            this.dispatcherTimerForTimings.Tick += this.OnTimerTick;
            this.dispatcherTimerForTimings.Start();
        }

        private void OnClientMainWindowStateChanged(ClientMainWindowStateChanged message)
        {
            if (message.IsActive)
            {
                this.dispatcherTimerForTimings.IsEnabled = true;
                // Ticks once right away, so the relative update text is fresh as soon as the
                // window becomes active instead of after the next 3 second interval.
                this.OnTimerTick(null, EventArgs.Empty);
            }
            else
            {
                this.dispatcherTimerForTimings.IsEnabled = false;
            }
        }

        private void OnTimerTick(object obj, EventArgs eventArgs)
        {
            // The tick may be invoked from other paths, so the notification is marshalled onto the
            // UI thread.
            WpfUtils.RunOnUiThread(() => this.OnPropertyChanged(nameof(this.LastFilterUpdateTimeString)));
        }

        protected override void OnDispose()
        {
        }

        private void SwitchProtection()
        {
            // Does nothing while IsInProgressNow is set, which stops repeated clicks during a
            // start, stop or recovery.
            if (!this.IsInProgressNow)
            {
                // Runs on a pool thread so that the service calls do not block the UI. In the
                // Starting or Stopping state, none of the branches below match and nothing
                // happens.
                FastThreadPool.SubmitTask(() =>
                {
                    if (this.ProtectionState == ProtectionState.Running)
                    {
                        this.DisableProtection();
                    }
                    else if (this.ProtectionState == ProtectionState.Error)
                    {
                        this.ProtectionRestore();
                    }
                    else if (this.ProtectionState == ProtectionState.Stopped)
                    {
                        this.StartProtection();
                    }
                });
            }
        }

        private void UiOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // An empty property name tells WPF bindings that every property of this object has
            // changed, so all bound values are re-read.
            this.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// A change to any property of the filter subscription service refreshes only the
        /// last-update text.
        /// </summary>
        private void OnFilterSubscriptionServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            WpfUtils.RunOnUiThread(() => this.OnPropertyChanged(nameof(this.LastFilterUpdateTimeString)));
        }

        private void OnFilterRuleServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.NotifyRulesChanged();
        }

        private void OnProtectionServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IsInProgressNow is recomputed first, so the full refresh that follows sees the new
            // state.
            this.UpdateUi();
            this.UiOnPropertyChanged(null, null);
        }

        private void OnUpdateServiceStateChanged(object sender, EventArgs e)
        {
            this.OnPropertyChanged(string.Empty);
        }

        private void ClientOnDisconnected(DisconnectedMessage obj)
        {
            // A disconnect only sets the error flag. The recovery flags are left unchanged.
            WpfUtils.RunOnUiThread(() => this.IsErrorOnConnect = true);
        }

        private void ClientOnConnectionSuccess(ClientConnectionSuccessMessage obj)
        {
            // A successful connection clears both connection recovery flags and the error, then
            // recomputes IsInProgressNow and refreshes all bindings.
            WpfUtils.RunOnUiThread(() =>
            {
                this.IsConnectionRecoveringInProcess = false;
                this.IsConnectionRecoveringFailed = false;

                this.IsErrorOnConnect = false;
                UpdateUi();
                this.UiOnPropertyChanged(null, null);
            });
        }

        private void ClientOnConnectionError(ClientConnectionErrorMessage message)
        {
            WpfUtils.RunOnUiThread(() =>
            {
                // Ends the in-process state without setting IsConnectionRecoveringFailed, which is
                // set only for critical exceptions in FixConnection.
                this.IsConnectionRecoveringInProcess = false;
                this.IsErrorOnConnect = true;
                UpdateUi();
                this.UiOnPropertyChanged(null, null);
            });
        }

        private void ClientOnConnectionInProgress(ClientConnectionInProgressMessage message)
        {
            // Blocks the protection switch until a later UpdateUi call recomputes the flag.
            WpfUtils.RunOnUiThread(() => this.IsInProgressNow = true);
        }

        private void UpdateUi()
        {
            // In progress means protection is starting or stopping, or a connection or protection
            // recovery is running.
            this.IsInProgressNow = this.ProtectionState == ProtectionState.Starting
                                   || this.ProtectionState == ProtectionState.Stopping
                                   || (this.IsConnectionRecoveringInProcess ||
                                       this.IsProtectionRecoveringInProcess);
        }

        private void OnFilterSubscriptionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // For Add the new items are used; for every other action the old items are used. Only
            // Add and Remove go on to read them.
            var items = e.Action == NotifyCollectionChangedAction.Add ? e.NewItems : e.OldItems;
            var action = e.Action;

            if (action == NotifyCollectionChangedAction.Add || action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in items)
                {
                    var subscription = item as FilterSubscriptionUI;
                    // Built before the Add/Remove branch so that Add can store it in
                    // UnsubscribeFromFilters for a later Reset.
                    Action unsubscribe = () => subscription.PropertyChanged -= this.OnItemPropertyChanged;

                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        subscription.PropertyChanged += this.OnItemPropertyChanged;
                        this.UnsubscribeFromFilters += unsubscribe;
                    }
                    else
                    {
                        subscription.PropertyChanged -= this.OnItemPropertyChanged;
                        this.UnsubscribeFromFilters -= unsubscribe;
                    }
                }
            }
            else if (action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset gives no item list, so each handler recorded on Add is detached through
                // the stored actions. The event is then cleared.
                this.UnsubscribeFromFilters?.Invoke();
                this.UnsubscribeFromFilters = null;
            }
            else
            {
                // Move and Replace neither change handlers nor raise notifications.
                return;
            }

            // Reached only after Add, Remove or Reset, since membership changes can affect both
            // counts.
            this.NotifyCounterChanged();
            this.NotifyRulesChanged();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string changedPropertyName = e.PropertyName;
            // A rule count change affects only the rules text. An IsEnabled change also affects
            // the filter count, and other properties are ignored.
            if (changedPropertyName == nameof(FilterSubscriptionUI.EnabledRulesNumber))
            {
                this.NotifyRulesChanged();
                return;
            }

            if (changedPropertyName != nameof(FilterSubscriptionUI.IsEnabled))
                return;

            // trigger rules
            this.NotifyCounterChanged();
            this.NotifyRulesChanged();
        }

        private void NotifyRulesChanged()
        {
            // Sent through the UI thread helper because collection and item events may arrive from
            // other threads. Both rule properties are raised together.
            WpfUtils.RunOnUiThread(() =>
            {
                this.OnPropertyChanged(nameof(this.RulesCount));
                this.OnPropertyChanged(nameof(this.RulesCountText));
            }, true);
        }

        private void NotifyCounterChanged()
        {
            WpfUtils.RunOnUiThread(() => this.OnPropertyChanged(nameof(this.FiltersCountString)), true);
        }

        private object StartProtection()
        {
            // Runs on the calling thread. From SwitchProtection and RestoreProtection that is a
            // pool thread.
            this.protectionService.Start();
            return null;
        }

        private void ProtectionRestore()
        {
            // Every UI flag change in this method is marshalled, because the method runs on the
            // pool thread started by SwitchProtection.
            WpfUtils.RunOnUiThread(() =>
            {
                // activating protection may take some time, so wee need to block UI here
                // to prevent possible multiple clicks
                this.IsInProgressNow = true;
            });

            // The connection is repaired before protection is restarted, so the start runs over a
            // fixed connection.
            this.FixConnection();
            this.RestoreProtection();

            WpfUtils.RunOnUiThread(() =>
            {
                // Cleared after both steps have finished, whether they succeeded or failed,
                // because both steps catch their own exceptions.
                this.IsInProgressNow = false;
            });
        }

        private void FixConnection()
        {
            try
            {
                WpfUtils.RunOnUiThread(() =>
                {
                    this.IsErrorOnConnect = false;
                    // Setting IsConnectionRecoveringInProcess marks the attempt as running for
                    // UpdateUi. "ShowConnectionError" is raised by name, and the view is expected
                    // to re-read its error display from it.
                    this.IsConnectionRecoveringInProcess = true;
                    this.OnPropertyChanged("ShowConnectionError");
                });

                this.protectionService.FixConnection();
            }
            catch (CriticalServiceException ex)
            {
                Logger.Error("Critical server exception: {0}", ex);

                WpfUtils.RunOnUiThread(() =>
                {
                    this.IsConnectionRecoveringFailed = true;
                });
            }
            catch (Exception exception)
            {
                WpfUtils.RunOnUiThread(() =>
                {
                    this.IsErrorOnConnect = true;
                });
                Logger.Error("Cannot fix connection problem: {0}", exception);
            }
            finally
            {
                // The in-process flag is always cleared, whatever the outcome of the attempt.
                WpfUtils.RunOnUiThread(() =>
                {
                    this.IsConnectionRecoveringInProcess = false;
                });
            }
        }

        private void RestoreProtection()
        {
            try
            {
                WpfUtils.RunOnUiThread(() =>
                {
                    this.IsProtectionRecoveringInProcess = true;
                    this.OnPropertyChanged("ShowConnectionError");
                });

                // Errors during the start are only logged. The outcome is judged in finally by
                // reading the service state.
                this.StartProtection();
            }
            catch (Exception ex)
            {
                // just log it
                Logger.Error("Can't restore protection: {0}", ex);
            }
            finally
            {
                WpfUtils.RunOnUiThread(() =>
                {
                    this.IsProtectionRecoveringInProcess = false;
                });

                // Still in the Error state after the attempt means the restore did not work, so
                // the failed flag is set for the view.
                if (this.protectionService.State == ProtectionState.Error)
                {
                    WpfUtils.RunOnUiThread(() =>
                    {
                        this.IsProtectionRecoveringFailed = true;
                    });
                }
            }
        }

        /// <summary>
        /// Disables protection and does all needed
        /// </summary>
        private void DisableProtection()
        {
            // Runs on the pool thread started by SwitchProtection. The resulting state change
            // reaches the view through OnProtectionServicePropertyChanged.
            this.protectionService.Stop();
        }

        #endregion

    }
}
