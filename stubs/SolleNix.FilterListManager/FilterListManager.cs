// Plain stand-in for the filter-list-manager library: the filter lists live in memory for the life of the
// process. Custom lists come from the given text or URL; the catalogue (groups, tags, remote metadata) is empty
// and updates find nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using FilterListManager;
using SolleNix.FilterListManager.RustInterface;

namespace SolleNix.FilterListManager
{
    public class FilterListManager : IFilterListManager
    {
        /// <summary>Custom lists get ids from here down (038's RustConstants: custom filter ids are -1 and below).</summary>
        private const int FirstCustomFilterId = -1;
        private readonly object sync = new object();
        private readonly Dictionary<int, FullFilterList> lists = new Dictionary<int, FullFilterList>();
        private Configuration configuration = new Configuration();
        private int nextCustomId = FirstCustomFilterId;

        public FilterListManager()
        {
        }

        /// <summary>The service's form (LocalFilterListManager); the lists stay in memory, so the serializer of the
        /// library's messages is not needed.</summary>
        public FilterListManager(SolleNix.Utils.Serializers.ISerializer<byte[]> serializer)
        {
        }

        /// <summary>The stand-in's own numbering (the library's values are not in the tree): the user rules list
        /// is 0, custom lists (group 0) count down from -1 and no id is below <see cref="FLMConstants.SmallestFilterId"/>;
        /// a line starting with "!" is a comment, as in the filter lists' syntax.</summary>
        public static FLMConstants SpawnDefaultConstants()
        {
            return new FLMConstants { UserRulesId = 0, CustomGroupId = 0, SmallestFilterId = int.MinValue + 1, SingleCommentRuleMarker = "!" };
        }

        public Configuration SpawnDefaultConfiguration()
        {
            return new Configuration();
        }

        public void Init(Configuration configuration)
        {
            this.configuration = configuration;
        }

        public FullFilterList InstallCustomFilterList(string downloadUrl, bool isTrusted, string title = null, string description = null)
        {
            string body;
            using (var client = new WebClient())
            {
                body = client.DownloadString(downloadUrl);
            }

            return InstallCustomFilterFromString(downloadUrl, DateTimeOffset.UtcNow.ToUnixTimeSeconds(), true, isTrusted, body, title, description);
        }

        public FullFilterList InstallCustomFilterFromString(string downloadUrl, long lastDownloadTime, bool isEnabled, bool isTrusted,
            string filterBody, string customTitle = null, string customDescription = null)
        {
            lock (sync)
            {
                int id = nextCustomId--;
                var list = new FullFilterList
                {
                    Id = id,
                    Title = customTitle ?? string.Empty,
                    Description = customDescription ?? string.Empty,
                    DownloadUrl = downloadUrl ?? string.Empty,
                    SubscriptionUrl = downloadUrl ?? string.Empty,
                    LastDownloadTime = lastDownloadTime,
                    TimeUpdated = lastDownloadTime,
                    IsCustom = true,
                    IsTrusted = isTrusted,
                    IsEnabled = isEnabled,
                    IsInstalled = true,
                    Rules = new FilterListRules { FilterId = id }
                };
                list.Rules.Rules.AddRange(SplitLines(filterBody));
                lists[id] = list;
                return list.Clone();
            }
        }

        public long EnableFilterLists(IEnumerable<int> ids, bool isEnabled)
        {
            return Change(ids, list => list.IsEnabled = isEnabled);
        }

        public long InstallFilterLists(IEnumerable<int> ids, bool isInstalled)
        {
            return Change(ids, list => list.IsInstalled = isInstalled);
        }

        public long DeleteCustomFilterLists(IEnumerable<int> ids)
        {
            lock (sync)
            {
                return ids.Count(id => lists.TryGetValue(id, out FullFilterList list) && list.IsCustom && lists.Remove(id));
            }
        }

        public FullFilterList GetFullFilterListById(int filterId)
        {
            lock (sync)
            {
                return lists.TryGetValue(filterId, out FullFilterList list) ? list.Clone() : null;
            }
        }

        public IEnumerable<StoredFilterMetadata> GetStoredFiltersMetadata()
        {
            lock (sync)
            {
                return lists.Values.Select(ToMetadata).ToList();
            }
        }

