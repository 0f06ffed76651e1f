using System.IO;

namespace Sollenix.Commons.Files
{
    /// <summary>
    /// Directory listing and cleanup for the certificate and driver-file code.
    /// </summary>
    public static class DirectoryUtils
    {
        /// <summary>
        /// Files of the directory, with those of all subdirectories when <paramref name="recursive"/>; none when it is missing.
        /// </summary>
        public static string[] GetFiles(string path, bool recursive)
        {
            return Directory.Exists(path)
                ? Directory.GetFiles(path, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                : new string[0];
        }

        public static string[] GetDirectories(string path)
        {
            return Directory.Exists(path) ? Directory.GetDirectories(path) : new string[0];
        }

        /// <summary>
        /// Deletes every file and subdirectory, keeping the directory itself.
        /// </summary>
        public static void ClearDirectoryAndSubDirectories(string path)
        {
            if (!Directory.Exists(path))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(path))
            {
                File.Delete(file);
            }

            foreach (string directory in Directory.GetDirectories(path))
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
