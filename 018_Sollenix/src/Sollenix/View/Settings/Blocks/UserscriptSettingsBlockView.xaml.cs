using System.Windows.Controls;

namespace Sollenix.View.Settings.Blocks
{
    /// <summary>
    /// Логика взаимодействия для UserscriptSettingsBlockView.xaml
    /// </summary>
    public partial class UserscriptSettingsBlockView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserscriptSettingsBlockView()
        {
            // Builds the panel from its XAML; code using named controls must follow this.
            InitializeComponent();
        }
    }
}
