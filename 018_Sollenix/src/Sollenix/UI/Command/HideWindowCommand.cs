/*
 * Command that hides the given window and then shows the summary view.
 */
using System.Windows;

namespace Sollenix.UI.Command
{
    public class HideWindowCommand : ICommand<Window>
    {
        public HideWindowCommand()
            : base(ExecuteCommand)
        {
        }

        public static void ExecuteCommand(Window window)
        {
            // A null window also skips the summary view.
            if (window == null)
                return;

            window.Hide();
            App.ShowSummaryView();
        }
    }
}
