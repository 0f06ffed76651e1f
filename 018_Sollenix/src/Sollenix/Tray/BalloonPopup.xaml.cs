/*
 * Code-behind for a tray balloon that dismisses itself through the taskbar icon hosting it. An
 * action button carries its command in its Tag. The balloon closes only when that command's action
 * returns true, and any exception is logged rather than propagated.
 */
namespace Sollenix.Tray;

using System;
using System.Windows;
using System.Windows.Controls;

using Sollenix.Commons.Lang;
using Sollenix.TaskbarIcon;
using Sollenix.ViewModel.Tray;

public partial class BalloonPopup
{
    #region Constructors

    public BalloonPopup()
    {
        InitializeComponent();
    }

    #endregion

    #region Tooltip actions

    private void ButtonClose_Click(object? sender, RoutedEventArgs? eventArgs)
    {
        CloseInternal();
    }

    #endregion

    #region Private methods

    private void CloseInternal()
    {
        var taskbarIcon = (TaskbarIcon)TaskbarIcon.GetParentTaskbarIcon(this);

        // The null-conditional skips closing when the popup has no parent taskbar icon.
        taskbarIcon?.CloseBalloon();
    }

    #endregion

    #region Event handlers

    private void ButtonAction_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            if (sender is not Button button)
            {
                return;
            }

            var command = button.Tag as BalloonPopupCommand;

            if (command == null)
            {
                return;
            }

            if (!command.CommandAction(command.CommandParameter))
            {
                return;
            }

            CloseInternal();
        }
        catch (Exception ex)
        {
            Logger.Error("Failed to invoke BalloonPopup action: {0}", ex);
        }
    }

    #endregion
}
