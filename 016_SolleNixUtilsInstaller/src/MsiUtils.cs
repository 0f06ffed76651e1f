/*
 * Finds the most recently written .ipi file in the Windows Installer folder, extracts the first
 * .msi or .msp path from its UTF-16 text, and summarizes that package's version resource as one
 * string. The three methods share no state apart from the read-only extension list, but they
 * chain: GetCurrentIpiPath feeds GetMsiPathFromIpi, whose result feeds GetProductInfoFromMsi. Each
 * method logs and returns null on missing input or any exception instead of throwing, so callers
 * must check for null between steps.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

using SolleNix.Utils.Files;
using SolleNix.Utils.Logging;

namespace SolleNix.Utils.Installer
{
    public static class MsiUtils
    {
        /// <summary>
        /// Order matters: ".msi" is tried before ".msp", so text containing both yields the .msi
        /// path even when the .msp appears earlier.
        /// </summary>
        private static readonly string[] SEARCHED_EXTENSIONS = { ".msi", ".msp" };

        public static string GetCurrentIpiPath()
        {
            try
            {
                string windir = Environment.GetEnvironmentVariable("windir");
                if (string.IsNullOrEmpty(windir))
                {
                    Logger.Info("Can't detect windir location.");
                    return null;
                }

                // If the Installer folder is missing, GetFiles throws and the catch below turns
                // that into a null result.
                string[] files = Directory.GetFiles(Path.Combine(windir, "Installer"), "*.ipi");
                string selectedFile = null;
                // Starting at MinValue lets any real file win; the strict comparison keeps the
                // first enumerated file on equal timestamps.
                DateTime time = DateTime.MinValue;

                foreach (string file in files)
                {
                    FileInfo fileInfo = new FileInfo(file);
                    DateTime fileTime = fileInfo.LastWriteTime;
                    if (fileTime > time)
                    {
                        time = fileTime;
                        selectedFile = file;
                    }
                }

                // Stays null when the folder holds no .ipi files.
                return selectedFile;
            }
            catch (Exception ex)
            {
                Logger.Info("Error on try to get current ipi file: {0}.", ex);
                return null;
            }
        }

        public static string GetMsiPathFromIpi(string ipiFilePath)
        {
            try
            {
                if (!File.Exists(ipiFilePath))
                {
                    Logger.Info("Ipi file does not exist.");
                    return null;
                }

                byte[] data = FileUtils.ReadFileAllBytesInUse(ipiFilePath);

                // A null read skips parsing and falls through to the null return.
                if (data != null)
                {
                    string text = Encoding.Unicode.GetString(data); // ipi files are saved in 'Unicode' encoding

                    foreach (string searchedExtension in SEARCHED_EXTENSIONS)
                    {
                        int start = text.IndexOf(searchedExtension, StringComparison.Ordinal);
                        // Index 0 is rejected because a drive letter and colon must come before
                        // the extension.
                        if (start > 0)
                        {
                            // msi file always begin from "C:"
                            int first = text.LastIndexOf(":", start, StringComparison.Ordinal) - 1;
                            // The backward search finds the nearest colon before the extension,
                            // and minus one steps back to the drive letter. For "xxC:\a.msi",
                            // start is 6 and the colon is at 3, so first is 2 and the length is
                            // 6+4-2=8, giving "C:\a.msi". With no colon, LastIndexOf gives -1 and
                            // first becomes -2, so the method returns null.
                            if (first <= 0)
                            {
                                Logger.Info("Can't detect msi or msp path.");
                                return null;
                            }
                            return text.Substring(first, start + searchedExtension.Length - first);
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                Logger.Info("Can't get msi path from ipi: {0}.", ex);
                return null;
            }
        }

        public static string GetProductInfoFromMsi(string msiPath)
        {
            try
            {
                if (!File.Exists(msiPath))
                {
                    Logger.Info("Msi file does not exist.");
                    return null;
                }

                // Empty fields are skipped by the checks below, so a file with no version strings
                // yields only the path.
                var info = FileVersionInfo.GetVersionInfo(msiPath);

                StringBuilder builder = new StringBuilder();
                // Later fields are appended with a "; " prefix, giving one line such as "File
                // path: C:\a.msi; Product name: X".
                builder.AppendFormat("File path: {0}", msiPath);

                if (!string.IsNullOrEmpty(info.CompanyName)) { builder.AppendFormat("; Company name: {0}", info.CompanyName); }
                if (!string.IsNullOrEmpty(info.ProductName)) { builder.AppendFormat("; Product name: {0}", info.ProductName); }
                if (!string.IsNullOrEmpty(info.FileVersion)) { builder.AppendFormat("; File version: {0}", info.FileVersion); }
                if (!string.IsNullOrEmpty(info.ProductVersion)) { builder.AppendFormat("; Product version: {0}", info.ProductVersion); }
                if (!string.IsNullOrEmpty(info.FileDescription)) { builder.AppendFormat("; File description: {0}", info.FileDescription); }
                if (!string.IsNullOrEmpty(info.Comments)) { builder.AppendFormat("; Comments: {0}", info.Comments); }
                if (!string.IsNullOrEmpty(info.InternalName)) { builder.AppendFormat("; InternalName: {0}", info.InternalName); }
                if (!string.IsNullOrEmpty(info.OriginalFilename)) { builder.AppendFormat("; OriginalFilename: {0}", info.OriginalFilename); }
                if (!string.IsNullOrEmpty(info.LegalCopyright)) { builder.AppendFormat("; LegalCopyright: {0}", info.LegalCopyright); }
                if (!string.IsNullOrEmpty(info.LegalTrademarks)) { builder.AppendFormat("; LegalTrademarks: {0}", info.LegalTrademarks); }

                return builder.ToString();
            }
            catch (Exception ex)
            {
                Logger.Info("Can't get product info from msi: {0}.", ex);
                return null;
            }
        }
    }
}
