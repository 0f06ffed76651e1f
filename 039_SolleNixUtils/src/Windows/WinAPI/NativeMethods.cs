namespace SolleNix.Utils.Windows.WinAPI
{
    /// <summary>
    /// Windows API declarations; the tools program (022) imports this namespace but calls none of them yet.
    /// </summary>
    public static class NativeMethods
    {
    }
}
