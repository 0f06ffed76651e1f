/*
 * Backs the DNS provider selection dialog: it wraps a DnsSettingsViewModel, splits its
 * DnsProviders into system, embedded and custom lists for binding, and keeps each provider's
 * IsSelected flag matching the settings' selected provider. The three lists are rebuilt from
 * DnsProviders on every read, so after the settings change OnDnsSettingsViewModelChanged raises
 * the notifications that make bindings read them again, and UpdateSelection re-syncs the flags.
 * Closing the dialog and declining it both end in navigateToMainView with null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Sollenix.UI.Model;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Settings;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Wpf;

namespace DnsSelection
{
    /// <summary>
    /// Select DNS provider dialog viewmodel
    /// </summary>
    internal class SelectDnsProviderViewModel : DialogViewModel
    {
        private readonly DnsSettingsViewModel dnsSettingsViewModel;
        private readonly Action<ViewModelBase> navigateToMainView;

        /// <summary>
        /// Only set and read through SetCanClose and GetCanClose; the constructor starts it at
        /// false.
        /// </summary>
        private bool canClose;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal SelectDnsProviderViewModel(DnsSettingsViewModel dnsSettingsViewModel, DialogChain chain, Action<ViewModelBase> navigateToMainView)
            : base(dnsSettingsViewModel, chain)
        {
            this.dnsSettingsViewModel = dnsSettingsViewModel;
            this.navigateToMainView = navigateToMainView;

            SetCanClose(false);

            // Runs at construction so the flags match the current selection before the dialog is
            // first shown.
            UpdateSelection();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void UpdateSelection()
        {
            // The explicit cast throws if the selected object is not a DnsProviderUI; only null
            // reaches the check below.
            var currentProvider = (DnsProviderUI)this.DnsSettingsViewModel.SelectedDnsProvider;
            if (currentProvider == null)
            {
                Logger.Verbose("Selected DNS provider is unexpectedly empty");
                // Leaves every IsSelected flag as it was instead of clearing them.
                return;
            }

            foreach (var dnsProvider in this.DnsSettingsViewModel.DnsProviders)
            {
                // Matches by Id rather than by reference, so every provider sharing the selected
                // Id is marked and all others are cleared.
                dnsProvider.IsSelected = dnsProvider.Id == currentProvider.Id;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnDnsSettingsViewModelChanged()
        {
            // The three list getters have no backing fields, so these notifications are what make
            // bound views read them again.
            OnPropertyChanged("CustomDnsProviders");
            OnPropertyChanged("SystemDnsProviders");
            OnPropertyChanged("EmbeddedDnsProviders");
        }

        public DnsSettingsViewModel DnsSettingsViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.dnsSettingsViewModel; }
        }

        public IEnumerable<DnsProviderUI> SystemDnsProviders
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return DnsSettingsViewModel.DnsProviders.Where(d => d.IsSystemProvider); }
        }

        public IEnumerable<DnsProviderUI> EmbeddedDnsProviders
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return DnsSettingsViewModel.DnsProviders.Where(d => !d.IsCustom && !d.IsSystemProvider); }
        }

        public DnsProviderUI[] CustomDnsProviders
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return DnsSettingsViewModel.DnsProviders.Where(d => d.IsCustom).ToArray(); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool GetCanClose()
        {
            return this.canClose;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetCanClose(bool value)
        {
            this.canClose = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void NotPreferredAction()
        {
            navigateToMainView(null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Close()
        {
            // Closing takes the same path as declining: navigateToMainView(null).
            NotPreferredAction();
        }

        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "SelectDnsProviderDialog"; }
        }
    }
}
