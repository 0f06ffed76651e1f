/*
 * Code-behind for the add-browser dialog: the constructor loads the XAML layout, and one override
 * hands SearchBox to the BaseDialogControl base class.
 */
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using Sollenix.UI.Controls;

namespace Sollenix.View.Dialogs
{
    #pragma warning disable 1591

    /// <summary>
    /// Interaction logic for AddBrowserDialogView.xaml
    /// </summary>
    public partial class AddBrowserDialogView : BaseDialogControl
    {
        /// <summary>
        /// Returns SearchBox from the XAML to the base class, which decides when this TextBox is
        /// used.
        /// </summary>
        protected override TextBox TextBoxFocusedOnControlFKeyDown
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.SearchBox; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AddBrowserDialogView()
        {
            // Loads the XAML and connects named elements such as SearchBox, so it must run before
            // they are read.
            InitializeComponent();
        }
    }
}
