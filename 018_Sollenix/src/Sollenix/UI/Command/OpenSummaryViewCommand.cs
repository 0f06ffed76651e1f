/*
 * Parameterless command that shows the summary view through App.ShowSummaryView.
 */
namespace Sollenix.UI.Command
{
    public class OpenSummaryViewCommand : DelegateCommand
    {
        public OpenSummaryViewCommand()
            : base(OnExecuteCommand)
        {
        }

        private static void OnExecuteCommand()
        {
            App.ShowSummaryView();
        }
    }
}
