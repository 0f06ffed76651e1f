namespace SolleNix.Utils.Windows.Models
{
    /// <summary>
    /// An application installed on this computer, as the Windows management service lists it.
    /// </summary>
    public interface IInstalledApplication
    {
        string AppName { get; }

        string Name { get; }

        string Path { get; }
    }
}
