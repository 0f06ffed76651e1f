/*
 * Command that opens the support view through App.ShowSupport.
 */
namespace Sollenix.UI.Command
{
    public class OpenSupportViewCommand : DelegateCommand
    {
        public OpenSupportViewCommand()
            : base(() => Sollenix.App.ShowSupport())
        {

        }
    }
}
