using System;
using SolleNix.Utils.UI.Wpf;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.ViewModel;

namespace App.Dns.Edit
{
    /// <inheritdoc />
    /// <summary>
    /// DnsProvidedViewModel for edit mode
    /// </summary>
    internal class DnsProviderEditViewModel : DnsProviderDialogBase
    {
        /// <inheritdoc />
        public DnsProviderEditViewModel(ViewModelBase parentVm, DialogChain dialogChain, IClientDnsService clientDnsService, IClientSettingsService clientSettingsService, IClientDnsSettingsService clientDnsSettingsService, Action<ViewModelBase> navigateToDnsSettings, ICommand<DnsProviderUI> customCommand = null) : base(parentVm, dialogChain, clientDnsService, clientSettingsService, navigateToDnsSettings, clientDnsSettingsService, customCommand)
        {
        }

        /// <inheritdoc />
        public override string HeaderText => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogEditHeader;

        /// <inheritdoc />
        public override string SaveText => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogSaveButton;

        /// <inheritdoc />
        protected override string AdvancedSettingsWindowDnsDialogHeader => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogEditHeader;

        /// <inheritdoc />
        protected override string AdvancedSettingsWindowDnsDialogSaveButton => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogSaveButton;

        /// <inheritdoc />
        public override bool IsNew => false;
    }
}
