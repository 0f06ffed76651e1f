using System.Collections.Generic;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.Commons.Application
{
    /// <summary>
    /// Validates metadata versions against actual file versions for all libraries
    /// </summary>
    public static class MetadataValidator
    {
        #region Constants

        /// <summary>
        /// Validation status values
        /// </summary>
        public const string VALIDATION_STATUS_OK = "OK";
        public const string VALIDATION_STATUS_MISMATCH = "MISMATCH";
        public const string VALIDATION_STATUS_SKIP = "SKIP";

        /// <summary>
        /// Skip reason constants
        /// </summary>
        public const string SKIP_REASON_METADATA_NOT_SET = "Metadata version not set";
        public const string SKIP_REASON_FILE_NOT_AVAILABLE = "File version not available";

        /// <summary>
        /// Default version value when metadata is not set
        /// </summary>
        public const string DEFAULT_VERSION = "0.0.0.0";

        /// <summary>
        /// Version source names used in log messages
        /// </summary>
        private const string METADATA_VERSION_SOURCE = "metadata";
        private const string FILE_VERSION_SOURCE = "file";

        /// <summary>
        /// Library name constants
        /// </summary>
        public const string LIBRARY_CORELIBS = "CoreLibs";
        public const string LIBRARY_DNSLIBS = "DnsLibs";
        public const string LIBRARY_UTILS = "Utils";
        public const string LIBRARY_UTILS_BASE = "Utils.Base";
        public const string LIBRARY_UTILS_UI = "Utils.UI";
        public const string LIBRARY_UTILS_UI_PLATFORM_DEPENDENT = "Utils.UI.PlatformDependent";
        public const string LIBRARY_CRASH_REPORTER = "CrashReporter";
        public const string LIBRARY_UPDATER = "Updater";
        public const string LIBRARY_FILTER_LIST_MANAGER = "FilterListManager";
        public const string LIBRARY_SCITER_ADBLOCKER_MANAGER = "Adblocker";
        public const string LIBRARY_SCITER_BASE_API_MANAGER = "BaseApi";
        #endregion

        #region Private fields

        /// <summary>
        /// All libraries to validate, defined using LibrariesMetadata and ApplicationUtils
        /// </summary>
        private static readonly List<LibraryValidationInfo> Libraries = new List<LibraryValidationInfo>
        {
            new LibraryValidationInfo(LIBRARY_CORELIBS, LibrariesMetadata.Instance.CoreLibsVersion, 
                                      ApplicationUtils.SollenixCorelibsFileMetadata.Version),
            new LibraryValidationInfo(LIBRARY_DNSLIBS, LibrariesMetadata.Instance.DnsLibsVersion, 
                                      ApplicationUtils.SollenixDnslibsFileMetadata.Version),
            new LibraryValidationInfo(LIBRARY_UTILS, LibrariesMetadata.Instance.UtilsVersion, 
                                      ApplicationUtils.SollenixUtilsFileMetadata.Version),
            new LibraryValidationInfo(LIBRARY_UTILS_BASE, LibrariesMetadata.Instance.UtilsBaseVersion, 
                                      ApplicationUtils.SollenixUtilsBaseFileMetadata.Version),
            new LibraryValidationInfo(LIBRARY_UTILS_UI, LibrariesMetadata.Instance.UtilsUiVersion, 
                                      ApplicationUtils.SollenixUtilsUiMetadata.Version),
            new LibraryValidationInfo(LIBRARY_UTILS_UI_PLATFORM_DEPENDENT, LibrariesMetadata.Instance.UtilsUiPlatformDependentVersion, 
                                      ApplicationUtils.SollenixUtilsUiPlatformDependentFileMetadata.Version),
            new LibraryValidationInfo(LIBRARY_CRASH_REPORTER, LibrariesMetadata.Instance.CrashReporterVersion, 
                                      ApplicationUtils.SollenixCrashReporterFileMetadata.Version),
            new LibraryValidationInfo(LIBRARY_UPDATER, LibrariesMetadata.Instance.UpdaterVersion, 
                                      ApplicationUtils.SollenixUpdaterFileMetadata.Version),
            new LibraryValidationInfo(LIBRARY_FILTER_LIST_MANAGER, LibrariesMetadata.Instance.FlmVersion, 
                                      ApplicationUtils.SollenixFlmFileMetadata.Version),
            new LibraryValidationInfo(LIBRARY_SCITER_ADBLOCKER_MANAGER, LibrariesMetadata.Instance.SciterAdblockerVersion,
                                      ApplicationUtils.SollenixSciterAdblockerMetadata.Version),
            new LibraryValidationInfo(LIBRARY_SCITER_BASE_API_MANAGER, LibrariesMetadata.Instance.SciterBaseApiVersion,
                                      ApplicationUtils.SollenixSciterBaseApiMetadata.Version)
        };

        #endregion

        #region Public methods

        /// <summary>
        /// Validates all library metadata versions against their actual file versions
        /// Validation logic:
        /// - If metadata version is empty or default("0.0.0.0"): "SKIP" with reason "Metadata version not set"
        /// - If file version is null/empty: "SKIP" with reason "File version not available"
        /// - If parsing fails: a warning is logged and "MISMATCH" is returned
        /// - If versions match: "OK"
        /// - If versions don't match: "MISMATCH"
        /// </summary>
        /// <returns>Dictionary with library name as key and validation result as value</returns>
        public static Dictionary<string, string> ValidateMetadataVersions()
        {
            Dictionary<string, string> validationResults = new Dictionary<string, string>();

            // Ensure LibrariesMetadata is initialized
            var _ = LibrariesMetadata.Instance;

            // Process each library
            foreach (var library in Libraries)
            {
                ProcessLibraryValidation(validationResults, library.LibraryName, 
                                        library.MetadataVersion, library.FileVersion);
            }

            return validationResults;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Processes validation for a single library
        /// </summary>
        private static void ProcessLibraryValidation(Dictionary<string, string> validationResults, 
                                                     string libraryName, 
                                                     string metadataVersion, 
                                                     string fileVersion)
        {
            // Skip if metadata version is not set (default version)
            if (string.IsNullOrEmpty(metadataVersion) || 
                StringUtils.Equals(metadataVersion, DEFAULT_VERSION))
            {
                validationResults[libraryName] = VALIDATION_STATUS_SKIP + ": " + SKIP_REASON_METADATA_NOT_SET;
                return;
            }

            // Skip if file version info is not available
            if (string.IsNullOrEmpty(fileVersion))
            {
                validationResults[libraryName] = VALIDATION_STATUS_SKIP + ": " + SKIP_REASON_FILE_NOT_AVAILABLE;
                return;
            }

            // Parse versions
            SemVer metadataSemVer = default;
            var metadataSuccess = SemVer.TryParse(metadataVersion, out metadataSemVer);

            SemVer fileSemVer = default;
            var fileSuccess = SemVer.TryParse(fileVersion, out fileSemVer);

            // If either fails to parse, warn and report a mismatch
            if (!metadataSuccess || !fileSuccess)
            {
                Logger.Warn("[{0}.{1}]: The '{2}' version '{3}' or '{4}' version '{5}' is not a valid SemVer. Proceeding with simple comparison.",
                            nameof(MetadataValidator), 
                            nameof(ValidateMetadataVersions), 
                            METADATA_VERSION_SOURCE, 
                            metadataVersion,
                            FILE_VERSION_SOURCE, 
                            fileVersion);
                validationResults[libraryName] = VALIDATION_STATUS_MISMATCH + ": " + metadataVersion + " vs " + fileVersion;
                return;
            }

            // Compare versions using only numeric components (excluding prerelease and metadata)
            var compareResult = metadataSemVer.CompareNumericComponents(fileSemVer);

            // Set validation result
            if (compareResult == 0)
            {
                validationResults[libraryName] = VALIDATION_STATUS_OK + ": " + metadataVersion + " matches " + fileVersion;
            }
            else
            {
                validationResults[libraryName] = VALIDATION_STATUS_MISMATCH + ": " + metadataVersion + " does not match " + fileVersion;
            }
        }

        #endregion
    }
}
