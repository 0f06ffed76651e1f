using System.Windows;

namespace Sollenix.UI.Command
{
    /// <summary>
    /// Maximizes the window given as parameter, or restores it when it is maximized (the double click on a
    /// window header). No file of the first commit holds it; written from its callers.
    /// </summary>
    public class MaximizeRestoreWindowCommand : ICommand<object>
    {
        public MaximizeRestoreWindowCommand()
            : base(ExecuteCommand)
        {
        }

        public static void ExecuteCommand(object parameter)
        {
            if (!(parameter is Window window))
            {
                return;
            }

            window.WindowState = window.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }
    }
}
