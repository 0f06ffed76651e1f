/*
 * Three commands that hand user actions to static App calls: opening a browser with the command
 * parameter, showing the license-info view by its fixed name, and showing the last balloon again.
 */
using Sollenix.Command;

namespace Sollenix.AppCommands
{
    public class OpenBrowserCommand : DelegateCommand<string>
    {
        public OpenBrowserCommand() : base(Execute)
        {
        }

        private static void Execute(object e)
        {
            // A null parameter passes this cast as null, and any parameter that is not a string
            // throws InvalidCastException.
            App.OpenBrowser((string)e);
        }
    }

    class OpenLicenseInfoCommand : DelegateCommand
    {
        private const string LicenseInfoViewName = "LICENSE_INFO_VIEW";

        public OpenLicenseInfoCommand() : base(Execute)
        {
        }

        private static void Execute()
        {
            ShowLicenseInfo(LicenseInfoViewName);
        }

        private static void ShowLicenseInfo(object e)
        {
            App.ShowView((string)e);
        }
    }

    class ShowLastBalloonCommand : DelegateCommand
    {
        public ShowLastBalloonCommand() : base(Execute)
        {
        }

        private static void Execute()
        {
            App.ShowLastBalloon();
        }
    }
}
