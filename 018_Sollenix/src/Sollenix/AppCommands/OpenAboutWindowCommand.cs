/*
 * Shows the about view by passing the view name Command.Strings.AboutControl to App.ShowView,
 * which receives it as a string.
 */
using Sollenix.Command;

namespace Sollenix.AppCommands
{
    /// <summary>
    /// Command for an "about" window showing.
    /// </summary>
    public class OpenAboutWindowCommand : DelegateCommand
    {
        public OpenAboutWindowCommand()
            : base(OpenAboutWindow)
        {
        }

        static void OpenAboutWindow()
        {
ShowView(Command.Strings.AboutControl);
}
internal static void ShowView(object e)
{
App.ShowView((string)e);
}
}
}
