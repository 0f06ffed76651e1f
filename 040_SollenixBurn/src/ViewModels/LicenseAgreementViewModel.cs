/*
 * Licence step: Accept and Cancel forward to the callbacks' Next and CloseApp. Showing the step
 * logs the AID and whether the installer configuration loaded.
 */
namespace Sollenix.Burn.ViewModels
{
    using System.Windows.Input;
    using Command;
    using Commons;
    using Properties;

    /// <summary>
    /// First install step: the user accepts the licence agreement to go on, or closes the installer.
    /// A quiet run accepts at once.
    /// </summary>
    public class LicenseAgreementViewModel : ViewModelBase
    {
        private readonly INavigatorCallbacks m_NavigatorCallbacks;
        private readonly InstallerConfigurationLoader m_ConfigurationLoader;
        private readonly int m_AidNumber;

        public LicenseAgreementViewModel(INavigatorCallbacks navigatorCallbacks, InstallerConfigurationLoader configurationLoader, int aidNumber)
        {
            this.m_NavigatorCallbacks = navigatorCallbacks;
            this.m_ConfigurationLoader = configurationLoader;
            this.m_AidNumber = aidNumber;
        }

        public override string DisplayName
        {
            get { return Resources.SlideLicenseAgreementName; }
        }

        public ICommand Accept
        {
            // A new command on each read. It can always execute, so it never disables its button.
            get { return new DelegateCommand(this.m_NavigatorCallbacks.Next); }
        }

        public ICommand Cancel
        {
            get { return new DelegateCommand(this.m_NavigatorCallbacks.CloseApp); }
        }

        public override void OnShowView()
        {
            base.OnShowView();
            SollenixBootstrap.Instance.Logger.Message("Licence agreement for AID {0}, configuration loaded: {1}.",
                this.m_AidNumber, this.m_ConfigurationLoader.InstallerConfiguration != null);
            // OnShowView runs inside the navigator's Show after its index has changed. A nested
            // Next therefore moves on to the following step instead of being ignored as a repeat.
            if (StartupFlags.Quiet)
            {
                this.m_NavigatorCallbacks.Next();
            }
        }
    }
}
