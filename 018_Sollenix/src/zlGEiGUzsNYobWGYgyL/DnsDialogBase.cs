/*
 * A base view model for a dialog that adds or edits a custom DNS provider. It holds the provider
 * being edited and the upstream text the user typed. The preferred action, Preferred, leads to
 * OnSaveExecute, which hands a progress dialog to reloadDialog; that progress dialog runs
 * SaveEntity as its work. SaveEntity either marks the upstreams invalid and shows this dialog
 * again, or fills in the provider's description and saves it through the DNS service. Subclasses
 * supply the texts and IsNew, and may set closeCallback.
 */
namespace zlGEiGUzsNYobWGYgyL
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows.Threading;

    using SolleNix.Utils.Logging;
    using SolleNix.Utils.Wpf;

    using Sollenix;
    using Sollenix.Global.Model.Dns;
    using Sollenix.UI.Command;
    using Sollenix.UI.Model;
    using Sollenix.UI.Properties;
    using Sollenix.UI.Service;
    using Sollenix.ViewModel;
    using Sollenix.ViewModel.Dialogs;

    internal abstract class DnsDialogBase : DialogViewModel, IDnsProviderDialog
    {
        #region Fields

        private readonly ViewModelBase parent;
        private readonly IClientDnsService dnsService;

        private readonly ICommand<DnsProviderUI> deleteServerCommand;

        /// <summary>
        /// Created on first read of DeleteServerCommand and then reused; it forwards the provider
        /// to the injected deleteServerCommand.
        /// </summary>
        private ICommand<DnsProviderUI> deleteCommand;

        /// <summary>
        /// Receives the view model to show next: the parent to go back, the progress dialog to
        /// start a save, or null after a failed save.
        /// </summary>
        private readonly Action<ViewModelBase> reloadDialog;

        /// <summary>
        /// Set by subclasses; invoked only after a successful save, before returning to the parent,
        /// and skipped while null.
        /// </summary>
        protected Action<ViewModelBase> closeCallback;

        private object currentDnsProvider;

        /// <summary>
        /// Stored as object; the Upstreams getter casts it back to string.
        /// </summary>
        private object upstreams;

        private bool isUpstreamsValid;

        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected DnsDialogBase(ViewModelBase parent, DialogChain nextViewModel, IClientDnsService dnsService, Action<ViewModelBase> reloadDialog, ICommand<DnsProviderUI> deleteServerCommand = null)
            : base(parent, nextViewModel)
        {
            this.parent = parent;
            this.dnsService = dnsService;
            this.reloadDialog = reloadDialog;
            this.deleteServerCommand = deleteServerCommand;

            // Starts valid so no error state appears before the user has entered anything.
            this.IsUpstreamsValid = true;
            // A blank provider, so Preferred passes its null check and SaveEntity has an object to
            // fill in.
            this.CurrentDnsProvider = new DnsProviderUI();
        }

        #endregion

        #region Properties

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ViewModelBase GetParentViewModel()
        {
            return this.ParentViewModel;
        }

        public ICommand<DnsProviderUI> DeleteServerCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.deleteCommand ?? (this.deleteCommand = new ICommand<DnsProviderUI>(this.OnRemoveDnsServerExecute)); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRemoveDnsServerExecute(DnsProviderUI provider)
        {
            this.deleteServerCommand.Execute(provider);
            // After the deletion, the parent's inner dialog is shown again.
            App.ShowInnerDialogView(this.parent, true);
        }

        /// <summary>
        /// Gets or sets the CurrentDnsProvider value.
        /// </summary>
        public DnsProviderUI CurrentDnsProvider
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (DnsProviderUI)this.currentDnsProvider;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.currentDnsProvider = value;
                this.OnPropertyChanged(nameof(this.CurrentDnsProvider));
            }
        }

        public string Upstreams
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (string)this.upstreams;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.upstreams = value;
                this.OnPropertyChanged(nameof(this.Upstreams));
                // Any edit clears the invalid flag, so the error left by a failed save disappears
                // as soon as the text changes.
                this.IsUpstreamsValid = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the entered upstreams are valid.
        /// </summary>
        public bool IsUpstreamsValid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.isUpstreamsValid;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.isUpstreamsValid = value;
                this.OnPropertyChanged(nameof(this.IsUpstreamsValid));
            }
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Preferred()
        {
            // With no provider there is nothing to save, so the action does nothing.
            if (this.CurrentDnsProvider == null)
            {
                return;
            }

            this.OnSaveExecute();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void NotPreferredAction()
        {
            // Cancelling discards the edits by showing the parent again.
            this.reloadDialog(this.parent);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Close()
        {
            // Closing the dialog is handled exactly like the not-preferred action.
            this.NotPreferredAction();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSaveExecute()
        {
            if (this.CurrentDnsProvider == null)
            {
                Logger.Error("Cannot save the DNS provider, the entity is empty", new object[0]);
                return;
            }

            // SaveEntity is passed as the progress dialog's work. AutoInvokeSuccess is set, so the
            // success back action can run without the user pressing a button.
            var dialogEntity = new ProgressDialogViewModel(this.SaveEntity, this, null, 640, 548)
                {
                    Title = this.AdvancedSettingsWindowDnsDialogHeader,
                    InvokeButtonText = this.AdvancedSettingsWindowDnsDialogSaveButton,
                    ProgressText = Resources.AdvancedSettingsWindowDnsDialogSaving,
                    SuccessText = Resources.AdvancedSettingsWindowDnsDialogSaved,
                    SuccessAction = this.OnDialogSuccessBackButtonClicked,
                    ErrorAction = this.OnErrorBackButtonClicked,
                    AutoInvokeSuccess = true
                };

            // The progress dialog replaces this dialog through the same callback used for
            // navigation.
            this.reloadDialog(dialogEntity);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object SaveEntity()
        {
            // A null result means the upstream text could not be turned into a server.
            DnsServer dnsServerParam = this.dnsService.CreateDnsServer(this.Upstreams);
            if (dnsServerParam == null)
            {
                this.IsUpstreamsValid = false;
                // Runs on the UI thread because SaveEntity is executed by the progress dialog. The
                // flag is set first, so this dialog comes back showing its error state.
                WpfUtils.RunOnUiThread(
                    () =>
                        {
                            App.ShowInnerDialogView(this, true);
                        },
                    true,
                    true,
                    DispatcherPriority.Normal);

                // Both paths return null, so the return value does not tell the progress dialog
                // whether saving failed.
                return null;
            }

            // The provider's description is taken from the server name before saving.
            this.CurrentDnsProvider.Description = dnsServerParam.Name;

            this.dnsService.SaveCustomDnsProvider(this.CurrentDnsProvider, dnsServerParam);

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDialogSuccessBackButtonClicked()
        {
            if (this.closeCallback != null)
            {
                // Gives the subclass a chance to act before the parent is reloaded.
                this.closeCallback(this.parent);
            }

            this.reloadDialog(this.parent);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnErrorBackButtonClicked()
        {
            // After an error, null is passed to the callback rather than the parent or this
            // dialog.
            this.reloadDialog(null);
        }

        #endregion

        #region Abstract properties, methods

        /// <summary>
        /// Gets the header text.
        /// </summary>
        public abstract string HeaderText { get; }

        /// <summary>
        ///  Gets the Save text
        /// </summary>
        public abstract string SaveText { get; }

        /// <summary>
        /// Gets the title of the progress dialog shown while saving.
        /// </summary>
        protected abstract string AdvancedSettingsWindowDnsDialogHeader { get; }

        /// <summary>
        /// Gets the text of the invoke button of the progress dialog shown while saving.
        /// </summary>
        protected abstract string AdvancedSettingsWindowDnsDialogSaveButton { get; }

        public abstract bool IsNew { get; }

        #endregion

        /// <summary>
        /// The same fixed name is returned for every subclass, whether it adds or edits a provider.
        /// </summary>
        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "CustomDnsProviderDialog"; }
        }
    }
}
