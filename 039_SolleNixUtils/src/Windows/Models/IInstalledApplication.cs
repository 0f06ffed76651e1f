namespace SolleNix.Utils.Windows.Models
{
    /// <summary>
    /// An application installed on this computer, as the Windows management service lists it.
    /// </summary>
    public interface IInstalledApplication
    {
        string AppName { get; }

        string Name { get; }

        /// <summary>
        /// The executable; browser workarounds point it at another file of the same folder.
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// The id the program knows the application by, derived from its path.
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// All executables of the application, when it has more than one.
        /// </summary>
        string[] ProgramFileNames { get; set; }
    }
}
