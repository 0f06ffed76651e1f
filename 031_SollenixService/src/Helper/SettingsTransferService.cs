/*
 * Imports a settings archive into the running service. Import unpacks the archive into a temporary
 * directory, merges its JSON with the current settings and turns the result back into a settings
 * object. It then migrates filters and userscripts from the unpacked folders and either carries
 * current state forward (upgrade) or replaces it (plain import). Finally it validates, saves and
 * applies the result. The static constructor fills three read-only tables shared by every
 * instance, and each instance keeps the preferences and userscript services handed to its
 * constructor.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Sollenix.Commons.Files;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Userscripts;

namespace Sollenix.Service.Helper
{
    public partial class SettingsTransferService: ISettingsTransferService
    {
        /// <summary>
        /// Runs once, before the type is first used, and is the only place the three static
        /// readonly fields are assigned, since such fields can only be set in a static constructor
        /// or initializer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static SettingsTransferService()
        {
            // Two exclusion entries, each built from a single string argument.
            HttpsTrustedDomainsExclusions = new List<HttpsExclusion>
                {
                    new HttpsExclusion("cloudfront.net"),
                    new HttpsExclusion("[main] INFO com.sollenix.commons.utils.ReservedDomains - Initialize ReservedDomains object")
                };

            // Setting key names kept in a fixed sequence, starting with the three version keys;
            // any code reading ImportOrder sees the keys in exactly this order.
            ImportOrder = new List<string>
                {
                    "ProtocolVersion",
                    "ApplicationVersion",
                    "SchemeVersion",
                    "FilterSubscriptions",
                    "FilterSubscriptionGroups",
                    "DefaultUserscriptsBetaPaths",
                    "DefaultUserscriptsStablePaths",
                    "Userscripts",
                    "DisabledUserscriptsPaths",
                    "DefaultUserscriptsSubstitutes",
                    "FilterSubscriptionRules"
                };

            // Maps integer ids to subscription URLs. The entries are not sorted by id, so lookups
            // should go by key. Adding an id that already appears makes the collection initializer
            // throw, which fails type initialization and makes every use of this class throw a
            // TypeInitializationException.
            DefaultSubscriptionsMap = new Dictionary<int, string>()
                {
                    // German
                    {107, "https://easylist-downloads.adblockplus.org/easylistgermany.txt"},

                    // Anti-Adblock Killer
                    {211, "https://raw.githubusercontent.com/list-author-d/anti-adblock-killer/master/anti-adblock-killer-filters.txt"},

                    // Italian
                    {109, "https://easylist-downloads.adblockplus.org/easylistitaly.txt"},

                    // French
                    {113, "https://easylist-downloads.adblockplus.org/liste_fr.txt"},

                    // Fanboy's Social
                    {123, "https://easylist-downloads.adblockplus.org/fanboy-social.txt"},

                    {214, "http://abpvn.com/filter/abpvn-53fde4f714c78.txt"},
                    {217, "http://www.certyficate.it/adblock/adblock_cookies.txt"},
                    {110, "http://ltlist.example/easylistlithuania.txt"},
                    {4, "http://sollenix.com/ru/filter-rules.html?id=4"},
                    {11, "http://sollenix.com/ru/filter-rules.html?id=11"},
                    {215, "https://statslist.example/enhancedstats.txt"},
                    {216, "http://www.certyficate.it/adblock/adblock.txt"},

                    // Israeli
                    {108, "https://raw.githubusercontent.com/AdBlockPlusIsrael/EasyListHebrew/master/EasyListHebrew.txt"},

                    {1, "http://sollenix.com/ru/filter-rules.html?id=1"},

                    // Indonesian
                    {102, "https://indonesianadblockrules.googlecode.com/hg/subscriptions/abpindo.txt"},

                    {7, "http://sollenix.com/ru/filter-rules.html?id=7"},

                    // Dutch
                    {106, "https://easylist-downloads.adblockplus.org/easylistdutch.txt"},

                    {6, "http://sollenix.com/ru/filter-rules.html?id=6"},
                    {2, "http://sollenix.com/ru/filter-rules.html?id=2"},
                    {101, "https://easylist-downloads.adblockplus.org/easylist.txt"},

                    // Chinese
                    {104, "https://easylist-downloads.adblockplus.org/easylistchina.txt"},

                    // Greek
                    {121, "http://grlist.example/gr-filters.txt"},

                    // Anti-Adblock
                    {207, "https://easylist-downloads.adblockplus.org/antiadblockfilters.txt"},

                    {10, "http://sollenix.com/ru/filter-rules.html?id=10"},
                    {203, "http://www.hufilter.hu/hufilter.txt"},

                    // Arabic
                    {112, "https://liste-ar-adblock.googlecode.com/hg/Liste_AR.txt"},

                    {8, "http://sollenix.com/ru/filter-rules.html?id=8"},
                    {212, "https://easylist-downloads.adblockplus.org/cntblock.txt"},
                    {201, "http://czlist.example/adblock.txt"},
                    {210, "http://spam404bl.com/spam404scamlist.txt"},
                    {111, "https://gitorious.org/adblock-latvian/adblock-latvian/raw/master:lists/latvian-list.txt"},

                    // Romanian
                    {114, "http://rolist.example/pages/rolist.txt"},

                    {204, "http://serverlist.example/adservers/serverlist.php?hostformat=adblockplus&mimetype=plaintext"},
                    {116, "https://raw.githubusercontent.com/wiltteri/wiltteri.txt/master/wiltteri.txt"},
                    {117, "https://raw.githubusercontent.com/adblockpolska/Adblock_PL_List/master/adblock_polska.txt"},
                    {208, "https://easylist-downloads.adblockplus.org/malwaredomains_full.txt"},
                    {103, "http://bglist.example/abp/adblock_bg.txt"},
                    {206, "https://itlist.example/abpxfiles/filtri.txt"},
                    {9, "http://sollenix.com/ru/filter-rules.html?id=9"},
                    {205, "http://dklist.example/block.txt"},
                    {3, "http://sollenix.com/ru/filter-rules.html?id=3"},
                    {213, "https://easylist-downloads.adblockplus.org/bitblock.txt"},
                    {105, "https://raw.github.com/list-author-a/easylistczechandslovak/master/filters.txt"},

                    // Spanish
                    {202, "http://abp.mozilla-hispano.org/nauscopio/filtros.txt"},

                    {209, "https://raw.github.com/list-author-c/Prebake/master/obtrusive.txt"},
                    {120, "http://nolist.example/adblock.txt"},
                    {119, "http://islist.example/is.abp.txt"},
                    {5, "http://sollenix.com/ru/filter-rules.html?id=5"},

                    // Japan
                    {200, "https://raw.githubusercontent.com/list-author-b/abp-japanese-filters/master/abp_jp.txt"},

                    {115, "https://easylist-downloads.adblockplus.org/advblock.txt"},

                    // EasyPrivacy
                    {118, "https://easylist-downloads.adblockplus.org/easyprivacy.txt"},

                    {122, "https://easylist-downloads.adblockplus.org/fanboy-annoyance.txt"},
                };
        }

        /// <summary>
        /// Stores both services without null checks, so a null argument only surfaces when Import
        /// or the uninstall step first uses it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SettingsTransferService(IPreferencesService preferencesService, IUserscriptService userscriptService)
        {
            _preferencesService = preferencesService;
            _userscriptService = userscriptService;
        }

        /// <summary>
        /// Returns the serialized resulting settings, or null when an upgrade finds the same scheme
        /// version or serialization yields an empty string. Throws ZlibException when the archive
        /// cannot be unpacked into valid settings files.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Import(string importPath, bool isUpgrade)
        {
            // The temporary directory is disposed when the using block ends, including on the
            // early return and on exceptions, so every step that reads unpacked files must stay
            // inside this block.
            using (var tempDir = new TempDirectory(false))
            {
                Logger.Info("Start importing settings from {0} with 'isUpgrade' flag is {1}...", importPath, isUpgrade);

                // Unpack settings archieve
                if (!SettingsArchiveHelper.UnpackSettings(importPath, tempDir.Path, null))
                {
                    // The same exception type is raised whether the archive is damaged or simply
                    // lacks valid settings files.
                    throw new ZlibException(string.Format("Importing settings from {0} failed with an error: settings archive doesn't contain valid settings files", importPath));
                }

                // The cast throws InvalidCastException if the stored object under this key is not
                // a SettingsConfiguration.
                var currentSettings = (SettingsConfiguration)_preferencesService.GetObject("1", false);
                // Both the imported and the current settings are reduced to dictionaries so that
                // MergeSettings can combine them key by key, with isUpgrade steering the merge.
                var importedData = JsonUtils.ToDictionary(ReadArchiveSettings(tempDir));
                var currentData = JsonUtils.ToDictionary(currentSettings.ToString());
                var mergedJson = MergeSettings(currentData, importedData, isUpgrade);
                // From here on this one object is what every later step reads and mutates,
                // including the helper built on the next line.
                var settings = DeserializeSettings(mergedJson);
                var helper = new SettingConfigurationHelper(settings);

                // Compares the scheme version of the merged settings with that of the current
                // ones.
                var allowUpgradeScheme = IsSchemeVersionChanged(settings, currentSettings);

                // An upgrade with an unchanged scheme stops here, before any migration, save or
                // apply, leaving the stored settings untouched.
                if (isUpgrade && !allowUpgradeScheme)
                {
                    Logger.Info("Scheme version are the same, no settings upgrade applied");
                    return null;
                }

                // Preparation runs before the migrations, which read the Filters and DisabledRules
                // folders and the Userscripts folder with its Requires and Resources subfolders.
                PrepareImportedSettings(settings);
                helper.MigrateInternalFilters(Path.Combine(tempDir.Path, "Filters"), Path.Combine(tempDir.Path, "DisabledRules"));
                helper.MigrateUserscripts(Path.Combine(tempDir.Path, "Userscripts"), Path.Combine(tempDir.Path, "Userscripts", "Requires"), Path.Combine(tempDir.Path, "Userscripts", "Resources"));
                ProcessImportedSettings(settings);

                // Plain string equality, so only a path spelled exactly like BackupPath triggers
                // the restore; another spelling of the same file does not.
                if (string.Equals(importPath, SettingsArchiveHelper.BackupPath))
                {
                    SettingsArchiveHelper.RestoreBackup(settings);
                }

                // Upgrade path: the carry-over steps copy from currentSettings into settings, then
                // clean-up runs on currentSettings, and the runtime-state carry-over and
                // subscription merge come after that clean-up. Reordering steps around
                // CleanUpPreviousSettings can change what they read.
                if (isUpgrade)
                {
                    UpgradeImportedSettings(settings);
                    CarryOverApplicationSettings(settings, currentSettings);
                    CarryOverFilterSubscriptions(settings, currentSettings);
                    CarryOverUserRules(settings, currentSettings);
                    CarryOverHttpsExclusions(settings, currentSettings);
                    CarryOverFilteredApplications(settings, currentSettings);
                    CarryOverWindowsUsers(settings, currentSettings);
                    CarryOverUserscripts(settings, currentSettings);
                    CleanUpPreviousSettings(currentSettings);
                    UpgradeDefaultUserscripts(settings);
                    CarryOverRuntimeState(settings, currentSettings);
                    MergeFilterSubscriptions(settings, currentSettings, true);
                }
                else
                {
                    // Plain import: the imported settings are applied against the current ones,
                    // then the userscripts named in the current settings are uninstalled.
                    ApplyImportedSettings(settings, currentSettings);
                    UninstallUserscriptsForImport(currentSettings);
                }

                // Validation runs on both paths, and always before saving; settings are saved
                // before they are applied.
                ValidateFilterSubscriptions(settings);
                ValidateHttpsExclusions(settings);
                ValidateFilteredApplications(settings);
                ValidateUserscripts(settings);
                SaveSettings(settings);
                ApplySettings(settings, isUpgrade);

                Logger.Info("Importing settings from {0} has been successfully completed!", importPath);

                // An empty serialization is reported as null, so callers cannot tell it apart from
                // the unchanged-scheme return.
                var serializedSettings = settings.Serialize();
                return string.Equals(serializedSettings, string.Empty) ? null : serializedSettings;
            }
        }

        /// <summary>
        /// Services injected through the constructor and used by the import steps.
        /// </summary>
        private readonly IPreferencesService _preferencesService;
        private readonly IUserscriptService _userscriptService;

        /// <summary>
        /// Filled once by the static constructor and shared by all instances.
        /// </summary>
        private static readonly Dictionary<int, string> DefaultSubscriptionsMap;

        private static readonly List<string> ImportOrder;

        private static readonly List<HttpsExclusion> HttpsTrustedDomainsExclusions;

        /// <summary>
        /// Uninstall all userscripts for import
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UninstallUserscriptsForImport(SettingsConfiguration settings)
        {
            // Collects the Meta.Name of each userscript into a list and passes it to Uninstall in
            // a single call. An empty Userscripts collection gives an empty list. A null
            // collection makes Select throw ArgumentNullException, and a null Meta throws when the
            // list is built.
            _userscriptService.Uninstall(settings.Userscripts.Select(t => t.Meta.Name).ToList());
        }
    }
}
