/*
 * Code-behind whose constructor only builds the view's XAML-declared components.
 */
namespace Sollenix.View.Dialogs
{
    public partial class CrashReportDialogView : BaseInnerDialogView
    {
        public CrashReportDialogView() => InitializeComponent();
    }
}