        public StoredFilterMetadata GetStoredFilterMetadataById(int filterId)
        {
            lock (sync)
            {
                return lists.TryGetValue(filterId, out FullFilterList list) ? ToMetadata(list) : null;
            }
        }

        public void SaveCustomFilterRules(FilterListRules rules)
        {
            lock (sync)
            {
                FullFilterList list = GetOrAddRulesList(rules.FilterId);
                list.Rules = rules.Clone();
            }
        }

        public void SaveDisabledRules(int filterId, IEnumerable<string> disabledRules)
        {
            lock (sync)
            {
                FullFilterList list = GetOrAddRulesList(filterId);
                list.Rules.DisabledRules.Clear();
                list.Rules.DisabledRules.AddRange(disabledRules);
            }
        }

        public UpdateResult UpdateFilters(bool ignoreFiltersExpiration, int looseTimeout, bool ignoreFilterStatus)
        {
            return new UpdateResult();
        }

        public UpdateResult ForceUpdateFiltersByIds(IEnumerable<int> filterIds, int looseTimeout)
        {
            return new UpdateResult();
        }

        public UpdateResult UpdateFiltersByIds(IEnumerable<int> filterIds, bool ignoreFiltersExpiration, int looseTimeout, bool ignoreFilterStatus)
        {
            return new UpdateResult();
        }

        public FilterListMetadata FetchFilterListMetadata(string url)
        {
            return FetchFilterListMetadataWithBody(url).Metadata;
        }

        /// <summary>The list's "! Title:"-style header lines give its metadata.</summary>
        public FilterListMetadataWithBody FetchFilterListMetadataWithBody(string url)
        {
            string body;
            using (var client = new WebClient())
            {
                body = client.DownloadString(url);
            }

            var metadata = new FilterListMetadata { Url = url };
            foreach (string line in SplitLines(body).TakeWhile(l => l.StartsWith("!")))
            {
                string header = line.TrimStart('!', ' ');
                int colon = header.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }

                string value = header.Substring(colon + 1).Trim();
                switch (header.Substring(0, colon).Trim().ToLowerInvariant())
                {
                    case "title": metadata.Title = value; break;
                    case "description": metadata.Description = value; break;
                    case "version": metadata.Version = value; break;
                    case "homepage": metadata.Homepage = value; break;
                    case "timeupdated": metadata.TimeUpdated = value; break;
                }
            }

            return new FilterListMetadataWithBody { Metadata = metadata, FilterBody = body };
        }

        public void LiftUpDatabase()
        {
        }

        public IEnumerable<FilterTag> GetAllTags()
        {
            return new List<FilterTag>();
        }

        public IEnumerable<FilterGroup> GetAllGroups()
        {
            return new List<FilterGroup>();
        }

        public bool ChangeLocale(string suggestedLocale)
        {
            configuration.Locale = suggestedLocale ?? string.Empty;
            return true;
        }

        public PullMetadataResult PullMetadata()
        {
            return new PullMetadataResult();
        }

        public bool UpdateCustomFilterMetadata(int filterId, string title, bool isTrusted)
        {
            lock (sync)
            {
                if (!lists.TryGetValue(filterId, out FullFilterList list) || !list.IsCustom)
                {
                    return false;
                }

                list.Title = title ?? string.Empty;
                list.IsTrusted = isTrusted;
                return true;
            }
        }

        /// <summary>Nothing is stored on disk: the path the manager was given as its working directory.</summary>
        public string GetDatabasePath()
        {
            return configuration.WorkingDirectory;
        }

        public int GetDatabaseVersion()
        {
            return 0;
        }

        public IEnumerable<ActiveRulesInfo> GetActiveRules()
        {
            lock (sync)
            {
                return ActiveLists().Select(l =>
                {
                    var info = new ActiveRulesInfo { FilterId = l.Id };
                    info.Rules.AddRange(ActiveRules(l));
                    return info;
                }).ToList();
            }
        }

        public IEnumerable<ActiveRulesInfoRaw> GetActiveRulesRaw(IEnumerable<int> filterBy)
        {
            lock (sync)
            {
                var wanted = filterBy?.ToList();
                return ActiveLists().Where(l => wanted == null || wanted.Count == 0 || wanted.Contains(l.Id))
                    .Select(l => new ActiveRulesInfoRaw { FilterId = l.Id, Rules = string.Join("\n", ActiveRules(l)) })
                    .ToList();
            }
        }

