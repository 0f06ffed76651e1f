/*
 * Command that opens the filtering log through App.ShowFilteringLog.
 */
namespace Sollenix.UI.Command
{
    public class OpenFilteringLogCommand : DelegateCommand
    {
        public OpenFilteringLogCommand()
            : base(()=> App.ShowFilteringLog())
        {

        }
    }
}
