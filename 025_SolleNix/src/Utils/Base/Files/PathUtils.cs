using System.IO;

namespace SolleNix.Utils.Base.Files;

public static class PathUtils
{
    /// <summary>
    /// True when a file or a directory stands at the path.
    /// </summary>
    public static bool IsPathExists(string path) => File.Exists(path) || Directory.Exists(path);
}
