/*
 * Checks at run time that the Sciter native library on disk matches the versions declared by the
 * two Sciter wrapper assemblies. It builds the DLL's four-part file version and compares it with
 * both metadata versions, reporting success only when both compare equal. Otherwise the caller's
 * flag decides between throwing SdkVersionMismatchException and logging an error, and the method
 * returns false.
 */
using System.Diagnostics;
using System.IO;
using Sollenix.UI.Exceptions;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.UI.Sciter
{
    public static class VersionChecker
    {
        private const string SCITER_DLL = "sciter.dll";
        private static readonly string NO_SCITER_DLL = $"There is no '{SCITER_DLL}' dll";

        public static bool CheckSdk(bool needToThrowException)
        {
            var sciterSdkVersion = SolleNix.Sciter.Adblocker.Metadata.SciterVersion;
            var sciterBaseApiVersion = SolleNix.Sciter.BaseApi.Metadata.SciterVersion;

            var dllPath = SolleNix.Sciter.BaseApi.DllProvider.SciterLibsDllProvider.Instance.LibsDllPath;

            // A missing DLL takes the same throw-or-log path as a mismatch, without reading any
            // version.
            if (!File.Exists(dllPath))
            {
                ThrownIfNeeded(NO_SCITER_DLL, needToThrowException);
                return false;
            }

            var libsRuntimeVersionInfo = FileVersionInfo.GetVersionInfo(dllPath);

            var sciterLibsRuntimeVersion = $"{libsRuntimeVersionInfo.FileMajorPart}.{libsRuntimeVersionInfo.FileMinorPart}.{libsRuntimeVersionInfo.FileBuildPart}.{libsRuntimeVersionInfo.FilePrivatePart}";

            var sciterAdblockerToRuntimeCompareResult =
                SolleNix.Utils.Application.VersionUtils.CompareVersions(sciterSdkVersion, sciterLibsRuntimeVersion);

            var sciterBaseApiToRuntimeCompareResult =
                SolleNix.Utils.Application.VersionUtils.CompareVersions(sciterBaseApiVersion, sciterLibsRuntimeVersion);

            // Both wrappers must match; one equal and one different result still fails.
            if (sciterAdblockerToRuntimeCompareResult == 0 && sciterBaseApiToRuntimeCompareResult == 0)
            {
                return true;
            }

            ThrownIfNeeded("Sciter versions are not equal. Sciter in libs version is " + sciterSdkVersion +
                           ". But runtime sciter version is " + sciterLibsRuntimeVersion +
                           ". We have no guarantees about the behavior of the sciter in this case. " +
                           "SciterBaseApi has version " + sciterBaseApiVersion, needToThrowException);
            
            return false;
        }

        /// <summary>
        /// When this throws, control never returns to CheckSdk, so its return false runs only in
        /// logging mode.
        /// </summary>
        private static void ThrownIfNeeded(string errorMessage, bool needToThrowException)
        {
            if (needToThrowException)
            {
                throw new SdkVersionMismatchException(errorMessage);
            }

            Logger.Error(errorMessage);
        }
    }
}
