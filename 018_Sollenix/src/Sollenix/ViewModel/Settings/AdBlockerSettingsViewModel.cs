/*
 * Backs the ad blocker settings page by exposing the subscription service's installed filter
 * subscriptions, grouped and sorted, and keeping them in sync with the service. Each installed
 * subscription gets a PropertyChanged handler, so flipping IsEnabled in the UI is pushed back
 * through UpdateFilterSubscriptionState. Collection, item and settings changes raise notifications
 * for FilterSubscriptions, IsManyFiltersInstalled and IsShowUsefulAdEnabled. Commands open inner
 * dialogs: a progress dialog that reloads metadata before showing the subscriptions list, a custom
 * filter install dialog, and a confirmation box before removal. Service and settings handlers are
 * hooked in the constructor and released in OnDispose.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Sollenix.Global;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Helpers;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel.Dialogs;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Commands;
using SolleNix.Utils.Logging;
using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
using SolleNix.Utils.UI.Wpf;
using Resources = Sollenix.UI.Properties.Resources;

namespace Sollenix.ViewModel.Settings
{
    /// <summary>
    /// IsEnabled mirrors ProtectionSettingsUI.IsAdBlockerEnabled, both at construction and whenever
    /// the settings service raises PropertyChanged.
    /// </summary>
    public class AdBlockerSettingsViewModel : SettingsModelBase
    {
        #region Private Fields

        /// <summary>
        /// The default (zero) value of the enum; the page shows, installs and removes only
        /// subscriptions of this type.
        /// </summary>
        private const FilterSubscriptionType DefaultSubscriptionType = default(FilterSubscriptionType);

        private readonly IClientFilterSubscriptionService _clientFilterSubscriptionService;

        private readonly IClientSettingsService _settingsService;

        private ICommand _openFilterSubscriptionsDialogCommand;

        private ICommand _uninstallAdblockFilterCommand;

        /// <summary>
        /// Null until the first read of FilterSubscriptions or a service PropertyChanged calls
        /// Reload; afterwards it holds the collection InstalledFilterSubscriptions returned at the
        /// last Reload.
        /// </summary>
        private ObservableCollection<FilterSubscriptionUI> _filterSubscriptions;

        private ICommand _openCustomFilterSubscriptionDialogCommand;

        #endregion

        public AdBlockerSettingsViewModel(IClientSettingsService settingsService, IClientFilterSubscriptionService clientFilterSubscriptionService)
        {
            _settingsService = settingsService;
            _clientFilterSubscriptionService = clientFilterSubscriptionService;

            // These hooks stay active for the life of the view model and are removed only by
            // OnDispose through UnsubscribeEvents.
            SubscribeEvents();

            IsEnabled = _settingsService.ProtectionSettingsUI.IsAdBlockerEnabled;

            IconKey = @"AdSetting";
        }

        #region Properties

        /// <summary>
        /// Creates a collection view which contains choosen filter subscriptions
        /// </summary>
        public ListCollectionView FilterSubscriptions
        {
            get
            {
                // this method guarantees filter subscription collection
                // has already been initialized
                if (_filterSubscriptions == null)
                {
                    Reload();
                }

                // Only subscriptions whose Type equals DefaultSubscriptionType are listed; other
                // types on the service's collection are hidden here.
                var availableFilters = _filterSubscriptions
                    .Where(filter => filter.Type == DefaultSubscriptionType);
                    
                var filtersList = FilterSubscriptionHelper.Sort(availableFilters)
                    .ToList();
                    
                // A new view is built on every read, so raising PropertyChanged for
                // FilterSubscriptions makes the binding fetch a freshly sorted and grouped list.
                return new ListCollectionView(filtersList) { GroupDescriptions = { new PropertyGroupDescription("FilterSubscriptionGroup.GroupName") } };
            }
        }

        public override string DisplayName => @"SettingsAdBlocker";

        public GeneralSettingsUI GeneralSettingsUI => _settingsService.GeneralSettingsUI;

        public ProtectionSettingsUI ProtectionSettingsUI => _settingsService.ProtectionSettingsUI;

        /// <summary>
        /// Flag indicates whether Useful ads setting is enabled
        /// </summary>
        public bool IsShowUsefulAdEnabled
        {
            get
            {
                // Reads false both when subscription 10 is not installed and when it is installed
                // but disabled.
                var usefulAdsFilterSubscription = _clientFilterSubscriptionService.InstalledFilterSubscriptions
                    .FirstOrDefault(x => x.FilterId == 10);
                return usefulAdsFilterSubscription?.IsEnabled ?? false;
            }
            set
            {
                var usefulAdsFilterSubscription = _clientFilterSubscriptionService.InstalledFilterSubscriptions
                    .FirstOrDefault(x => x.FilterId == 10);
                // An installed subscription is just toggled, which raises its IsEnabled change
                // and, if hooked, reaches the service; a missing one is installed only when
                // turning on, and turning off a missing one does nothing.
                if (usefulAdsFilterSubscription != null)
                {
                    usefulAdsFilterSubscription.IsEnabled = value;
                }
                else if (value)
                {
                    _clientFilterSubscriptionService.InstallFilterSubscription(10, DefaultSubscriptionType);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Detaches the handler from the previous items before swapping collections, so reloading
        /// the same items does not attach a second handler to each.
        /// </summary>
        private void Reload()
        {
            if (_filterSubscriptions != null)
            {
                foreach (var filterSubscriptionUi in _filterSubscriptions)
                {
                    filterSubscriptionUi.PropertyChanged -= FilterSubscriptionsEnabledPropertyChanged;
                }
            }

            _filterSubscriptions = _clientFilterSubscriptionService.InstalledFilterSubscriptions;

            foreach (var filterSubscriptionUi in _filterSubscriptions)
            {
                filterSubscriptionUi.PropertyChanged += FilterSubscriptionsEnabledPropertyChanged;
            }
        }

        private void SubscribeEvents()
        {
            _clientFilterSubscriptionService.PropertyChanged += ProtectionSettingsEnabledPropertyChanged;
            _clientFilterSubscriptionService.InstalledFilterSubscriptions.CollectionChanged += FilterSubscriptionsCollectionChanged;
            _settingsService.PropertyChanged += SettingsServicePropertyChanged;
        }

        private void UnsubscribeEvents()
        {
            // Guards disposal when the service was never supplied.
            if (_clientFilterSubscriptionService == null)
            {
                return;
            }

            if (_filterSubscriptions != null)
            {
                foreach (var filterSubscriptionUi in _filterSubscriptions)
                {
                    filterSubscriptionUi.PropertyChanged -= FilterSubscriptionsEnabledPropertyChanged;
                }
            }

            _clientFilterSubscriptionService.PropertyChanged -= ProtectionSettingsEnabledPropertyChanged;
            _clientFilterSubscriptionService.InstalledFilterSubscriptions.CollectionChanged -= FilterSubscriptionsCollectionChanged;
            _settingsService.PropertyChanged -= SettingsServicePropertyChanged;
        }

        /// <summary>
        /// Asks the service for every known subscription and narrows it to the ones of
        /// DefaultSubscriptionType that can still be installed.
        /// </summary>
        private ListCollectionView GetFilterViewSource()
        {
            return FilterSubscriptionHelper.GetAvailableToInstallSubscriptions(_clientFilterSubscriptionService.GetAllFilterSubscriptions(), DefaultSubscriptionType);
        }

        private void ShowInnerDialog(ViewModelBase vm)
        {
            App.ShowInnerDialogView(vm, true);
        }

        /// <summary>
        /// Called on the UI thread from UninstallAdblockFilterCommandHandler; without a main window
        /// the dialog cannot be owned, so nothing is removed.
        /// </summary>
        private void RemoveFilterSubscription(FilterSubscriptionUI filter)
        {
            var mainWindow = Application.Current.MainWindow;
            if (mainWindow == null)
            {
                Logger.Warn("Cannot show the uninstall message due to the main window is null");
                return;
            }

            // The subscription is removed only on OK; Cancel leaves it installed.
            if (MessageBoxEx.Show(Resources.AdblockerDialogRemoveFilterTitle, Resources.AdblockerDialogRemoveFilterDescription, MessageBoxButton.OKCancel, mainWindow, true) == MessageBoxResult.OK)
            {
                _clientFilterSubscriptionService.RemoveFilterSubscription(filter, DefaultSubscriptionType);
            }

            // Raised whether or not the user confirmed, so the list is rebuilt either way.
            OnPropertyChanged(nameof(FilterSubscriptions));
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Keeps per-item handlers aligned with the service's collection: added items start
        /// reporting IsEnabled changes, removed items stop.
        /// </summary>
        private void FilterSubscriptionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(FilterSubscriptions));
            OnPropertyChanged(nameof(IsManyFiltersInstalled));

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    FilterSubscriptionUI filterSubscriptionUi = (FilterSubscriptionUI)item;
                    filterSubscriptionUi.PropertyChanged += FilterSubscriptionsEnabledPropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    FilterSubscriptionUI filterSubscriptionUi = (FilterSubscriptionUI)item;
                    filterSubscriptionUi.PropertyChanged -= FilterSubscriptionsEnabledPropertyChanged;
                }
            }

            OnPropertyChanged(nameof(FilterSubscriptions));
        }

        private void FilterSubscriptionsEnabledPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on an item may change the enabled count, so the threshold flag
            // is refreshed first.
            OnPropertyChanged(nameof(IsManyFiltersInstalled));

            // Only IsEnabled changes are written back to the service; other item properties just
            // refresh the dependent flags.
            if (e.PropertyName == nameof(FilterSubscriptionUI.IsEnabled))
            {
                var filterSubscription = sender as FilterSubscriptionUI;
                if (filterSubscription != null)
                {    
                    _clientFilterSubscriptionService.UpdateFilterSubscriptionState(filterSubscription);
                }
            }

            // Refreshed for every item change, since the changed item may be subscription 10.
            OnPropertyChanged(nameof(IsShowUsefulAdEnabled));
        }

        private void ProtectionSettingsEnabledPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any service property change rebuilds the item list and re-attaches handlers.
            Reload();
        }

        private void SettingsServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsEnabled = _settingsService.ProtectionSettingsUI.IsAdBlockerEnabled;
            // An empty property name tells WPF bindings that every property on this object may
            // have changed.
            OnPropertyChanged(string.Empty);
        }

        private object UninstallAdblockFilterCommandHandler(FilterSubscriptionUI filter)
        {
            // Filter ids 0 and 200000 cannot be uninstalled from here; the command returns without
            // effect.
            if (filter.FilterId == 0 || filter.FilterId == 200000)
            {
                return null;
            }

            // The confirmation box and removal are marshalled to the UI thread, since the command
            // runs asynchronously.
            WpfUtils.RunOnUiThread(() => RemoveFilterSubscription(filter), true, false, DispatcherPriority.Normal);

            return null;
        }

        private void OnOpenFilterSubscriptionsDialogCommandAction()
        {            
            var filterSubscriptionsDialogTitle = Resources.FilterSubscriptionsDownloadingProgressHeader;
            var filterSubscriptionsDialogDescription = Resources.FilterSubscriptionsDownloadingProgressDescription;

            // Captured by both lambdas: the progress work assigns it and SuccessAction passes it
            // to the subscriptions dialog.
            ListCollectionView filterView = null;

            var progressVm = new ProgressDialogViewModel(() =>
            {                    
                // Metadata is reloaded before the view is built, so the dialog lists subscriptions
                // from the refreshed metadata.
                _clientFilterSubscriptionService.ReloadMetaData(false);                    
                filterView = GetFilterViewSource();
                    
                return null;                     
            },
                this, null, 640, 548)
            {
                Title = filterSubscriptionsDialogTitle,
                ProgressText = filterSubscriptionsDialogDescription,
                RepeatButtonText = Resources.ProgressDialogRetry,
                InvokeButtonText = Resources.FilterSubscriptionsDownloadingProgressButton,
                AutoInvokeSuccess = true
            };

            // Shows the subscriptions dialog with the view built by the progress work;
            // ShowInnerDialog lets that dialog open further inner dialogs.
            progressVm.SuccessAction = () =>
            {               
                App.ShowInnerDialogView(new FilterSubscriptionsDialogViewModel(_clientFilterSubscriptionService, filterView, ShowInnerDialog, DefaultSubscriptionType, null, null), true);
            };

            App.ShowInnerDialogView(progressVm, true);
        }

        #endregion

        /// <summary>
        /// Handles the Uninstall command on filter subscription
        /// </summary>
        public ICommand UninstallAdblockFilterCommand => _uninstallAdblockFilterCommand ??= new AsyncDelegateCommand<FilterSubscriptionUI>(UninstallAdblockFilterCommandHandler);

        /// <summary>
        /// Handles the open the filter subscriptions dialog command
        /// </summary>
        public ICommand OpenFilterSubscriptionsDialogCommand => _openFilterSubscriptionsDialogCommand ??= new DelegateCommand(OnOpenFilterSubscriptionsDialogCommandAction);

        /// <summary>
        /// Handles the Install custom filter subscription command
        /// </summary>
        public ICommand OpenCustomFilterSubscriptionDialogCommand => _openCustomFilterSubscriptionDialogCommand ??= new DelegateCommand(() =>
        {
            // The callback lets the custom filter dialog show any follow-up view model as another
            // inner dialog.
            App.ShowInnerDialogView(new CustomFilterInstallDialogViewModel(null, null, _clientFilterSubscriptionService, x => { App.ShowInnerDialogView(x, true); }, DefaultSubscriptionType), true);
        });

        /// <summary>
        /// Flag indicating whether the number of enabled filters reaches the threshold of 50
        /// </summary>
        public bool IsManyFiltersInstalled
        {
            get 
            {
                // Counts only enabled installed subscriptions of any type; for example 49 enabled
                // gives false and 50 gives true.
                return _clientFilterSubscriptionService.InstalledFilterSubscriptions
                    .Where(filter => filter.IsEnabled)
                    .ToList()
                    .Count >= 50;
            }
        }

        #region Protected Methods

        protected override void OnDispose()
        {
            // Base disposal runs before the handlers on the services and items are detached.
            base.OnDispose();

            UnsubscribeEvents();
        }

        #endregion
    }
}
