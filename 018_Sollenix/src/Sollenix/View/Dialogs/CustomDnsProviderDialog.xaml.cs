/*
 * Code-behind for a DNS provider dialog. Its load handler picks the dialog style from the
 * application resources, based on whether the view model has a back command. It also puts focus in
 * the upstream text box and selects its text once that box has loaded. Auto focus is switched off,
 * so this handler is where the dialog places focus.
 */
using System.Windows;
using System.Windows.Controls;

using SolleNix.Utils.UI.Wpf;

using Sollenix.UI.Controls;

namespace Sollenix.View.Dialogs
{
    /// <summary>
    /// The interaction logic for CustomDnsProviderDialog.xaml
    /// </summary>
    public partial class CustomDnsProviderDialog : BaseDialogControl
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomDnsProviderDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Protected properties

        /// <inheritdoc />
        protected override bool EnableAutoFocus => false;
        #endregion

        #region Event handlers

        /// <summary>
        /// Called when the dialog is loaded.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void CustomDnsProviderDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            var context = DataContext as DnsDialogViewModel;
            if (context != null)
            {
                // A non-null BackCommand selects "BaseDialogControlBackStyle" and a null one
                // selects "BaseDialogControlStyle". If the DataContext is not a
                // DnsDialogViewModel, the style is left unchanged.
                Style = Application.Current.Resources[context.BackCommand != null ? "BaseDialogControlBackStyle" : "BaseDialogControlStyle"] as Style;
            }

            // Focus waits for the text box's own Loaded event, because the box may not have loaded
            // when the dialog's Loaded event fires.
            UpstreamTextBox.Loaded += (a, b) => { UpstreamTextBox.ShiftFocusToTextBoxAndSelectContent(); };
        }
        #endregion
    }
}
