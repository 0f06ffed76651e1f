using System.Windows;
using SolleNix.Utils.UI.Wpf;
using Sollenix.UI.Controls;
using Sollenix.View.Dialogs;

namespace Sollenix.View.License
{
    /// <summary>
    /// Interaction logic for ExtendTrialDialog.
    /// </summary>
    public partial class ExtendTrialDialogView : BaseInnerDialogView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendTrialDialogView"/> class.
        /// </summary>
        public ExtendTrialDialogView()
        {
            // This code-behind only loads the markup; the dialog's behaviour comes from the markup
            // and BaseInnerDialogView.
            InitializeComponent();
        }
    }
}
