/*
 * Abstract base for tray popup view models that fixes DisplayName to "PopupDialog" and leaves
 * Title and PopupType to subclasses.
 */
namespace Sollenix.ViewModel.Tray
{
    public abstract class TrayPopupViewModel : ViewModelBase
    {
        public override string DisplayName
        {
            get
            {
                return "PopupDialog";
            }
        }

        public abstract string Title { get; set; }
        public abstract TrayPopupType PopupType { get; set; }
    }
}
