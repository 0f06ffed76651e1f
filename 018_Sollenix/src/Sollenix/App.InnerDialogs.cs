using Sollenix.ViewModel;

namespace Sollenix
{
    public partial class App
    {
        /// <summary>
        /// Shows the view model as the inner dialog of the main window's view model; null closes it.
        /// The flag (every caller passes true) is not read.
        /// </summary>
        public static void ShowInnerDialogView(ViewModelBase viewModel, bool isModal)
        {
            if (Current?.MainWindow?.DataContext is ViewModelBase mainWindowViewModel)
            {
                mainWindowViewModel.InnerDialogViewModel = viewModel;
            }
        }

        /// <summary>
        /// Gets true while the main window's view model shows an inner dialog
        /// </summary>
        public static bool IsInnerDialogVisible =>
            (Current?.MainWindow?.DataContext as ViewModelBase)?.InnerDialogViewModel != null;
    }
}
