using Sollenix.ViewModel;

namespace Sollenix.CustomApplication;

/// <summary>
///     Provides access to the main window's view model
/// </summary>
public abstract class ApplicationManager
{
    #region Properties

    /// <summary>
    ///     Gets the main window view model
    /// </summary>
    public static MainWindowViewModel MainWindowViewModel => System.Windows.Application.Current.MainWindow?.DataContext as MainWindowViewModel;
    #endregion
}
