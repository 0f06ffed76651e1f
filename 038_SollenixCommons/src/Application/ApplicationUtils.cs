/*
 * Collects facts about the running application. Versions come from the version resource of the
 * assembly that contains this class, identifiers come from the registry, and FileMetadata objects
 * describe library files in that assembly's folder. Each library metadata property builds its
 * object on first read and keeps it in a static field, and all of them share the cached Directory.
 * GetFullInfoAboutSubModules and AddTagsToCrashReport read those cached objects to build
 * diagnostic text and crash-report tags. The two dependency checks hand assemblies to
 * DependencyChecker and dispose each checker once its search ends.
 */
namespace Sollenix.Commons.Application
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;
    using SolleNix.Utils.Common;
    using SolleNix.Utils.DependencyChecker;
    using SolleNix.Utils.Files;

    public static class ApplicationUtils
    {
        /// <summary>
        /// Written on every read of ProductVersion. No member returns this stored value without
        /// first recomputing it.
        /// </summary>
        private static string _productVersion;

        /// <summary>
        /// Written on every read of ShownVersion, in the same way as _productVersion.
        /// </summary>
        private static string _shownProductVersion;

        /// <summary>
        /// Null until ProductName first gets a non-null name from the version resource, then kept
        /// for the life of the process.
        /// </summary>
        private static string _applicationName;

        /// <summary>
        /// Folder of the executing assembly, computed once by Directory. Every GetMetadata path is
        /// built from it.
        /// </summary>
        private static string _directory;

        /// <summary>
        /// This field and the FileMetadata fields below stay null until their matching property is
        /// first read, then hold that object. No lock guards them, so two first reads that run at
        /// the same time may each build an object, and the last one stored is kept.
        /// </summary>
        private static FileMetadata _sollenixUtilsFileMetadata;

        private static FileMetadata _sollenixUtilsUiFileMetadata;

        private static FileMetadata _sollenixUtilsUiPlatformDependentFileMetadata;

        private static FileMetadata _sollenixCorelibsFileMetadata;

        private static FileMetadata _sollenixCrashReporterFileMetadata;

        private static FileMetadata _sollenixDnslibsFileMetadata;

        private static FileMetadata _sollenixUpdaterFileMetadata;

        private static FileMetadata _sollenixUtilsBaseFileMetadata;

        private static FileMetadata _sollenixFlmFileMetadata;

        private static FileMetadata _sollenixSciterBaseApiMetadata;

        private static FileMetadata _sollenixSciterAdblockerMetadata;

        private static FileMetadata _sollenixCoreCommonFileMetadata;

        /// <summary>
        /// Names that CheckDependencyTreesForViolations passes to Assembly.Load, one at a time and
        /// in this order.
        /// </summary>
        private static readonly List<string> interestedAssemblies = new List<string>
                                                                        {
                                                                            hb.ie.bP(),
                                                                            hb.ie.CO(),
                                                                            hb.ie.GX()
                                                                        };

        public static string ProductVersion
        {
            get
            {
                // Reads the file's version resource again on every access; the result is not
                // cached.
                _productVersion = GetProductVersionFromFileMeta();
                // The key from hb.ie.Gk() and the file version both go to
                // DeveloperConfigUtils.GetConfigPropertyValue, and its result is returned.
                // ShownVersion passes the same key, so one config entry affects both properties.
                return DeveloperConfigUtils.GetConfigPropertyValue(hb.ie.Gk(), _productVersion);
            }
        }

        /// <summary>
        /// Uses FileVersion, not ProductVersion, from the version resource of the assembly that
        /// holds this code. That assembly need not be the process's entry executable.
        /// </summary>
        public static string GetProductVersionFromFileMeta()
        {
            string appLocation = Assembly.GetExecutingAssembly().Location;

            var info = FileVersionInfo.GetVersionInfo(appLocation);
            return info.FileVersion;
        }

        /// <summary>
        /// Is Tunnel Driver Interface allowed
        /// </summary>
        public static bool IsTdiAllowed
        {
            get
            {
                // The architecture is read before the store check, even though a store build
                // returns false whatever the architecture is.
                SolleNix.Utils.Base.DriverInstaller.ArchitectureLocal osArchitecture = WindowsTools.GetOsArchitecture();

                if (IsMsStoreBuild())
                {
                    // Don't install TDI driver in MS Store build
                    return false;
                }

                // Only x86 and amd64 allow the driver. Every other ArchitectureLocal value returns
                // false.
                return osArchitecture == SolleNix.Utils.Base.DriverInstaller.ArchitectureLocal.x86
                       || osArchitecture == SolleNix.Utils.Base.DriverInstaller.ArchitectureLocal.amd64;
            }
        }

        public static FileMetadata SollenixUtilsFileMetadata
        {
            get
            {
                // The file name from hb.ie.GL() is resolved against Directory by GetMetadata. The
                // ?? assignment builds the object once and then returns the same instance.
                return _sollenixUtilsFileMetadata ?? (_sollenixUtilsFileMetadata = GetMetadata(hb.ie.GL()));
            }
        }

        public static FileMetadata SollenixUtilsUiMetadata
        {
            get
            {
                return _sollenixUtilsUiFileMetadata
                       ?? (_sollenixUtilsUiFileMetadata = GetMetadata(hb.ie.Gl()));
            }
        }

        public static FileMetadata SollenixUtilsUiPlatformDependentFileMetadata
        {
            get
            {
                return _sollenixUtilsUiPlatformDependentFileMetadata
                       ?? (_sollenixUtilsUiPlatformDependentFileMetadata =
                               GetMetadata(hb.ie.GM()));
            }
        }

        public static FileMetadata SollenixCorelibsFileMetadata
        {
            get
            {
                return _sollenixCorelibsFileMetadata
                       ?? (_sollenixCorelibsFileMetadata = GetMetadata(hb.ie.Gm()));
            }
        }

        public static FileMetadata SollenixDnslibsFileMetadata
        {
            get
            {
                return _sollenixDnslibsFileMetadata
                       ?? (_sollenixDnslibsFileMetadata = GetMetadata(hb.ie.GN()));
            }
        }

        public static FileMetadata SollenixCrashReporterFileMetadata
        {
            get
            {
                return _sollenixCrashReporterFileMetadata
                       ?? (_sollenixCrashReporterFileMetadata = GetMetadata(hb.ie.Gn()));
            }
        }

        public static FileMetadata SollenixUpdaterFileMetadata
        {
            get
            {
                return _sollenixUpdaterFileMetadata
                       ?? (_sollenixUpdaterFileMetadata = GetMetadata(hb.ie.GO()));
            }
        }

        public static FileMetadata SollenixUtilsBaseFileMetadata
        {
            get
            {
                return _sollenixUtilsBaseFileMetadata
                       ?? (_sollenixUtilsBaseFileMetadata = GetMetadata(hb.ie.Go()));
            }
        }

        public static FileMetadata SollenixFlmFileMetadata
        {
            get
            {
                return _sollenixFlmFileMetadata ?? (_sollenixFlmFileMetadata = GetMetadata(hb.ie.GP()));
            }
        }

        public static FileMetadata SollenixSciterBaseApiMetadata
        {
            get
            {
                return _sollenixSciterBaseApiMetadata
                       ?? (_sollenixSciterBaseApiMetadata = GetMetadata(hb.ie.Gp()));
            }
        }

        public static FileMetadata SollenixSciterAdblockerMetadata
        {
            get
            {
                return _sollenixSciterAdblockerMetadata
                       ?? (_sollenixSciterAdblockerMetadata = GetMetadata(hb.ie.GQ()));
            }
        }

        /// <summary>
        /// Private, so within this class only GetFullInfoAboutSubModules reads it.
        /// </summary>
        private static FileMetadata SollenixCoreCommonFileMetadata
        {
            get
            {
                return _sollenixCoreCommonFileMetadata
                       ?? (_sollenixCoreCommonFileMetadata = GetMetadata(hb.ie.Gq()));
            }
        }

        private static string Directory
        {
            get
            {
                // Path.GetDirectoryName removes the file name from the assembly location, so every
                // library file is looked up in the same folder as this assembly.
                return _directory ?? (_directory = Path.GetDirectoryName(ApplicationLocation));
            }
        }

        private static FileMetadata GetMetadata(string filename)
        {
            // Path.Combine joins the folder and the name. If the name is an absolute path,
            // Path.Combine returns the name and ignores the folder.
            return new FileMetadata(Path.Combine(Directory, filename));
        }

        public static string ShownVersion
        {
            get
            {
                // Reads the ProductVersion field of the version resource, while the ProductVersion
                // property reads FileVersion. When a file carries two different strings in those
                // fields, the two properties differ.
                _shownProductVersion = FileVersionInfo.GetVersionInfo(ApplicationLocation).ProductVersion;
                return DeveloperConfigUtils.GetConfigPropertyValue(hb.ie.Gk(), _shownProductVersion);
            }
        }

        private static string ApplicationLocation
        {
            get
            {
                return Assembly.GetExecutingAssembly().Location;
            }
        }

        public static string ApplicationId
        {
            get
            {
                // Reads the registry on every access, with string.Empty as the default argument.
                return RegistryUtils.GetValue(
                    RegistryConstants.SOLLENIX_REG_KEY,
                    hb.ie.GR(),
                    string.Empty);
            }
        }

        public static string AffiliateId
        {
            get
            {
                return RegistryUtils.GetValue(
                    RegistryConstants.SOLLENIX_REG_KEY,
                    hb.ie.Gr(),
                    string.Empty);
            }
        }

        /// <summary>
        /// Checks MS Store Build
        /// </summary>
        /// <returns>True if MS Store Build</returns>
        public static bool IsMsStoreBuild()
        {
            // AffiliateId is not cached, so each call reads the registry again. The comparison
            // ignores case.
            return AffiliateId.EqualsIgnoreCase(hb.ie.GS());
        }

        public static string ProductName
        {
            get
            {
                // The cache holds only a non-null name. If the version resource has no product
                // name, the resource is read again on every access.
                if (_applicationName == null)
                {
                    _applicationName = FileVersionInfo.GetVersionInfo(ApplicationLocation).ProductName;
                }

                return _applicationName;
            }
        }

        /// <summary>
        /// Output order: a header, ProductVersion, ShownVersion, ten FileMetadata lines, one line
        /// per validation result, then the Windows version. SollenixSciterBaseApiMetadata and
        /// SollenixSciterAdblockerMetadata are not part of this text.
        /// </summary>
        public static string GetFullInfoAboutSubModules()
        {
            var sb = new StringBuilder();
            sb.AppendFormat(hb.ie.Gs(), Environment.NewLine);
            // The ProductVersion and ShownVersion reads here each open the version resource and
            // query the developer config again.
            sb.AppendFormat(hb.ie.GT(), ApplicationUtils.ProductVersion, Environment.NewLine);
            sb.AppendFormat(hb.ie.Gt(), ApplicationUtils.ShownVersion, Environment.NewLine);
            sb.AppendLine(SollenixUtilsFileMetadata.ToString());
            sb.AppendLine(SollenixUtilsUiMetadata.ToString());
            sb.AppendLine(SollenixUtilsUiPlatformDependentFileMetadata.ToString());
            sb.AppendLine(SollenixUtilsBaseFileMetadata.ToString());
            sb.AppendLine(SollenixUpdaterFileMetadata.ToString());
            sb.AppendLine(SollenixCrashReporterFileMetadata.ToString());
            sb.AppendLine(SollenixCorelibsFileMetadata.ToString());
            sb.AppendLine(SollenixDnslibsFileMetadata.ToString());
            sb.AppendLine(SollenixFlmFileMetadata.ToString());
            sb.AppendLine(SollenixCoreCommonFileMetadata.ToString());

            // Each result is written as its key, the separator from hb.ie.EB(), then its value, in
            // the order MetadataValidator returns them.
            foreach (KeyValuePair<string, string> validationResult in MetadataValidator.ValidateMetadataVersions())
            {
                sb.AppendLine(validationResult.Key + hb.ie.EB() + validationResult.Value);
            }

            sb.AppendFormat(hb.ie.GU(), WindowsTools.GetWindowsVersionWithOsName());

            return sb.ToString();
        }

        /// <summary>
        /// Add tags to crash report dictionary
        /// </summary>
        /// <param name="tags">Tags dictionary</param>
        public static void AddTagsToCrashReport(Dictionary<string, string> tags)
        {
            if (tags == null)
            {
                tags = new Dictionary<string, string>();
            }

            // Dictionary.Add throws ArgumentException when a key is already present, so calling
            // this twice with the same dictionary fails on the first repeated tag.
            tags.Add(hb.ie.Gu(), SollenixCorelibsFileMetadata.Version);
            tags.Add(hb.ie.GV(), SollenixDnslibsFileMetadata.Version);
            tags.Add(hb.ie.Gv(), SollenixUtilsFileMetadata.Version);
            tags.Add(hb.ie.GW(), SollenixCrashReporterFileMetadata.Version);
        }

        /// <summary>
        /// Check some important assemblies for any conflicts in dependency tree
        /// </summary>
        public static void CheckDependencyTreesForViolations()
        {
            // Select runs lazily, so each assembly is loaded just before it is checked. An
            // exception from Assembly.Load or from a checker ends the loop, and later assemblies
            // go unchecked.
            foreach (Assembly assembly in interestedAssemblies.Select(Assembly.Load))
            {
                // The using block disposes each checker before the next assembly is loaded, even
                // when the search throws.
                using (var checker = new DependencyChecker(assembly))
                {
                    checker.SearchConflictsInDependencyTree();
                }
            }
        }

        /// <summary>
        /// Method CheckCurrentAssemblyDependencyTree.
        /// </summary>
        public static void CheckCurrentAssemblyDependencyTree()
        {
            try
            {
                using (var checker = new DependencyChecker(null))
                {
                    checker.SearchConflictsInDependencyTree();
                }
            }
            catch (DependencyViolationException ex)
            {
                // Only DependencyViolationException is logged here. The bare throw rethrows it
                // with its original stack trace, and other exception types pass through without
                // being logged.
                Logger.Error(hb.ie.Gw(), ex);
                throw;
            }
        }
    }
}
