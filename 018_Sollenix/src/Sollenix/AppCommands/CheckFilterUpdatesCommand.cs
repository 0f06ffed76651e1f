/*
 * Runs the antibanner filter update check through the shared service controller and reports the
 * outcome in a tray balloon. A static lock serializes the check. The constructor wires one handler
 * for a finished result and one for an error. The finished handler lists each updated filter's
 * name and version, or shows a not-found balloon.
 */
namespace Sollenix.AppCommands;

using System;
using System.Collections.Generic;
using System.Text;
using Sollenix.Command;
using Sollenix.UI.Controllers;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;

public class CheckFilterUpdatesCommand : AsyncDelegateCommand
{
    /// <summary>
    /// Static, so every instance of this command shares it and two checks from this class never
    /// overlap.
    /// </summary>
    private static readonly object _checkFiltersSync = new();

    public CheckFilterUpdatesCommand()
        : base(() =>
        {
            lock (_checkFiltersSync)
            {
                return ServiceController.Instance.AntibannerController.CheckAntibannerFilterUpdates();
            }
        })
    {
        OnFinished += OnCheckForUpdateFinished;
        OnErrorOccurred += OnErrorCheckForUpdate;
    }

    private static void OnCheckForUpdateFinished(object? result)
    {
        // A null result, a result of another type or an empty list all count as no updates found.
        if (result is not List<AntibannerFilterUI> filters || filters.Count == 0)
        {
            App.ShowInfoBalloon(Resources.CheckFilterUpdate_NotFoundCaption, Resources.CheckFilterUpdate_NotFoundMessage);
        }
        else
        {
            var updateMessage = new StringBuilder();

            foreach (var filter in filters)
            {
                updateMessage.AppendFormat(Resources.CheckFilterUpdate_UpdatedMessage, filter.Name, filter.Version);
                updateMessage.AppendLine();
            }

            App.ShowInfoBalloon(Resources.CheckFilterUpdate_FiltersUpdated, updateMessage.ToString());
        }
    }

    private static void OnErrorCheckForUpdate(object? exception)
    {
        App.ShowErrorBalloon(Resources.CheckFilterUpdate_ErrorCaption, Resources.CheckFilterUpdate_ErrorMessage, (Exception)exception);
    }
}
