/*
 * Lists the three severity icons a tray balloon notification can show.
 */
namespace Sollenix.ViewModel.Tray
{
    public enum BalloonIcon
    {
        Info,
        Warning,
        Error
    }
}
