namespace Sollenix.Burn
{
    using Sollenix.Burn.ViewModels;

    /// <summary>
    /// The installer window: it shows the navigator's active step through the view model's templates.
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow(MainWindowViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
