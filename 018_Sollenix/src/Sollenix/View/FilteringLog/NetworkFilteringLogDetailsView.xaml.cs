using System.Windows.Controls;

namespace Sollenix.View.FilteringLog
{
    /// <summary>
    ///     Interaction logic for NetworkFilteringLogDetailsView.xaml
    /// </summary>
    public partial class NetworkFilteringLogDetailsView : UserControl
    {
        /// <summary>
        ///     Initializes component
        /// </summary>
        public NetworkFilteringLogDetailsView()
        {
            // Loads the markup; this view has no logic beyond it.
            InitializeComponent();
        }
    }
}
