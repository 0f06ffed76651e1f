using System.Windows.Controls;

namespace Sollenix.View.WhatsNew
{
    /// <summary>
    /// Interaction logic for NewsBlockView.xaml
    /// </summary>
    public partial class NewsBlockView : UserControl
    {
        public NewsBlockView()
        {
            // Loads the XAML markup; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
