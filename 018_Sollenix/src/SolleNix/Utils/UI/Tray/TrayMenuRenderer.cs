namespace SolleNix.Utils.UI.Tray
{
    using System.Windows.Forms;

    /// <summary>
    /// The tray menu's renderer, set anew on each theme change (no file of the first commit holds it;
    /// the theme's colour dictionaries are not in the first commit either, so it draws with the
    /// professional renderer's colours).
    /// </summary>
    public class TrayMenuRenderer : ToolStripProfessionalRenderer
    {
    }
}
