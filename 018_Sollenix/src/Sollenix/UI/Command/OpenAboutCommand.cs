/*
 * Command that opens the about tab by passing false to App.ShowAboutTab.
 */
namespace Sollenix.UI.Command
{
    public class OpenAboutCommand : DelegateCommand
    {
        public OpenAboutCommand()
            : base(()=> App.ShowAboutTab(false))
        {

        }
    }
}
