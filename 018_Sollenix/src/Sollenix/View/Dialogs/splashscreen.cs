namespace Sollenix.View.Dialogs {
    /// <summary>
    /// Логика взаимодействия для SplashScreen.xaml
    /// </summary>
    /// <inheritdoc cref="Window" />
    /// <inheritdoc cref="IComponentConnector" />
    public partial class SplashScreen {
        /// <summary>
        /// No logic beyond loading the window's XAML content.
        /// </summary>
        public SplashScreen() {
            InitializeComponent();
        }
    }
}
