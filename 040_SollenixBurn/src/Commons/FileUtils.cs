using System;
using System.IO;
using System.Text;

namespace Sollenix.Burn.Commons
{
    public static class FileUtils
    {
        /// <summary>
        /// Deletes file and return a value that indicates is a file deletetd or not.
        /// </summary>
        /// <param name="path">Path to file.</param>
        /// <returns>A value that indicates is a file deletetd or not.</returns>
        public static bool DeleteQuietly(string path)
        {
            try
            {
                if ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    Directory.Delete(path, true);
                }
                else
                {
                    File.Delete(path);
                }
                return true;
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error deleting {0}: {1}", path, ex);
            }
            return false;
        }

        /// <summary>
        /// Updates the last write time of the file or creates an empty file.
        /// </summary>
        /// <param name="path">Path to file.</param>
        public static void Touch(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.SetLastWriteTimeUtc(path, DateTime.UtcNow);
                }
                else
                {
                    File.WriteAllText(path, string.Empty);
                }
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error touching file {0}: {1}", path, ex);
            }
        }

        /// <summary>
        /// Reads the file as byte array.
        /// </summary>
        /// <param name="pathToFile">The file path.</param>
        /// <returns>File bytes.</returns>
        public static byte[] ReadFileAllBytesInUse(string pathToFile)
        {
            try
            {
                using (BinaryReader binReader = new BinaryReader(new FileStream(pathToFile, FileMode.Open, FileAccess.Read)))
                {
                    long length = new FileInfo(pathToFile).Length;
                    return binReader.ReadBytes((int)length);
                }
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on read bytes from file: {0}, error: {1}.", pathToFile, ex);
                return null;
            }
        }

        /// <summary>
        /// Reads the UTF file as string.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <param name="count">Count.</param>
        /// <returns>File text.</returns>
        public static string ReadLastBytesFromFile(string path, int count)
        {
            if (count <= 0)
            {
                throw new ArgumentException("Count can't be less or equal than zero");
            }

            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (fs.Length == 0)
                    {
                        return string.Empty;
                    }

                    if (fs.Length < count)
                    {
                        count = (int)fs.Length;
                    }

                    var bytes = new byte[count];
                    fs.Seek(-count, SeekOrigin.End);
                    fs.Read(bytes, 0, count);
                    return Encoding.UTF8.GetString(bytes);
                }
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Can't read last {0} bytes from {1}\n Error:{2}", count, path, ex);
            }

            return null;
        }

        /// <summary>
        /// Reads the file as string.
        /// </summary>
        /// <param name="pathToFile">The file path.</param>
        /// <returns>File text.</returns>
        public static string ReadFileAllTextInUse(string pathToFile)
        {
            /*http://msdn.microsoft.com/ru-ru/library/system.io.filemode.aspx
             * Two sharing options:
             * FileShare.ReadWrite – Any subsequent opening of the file for reading or writing will succeed.
             * FileShare.Read – Restricts sharing for writing, any subsequent opening of the file for writing will fail*/
            var buffer = new StringBuilder();
            try
            {
                using (var fileStream = File.Open(pathToFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var readTextStream = new StreamReader(fileStream))
                    {
                        while (!readTextStream.EndOfStream)
                        {
                            var str = readTextStream.ReadLine();
                            buffer.AppendLine(str);
                        }
                    }
                }

                return buffer.ToString();
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on read from file: {0}, error: {1}.", pathToFile, ex);
                return string.Empty;
            }
        }
    }
}
