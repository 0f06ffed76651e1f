namespace SolleNix.Utils.Windows
{
    /// <summary>
    /// What the Windows API side of this program offers.
    /// </summary>
    internal static class Global
    {
        internal static class WinAPIProps
        {
            /// <summary>
            /// Whether the Windows service helper API is installed to start processes for us. It
            /// is not part of this program, so ProcessAsCurrentUser does the work itself.
            /// </summary>
            internal static bool ServiceApiIsPresent => false;
        }
    }
}
