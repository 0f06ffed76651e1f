/*
 * Opens a settings tab through App.ShowSettingsTab, passing the command parameter cast to string.
 */
using System.Windows;
using Sollenix.ViewModel;

namespace Sollenix.UI.Command
{
    public class OpenSettingsCommand : ICommand<string>
    {
        private static void OnExecuteCommand(object param)
        {
            App.ShowSettingsTab((string)param);
        }

        /// <summary>
        /// Returns false when there is no main window, its DataContext is not a
        /// MainWindowViewModel, or that model reports an expired license.
        /// </summary>
        private static bool OnCanExecuteCommand()
        {
            var window = App.MainAppWindow;
            object item = null;
            MainWindowViewModel model = null;
            if (window != null)
            {
                item = window.DataContext;
            }

            model = item as MainWindowViewModel;
            return model != null && !model.IsLicenseExpired;
        }
    }
}
