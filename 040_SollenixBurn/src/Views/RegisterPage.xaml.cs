using System.Windows.Controls;

namespace Sollenix.Burn.Views {
    /// <summary>
    /// Interaction logic for RegisterPage.xaml
    /// </summary>
    public partial class RegisterPage : UserControl {
        /// <summary>
        /// The view binds to RegisterPageViewModel through its DataContext.
        /// </summary>
        public RegisterPage() {
            this.InitializeComponent();
        }
    }
}
