using System;
using System.IO;
using System.Text;

namespace Sollenix.Commons.Files
{
    /// <summary>
    /// File helpers whose "quiet" members swallow I/O errors: the callers (log cleanup, the locale
    /// file) treat a file that can't be read, written or deleted as absent.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// Last write time of the file; <see cref="DateTime.MinValue"/> when it can't be read.
        /// </summary>
        public static DateTime GetFileLastWriteTime(string path)
        {
            try
            {
                return File.GetLastWriteTime(path);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Deletes a file, or a directory with its content; errors are ignored.
        /// </summary>
        public static void DeleteQuetly(string path)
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

        /// <summary>
        /// Whole text of the file (UTF-8), or null when it is missing or can't be read.
        /// </summary>
        public static string ReadQuietly(string path)
        {
            try
            {
                return File.Exists(path) ? File.ReadAllText(path, Encoding.UTF8) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Replaces the file's text (UTF-8), creating its directory; errors are ignored.
        /// </summary>
        public static void WriteQuetly(string path, string content)
        {
            try
            {
                string directory = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                File.WriteAllText(path, content ?? string.Empty, Encoding.UTF8);
            }
            catch (Exception)
            {
                // Quiet by contract.
            }
        }

        /// <summary>
        /// Base64 of the file's MD5 digest, the form of the HTTP Content-MD5 header the downloader checks against.
        /// </summary>
        public static string GetFileChecksum(string path)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (var stream = File.OpenRead(path))
            {
                return Convert.ToBase64String(md5.ComputeHash(stream));
            }
        }
    }
}
