/*
 * Command that shows the activate view with false, without the about view that OpenActivateCommand
 * adds.
 */
namespace Sollenix.UI.Command
{
    public class OpenLicenseCommand : DelegateCommand
    {
        public OpenLicenseCommand()
            : base(() => App.ShowActivateView(false))
        {

        }
    }
}
