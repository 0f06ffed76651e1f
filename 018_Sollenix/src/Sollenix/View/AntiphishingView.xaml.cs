using System.Windows.Controls;

namespace Sollenix.View
{
    /// <summary>
    /// Interaction logic for AntiphishingView.xaml
    /// </summary>
    public partial class AntiphishingView : UserControl
    {
        public AntiphishingView()
        {
            // InitializeComponent loads the XAML; the view has no further setup of its own.
            InitializeComponent();           
        }
    }
}
