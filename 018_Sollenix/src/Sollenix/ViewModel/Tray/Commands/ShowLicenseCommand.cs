/*
 * A DelegateCommand whose static action calls App.ShowLicenseDialog, opening the license dialog on
 * each execution.
 */
using Sollenix.Command;

namespace Sollenix.ViewModel.Tray.Commands
{
    public class ShowLicenseCommand : DelegateCommand
    {
        public ShowLicenseCommand()
            : base(ExecuteCommand)
        { }

        private static void ExecuteCommand()
        {
            App.ShowLicenseDialog();
        }
    }
}
