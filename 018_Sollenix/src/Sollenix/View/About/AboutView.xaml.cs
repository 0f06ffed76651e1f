/*
 * Screen code-behind that, once loaded, focuses the back button; pressing Escape while
 * App.IsInnerDialogVisible is false returns to the summary view.
 */
namespace Sollenix.View.About
{
    using System.Windows;
    using System.Windows.Input;

    using global::Sollenix.Helpers;

    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView
    {
        public AboutView()
        {
            this.InitializeComponent();
        }

        private void AboutView_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The inner-dialog check leaves Escape alone while an inner dialog shows.
            if (KeyboardHelper.IsEsc(e) && !App.IsInnerDialogVisible)
            {
                App.ShowSummaryView();
            }
        }

        private void AboutView_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.BackButton.Focus();
        }
    }
}
