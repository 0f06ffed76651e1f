using Sollenix.Command;

namespace Sollenix.AppCommands
{
    /// <summary>
    /// Command for an application window showing
    /// </summary>
    public class OpenAppWindowCommand : DelegateCommand
    {
        public OpenAppWindowCommand()
            : base(OpenAppWindow)
        {
        }

        static void OpenAppWindow()
        {
// Only brings up the main window; the filtering state is not touched.
ShowMainWindow();
}
internal static void ShowMainWindow()
{
App.ShowMainWindow();
}
}
}
