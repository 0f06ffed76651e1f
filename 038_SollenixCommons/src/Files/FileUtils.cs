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
            SolleNix.Utils.Files.FileUtils.DeleteQuietly(path);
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

        public static void DeleteQuietly(string path)
        {
            DeleteQuetly(path);
        }

        public static void WriteQuietly(string path, string content)
        {
            WriteQuetly(path, content);
        }

        /// <summary>
        /// Whole content of the file, or null when it is missing or can't be read.
        /// </summary>
        public static byte[] ReadBytesQuietly(string path)
        {
            try
            {
                return File.Exists(path) ? File.ReadAllBytes(path) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Creates the file when it is missing, else sets its last write time to now.
        /// </summary>
        public static void Touch(string path) => SolleNix.Utils.Base.Files.FileUtils.Touch(path);

        /// <summary>
        /// False when the file is missing or another process holds it open against readers.
        /// </summary>
        public static bool IsFileCanBeRead(string path)
        {
            return SolleNix.Utils.Files.FileUtils.IsFileCanBeRead(path);
        }

        public static bool IsFileOlderThan(string path, DateTime date)
        {
            return GetFileLastWriteTime(path) < date;
        }

        /// <summary>
        /// Whether the file's content holds <paramref name="bytes"/> as a run; false when it can't be read.
        /// </summary>
        public static bool Contains(string path, byte[] bytes)
        {
            byte[] content = ReadBytesQuietly(path);
            if (content == null || bytes.Length == 0)
            {
                return content != null;
            }

            for (int start = 0; start <= content.Length - bytes.Length; start++)
            {
                int i = 0;
                while (i < bytes.Length && content[start + i] == bytes[i])
                {
                    i++;
                }

                if (i == bytes.Length)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// SHA-256 of the rest of the stream as lower-case hex.
        /// </summary>
        public static string GetSha256Hash(Stream stream)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        /// <summary>
        /// The last <paramref name="count"/> bytes of the file (all of a shorter file) as UTF-8 text; the file may be open for writing elsewhere.
        /// </summary>
        public static string ReadLastBytesFromFile(string path, int count)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                long start = Math.Max(0, stream.Length - count);
                stream.Seek(start, SeekOrigin.Begin);
                var buffer = new byte[stream.Length - start];
                int read = 0;
                while (read < buffer.Length)
                {
                    int n = stream.Read(buffer, read, buffer.Length - read);
                    if (n <= 0)
                    {
                        break;
                    }

                    read += n;
                }

                return Encoding.UTF8.GetString(buffer, 0, read);
            }
        }
    }
}
