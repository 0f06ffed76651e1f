namespace Sollenix.CustomActions
{
    /// <summary>
    /// Paths the custom actions use.
    /// </summary>
    public static class Locations
    {
        /// <summary>
        /// The file that signals an MSI error to the installer's result screen (040 checks it with File.Exists).
        /// Its path is unknown: no file of the first commit names or writes it, so it stays null and the reset is a no-op.
        /// </summary>
        public static string MsiSignalErrorFile => null;
    }
}
