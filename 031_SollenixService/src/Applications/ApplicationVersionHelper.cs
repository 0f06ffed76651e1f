using System;
using System.Diagnostics;
using System.IO;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.Service.Applications
{
    public static class ApplicationVersionHelper
    {
        public static string GetVersionFromFileMeta(string filePath)
        {
            // A directory, a path whose type cannot be determined, or a missing file gives an
            // empty string rather than an exception.
            if (!CheckPath(filePath))
            {
                return string.Empty;
            }

            var fileInfo = FileVersionInfo.GetVersionInfo(filePath);

            var version = GetFileVersion(fileInfo);

            // The product version is consulted only when the file version, including its numeric
            // fallback, is empty; e.g. a file with no FileVersion string and all file parts zero
            // goes on to ProductVersion.
            if(string.IsNullOrEmpty(version))
            {
                version = GetProductVersion(fileInfo);
            }

            return version;
        }

        private static bool CheckPath(string filePath)
        {
            try
            {
                // The directory check comes first and sits inside the try because it can throw;
                // any exception is logged and the path is treated as unusable.
                if (FileUtils.IsDirectory(filePath))
                {
                    Logger.Verbose("(AAO)(AAO_APP_CREATION_V) Path {0} is a directory. Getting app version can't be done.", filePath);
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.QuietWarn(e, "(AAO)(AAO_APP_CREATION_F) Unable to get filetype for this file {0}.", filePath);
                return false;
            }

            if (!File.Exists(filePath))
            {
                Logger.Verbose("(AAO)(AAO_APP_CREATION_V) File with path {0} doesn't exist. Getting app version can't be done.", filePath);
                return false;
            }

            return true;
        }

        private static string GetFileVersion(FileVersionInfo fileVersionInfo)
        {
            var version = fileVersionInfo.FileVersion;

            if (!string.IsNullOrEmpty(version))
            {
                return version;
            }

            Logger.Verbose("(AAO)(AAO_APP_CREATION_V) Unable to get file version info from {0}. We'll use app's filemeta-information to make it up.", fileVersionInfo.FileName);
            version = VersionFromFileMetaInfo(fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart, fileVersionInfo.FileBuildPart, fileVersionInfo.FilePrivatePart, fileVersionInfo.FileName); ;
            Logger.Verbose("(AAO)(AAO_APP_CREATION_V) Version found in app file metainfo for app {0} is \"{1}\".", fileVersionInfo.FileName, version);

            return version;
        }

        private static string VersionFromFileMetaInfo(int versionMajor, int versionMinor, int versionBuild, int versionPrivate, string fileName)
        {
            var version = string.Format("{0}.{1}.{2}.{3}", versionMajor, versionMinor, versionBuild, versionPrivate);

            // All four parts zero counts as no version and gives an empty string; for the file
            // version this sends GetVersionFromFileMeta on to the product version, and for the
            // product version it becomes the final result.
            if (StringUtils.Equals(version, "0.0.0.0"))
            {
                Logger.Verbose("(AAO)(AAO_APP_CREATION_V) File's metainfo from app {0} contains an empty file version of 0.0.0.0. We'll use an empty string.", fileName);
                return string.Empty;
            }

            return version;
        }

        private static string GetProductVersion(FileVersionInfo fileVersionInfo)
        {
            var version = fileVersionInfo.ProductVersion;

            if (!string.IsNullOrEmpty(version))
            {
                return version;
            }

            Logger.Verbose("(AAO)(AAO_APP_CREATION_V) Unable to get product version info from {0}. We'll use app's product version-metainformation to make it up.", fileVersionInfo.FileName);
            version = VersionFromFileMetaInfo(fileVersionInfo.ProductMajorPart, fileVersionInfo.ProductMinorPart, fileVersionInfo.ProductBuildPart, fileVersionInfo.ProductPrivatePart, fileVersionInfo.FileName); ;
            return version;
        }
    }
}