        public IEnumerable<FilterListRulesRaw> GetFilterRulesAsStrings(IEnumerable<int> filterIds)
        {
            lock (sync)
            {
                return Existing(filterIds).Select(l => new FilterListRulesRaw
                {
                    FilterId = l.Id,
                    Rules = string.Join("\n", l.Rules.Rules),
                    DisabledRules = string.Join("\n", l.Rules.DisabledRules)
                }).ToList();
            }
        }

        public void SaveRulesToFileBlob(int filterId, string filePath)
        {
            lock (sync)
            {
                File.WriteAllLines(filePath, lists.TryGetValue(filterId, out FullFilterList list) ? list.Rules.Rules : Enumerable.Empty<string>());
            }
        }

        public IEnumerable<DisabledRulesRaw> GetDisabledRules(IEnumerable<int> filterIds)
        {
            lock (sync)
            {
                return Existing(filterIds).Select(l => new DisabledRulesRaw { FilterId = l.Id, Text = string.Join("\n", l.Rules.DisabledRules) }).ToList();
            }
        }

        public void SetProxyMode(string customProxyAddr, RawRequestProxyMode proxyMode)
        {
        }

        public IEnumerable<RulesCountByFilter> GetRulesCount(IEnumerable<int> filterIds)
        {
            lock (sync)
            {
                return Existing(filterIds).Select(l => new RulesCountByFilter { FilterId = l.Id, RulesCount = l.Rules.Rules.Count }).ToList();
            }
        }

        public GenerateRandomKeyResponse GenerateRandomKey()
        {
            return new GenerateRandomKeyResponse { Key = Guid.NewGuid().ToString("N") };
        }

        /// <summary>Nothing is signed in memory, so there is nothing to verify or sign.</summary>
        public void VerifyIntegrity()
        {
        }

        public void SignAllData()
        {
        }

        public void SignAllDataWithNewKey(string integrityKey)
        {
        }

        public void Dispose()
        {
        }

        private long Change(IEnumerable<int> ids, Action<FullFilterList> change)
        {
            lock (sync)
            {
                long count = 0;
                foreach (int id in ids)
                {
                    if (lists.TryGetValue(id, out FullFilterList list))
                    {
                        change(list);
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>The user rules list (and any list first seen through its rules) is created on its first save.</summary>
        private FullFilterList GetOrAddRulesList(int filterId)
        {
            if (!lists.TryGetValue(filterId, out FullFilterList list))
            {
                list = new FullFilterList { Id = filterId, IsCustom = true, IsInstalled = true, IsEnabled = true, Rules = new FilterListRules { FilterId = filterId } };
                lists[filterId] = list;
            }

            return list;
        }

        private IEnumerable<FullFilterList> ActiveLists()
        {
            return lists.Values.Where(l => l.IsEnabled && l.IsInstalled);
        }

        private static IEnumerable<string> ActiveRules(FullFilterList list)
        {
            return list.Rules.Rules.Except(list.Rules.DisabledRules);
        }

        private IEnumerable<FullFilterList> Existing(IEnumerable<int> ids)
        {
            return ids.Where(lists.ContainsKey).Select(id => lists[id]);
        }

        private static StoredFilterMetadata ToMetadata(FullFilterList list)
        {
            var metadata = new StoredFilterMetadata
            {
                Id = list.Id, GroupId = list.GroupId, TimeUpdated = list.TimeUpdated, LastDownloadTime = list.LastDownloadTime,
                Title = list.Title, Description = list.Description, Version = list.Version, DisplayNumber = list.DisplayNumber,
                DownloadUrl = list.DownloadUrl, SubscriptionUrl = list.SubscriptionUrl, Expires = list.Expires,
                IsTrusted = list.IsTrusted, IsCustom = list.IsCustom, IsEnabled = list.IsEnabled, IsInstalled = list.IsInstalled,
                Homepage = list.Homepage
            };
            metadata.Tags.AddRange(list.Tags);
            metadata.Languages.AddRange(list.Languages);
            return metadata;
        }

        private static IEnumerable<string> SplitLines(string text)
        {
            return (text ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
