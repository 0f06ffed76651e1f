/*
 * Closes the application through App.CloseApp(true) when the AsyncDelegateCommand base runs it,
 * and returns no result.
 */
using Sollenix.Commons.Utils;

namespace Sollenix.UI.Command
{
    public class CloseAppCommand : AsyncDelegateCommand
    {
        public CloseAppCommand()
            : base(ExecuteCommand)
        { }

        private static object ExecuteCommand()
        {
            App.CloseApp(true);
            return null;
        }
    }
}
