/*
 * Backs a DNS settings page: it exposes the DNS settings and provider list held by two client
 * services and tracks the provider that matches the currently selected DNS server. Property-change
 * events from those services re-raise this view model's own notifications and re-derive the
 * selected provider. Changing the selected provider clears the cached homepage text, which is
 * rebuilt lazily on the next read. Commands open inner dialogs for adding, selecting, editing and
 * deleting providers. Choosing a provider applies its DNS-over-HTTPS server to the settings before
 * the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using SolleNix.Utils.Common;
using SolleNix.Utils.Logging;
using SolleNix.Utils.UI.Wpf;
using DnsProviderEditing;
using App = Sollenix.UI.App;

namespace Sollenix.ViewModel.Settings
{
    /// <summary>
    /// The view model of the settings window: DNS page
    /// </summary>
    internal class DnsSettingsViewModel : SettingsModelBase
    {
        #region private fields

        /// <summary>
        /// Provider id that GetProviderOfCurrentServer looks up when the settings have no selected
        /// DNS server.
        /// </summary>
        private const int DefaultProviderId = 10028;

        private readonly IClientSettingsService _clientSettingsService;

        private readonly IClientDnsService _clientDnsService;

        private readonly IClientDnsSettingsService _clientDnsSettingsService;

        private FormattedTextViewModel    _descriptionViewModel;

        private readonly SelectDnsProviderDialogViewModel _selectDnsProviderDialog;

        private ICommand _addDnsProvider;

        private ICommand<DnsProviderUI> _editDnsProviderCommand;

        private ICommand<DnsProviderUI> _deleteServerCommand;

        private DnsProviderUI _selectedDnsProvider;

        private FormattedTextViewModel _providerViewModel;

        private FormattedTextViewModel _dnsEditorDescriptionViewModel;

        private ICommand _selectDnsProviderCommand;

        private ICommand<DnsProviderUI> _commitSelectDnsProviderCommand;

        #endregion

        #region Init/dispose

        /// <summary>
        /// Pairs with UnsubscribeFromModelEvents, which OnDispose calls so the services stop
        /// holding references to this view model's handlers.
        /// </summary>
        private void SubscribeToModelEvents()
        {
            _clientDnsService.            PropertyChanged += OnClientDnsServicePropertyChanged;
            _clientDnsSettingsService.    PropertyChanged += OnDnsSettingsServicePropertyChanged;
        }

        /// <summary>
        /// After notifying bindings, recomputes the provider from the new selected server. The
        /// setter raises a further notification and resets ProviderViewModel only if the id, name
        /// or description differ. The enabled flag is copied from the settings on every change.
        /// </summary>
        private void OnDnsSettingsServicePropertyChanged(object o, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnPropertyChanged(nameof(DnsSettings));
            OnPropertyChanged(nameof(SelectedDnsProvider));
            SelectedDnsProvider = GetProviderOfCurrentServer();
            IsEnabled = DnsSettings.IsEnabled;
        }

        private void OnClientDnsServicePropertyChanged(object o, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnPropertyChanged(nameof(DnsProviders));
            OnPropertyChanged(nameof(SelectedDnsProvider));

            // Notifications go out for every property change. The provider is re-derived only when
            // the provider list itself changed, since only then can the lookup by id return
            // something different.
            if (propertyChangedEventArgs.PropertyName != nameof(IClientDnsService.DnsProvidersUI))
            {
                return;
            }

            SelectedDnsProvider = GetProviderOfCurrentServer();
        }

        private void UnsubscribeFromModelEvents()
        {
            _clientDnsService.            PropertyChanged -= OnClientDnsServicePropertyChanged;
            _clientDnsSettingsService.    PropertyChanged -= OnDnsSettingsServicePropertyChanged;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            UnsubscribeFromModelEvents();
        }
        #endregion

        /// <summary>
        /// nameof yields the resource key "SettingsDns", not the localized text.
        /// </summary>
        public override string DisplayName => nameof(Resources.SettingsDns);

        #region observable properties

        /// <summary>
        /// DNS settings
        /// </summary>
        public DnsSettingsUI DnsSettings => _clientDnsSettingsService.DnsSettingsUI;

        /// <summary>
        /// Currently selected DNS provider
        /// </summary>
        public DnsProviderUI SelectedDnsProvider
        {
            get
            {
                // A cached non-null value is returned as is. When nothing is cached, the provider
                // is derived from the current server; if that lookup gives null, nothing is cached
                // and the next read tries again.
                if (_selectedDnsProvider != null)
                {
                    return _selectedDnsProvider;
                }

                Logger.Verbose("Getting SelectedDnsProvider, update SelectedDnsProvider");
                var value = GetProviderOfCurrentServer();
                _selectedDnsProvider = value;

                Logger.Verbose("New SelectedDnsProvider, not null id:{0}", value?.Id);

                return value;
            }
            private set
            {
                // Assigning the same instance does nothing.
                if (_selectedDnsProvider == value) return;

                int? fromProviderId = _selectedDnsProvider?.Id;
                int? toProviderId = value?.Id;

                // A different instance with the same id, name and description keeps the old
                // instance and only refreshes the dialog, so no notification fires and the
                // homepage text is kept. For example, a reloaded list whose provider 5 is
                // unchanged causes no PropertyChanged.
                if (fromProviderId == toProviderId
                    && StringUtils.Equals(_selectedDnsProvider?.Name, value?.Name)
                    && StringUtils.Equals(_selectedDnsProvider?.Description, value?.Description))
                {
                    _selectDnsProviderDialog?.Refresh();
                    return;
                }

                Logger.Verbose("Setting SelectedDnsProvider, id:{0}, value:{1}", fromProviderId, toProviderId);

                _selectedDnsProvider = value;

                OnPropertyChanged(nameof(SelectedDnsProvider));
                // Clearing the cache makes the next ProviderViewModel read build the text from the
                // new provider's description.
                ProviderViewModel = null;
                _selectDnsProviderDialog?.Refresh();
            }
        }

        /// <summary>
        /// List of all DNS providers
        /// </summary>
        public List<DnsProviderUI> DnsProviders => _clientDnsService.DnsProvidersUI;

        /// <summary>
        /// Finds the provider of the currently selected DNS server
        /// </summary>
        private DnsProviderUI GetProviderOfCurrentServer()
        {
            var selectedServer = DnsSettings.SelectedDnsServer;
            // Example: a selected server with ProviderId 7 returns the provider with Id 7, or null
            // if the list has none. With no selected server, DefaultProviderId is looked up
            // instead.
            int selectedProviderId = selectedServer != null ? selectedServer.ProviderId : DefaultProviderId;

            var providers = DnsProviders;
            if (providers == null)
            {
                return null;
            }
            return providers.FirstOrDefault(p => p.Id == selectedProviderId);
        }

        /// <summary>
        /// DNS description viewmodel
        /// </summary>
        public FormattedTextViewModel DescriptionViewModel => _descriptionViewModel 
            ?? (_descriptionViewModel = new FormattedTextViewModel(Resources.AdvancedSettingsWindowDnsDescription,
            new TextActionMap(null, () => App.OpenBrowser(Sollenix.Global.Settings.ForwardLinks.DnsKbHelp, null))));

        /// <summary>
        /// Created once on first read; its text action opens the editor syntax help link.
        /// </summary>
        public FormattedTextViewModel DnsEditorViewModelDescription => _dnsEditorDescriptionViewModel 
            ?? (_dnsEditorDescriptionViewModel = new FormattedTextViewModel(Resources.AdvancedSettingsWindowDnsEditorDescription,
            new TextActionMap(null, () => App.OpenBrowser(Sollenix.Global.Settings.ForwardLinks.DnsEditorSyntaxHelp, null))));

        /// <summary>
        /// Selected DNS provider information
        /// </summary>
        public FormattedTextViewModel ProviderViewModel
        {
            get
            {
                // Built lazily and left null while no provider is selected, so a later read
                // retries. The string "{0}" passed as the second format argument leaves a literal
                // {0} in the resulting text.
                if (_providerViewModel == null)
                {
                    if (SelectedDnsProvider != null)
                    {
                        var actionUrl = string.Format(Resources.AdvancedSettingsWindowDnsServerHomepage, SelectedDnsProvider.Description, "{0}");
                        _providerViewModel = new FormattedTextViewModel(actionUrl,
                            new TextActionMap(null, OpenProviderUrl));
                        // The provider was just resolved, so the visibility of the homepage may
                        // have changed.
                        OnPropertyChanged(nameof(IsHomePageShown));
                    }
                }

                return _providerViewModel;
            }
            private set
            {
                _providerViewModel = value;
                OnPropertyChanged(nameof(ProviderViewModel));
            }
        }

        /// <summary>
        /// true, if a provider is selected and it is neither a system nor a custom provider
        /// </summary>
        public bool IsHomePageShown
        { 
            get
            {
                // Reading SelectedDnsProvider here may itself run the lookup and fill the cache.
                return SelectedDnsProvider != null && !SelectedDnsProvider.IsSystemProvider && !SelectedDnsProvider.IsCustom;
            }
        }

        /// <summary>
        /// Add custom DNS provider
        /// </summary>
        public ICommand AddDnsProviderCommand => _addDnsProvider ?? (_addDnsProvider = new DelegateCommand(() =>
        {
            // The editor gets the shared selection dialog and the three services. Its callback
            // shows whichever view model it hands back as another inner dialog.
            App.ShowInnerDialogView(new DnsEditorWindowViewModel(_selectDnsProviderDialog, null, _clientDnsService, _clientSettingsService, _clientDnsSettingsService, 
                null, viewModel => App.ShowInnerDialogView(viewModel, true), null, null), true);
        }));

        /// <summary>
        /// Show the DNS provider selection dialog
        /// </summary>
        public ICommand SelectDnsProviderCommand => _selectDnsProviderCommand 
            ?? (_selectDnsProviderCommand = new DelegateCommand(() =>
        {
            // Shows the same dialog instance that the SelectedDnsProvider setter refreshes.
            App.ShowInnerDialogView(_selectDnsProviderDialog, true);
        }));

        public ICommand<DnsProviderUI> EditDnsProviderCommand => _editDnsProviderCommand ?? (_editDnsProviderCommand = new ICommand<DnsProviderUI>(OpenDnsProviderForEditing));

        public ICommand<DnsProviderUI> CommitSelectDnsProviderCommand => _commitSelectDnsProviderCommand 
            ?? (_commitSelectDnsProviderCommand = new ICommand<DnsProviderUI>(provider =>
        {
            CommitSelectDnsProvider(provider);
        }));

        /// <summary>
        /// The order matters: TrySelectDnsProvider compares against the previous
        /// _selectedDnsProvider. Assigning SelectedDnsProvider first would make the provider equal
        /// to itself, and no server would be applied. Passing null to ShowInnerDialogView then
        /// replaces the open dialog.
        /// </summary>
        private void CommitSelectDnsProvider(DnsProviderUI provider)
        {
            TrySelectDnsProvider(provider);
            SelectedDnsProvider = provider;
            App.ShowInnerDialogView(null, true);
        }

        private void TrySelectDnsProvider(DnsProviderUI provider)
        {
            // Nothing is applied when there is no provider, when it is the instance already
            // selected, or when it has no server list.
            if (provider == null || provider == _selectedDnsProvider || provider.Servers == null)
            {
                Logger.Verbose("Can't apply DNS-over-HTTPS server due to new provider is not specified or equals to the existing one");
                return;
            }

            // A different instance with the same id is skipped only if the current server already
            // belongs to that provider. If the current server comes from another provider, the
            // DNS-over-HTTPS server is still applied.
            if (_selectedDnsProvider != null && _selectedDnsProvider.Id == provider.Id)
            {
                var selectedServer = DnsSettings.SelectedDnsServer;
                if (selectedServer != null && selectedServer.ProviderId == provider.Id)
                {
                    Logger.Verbose("Can't apply DNS-over-HTTPS server due to new provider is the same as the current selected DNS server's provider");
                    return;
                }
            }

            // Only the first DNS-over-HTTPS server is used. A provider without one leaves the
            // selected server unchanged, yet CommitSelectDnsProvider still makes it the selected
            // provider.
            var server = provider.Servers.FirstOrDefault(s => s.ServerType == DnsServerType.DnsOverHttps);
            if (server == null)
            {
                Logger.Verbose("Can't apply DNS-over-HTTPS server due to new provider doesn't contain such type of servers");
                return;
            }
            DnsSettings.SelectedDnsServer = server;
        }

        /// <summary>
        /// Edit server
        /// </summary>
        /// <param name="provider"></param>
        private void OpenDnsProviderForEditing(DnsProviderUI provider)
        {
            // Closes the current inner dialog before opening the editor. The addresses of all
            // servers are flattened one per line; for example, servers with addresses a, b and c
            // give "a", "b", "c" on three lines.
            App.ShowInnerDialogView(null, true);
            var addresses = string.Join(Environment.NewLine, provider.Servers.SelectMany(s => s.Addresses));
            // Passing DeleteServerCommand means a delete started from the editor goes through the
            // confirmation below.
            var dnsEditorWindowViewModel = new EditDnsProviderDialog(_selectDnsProviderDialog, null, _clientDnsService,
                _clientSettingsService, _clientDnsSettingsService, viewModel => App.ShowInnerDialogView(viewModel, true),
                DeleteServerCommand) {CurrentDnsProvider = provider, Upstreams = addresses};
            App.ShowInnerDialogView(dnsEditorWindowViewModel, true);
        }

        /// <summary>
        /// Delete DNS provider
        /// </summary>
        public ICommand<DnsProviderUI> DeleteServerCommand => _deleteServerCommand ?? (_deleteServerCommand = new ICommand<DnsProviderUI>(provider =>
        {
            Logger.Verbose("Deleting provider id:{0}", provider.Id);

            var message = string.Format(Resources.AdvancedSettingsWindowDnsRemoveConfirmation, provider.Name);

            // Any answer other than Yes leaves the provider in place.
            if (MessageBoxEx.Show("SolleNix", message, MessageBoxButton.YesNo, null, true) != MessageBoxResult.Yes)
            {
                return;
            }

            // delete
            _clientDnsService.RemoveCustomDnsProvider(provider.Id);

            // The cached _selectedDnsProvider is not reset here. These notifications only make
            // bindings re-read, and the cached value changes only through the setter, for example
            // from OnClientDnsServicePropertyChanged.
            OnPropertyChanged(nameof(SelectedDnsProvider));
            OnPropertyChanged(nameof(ProviderViewModel));
            OnPropertyChanged(nameof(IsHomePageShown));

            // close the dialog
            _selectDnsProviderDialog.Close();

            // Logs whatever provider is still cached after the notifications.
            Logger.Verbose("Provider after deleting id:{0}", _selectedDnsProvider?.Id);
        }));

        #endregion

        #region private methods

        private void OpenProviderUrl()
        {
            // Reads the selection at click time. That matches the provider the link text was built
            // for, because the setter clears ProviderViewModel whenever the provider changes.
            App.OpenBrowser(SelectedDnsProvider.Homepage, null);
        }

        #endregion
    }
}
