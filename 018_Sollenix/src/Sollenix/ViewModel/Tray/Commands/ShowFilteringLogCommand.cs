/*
 * A DelegateCommand whose static action calls App.ShowFilteringLog, opening the filtering log on
 * each execution.
 */
using Sollenix.Command;

namespace Sollenix.ViewModel.Tray.Commands
{
    public class ShowFilteringLogCommand : DelegateCommand
    {
        public ShowFilteringLogCommand()
            : base(ExecuteCommand)
        { }

        private static void ExecuteCommand()
        {
            App.ShowFilteringLog();
        }
    }
}
