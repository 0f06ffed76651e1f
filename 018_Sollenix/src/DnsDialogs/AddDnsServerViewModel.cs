/*
 * Backs the dialog for adding a DNS server. It supplies add-specific header and save texts and
 * reports IsNew as true. The constructor stores the services and the optional upstream text. If
 * upstream text is given, it asks the DNS service to build a DnsServer from it: on success
 * Upstreams shows that server's addresses, and on failure it keeps the raw text and marks it
 * invalid. The close handler stored in bNnX49MuKb acts only on an ActivatableViewModel.
 */
using System;
using System.Linq;
using Sollenix.Global.Model.Dns;
using Sollenix.UI.ViewModel;
using System.Windows.Input;
using System.Windows;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
namespace DnsDialogs
{
    /// <summary>
    /// View model of the dialog that adds a new DNS server
    /// </summary>
    internal class AddDnsServerViewModel : DnsServerDialogBase
    {
        private readonly IClientDnsService _clientDnsService;

        private readonly IClientDnsSettingsService _dnsSettingsService;

        private readonly string _upstreams;

        #region Constructor
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        public AddDnsServerViewModel(Sollenix.ViewModel.ViewModelBase parentViewModel, Sollenix.ViewModel.DialogChain dialogChain, Sollenix.UI.Service.IClientDnsService localizationService, Sollenix.UI.Service.IClientSettingsService clientSettingsService, Sollenix.UI.Service.IClientDnsSettingsService dnsSettingsService, string dnsProvider, Action<Sollenix.ViewModel.ViewModelBase> dialogCallback, Sollenix.UI.Command.ICommand<DnsProviderUI> openDnsItemCommand = null, string upstreams = null) : base(parentViewModel, dialogChain, localizationService, clientSettingsService, dialogCallback, dnsSettingsService, openDnsItemCommand)
        {
            // Assigned before any early return, so the close handler is set even when no upstream
            // text is passed.
            bNnX49MuKb = new Action<Sollenix.ViewModel.ViewModelBase>(OnDialogClosed);
            CurrentDnsProvider = new DnsProviderUI(dnsProvider);
            _clientDnsService = localizationService;
            _dnsSettingsService = dnsSettingsService;
            _upstreams = upstreams;

            var dnsSettings = null as DnsServer;
            // With no upstream text, Upstreams and IsUpstreamsValid keep whatever the base class
            // starts them with, and CreateDnsServer is never called.
            if (upstreams == null)
            {
                return;
            }
            dnsSettings = _clientDnsService.CreateDnsServer(upstreams);
            // A null result counts as invalid input; the user's text is kept unchanged so it can
            // be corrected in the dialog.
            if (dnsSettings == null)
            {
                Upstreams = upstreams;
                IsUpstreamsValid = false;
            }
            else
            {
                // The addresses are joined with Environment.NewLine, so the field shows the parsed
                // addresses in place of the text that was passed in.
                String text = SolleNix.Utils.Collections.CollectionUtils.Join(dnsSettings.Addresses, System.Environment.NewLine);
                Upstreams = text;
            }
        }
        #endregion

        #region Properties

        public override String HeaderText => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogAddHeader;

        public override Boolean IsNew => true;

        public override String SaveText => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogAddSaveButton;

        protected override String AdvancedSettingsWindowDnsDialogHeader => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogAddHeader;

        protected override String AdvancedSettingsWindowDnsDialogSaveButton => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogAddSaveButton;

        #endregion
        #region Events

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        private void OnDialogClosed(Sollenix.ViewModel.ViewModelBase viewModel)
        {
            // Any other view model type, or null, is ignored and nothing is called.
            var activatableViewModel = viewModel as ActivatableViewModel;
            if (activatableViewModel != null)
            {
                activatableViewModel.vYQZC1bntL(true);
            }
        }
        #endregion
    }
}
