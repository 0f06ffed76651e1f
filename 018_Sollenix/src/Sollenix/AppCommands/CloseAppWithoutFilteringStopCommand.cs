/*
 * Closes the application through App.CloseApp, passing false so filtering is not stopped; the
 * command delegate has nothing to return and yields null.
 */
using Sollenix.Command;

namespace Sollenix.AppCommands
{
    public class CloseAppWithoutFilteringStopCommand : AsyncDelegateCommand
    {
        public CloseAppWithoutFilteringStopCommand()
            : base(CloseWithoutFilteringStop)
        {
        }

        static object CloseWithoutFilteringStop()
        {
CloseApp(false);
return null;
}
internal static void CloseApp(bool isStopFiltering)
{
App.CloseApp(isStopFiltering);
}
}
}
