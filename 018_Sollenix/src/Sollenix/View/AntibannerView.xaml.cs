using System.Windows.Controls;

namespace Sollenix.View
{
    /// <summary>
    /// Interaction logic for AntibannerView.xaml
    /// </summary>
    public partial class AntibannerView : UserControl
    {
        public AntibannerView()
        {
            // InitializeComponent loads the XAML; the view has no further setup of its own.
            InitializeComponent();
        }
    }
}
