using System.Windows;
using System.Windows.Controls;

namespace Sollenix.View.FilteringLog
{
    /// <summary>
    ///     Interaction logic for GeneralFilteringLogDetailsView.xaml
    /// </summary>
    public partial class GeneralFilteringLogDetailsView : UserControl
    {
        /// <summary>
        ///     Initializes component
        /// </summary>
        public GeneralFilteringLogDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Callback method, fires when user clicks on chain button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChainButton_OnPreviewMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // The data context may be unset or of another type, and then the click does nothing.
            var vm = DataContext as ViewModel.FilteringLog.GeneralFilteringLogDetailsViewModel;
            // Opens the selected record's address in the browser.
            if (vm != null) App.OpenBrowser(vm.SelectedRecord.Url);
        }
    }
}
