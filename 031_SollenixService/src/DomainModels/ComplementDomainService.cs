/*
 * Builds a complemented exclusions list. The stored domains of the given list type are grouped by
 * their registrable domain, meaning the last label before the public suffix plus that suffix. Each
 * group is returned with its bare registrable domain added as a new entry when no equal entry
 * exists. Public suffixes come from the preferences service and are cached once in a lazily built
 * dictionary, which PslFindMatchAccordingCanonicalAlgorithm consults for every registrable-domain
 * computation. A hard-coded "ac"/"co" rule takes precedence over the dictionary, and a missing
 * dictionary or no match falls back to the last label.
 */
namespace Sollenix.Service.DomainModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SolleNix.Utils.Base.Collections;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Common;
    using SolleNix.Utils.Base.Utils;

    using Sollenix.Global.Model.Domains;
    using Sollenix.Global.Model.Protobuf;
    using Sollenix.Service.Database;
    using StringUtils = SolleNix.Utils.Common.StringUtils;

    public class ComplementDomainService : IComplementDomainService
    {
        /// <summary>
        /// Single-dot string used as the label separator and prepended to a suffix, e.g. "com"
        /// becomes ".com".
        /// </summary>
        private readonly string PLACEHOLDER = new string(DOT, 1);
        
        private const char DOT = '.';

        private const string WILDCARD = "*";

        /// <summary>
        /// A name needs more than 2 labels for the compound check, and the label 2 from the end is
        /// the one tested, e.g. "co" in shop.example.co.uk.
        /// </summary>
        private const int TOP_LEVEL_SECOND_TOKEN_INDEX = 2;

        private const string WILDCARD_COMPOSITE_RULE_FORMAT = "{0}{1}{2}";

        /// <summary>
        /// Second-to-last labels that make DetectCompoundNameIfPresents treat the final two labels
        /// as one public suffix without a dictionary lookup.
        /// </summary>
        private static readonly HashSet<string> SecondLevelDomainDictionary = new HashSet<string> { "ac", "co" };

        private readonly IDomainsListService domainsListService;
        
        private readonly IPreferencesService preferencesService;

        private readonly object publicSuffixListLock = new Object();
        
        /// <summary>
        /// Lazily filled map from each public suffix to itself; it stays null while the preferences
        /// service has no suffixes, so loading is retried on later calls.
        /// </summary>
        private Dictionary<string, string> publicSuffixList;
        
        public ComplementDomainService(IDomainsListService domainsListService, IPreferencesService preferencesService)
        {
            this.domainsListService = domainsListService;
            this.preferencesService = preferencesService;
        }

        /// <summary>
        /// Only Enabled, Uid and DomainsProxy are taken from the argument; the domains themselves
        /// are read from domainsListService for domainsListType. Each registrable-domain group is
        /// complemented against the full stored set, and the results are merged with
        /// CollectionUtils.UnionCollections.
        /// </summary>
        public DomainsList ComplementExclusions(DomainsList domains, DomainsListType domainsListType)
        {
            try
            {
                // Every stored domain, passed down so AddWithComplement also checks entries
                // outside the current group.
                var existingDomains = new HashSet<Domain>(domainsListService.GetDomainsList(domainsListType).Domains);
                var complemenitingDomainsByRegDomain = GetExistingDomainsByRegDomain(existingDomains);
                var complementedDomains = new List<Domain>();
                foreach (var item in complemenitingDomainsByRegDomain)
                {
                    var regDomain = item.Key;
                    var complementingDomain = item.Value;
                    var complement =
                        ComplementDomainsByRegDomain(regDomain, complementingDomain, existingDomains);
                    complementedDomains = CollectionUtils.UnionCollections<Domain>(complementedDomains, complement);
                }

                return new DomainsList
                           {
                               Domains = { complementedDomains.ToList() },
                               Enabled = domains.Enabled,
                               Uid = domains.Uid,
                               DomainsProxy = domains.DomainsProxy
                           };
            }
            catch (Exception ex)
            {
                // Logs, then rethrows with the original stack.
                Logger.Error(Strings.ComplementDomains_Complement_FromSystemWide_Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Groups domains by GetWildCardRegistrableDomain of their name, e.g. a.example.com and
        /// b.example.com both land under example.com; a key's set is created on its first domain.
        /// </summary>
        private Dictionary<string, HashSet<Domain>> GetExistingDomainsByRegDomain(HashSet<Domain> existingDomains)
        {
            var existingDomainsByRegDomain = new Dictionary<string, HashSet<Domain>>();
            foreach (var domain in existingDomains)
            {
                var regDomain = GetWildCardRegistrableDomain(domain.Name);
                HashSet<Domain> temp;
                if (!existingDomainsByRegDomain.TryGetValue(regDomain, out temp))
                {
                    temp = new HashSet<Domain>();
                    existingDomainsByRegDomain[regDomain] = temp;
                }

                temp.Add(domain);
            }

            return existingDomainsByRegDomain;
        }

        private Dictionary<string, string> GetPslDictionary()
        {
            var publicSuffixes = GetPublicSuffixes();
            if (publicSuffixes == null)
            {
                Logger.Verbose(Strings.ComplementDomains_PublicSuffixes_Is_Null);
                return null;
            }

            // Keys and values are the same suffix, so TryGetValue returns the matched suffix;
            // duplicate suffixes make ToDictionary throw.
            return publicSuffixes.ToDictionary(o => o, o => o);
        }

        private List<string> GetPublicSuffixes()
        {
            // A null result is logged as a warning and passed on, leaving PSL matching in its
            // last-label fallback.
            var publicsuffixes = preferencesService.GetPublicSuffixes();
            if (publicsuffixes != null)
            {
                return publicsuffixes;
            }

            Logger.Warn(Strings.ComplementDomains_PublicSuffixes_Failed_To_Parse_from_ResourceText);
            return null;
        }
        
        private HashSet<Domain> ComplementDomainsByRegDomain(string regDomain, HashSet<Domain> existingDomains, HashSet<Domain> complementedDomains)
        {
            return ComplementDomains(regDomain, existingDomains, complementedDomains);
        }

        /// <summary>
        /// regDomain is the group key, existingDomains the group's members and complementDomains
        /// the whole stored set. Each member is kept, and AddWithComplement adds the registrable
        /// domain only if no equal entry is already present.
        /// </summary>
        private HashSet<Domain> ComplementDomains(string regDomain, HashSet<Domain> existingDomains, HashSet<Domain> complementDomains)
        {
            // Registrable form of the key; when it equals the key, equalsRegDomains is true and
            // only the second AddWithComplement call can add an entry.
            var temp1 = GetWildCardRegistrableDomain(regDomain);
            var equalsRegDomains = StringUtils.Equals(temp1, regDomain);
            var combinedDomains = new HashSet<Domain>();
            foreach (var existingDomain in existingDomains)
            {
                var equalsRegDomain = StringUtils.Equals(regDomain, existingDomain.Name);
                var equalsCwRegDomain = StringUtils.Equals(temp1, existingDomain.Name);

                // it provides removing doubles
                combinedDomains.Remove(existingDomain);
                combinedDomains.Add(existingDomain);
                if (!equalsCwRegDomain && ! equalsRegDomains)
                {
                    AddWithComplement(temp1, complementDomains, combinedDomains);
                }
                // A member already named as the registrable domain needs no extra entry, e.g.
                // example.com in the example.com group.
                if (!equalsRegDomain)
                {
                    AddWithComplement(regDomain, complementDomains, combinedDomains);
                }
            }

            return combinedDomains;
        }

        /// <summary>
        /// Checks both sets with a name-only Domain, then gives it a fresh GUID without hyphens, so
        /// the lookups use the name-only instance and only an added entry receives an identifier.
        /// </summary>
        private void AddWithComplement(string regDomain, HashSet<Domain> complementDomains, HashSet<Domain> combinedDomains)
        {
            var protobufCompatibleDomainName = new Domain() { Name = regDomain };
            if (complementDomains.Contains(protobufCompatibleDomainName))
            {
                return;
            }

            if (combinedDomains.Contains(protobufCompatibleDomainName))
            {
                return;
            }
            
            var uid = GuidUtils.GetGuidWithoutHyphens();

            protobufCompatibleDomainName.Uid = uid;

            combinedDomains.Add(protobufCompatibleDomainName);
        }

        public string GetRegistrableDomain(string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                Logger.Verbose(Strings.ComplementDomains_SearchRegistrableDn_Host_Null_Error);
                return null;
            }

            var temp = host.TrimEnd(DOT);
            var strings = temp.Split(DOT);
            if (strings.Length < 2)
            {
                Logger.Verbose(Strings.ComplementDomains_SearchRegistrableDn_NullCritical, temp);
                return null;
            }

            var publicSuffix = PslFindMatchAccordingCanonicalAlgorithm(temp);
            if (string.IsNullOrEmpty(publicSuffix) || StringUtils.Equals(temp, publicSuffix))
            {
                Logger.Verbose(Strings.ComplementDomains_SearchRegistrableDn_Null_Error, temp);
                return null;
            }

            return GetWildCardRegistrableDomain(temp);
        }

        private string GetWildCardRegistrableDomain(string regDomain)
        {
            if (string.IsNullOrEmpty(regDomain))
            {
                return regDomain;
            }

            var publicSuffix = PslFindMatchAccordingCanonicalAlgorithm(regDomain);
            var publicSuffixWrapper = this.PLACEHOLDER + publicSuffix;
            var temp1 = regDomain.Split(new[] { publicSuffixWrapper }, StringSplitOptions.RemoveEmptyEntries);
            var temp2 = string.Join(publicSuffixWrapper, temp1);
            var temp3 = temp2.Split(DOT).Last();
            var wildcardRegDomain = temp3 + this.PLACEHOLDER + publicSuffix;
            return wildcardRegDomain;
        }

        private string FixHyphenedSldIssue(string wildCardRegDomain)
        {
            if (StringUtils.StartsWith(wildCardRegDomain, WILDCARD + this.PLACEHOLDER))
            {
                return wildCardRegDomain;
            }

            return (WILDCARD + this.PLACEHOLDER) + wildCardRegDomain; 
        }

        private string PslFindMatchAccordingCanonicalAlgorithm(string host)
        {
            var pslDictionary = GetSlTailoredPslDictionary();
            var strings = host.Split(DOT);
            var tld = strings.Last();
            if (pslDictionary == null)
            {
                Logger.Verbose(Strings.ComplementDomains_PublicSuffixes_Dictionary_Is_Null, host);
                return tld;
            }

            var compoundTok = DetectCompoundNameIfPresents(strings);
            if (compoundTok != null)
            {
                return compoundTok;
            }

            var fullDomain = host;
            while (!string.IsNullOrEmpty(fullDomain))
            {
                string temp;
                if (pslDictionary.TryGetValue(fullDomain, out temp))
                {
                    return temp;
                }

                // Drops the leftmost label; the loop ends once the remaining text is empty.
                fullDomain = StringUtils.SubstringAfter(fullDomain, this.PLACEHOLDER);
            }

            Logger.Verbose(Strings.ComplementDomains_PublicSuffix_Match_Not_Found_Return_TLD, host, fullDomain);
            return tld;
        }

        /// <summary>
        /// For shop.example.co.uk the labels are [shop, example, co, uk]; index 4 - 2 = 2 is "co",
        /// found in the set, so the result is co.uk.
        /// </summary>
        private string DetectCompoundNameIfPresents(string[] splitNames)
        {
            if (splitNames.Length <= TOP_LEVEL_SECOND_TOKEN_INDEX)
            {
                return null;
            }

            var tokenIdx = splitNames.Length - TOP_LEVEL_SECOND_TOKEN_INDEX;
            var slNameShortcut = splitNames[tokenIdx];
            var hasShortcutIdentifier = SecondLevelDomainDictionary.Contains(slNameShortcut);

            if (!hasShortcutIdentifier)
            {
                return null;
            }

            var compositeName = string.Format(
                WILDCARD_COMPOSITE_RULE_FORMAT,
                splitNames[tokenIdx],
                this.PLACEHOLDER,
                splitNames[tokenIdx + 1]);

            return compositeName;
        }

        /// <summary>
        /// Double-checked lazy load: the unlocked read serves the cached map, and the check inside
        /// the lock stops concurrent first callers from building it twice.
        /// </summary>
        private Dictionary<string, string> GetSlTailoredPslDictionary()
        {
            if (this.publicSuffixList != null)
            {
                return this.publicSuffixList;
            }

            lock (this.publicSuffixListLock)
            {
                if (this.publicSuffixList == null)
                {
                    this.publicSuffixList = this.GetPslDictionary();
                }

                return this.publicSuffixList;
            }
        }
    }
}
