using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using SolleNix.Utils.Base.Logging;

namespace SolleNix.Utils.Base.Files;

public static class FileUtils
{
    /// <summary>
    /// Clears log files in specified location.
    /// </summary>
    /// <param name="location">Files directory.</param>
    /// <param name="storeDays">How many days files are stored.</param>
    public static void ClearFiles(string location, int storeDays)
    {
        try
        {
            var files = Directory.GetFiles(location);
            var filesToDelete = new List<string>();
            foreach (var file in files)
            {
                var time = GetFileLastWriteTime(file);
                // Compared as fractional days, so with 3 a file is deleted only when older than 72
                // hours.
                if (DateTime.Now.Subtract(time).TotalDays > storeDays)
                {
                    filesToDelete.Add(file);
                }
            }

            foreach (var fileToDelete in filesToDelete)
            {
                try
                {
                    // Clearing read-only lets File.Delete remove such files as well.
                    File.SetAttributes(fileToDelete, FileAttributes.Normal);
                    File.Delete(fileToDelete);
                }
                catch (Exception ex)
                {
                    Logger.Verbose("Cannot delete {0} due to {1}", fileToDelete, ex.Message);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Warn("Error while clearing logs {0}", ex);
        }
    }

    /// <summary>
    /// Deletes a file, or a directory with its content; errors are ignored.
    /// </summary>
    public static void DeleteQuietly(string path) => SolleNix.Utils.Files.FileUtils.DeleteQuietly(path);

    /// <summary>
    /// SolleNix.Utils.Files.FileUtils.IsFileCanBeRead and CreateValidPath under the name the settings import and
    /// export import.
    /// </summary>
    public static bool IsFileCanBeRead(string path) => SolleNix.Utils.Files.FileUtils.IsFileCanBeRead(path);

    public static string CreateValidPath(string folderPath, string fileName) => SolleNix.Utils.Files.FileUtils.CreateValidPath(folderPath, fileName);

    /// <summary>
    /// Copies a text file (a log) with the users' folders masked: the pattern and the mask the service's
    /// settings links strip (SettingsUrlGeneratorBase). Errors are logged and ignored.
    /// </summary>
    public static void StripSensitiveInfoInFile(string sourcePath, string targetPath)
    {
        try
        {
            string text;
            using (var stream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }

            File.WriteAllText(targetPath, Regex.Replace(text, @"[A-Z]:\\Users\\[^\\]+", "sensitive_data", RegexOptions.IgnoreCase));
        }
        catch (Exception e)
        {
            Logger.Warn("Cannot copy {0}: {1}", sourcePath, e.Message);
        }
    }

    /// <summary>
    /// Writes the text to the file, replacing it; errors are logged and ignored.
    /// </summary>
    public static void WriteQuietly(string path, string text)
    {
        try
        {
            File.WriteAllText(path, text);
        }
        catch (Exception e)
        {
            Logger.Warn("Cannot write {0}: {1}", path, e.Message);
        }
    }

    /// <summary>
    /// The file's text, or null when it can't be read; errors are logged and ignored.
    /// </summary>
    public static string? ReadQuietly(string path)
    {
        try
        {
            return File.ReadAllText(path);
        }
        catch (Exception e)
        {
            Logger.Warn("Cannot read {0}: {1}", path, e.Message);
            return null;
        }
    }

    /// <summary>
    /// The file's lines, or none when it can't be read; errors are logged and ignored.
    /// </summary>
    public static string[] ReadAllLinesQuietly(string path)
    {
        try
        {
            return File.ReadAllLines(path);
        }
        catch (Exception e)
        {
            Logger.Warn("Cannot read {0}: {1}", path, e.Message);
            return new string[0];
        }
    }

    /// <summary>
    /// Creates the file when it is missing, else sets its last write time to now.
    /// </summary>
    public static void Touch(string path)
    {
        if (File.Exists(path))
        {
            File.SetLastWriteTime(path, DateTime.Now);
            return;
        }

        File.WriteAllBytes(path, new byte[0]);
    }

    /// <summary>
    /// Copies a file over the destination; errors are logged and ignored.
    /// </summary>
    public static void CopyQuietly(string sourcePath, string destinationPath)
    {
        try
        {
            File.Copy(sourcePath, destinationPath, true);
        }
        catch (Exception ex)
        {
            Logger.QuietWarn(ex, "Cannot copy {0} to {1}", sourcePath, destinationPath);
        }
    }

    /// <summary>
    /// Deletes the files matching the pattern in the directory that are older than the given days; errors are ignored.
    /// </summary>
    public static void RemoveOldFilesQuietly(string searchPattern, string directory, int storeDays)
    {
        try
        {
            foreach (var file in Directory.GetFiles(directory, searchPattern))
            {
                if (DateTime.Now.Subtract(GetFileLastWriteTime(file)).TotalDays > storeDays)
                {
                    DeleteQuietly(file);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.QuietWarn(ex, "Error while removing old files {0} in {1}", searchPattern, directory);
        }
    }

    /// <summary>
    /// Reads the file as byte array, also while another process holds it open; null on failure.
    /// </summary>
    /// <param name="pathToFile">The file path.</param>
    /// <returns>File bytes.</returns>
    public static byte[]? ReadFileAllBytesInUse(string pathToFile)
    {
        try
        {
            using var stream = new FileStream(pathToFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using var reader = new BinaryReader(stream);
            return reader.ReadBytes((int)stream.Length);
        }
        catch (Exception ex)
        {
            Logger.QuietWarn(ex, "Error on read bytes from file: {0}", pathToFile);
            return null;
        }
    }

    /// <summary>
    /// Gets file last change time.
    /// </summary>
    /// <param name="path">Path to file.</param>
    /// <returns>Time in format DateTime.</returns>
    private static DateTime GetFileLastWriteTime(string path)
    {
        try
        {
            var fileInfo = new FileInfo(path);
            return fileInfo.LastWriteTime;
        }
        catch (Exception ex)
        {
            Logger.QuietWarn(ex, "Error getting time for file {0}", path);
        }

        // On failure MaxValue gives a negative age, so the file is kept.
        return DateTime.MaxValue;
    }

    /// <summary>
    /// Meta (executable name, description, product) of the file at the path; a missing file gives its names only.
    /// </summary>
    public static SolleNix.Utils.Windows.ProcessMeta GetFileMeta(string path) => new SolleNix.Utils.Windows.ProcessMeta(path);
    /// <summary>
    /// Whether the path names a directory; throws FileNotFoundException (or DirectoryNotFoundException) when nothing is there.
    /// </summary>
    /// <summary>
    /// True when the file is not valid UTF-8 text, i.e. it is read as the single-byte windows-1251 encoding.
    /// </summary>
    public static bool IsWindows1251(string path)
    {
        try
        {
            new System.Text.UTF8Encoding(false, true).GetString(File.ReadAllBytes(path));
            return false;
        }
        catch (System.Text.DecoderFallbackException)
        {
            return true;
        }
    }

    public static bool IsDirectory(string path) => (File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory;

    /// <summary>
    /// Clears the read-only and hidden attributes of the file; true when the file had one of them and it was cleared.
    /// </summary>
    public static bool TryFixReadOnlyOrHiddenFile(string? path)
    {
        try
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }

            var attributes = File.GetAttributes(path);
            const FileAttributes readOnlyOrHidden = FileAttributes.ReadOnly | FileAttributes.Hidden;
            if ((attributes & readOnlyOrHidden) == 0)
            {
                return false;
            }

            File.SetAttributes(path, attributes & ~readOnlyOrHidden);
            return true;
        }
        catch (Exception ex)
        {
            Logger.Warn("Cannot fix the attributes of {0}: {1}", path, ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Whether the file holds binary data: a NUL byte among its first 8000 bytes, which text files have not.
    /// </summary>
    public static bool IsBinaryFile(string path)
    {
        using var stream = File.OpenRead(path);
        var buffer = new byte[8000];
        int read = stream.Read(buffer, 0, buffer.Length);
        return Array.IndexOf(buffer, (byte)0, 0, read) >= 0;
    }
}
