/*
 * Closes the app with filtering stopped; the delegate returns null because closing yields no
 * result to report.
 */
namespace Sollenix.AppCommands;

using Sollenix.Command;

/// <summary>
/// Asynchronous app close command
/// </summary>
public class CloseAppCommand : AsyncDelegateCommand
{
    #region Constructors

    public CloseAppCommand()
        : base(() =>
        {
            App.CloseApp(isStopFiltering: true);
            return null;
        })
    {
    }

    #endregion
}
