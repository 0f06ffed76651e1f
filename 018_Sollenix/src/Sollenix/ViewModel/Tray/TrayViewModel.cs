namespace Sollenix.ViewModel.Tray
{
    /// <summary>
    /// TrayViewModel popup enum.
    /// Uses to Style popup header in different situation.
    /// </summary>
    public enum TrayPopupType
    {
        /// <summary>
        /// Used to style the popup header per severity.
        /// </summary>
        Info,
        Warning,
        Critical
    }

    /// <summary>
    /// Tray view model class uses to implements BaseViewModel.
    /// </summary>
    public class TrayViewModel : ViewModelBase
    {
        /// <summary>
        /// TrayViewModel display name.
        /// </summary>
        public override string DisplayName
        {
            // The tray view model has no display name of its own.
            get { return string.Empty; }
        }
    }
}
