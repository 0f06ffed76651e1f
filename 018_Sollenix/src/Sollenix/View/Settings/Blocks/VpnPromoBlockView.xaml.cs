using System.Windows.Controls;

namespace Sollenix.View.Settings.Blocks
{
    /// <summary>
    /// Логика взаимодействия для VpnPromoBlockView.xaml
    /// </summary>
    public partial class VpnPromoBlockView : UserControl
    {
        public VpnPromoBlockView()
        {
            // Build-generated from the XAML; loads this panel's markup-defined layout.
            InitializeComponent();
        }
    }
}
