/*
 * View model for the dialog that adds or edits a custom DNS provider. Confirming opens a progress
 * dialog through the host's inner-dialog callback, and that progress dialog runs SaveProvider.
 * SaveProvider builds a DnsServer from the Upstreams text through the DNS service and saves it
 * together with CurrentDnsProvider. When the service returns null, IsUpstreamsValid is cleared and
 * this dialog is shown again on the UI thread. Success, error and cancel all close the inner
 * dialog by passing null to the callback.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Dns;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;

namespace Sollenix.ViewModel.Dialogs
{
    public class CustomDnsProviderDialogViewModel : DialogViewModel
    {
        private readonly IClientDnsService _clientDnsService;
        /// <summary>
        /// Host callback that shows an inner dialog; every close path in this class dismisses the
        /// current one by passing null.
        /// </summary>
        private readonly Action<ViewModelBase> _showInnerDialog;
        /// <summary>
        /// Fixed at construction; it picks the add or edit texts and decides whether a blank
        /// provider is created.
        /// </summary>
        private readonly bool _isNew;


        private string _upstreams;
        private DnsProviderUI _currentDnsProvider;
        private bool _isUpstreamsValid;

        /// <summary>
        /// Result of the latest CreateDnsServer call, used only between creating the server and
        /// saving it.
        /// </summary>
        private DnsServer _dnsServer;
        private ICommand<DnsProviderUI> _deleteServerCommand;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CustomDnsProviderDialogViewModel(
            ViewModelBase parentViewModel,
            DialogChain dialogChain,
            IClientDnsService clientDnsService,
            Action<ViewModelBase> showInnerDialogCommand,
            bool isNew,
            ICommand<DnsProviderUI> deleteProviderCommand = null) : base(parentViewModel, dialogChain)
        {
            _clientDnsService = clientDnsService;
            _showInnerDialog = showInnerDialogCommand;
            _isNew = isNew;
            // Optional; this stays null when the caller passes no delete command.
            DeleteServerCommand = deleteProviderCommand;
            // Starts true and only turns false after a failed CreateDnsServer call in
            // SaveProvider.
            IsUpstreamsValid = true;

            // Only a new provider gets a blank DnsProviderUI here. In edit mode CurrentDnsProvider
            // stays null until the caller assigns one, and confirming does nothing until then.
            if (_isNew)
            {
                CurrentDnsProvider = new DnsProviderUI();
            }
        }

        public ICommand<DnsProviderUI> DeleteServerCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _deleteServerCommand;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => _deleteServerCommand = value;
        }

        public bool IsNew
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _isNew;
        }

        public string HeaderText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _isNew ? Resources.AdvancedSettingsWindowDnsDialogAddHeader : Resources.AdvancedSettingsWindowDnsDialogEditHeader;
        }
    
        public string SaveText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _isNew ? Resources.AdvancedSettingsWindowDnsDialogAddSaveButton : Resources.AdvancedSettingsWindowDnsDialogSaveButton;
        }

        public DnsProviderUI CurrentDnsProvider
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _currentDnsProvider;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _currentDnsProvider = value;
                OnPropertyChanged(nameof(CurrentDnsProvider));
            }
        }

        public string Upstreams
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _upstreams;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _upstreams = value;
                OnPropertyChanged(nameof(Upstreams));
                // Any edit clears the failure flag set by SaveProvider, so the invalid state lasts
                // only until the text changes.
                IsUpstreamsValid = true;
            }
        }

        public bool IsUpstreamsValid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _isUpstreamsValid;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _isUpstreamsValid = value;
                OnPropertyChanged(nameof(IsUpstreamsValid));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Preferred()
        {
            // Without a provider there is nothing to save, so the confirm action is ignored.
            if (CurrentDnsProvider is null)
            {
                return;
            }

            ShowSaveProgressDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowSaveProgressDialog()
        {
            if (CurrentDnsProvider is null)
            {
                Logger.Error("Cannot save the DNS provider, the entity is empty");
                return;
            }

            // SaveProvider is handed to the progress dialog as its work, and the dialog reuses the
            // add or edit header and button texts; OnSaveSuccess and OnSaveError both close the
            // inner dialog.
            var progressDialog = new ProgressDialogViewModel(SaveProvider, this, null, 640, 548)
            {
                Title = _isNew ? Resources.AdvancedSettingsWindowDnsDialogAddHeader : Resources.AdvancedSettingsWindowDnsDialogEditHeader,
                InvokeButtonText = _isNew ? Resources.AdvancedSettingsWindowDnsDialogAddSaveButton : Resources.AdvancedSettingsWindowDnsDialogSaveButton,
                ProgressText = Resources.AdvancedSettingsWindowDnsDialogSaving,
                SuccessText = Resources.AdvancedSettingsWindowDnsDialogSaved,
                SuccessAction = OnSaveSuccess,
                ErrorAction = OnSaveError,
                AutoInvokeSuccess = true,
            };

            _showInnerDialog(progressDialog);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void NotPreferredAction()
        {
            // Cancelling closes the inner dialog by passing null to the host callback; Close also
            // routes here.
            _showInnerDialog(null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Close()
        {
            NotPreferredAction();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object SaveProvider()
        {
            // The DNS service parses the Upstreams text, and a null result is treated as invalid
            // input rather than an exception.
            _dnsServer = _clientDnsService.CreateDnsServer(Upstreams);
            if (_dnsServer == null)
            {
                // Marks the field invalid, then dispatches ShowDialogAgain through RunOnUiThread
                // so this dialog is shown again from the UI thread instead of from the progress
                // dialog's work.
                IsUpstreamsValid = false;
                WpfUtils.RunOnUiThread(ShowDialogAgain, true, true, DispatcherPriority.Normal);
                return null;
            }

            // Reached only when a server was created; the provider and the new server are saved
            // together.
            _clientDnsService.SaveCustomDnsProvider(CurrentDnsProvider, _dnsServer);
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowDialogAgain()
        {
            // Puts this same view model back as the inner dialog, keeping the typed Upstreams and
            // the false IsUpstreamsValid so the input can be corrected.
            App.ShowInnerDialogView(this, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSaveSuccess()
        {
            _showInnerDialog(null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSaveError()
        {
            _showInnerDialog(null);
        }

        public override string DisplayName => "CustomDnsProviderDialog";
    }
}
