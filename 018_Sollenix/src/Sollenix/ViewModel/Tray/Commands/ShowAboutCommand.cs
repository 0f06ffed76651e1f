/*
 * A DelegateCommand whose action calls App.ShowAboutDialog, opening the About dialog on each
 * execution.
 */
using Sollenix.Command;

namespace Sollenix.ViewModel.Tray.Commands
{
    public class ShowAboutCommand : DelegateCommand
    {
        public ShowAboutCommand()
            : base(ExecuteCommand)
        {
        }

        private static void ExecuteCommand()
        {
            App.ShowAboutDialog();
        }
    }
}
