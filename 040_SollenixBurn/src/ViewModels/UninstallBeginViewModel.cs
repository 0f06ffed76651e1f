/*
 * Backs the first uninstall slide by handing the navigator callbacks given at construction to the
 * view: the Uninstall command calls Next and the Cancel command calls CloseApp.
 */
namespace Sollenix.Burn.ViewModels
{
    using System.Windows.Input;
    using Command;
    using Properties;

    /// <summary>
    /// First uninstall step: the user confirms the removal or closes the installer. A quiet run
    /// confirms at once.
    /// </summary>
    public class UninstallBeginViewModel : ViewModelBase
    {
        private readonly INavigatorCallbacks m_NavigatorCallbacks;

        public UninstallBeginViewModel(INavigatorCallbacks navigatorCallbacks)
        {
            this.m_NavigatorCallbacks = navigatorCallbacks;
        }

        public override string DisplayName
        {
            get { return Resources.SlideUninstallBeginName; }
        }

        public ICommand Uninstall
        {
            get { return new DelegateCommand(this.m_NavigatorCallbacks.Next); }
        }

        public ICommand Cancel
        {
            get { return new DelegateCommand(this.m_NavigatorCallbacks.CloseApp); }
        }

        public override void OnShowView()
        {
            base.OnShowView();
            // StartupFlags.Quiet is read each time the view is shown, so a quiet run leaves this
            // slide by calling Next itself, the same callback the Uninstall command uses.
            if (StartupFlags.Quiet)
            {
                this.m_NavigatorCallbacks.Next();
            }
        }
    }
}
