/*
 * Opens the filtering log window, marshalled onto the UI thread, or activates the open one so that
 * only one exists.
 */
using Sollenix.UI.Service;
using Sollenix.View.FilteringLog;
using Sollenix.ViewModel.FilteringLog;

namespace Sollenix
{
    public partial class App
    {
        /// <summary>
        /// Opens the filtering log window, or brings the open one to the front.
        /// </summary>
        public static void ShowFilteringLog()
        {
            // Invoke runs the body on the UI thread and blocks the caller until it finishes, which
            // lets this be called from any thread.
            Current.Dispatcher.Invoke(() =>
            {
                // The match is on the exact window type among the application's open windows.
                var existingWindow = GetExistingWindow(typeof(FilteringLogView));
                if (existingWindow != null)
                {
                    existingWindow.Activate();
                    return;
                }

                // The view takes its services and its view model from the container.
                var filteringLogView = new FilteringLogView(IoC.Resolve<IClientUserPreferencesService>(), IoC.Resolve<IClientPageViewTelemetryService>())
                {
                    DataContext = IoC.Resolve<FilteringLogViewModel>()
                };
                filteringLogView.Show();
            });
        }
    }
}
