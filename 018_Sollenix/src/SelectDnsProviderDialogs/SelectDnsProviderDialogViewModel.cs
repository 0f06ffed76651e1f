using Sollenix.ViewModel;
using Sollenix.ViewModel.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.UI.Model;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Logging;

namespace SelectDnsProviderDialogs
{
    /// <summary>
    /// Contains view model for the DNS provider selection dialog.
    /// </summary>
    internal class SelectDnsProviderDialogViewModel : DialogViewModel
    {
        private readonly DnsSettingsViewModel _dnsSettingsViewModel;
        private readonly Action<ViewModelBase> _openSettingsWindow;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dnsSettingsViewModel">The DNS settings view model.</param>
        /// <param name="chain">The dialog's chain.</param>
        /// <param name="openSettingsWindow">The callback that opens the settings window.</param>
        internal SelectDnsProviderDialogViewModel(DnsSettingsViewModel dnsSettingsViewModel, DialogChain chain,
            Action<ViewModelBase> openSettingsWindow)
            : base(dnsSettingsViewModel, chain)
        {
            _dnsSettingsViewModel = dnsSettingsViewModel;
            _openSettingsWindow = openSettingsWindow;
            _reallyExitOnClosing = false;

            UpdateProviderSelection();
        }

        /// <summary>
        /// Updates providers selected state.
        /// </summary>
        internal void UpdateProviderSelection()
        {
            // The selection is matched by Id rather than by reference, so a provider list rebuilt
            // with new objects still gets the right item marked.
            var selectedDnsProvider = DnsSettingsViewModel.SelectedDnsProvider as DnsProviderUI;

            // With no selected provider the existing IsSelected flags are left untouched rather
            // than all being cleared.
            if (selectedDnsProvider == null)
            {
                Logger.Verbose("Selected DNS provider is unexpectedly empty");
                return;
            }

            foreach (var item in DnsSettingsViewModel.DnsProviders)
            {
                // Every item is assigned, so exactly the items sharing the selected Id end up
                // selected and any earlier selection is cleared.
                item.IsSelected = item.Id == selectedDnsProvider.Id;
            }
        }

        /// <summary>
        /// Notifies that the provider lists have changed.
        /// </summary>
        internal void NotifyProviderListsChanged()
        {
            // The three group properties are computed on each get, so the view only re-reads them
            // after these notifications.
            this.OnPropertyChanged("CustomDnsProviders");
            this.OnPropertyChanged("SystemDnsProviders");
            this.OnPropertyChanged("EmbeddedDnsProviders");
        }

        /// <summary>
        /// Gets the DNS settings view model.
        /// </summary>
        public DnsSettingsViewModel DnsSettingsViewModel
        {
            get { return _dnsSettingsViewModel; }
        }

        /// <summary>
        /// Gets the system dns providers.
        /// </summary>
        public IEnumerable<DnsProviderUI> SystemDnsProviders
        {
            // These filters are lazy and re-evaluated on each enumeration, so they always reflect
            // the current DnsProviders list.
            get { return DnsSettingsViewModel.DnsProviders.Where(x => x.IsSystemProvider); }
        }

        /// <summary>
        /// Gets the embedded dns providers.
        /// </summary>
        public IEnumerable<DnsProviderUI> EmbeddedDnsProviders
        {
            // Built-in providers are those neither custom nor system; a provider flagged both
            // custom and system appears only in the system group.
            get { return DnsSettingsViewModel.DnsProviders.Where(x => !x.IsCustom && !x.IsSystemProvider); }
        }

        /// <summary>
        /// Gets the custom dns providers.
        /// </summary>
        public DnsProviderUI[] CustomDnsProviders
        {
            // Materialized to an array, so the returned snapshot does not track later list changes
            // until notified again.
            get { return DnsSettingsViewModel.DnsProviders.Where(x => x.IsCustom).ToArray(); }
        }

        private bool _reallyExitOnClosing;

        internal bool GetIsBusy()
        {
            return _reallyExitOnClosing;
        }

        internal void SetIsBusy(bool value)
        {
            _reallyExitOnClosing = value;
        }

        /// <summary>
        /// The command's action.
        /// </summary>
        protected override void NotPreferredAction()
        {
            _openSettingsWindow(null);
        }

        /// <summary>
        /// Closing method.
        /// </summary>
        protected override void Close()
        {
            // Dismissing the dialog runs the same action as the not-preferred command, opening the
            // settings window with no target view model.
            NotPreferredAction();
        }

        /// <summary>
        /// Gets the dialog's display name.
        /// </summary>
        public override string DisplayName
        {
            get { return "SelectDnsProviderDialog"; }
        }
    }
}
