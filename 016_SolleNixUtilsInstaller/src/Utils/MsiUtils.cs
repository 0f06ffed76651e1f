/*
 * Locates and inspects Windows Installer files. It finds the newest .ipi file under the Windows
 * Installer folder, pulls the first .msi or .msp path out of an ipi's UTF-16 text, and formats a
 * file's version-resource fields into one line. The calls chain as GetCurrentIpiPath into
 * GetMsiPathFromIpi into GetProductInfoFromMsi. Each step returns null on a missing file or any
 * error, and the next step treats that null as a file that does not exist.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;

namespace SolleNix.Utils.Installer.Utils
{
    public static class MsiUtils
    {
        #region Public static methods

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

                // A missing Installer folder makes GetFiles throw, which is caught and returned as
                // null.
                string installerPath = Path.Combine(windir, "Installer");
                string[] files = Directory.GetFiles(installerPath, "*.ipi");

                string lastFilePath = null;
                var lastDate = DateTime.MinValue;
                foreach (var file in files)
                {
                    var fileInfo = new FileInfo(file);

                    DateTime lastWriteTime = fileInfo.LastWriteTime;
                    // The comparison is strictly greater, so among files with equal write times
                    // the first one enumerated is kept; with no files the result is null.
                    if (lastWriteTime > lastDate)
                    {
                        lastDate = lastWriteTime;
                        lastFilePath = file;
                    }
                }

                return lastFilePath;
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

                byte[] bytes = FileUtils.ReadFileAllBytesInUse(ipiFilePath);

                if (bytes != null)
                {
                    // Decoded as little-endian UTF-16, so the searches below only find paths
                    // stored in that encoding.
                    var content = Encoding.Unicode.GetString(bytes);

                    // .msi is tried before .msp, and the first extension found decides the result:
                    // if its path start can't be found, the method returns null without trying
                    // .msp.
                    foreach (var ext in SEARCHED_EXTENSIONS)
                    {
                        int msiEndIdx = content.IndexOf(ext, StringComparison.Ordinal);
                        // An absent extension, or one at index 0, counts as no match, since there
                        // would be nothing before it.
                        if (msiEndIdx > 0)
                        {
                            // Searches back from the extension to the last colon and steps one
                            // character left to take in the drive letter. For example, in
                            // ...C:\Setup\a.msi with the colon at 10 and .msi at 19, startIdx is 9
                            // and the substring covers 9 through 22, giving C:\Setup\a.msi. No
                            // colon gives -2, and the method returns null.
                            int startIdx = content.LastIndexOf(":", msiEndIdx, StringComparison.Ordinal) - 1;
                            if (startIdx <= 0)
                            {
                                Logger.Info("Can't detect msi or msp path.");
                                return null;
                            }

                            return content.Substring(startIdx, msiEndIdx + ext.Length - startIdx);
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

        #endregion

        #region Other methods

        public static string GetProductInfoFromMsi(string msiPath)
        {
            try
            {
                if (!File.Exists(msiPath))
                {
                    Logger.Info("Msi file does not exist.");
                    return null;
                }
                
                // For a file with no version resource the fields are empty, so the result may be
                // only the File path part.
                var versionInfo = FileVersionInfo.GetVersionInfo(msiPath);

                var result = new StringBuilder();
                // Builds File path: X followed by ; Name: value for each non-empty field, in this
                // fixed order.
                result.AppendFormat("File path: {0}", msiPath);
                if (!string.IsNullOrEmpty(versionInfo.CompanyName))
                    result.AppendFormat("; Company name: {0}", versionInfo.CompanyName);
                if (!string.IsNullOrEmpty(versionInfo.ProductName))
                    result.AppendFormat("; Product name: {0}", versionInfo.ProductName);
                if (!string.IsNullOrEmpty(versionInfo.FileVersion))
                    result.AppendFormat("; File version: {0}", versionInfo.FileVersion);
                if (!string.IsNullOrEmpty(versionInfo.ProductVersion))
                    result.AppendFormat("; Product version: {0}", versionInfo.ProductVersion);
                if (!string.IsNullOrEmpty(versionInfo.FileDescription))
                    result.AppendFormat("; File description: {0}", versionInfo.FileDescription);
                if (!string.IsNullOrEmpty(versionInfo.Comments))
                    result.AppendFormat("; Comments: {0}", versionInfo.Comments);
                if (!string.IsNullOrEmpty(versionInfo.InternalName))
                    result.AppendFormat("; InternalName: {0}", versionInfo.InternalName);
                if (!string.IsNullOrEmpty(versionInfo.OriginalFilename))
                    result.AppendFormat("; OriginalFilename: {0}", versionInfo.OriginalFilename);
                if (!string.IsNullOrEmpty(versionInfo.LegalCopyright))
                    result.AppendFormat("; LegalCopyright: {0}", versionInfo.LegalCopyright);
                if (!string.IsNullOrEmpty(versionInfo.LegalTrademarks))
                    result.AppendFormat("; LegalTrademarks: {0}", versionInfo.LegalTrademarks);

                return result.ToString();
            }
            catch (Exception ex)
            {
                Logger.Info("Can't get product info from msi: {0}.", ex);
                return null;
            }
        }

        #endregion

        #region Service fields

        private static readonly string[] SEARCHED_EXTENSIONS = new []{".msi", ".msp"};

        #endregion
    }
}
