namespace SolleNix.Utils.UI.Wpf
{
    /// <summary>
    /// Colour theme of the windows: light or dark.
    /// </summary>
    public enum Theme
    {
        Light,
        Dark
    }
}
