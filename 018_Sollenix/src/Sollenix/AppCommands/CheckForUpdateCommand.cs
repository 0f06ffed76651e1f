/*
 * Asks the update controller for a new version and reports the outcome in a tray balloon. An
 * UpdateInfo result shows the update balloon, any other result shows a not-found balloon, and a
 * failure is logged and shown as an error balloon.
 */
using System;
using Sollenix.Command;
using Sollenix.Domain.State;
using Sollenix.UI.Controllers;
using Sollenix.UI.Properties;

using Logger = Sollenix.Commons.Lang.Logger;

namespace Sollenix.AppCommands;

public class CheckForUpdateCommand : AsyncDelegateCommand
{
    #region Constructors

    public CheckForUpdateCommand()
        : base(() => ServiceController.Instance.UpdateController.CheckForUpdate())
    {
        OnFinished += OnCheckForUpdateFinished;
        OnErrorOccurred += OnErrorCheckForUpdate;
    }

    #endregion

    #region Private methods

    private static void OnCheckForUpdateFinished(object? result)
    {
        var updateInfo = result as UpdateInfo;

        // A null result, or one that is not an UpdateInfo, means no update is available.
        if (updateInfo == null)
        {
            App.ShowInfoBalloon(Resources.CheckForUpdate_NotFoundCaption, Resources.CheckForUpdate_NotFoundMessage);
        }
        else
        {
            App.ShowUpdateBalloon(updateInfo);
        }
    }

    private static void OnErrorCheckForUpdate(object? exception)
    {
        Logger.Error("Failed to check for update: {0}", exception);

        App.ShowErrorBalloon(Resources.CheckForUpdate_ErrorCaption, Resources.CheckForUpdate_ErrorMessage, (Exception)exception);
    }

    #endregion
}
