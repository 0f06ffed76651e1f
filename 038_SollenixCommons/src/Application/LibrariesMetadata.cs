/*
 * Holds the version strings of bundled sub-modules and a build date, read by Json.NET from a
 * metadata file next to the executing assembly, and shares them through one lazily loaded instance
 * per process. Instance loads the file on its first read under a lock. ReadLibrariesMetadata never
 * throws: it returns an object whose values are all null when the file is missing, empty or
 * unreadable, and that object is kept for the rest of the process. GetFormattedMetadata and
 * GetMetadataDictionary render the same fifteen values as labeled lines or as key/value pairs.
 */
namespace Sollenix.Commons.Application
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using SolleNix.Utils.Base.Logging;
    using Newtonsoft.Json;

    public sealed class LibrariesMetadata
    {
        /// <summary>
        /// Set once, inside the lock in Instance, and never cleared.
        /// </summary>
        private static LibrariesMetadata instance;

        /// <summary>
        /// Lock object used only by Instance to serialize the first load.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Every public property maps to a snake_case JSON key through JsonProperty. Renaming a C#
        /// property leaves the file format unchanged, but editing an attribute string stops that
        /// value from being read from existing files. Json.NET fills the values through the public
        /// setters.
        /// </summary>
        private string corelibsVersion;

        /// <summary>
        /// Gets or sets the corelibs version.
        /// </summary>
        [JsonProperty("corelibs_version")]
        public string CoreLibsVersion
        {
            get
            {
                // Read by ApplicationUserAgent.Init. There a null or empty value makes Init log a
                // warning and use a fallback engine version.
                return corelibsVersion;
            }

            set
            {
                corelibsVersion = value;
            }
        }

        /// <summary>
        /// Holds whatever the dnslibs_version key contains. Nothing here checks its format.
        /// </summary>
        private string dnsLibsVersion;

        /// <summary>
        /// Gets or sets the dnslibs version.
        /// </summary>
        [JsonProperty("dnslibs_version")]
        public string DnsLibsVersion
        {
            get
            {
                return dnsLibsVersion;
            }

            set
            {
                dnsLibsVersion = value;
            }
        }

        /// <summary>
        /// Only this class uses the four Sciter values below, in GetFormattedMetadata and
        /// GetMetadataDictionary.
        /// </summary>
        private string sciterBaseApiVersion;

        /// <summary>
        /// Gets or sets the sciter base api version.
        /// </summary>
        [JsonProperty("sciter_base_api_version")]
        public string SciterBaseApiVersion
        {
            get
            {
                return sciterBaseApiVersion;
            }

            set
            {
                sciterBaseApiVersion = value;
            }
        }

        private string sciterAdblockerVersion;

        /// <summary>
        /// Gets or sets the sciter adblocker version.
        /// </summary>
        [JsonProperty("sciter_adblocker_version")]
        public string SciterAdblockerVersion
        {
            get
            {
                return sciterAdblockerVersion;
            }

            set
            {
                sciterAdblockerVersion = value;
            }
        }

        private string sciterSdkVersion;

        /// <summary>
        /// Gets or sets the sciter SDK version.
        /// </summary>
        [JsonProperty("sciter_sdk_version")]
        public string SciterSdkVersion
        {
            get
            {
                return sciterSdkVersion;
            }

            set
            {
                sciterSdkVersion = value;
            }
        }

        private string sciterFrontendVersion;

        /// <summary>
        /// Gets or sets the sciter frontend version.
        /// </summary>
        [JsonProperty("sciter_frontend_version")]
        public string SciterFrontendVersion
        {
            get
            {
                return sciterFrontendVersion;
            }

            set
            {
                sciterFrontendVersion = value;
            }
        }

        /// <summary>
        /// The field is named "Scheme" while the property and the JSON key say "schema". Only the
        /// JsonProperty string decides which key is read.
        /// </summary>
        private string sciterSchemeVersion;

        /// <summary>
        /// Gets or sets the sciter schema version.
        /// </summary>
        [JsonProperty("sciter_schema_version")]
        public string SciterSchemaVersion
        {
            get
            {
                return sciterSchemeVersion;
            }

            set
            {
                sciterSchemeVersion = value;
            }
        }

        /// <summary>
        /// Null when the file has no flm_version key.
        /// </summary>
        private string flmVersion;

        /// <summary>
        /// Gets or sets the flm version.
        /// </summary>
        [JsonProperty("flm_version")]
        public string FlmVersion
        {
            get
            {
                return flmVersion;
            }

            set
            {
                flmVersion = value;
            }
        }

        /// <summary>
        /// In GetMetadataDictionary its key comes from hb.ie.GW().
        /// ApplicationUtils.AddTagsToCrashReport uses the same call as the tag name for the crash
        /// reporter file version.
        /// </summary>
        private string crashReporterVersion;

        /// <summary>
        /// Gets or sets the crash reporter version.
        /// </summary>
        [JsonProperty("crash_reporter_version")]
        public string CrashReporterVersion
        {
            get
            {
                return crashReporterVersion;
            }

            set
            {
                crashReporterVersion = value;
            }
        }

        private string updaterVersion;

        /// <summary>
        /// Gets or sets the updater version.
        /// </summary>
        [JsonProperty("updater_version")]
        public string UpdaterVersion
        {
            get
            {
                return updaterVersion;
            }

            set
            {
                updaterVersion = value;
            }
        }

        /// <summary>
        /// In GetMetadataDictionary its key comes from hb.ie.Gv().
        /// ApplicationUtils.AddTagsToCrashReport uses the same call for the utils file version tag.
        /// </summary>
        private string utilsVersion;

        /// <summary>
        /// Gets or sets the utils version.
        /// </summary>
        [JsonProperty("utils_version")]
        public string UtilsVersion
        {
            get
            {
                return utilsVersion;
            }

            set
            {
                utilsVersion = value;
            }
        }

        private string utilsBaseVersion;

        /// <summary>
        /// Gets or sets the utils base version.
        /// </summary>
        [JsonProperty("utils_base_version")]
        public string UtilsBaseVersion
        {
            get
            {
                return utilsBaseVersion;
            }

            set
            {
                utilsBaseVersion = value;
            }
        }

        private string utilsUiVersion;

        /// <summary>
        /// Gets or sets the utils UI version.
        /// </summary>
        [JsonProperty("utils_ui_version")]
        public string UtilsUiVersion
        {
            get
            {
                return utilsUiVersion;
            }

            set
            {
                utilsUiVersion = value;
            }
        }

        private string utilsUiPlatformDependentVersion;

        /// <summary>
        /// Same pattern as the other values: a plain string read from the
        /// utils_ui_platform_dependent_version key.
        /// </summary>
        [JsonProperty("utils_ui_platform_dependent_version")]
        public string UtilsUiPlatformDependentVersion
        {
            get
            {
                return utilsUiPlatformDependentVersion;
            }

            set
            {
                utilsUiPlatformDependentVersion = value;
            }
        }

        /// <summary>
        /// Date of build.
        /// </summary>
        private string buildDate;

        /// <summary>
        /// Gets or sets the build date.
        /// </summary>
        [JsonProperty("build_date")]
        public string BuildDate
        {
            get
            {
                return buildDate;
            }

            set
            {
                buildDate = value;
            }
        }

        public static LibrariesMetadata Instance
        {
            get
            {
                // Fast path with no lock once loading has finished. It works because the stored
                // object is never null after the first load.
                if (instance != null)
                {
                    return instance;
                }

                // Only one thread at a time may reach ReadLibrariesMetadata.
                lock (SyncRoot)
                {
                    // Checked again inside the lock, because another thread may have finished
                    // loading between the first check and taking the lock. Without this check the
                    // file could be read twice.
                    if (instance == null)
                    {
                        // ReadLibrariesMetadata returns an object on every path, so a missing or
                        // broken file is cached as an all-null object and is not read again in
                        // this process.
                        instance = ReadLibrariesMetadata();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Method reads the generated libraries metadata file.
        /// </summary>
        /// <returns>Class, that contains metadata of sub-modules.</returns>
        private static LibrariesMetadata ReadLibrariesMetadata()
        {
            try
            {
                // The file name from hb.ie.GZ() is resolved against the folder of the assembly
                // that contains this class.
                string path = Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                    hb.ie.GZ());

                // A missing file is not logged. It yields an object whose values are all null.
                if (!File.Exists(path))
                {
                    return new LibrariesMetadata();
                }

                string json = File.ReadAllText(path);
                // Keys in the JSON that match no property are ignored under Json.NET's default
                // settings. Properties whose keys are absent stay null.
                var data = JsonConvert.DeserializeObject<LibrariesMetadata>(json);
                // DeserializeObject returns null for empty text or a JSON null literal, so a fresh
                // object takes its place.
                return data ?? new LibrariesMetadata();
            }
            catch (Exception ex)
            {
                // Any failure, whether from reading the file, the path calls or JSON parsing, is
                // logged through QuietWarn and swallowed.
                Logger.QuietWarn(ex, hb.ie.Gz());
                return new LibrariesMetadata();
            }
        }

        /// <summary>
        /// Method converts metadata to formatted string.
        /// </summary>
        /// <returns>Metadata as formatted string.</returns>
        public string GetFormattedMetadata()
        {
            // Each entry is a label followed by its value. A null value adds nothing to the line.
            // For example, a null CoreLibsVersion leaves the line as just the label from
            // hb.ie.gA().
            var result = new List<string>
                             {
                                 hb.ie.gA()
                                 + CoreLibsVersion,
                                 hb.ie.ga()
                                 + DnsLibsVersion,
                                 hb.ie.gB()
                                 + SciterBaseApiVersion,
                                 hb.ie.gb()
                                 + SciterAdblockerVersion,
                                 hb.ie.gC()
                                 + SciterSdkVersion,
                                 hb.ie.gc()
                                 + SciterFrontendVersion,
                                 hb.ie.gD()
                                 + SciterSchemaVersion,
                                 hb.ie.gd()
                                 + FlmVersion,
                                 hb.ie.gE()
                                 + CrashReporterVersion,
                                 hb.ie.ge()
                                 + UpdaterVersion,
                                 hb.ie.gF()
                                 + UtilsVersion,
                                 hb.ie.gf()
                                 + UtilsBaseVersion,
                                 hb.ie.gG()
                                 + UtilsUiVersion,
                                 hb.ie.gg()
                                 + UtilsUiPlatformDependentVersion,
                                 hb.ie.gH()
                                 + BuildDate
                             };

            // Lines are joined with Environment.NewLine, with no newline at the end.
            return string.Join(Environment.NewLine, result);
        }

        /// <summary>
        ///  Method converts metadata to dictionary.
        /// </summary>
        /// <returns>
        /// Metadata as dictionary.
        /// </returns>
        public Dictionary<string, string> GetMetadataDictionary()
        {
            // The collection initializer calls Add for each pair, so two labels that return equal
            // strings would make this method throw ArgumentException. Values may be null.
            return new Dictionary<string, string>
                       {
                           {
                               hb.ie.gh(),
                               CoreLibsVersion
                           },
                           {
                               hb.ie.gI(),
                               DnsLibsVersion
                           },
                           {
                               hb.ie.gi(),
                               SciterBaseApiVersion
                           },
                           {
                               hb.ie.gJ(),
                               SciterAdblockerVersion
                           },
                           {
                               hb.ie.gj(),
                               SciterSdkVersion
                           },
                           {
                               hb.ie.gK(),
                               SciterFrontendVersion
                           },
                           {
                               hb.ie.gk(),
                               SciterSchemaVersion
                           },
                           {
                               hb.ie.gL(),
                               FlmVersion
                           },
                           {
                               hb.ie.GW(),
                               CrashReporterVersion
                           },
                           {
                               hb.ie.gl(),
                               UpdaterVersion
                           },
                           {
                               hb.ie.Gv(),
                               UtilsVersion
                           },
                           {
                               hb.ie.gM(),
                               UtilsBaseVersion
                           },
                           {
                               hb.ie.gm(),
                               UtilsUiVersion
                           },
                           {
                               hb.ie.gN(),
                               UtilsUiPlatformDependentVersion
                           },
                           {
                               hb.ie.gn(),
                               BuildDate
                           }
                       };
        }
    }
}
