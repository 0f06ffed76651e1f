/*
 * Command that shows the activate view with false, then the about view, in that order.
 */
namespace Sollenix.UI.Command
{
    public class OpenActivateCommand : DelegateCommand
    {
        public OpenActivateCommand()
            : base(()=>
                {
                    App.ShowActivateView(false);
                    App.ShowAboutView();
                })
        {

        }
    }
}
