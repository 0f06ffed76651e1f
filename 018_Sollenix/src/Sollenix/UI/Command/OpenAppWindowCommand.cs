/*
 * Command that brings up the main window through App.ShowMainWindow.
 */
namespace Sollenix.UI.Command
{
    public class OpenAppWindowCommand : DelegateCommand
    {
        public OpenAppWindowCommand()
            : base(() =>
            {
                App.ShowMainWindow();
            })
        {

        }
    }
}
