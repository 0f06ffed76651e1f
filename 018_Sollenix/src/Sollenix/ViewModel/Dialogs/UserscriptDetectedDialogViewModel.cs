namespace Sollenix.ViewModel.Dialogs
{
    #region Using

    using System.Runtime.CompilerServices;

    using Sollenix.Global.Model.Userscripts;
    using Sollenix.UI.Properties;
    using Sollenix.UI.Service;

    #endregion

    /// <summary>
    /// Available when user open userscript file from other application.
    /// </summary>
    public class UserscriptDetectedDialogViewModel : DialogViewModel
    {
        private readonly UserscriptMeta userscriptMeta;

        /// <summary>
        /// Common service for client userscripts.
        /// </summary>
        private readonly IClientUserscriptService clientUserscriptService;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="parentViewModel">Parent viewmodel.</param>
        /// <param name="dialogChain">Dialog chain.</param>
        /// <param name="clientUserscriptService">Common service for client userscripts.</param>
        /// <param name="userscriptMeta">Userscript meta.</param>
        public UserscriptDetectedDialogViewModel(Sollenix.ViewModel.ViewModelBase parentViewModel, DialogChain dialogChain, UserscriptMeta userscriptMeta, IClientUserscriptService clientUserscriptService)
            : base(parentViewModel, dialogChain)
        {
            this.userscriptMeta = userscriptMeta;
            this.clientUserscriptService = clientUserscriptService;
        }

        /// <summary>
        /// Gets display name.
        /// </summary>
        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "UserscriptDetectedDialog"; }
        }

        /// <summary>
        /// Userscript meta.
        /// </summary>
        public UserscriptMeta UserscriptMeta
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.userscriptMeta; }
        }

        /// <summary>
        /// Calls when user sets signal "Preferred" to this dialog. For instance, he clicks the install button.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Preferred()
        {
            // Base handling runs before the progress dialog is created and shown.
            base.Preferred();

            // The install runs through the progress dialog, which shows the progress and success
            // texts set below.
            var viewModel = new ProgressDialogViewModel(
                () =>
                {
                    // Trying to install userscript from meta.
                    this.clientUserscriptService.InstallUserscriptFromMeta(this.userscriptMeta);

                    // Reached only if InstallUserscriptFromMeta returns without throwing.
                    return null;
                },
                this,
                null,
                640,
                548)
            {
                // Object initializers run after the constructor, so Height = 480 replaces any
                // height the constructor set from 640 or 548.
                Title = Resources.ProgressDialogUserscripts,
                InvokeButtonText = Resources.ProgressDialogInstallUserscriptTitle,
                ProgressText = Resources.ProgressDialogInstallingUserscript,
                SuccessText = Resources.ProgressDialogUserscriptInstalled,
                SuccessAction = () =>
                    {
                        // Passes null to the inner dialog host first, then switches to the
                        // extensions settings tab. The tab change comes after the dialog call.
                        App.ShowInnerDialogView(null, true);

                        App.ShowSettingsTab("SettingsExtensions");
                    },
                Height = 480
            };

            // Shown as modal, so it is shown with isModal set to true.
            App.ShowInnerDialogView(viewModel, isModal: true);
        }
    }
}
