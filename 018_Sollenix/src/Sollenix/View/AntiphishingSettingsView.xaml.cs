using System.Windows.Controls;

namespace Sollenix.View
{
    /// <summary>
    /// Interaction logic for AntiphishingSettingsView.xaml
    /// </summary>
    public partial class AntiphishingSettingsView : UserControl
    {
        public AntiphishingSettingsView()
        {
            // This loads the XAML markup and connects its named elements.
            InitializeComponent();
        }
    }
}
