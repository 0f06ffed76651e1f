/*
 * Sets up the DNS provider dialog for editing an existing entry. It passes all of its dependencies
 * to DnsDialogViewModel and changes only the header text, the save-button text and the IsNew flag.
 */
namespace DnsProviderEditing
{
    using System;
    using SolleNix.Utils.UI.Wpf;
    using Sollenix.ViewModel;
    using Sollenix.UI.Service;
    using Sollenix.UI.Model;
    using Sollenix.UI.Command;

    internal class EditDnsProviderDialog : DnsDialogViewModel
    {
        /// <summary>
        /// The base constructor takes setDependentCommandsExecuting before
        /// clientDnsSettingsService, so these two arguments are swapped on the way through. The
        /// provider argument defaults to null.
        /// </summary>
        public EditDnsProviderDialog(ViewModelBase owner, DialogChain chain, IClientDnsService dnsService, IClientSettingsService clientSettingsService, IClientDnsSettingsService clientDnsSettingsService, Action<ViewModelBase> setDependentCommandsExecuting, ICommand<DnsProviderUI> provider = null)
            : base(owner, chain, dnsService, clientSettingsService, setDependentCommandsExecuting, clientDnsSettingsService, provider)
        {
        }

        public override string HeaderText => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogEditHeader;

        public override string SaveText => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogSaveButton;

        /// <summary>
        /// These protected overrides return the same resources as HeaderText and SaveText, so both
        /// pairs of members show identical text.
        /// </summary>
        protected override string AdvancedSettingsWindowDnsDialogHeader => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogEditHeader;

        protected override string AdvancedSettingsWindowDnsDialogSaveButton => Sollenix.UI.Properties.Resources.AdvancedSettingsWindowDnsDialogSaveButton;

        /// <summary>
        /// This is fixed at false for every instance of this dialog.
        /// </summary>
        public override bool IsNew => false;
    }
}
