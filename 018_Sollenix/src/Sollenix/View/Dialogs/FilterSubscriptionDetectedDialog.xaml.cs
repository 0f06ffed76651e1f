namespace Sollenix.View.Dialogs
{
    using System.Windows.Controls;

    using Sollenix.UI.Controls;

    /// <summary>
    /// Interaction logic for FilterSubscriptionDetectedDialog.xaml
    /// </summary>
    public partial class FilterSubscriptionDetectedDialog : BaseDialogControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSubscriptionDetectedDialog"/> class.
        /// </summary>
        public FilterSubscriptionDetectedDialog()
        {
            // The code-behind only loads the markup; behaviour comes from the XAML and from
            // BaseDialogControl.
            InitializeComponent();
        }
    }
}
