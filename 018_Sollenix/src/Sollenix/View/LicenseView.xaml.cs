using System.Windows.Controls;

namespace Sollenix.View
{
    /// <summary>
    /// Interaction logic for LicenseView.xaml
    /// </summary>
    public partial class LicenseView : UserControl
    {
        public LicenseView()
        {
            // InitializeComponent creates TxtLicenseKey, so the key field is only usable
            // afterwards.
            InitializeComponent();
        }
    }
}
