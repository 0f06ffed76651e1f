using System;
using System.IO;

namespace SolleNix.Utils.Files
{
    public static class FileUtils
    {
        /// <summary>
        /// Joins a folder and a file name into a path that holds no invalid characters (see StringUtils).
        /// </summary>
        public static string CreateValidPath(string folderPath, string fileName)
        {
            return Common.StringUtils.CreateValidPath(folderPath, fileName);
        }

        /// <summary>
        /// Deletes a file, or a directory with its content; errors are ignored.
        /// </summary>
        public static void DeleteQuietly(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                else if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception)
            {
                // Quiet by contract.
            }
        }

        public static bool IsFileCanBeRead(string path)
        {
            try
            {
                using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
