using Sollenix.Command;
using Sollenix.Resources;

namespace Sollenix.AppCommands
{
    /// <summary>
    /// Command for an "about" window showing.
    /// </summary>
    public class OpenAboutWindowCommand : DelegateCommand
    {
        static void OpenAboutWindow()
        {
// The resource string names the view that App.ShowView opens.
ShowView(Strings.AboutControl);
}
internal static void ShowView(object e)
{
App.ShowView((string)e);
}
}
}
