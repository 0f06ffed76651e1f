namespace SolleNix.Sciter.Types
{
    using System.Collections.Generic;
    using System.Linq;
    using SolleNix.Utils;
    using SolleNix.Utils.Annotations;
    using SolleNix.Utils.Base.Logging;
    using Sollenix.Commons.Mapping;

    [CreatesMappingFor(typeof(DnsServer))]
    public sealed partial class DnsServer
    {
        /// <summary>
        /// Stride between servers in the upstream id space. Ids stay unique only while a server has
        /// fewer than this many upstreams.
        /// </summary>
        public const int MAX_ADDRESS_COUNT = 100;

        /// <summary>
        /// Splitting on ',' and trimming also accepts the ", " written by the join.
        /// </summary>
        private const string DEFAULT_SYSTEM_DNS_SERVER_UID = Sollenix.Commons.Constants.SYSTEM_DNS_SERVER_UID;

        private const char UPSTREAMS_SPLIT_SEPARATOR = ',';
        private const string UPSTREAMS_JOIN_SEPARATOR = ", ";

        /// <summary>
        /// Shared by all instances and guarded by the lock in Id. The system server is pinned to 0,
        /// so every other server gets 1 or higher.
        /// </summary>
        private static readonly SortedList<string, int> SERVER_UID_TO_INTEGER_ID_MAP =
            new SortedList<string, int>
            {
                [DEFAULT_SYSTEM_DNS_SERVER_UID] = 0
            };

        private Dictionary<int, string> m_UpstreamToUpstreamIdMap;

        /// <summary>
        ///     Creates <see cref="DnsServer" /> instance.
        /// </summary>
        /// <param name="uid">Element's uid</param>
        /// <param name="name">Element's name</param>
        /// <param name="address">Element's address</param>
        public DnsServer(string uid, string name, string address)
        {
            uid_ = uid;
            name_ = name;
            address_ = address;
        }

        #region Extensions

        /// <summary>
        /// Represents dns server address as list of strings
        /// </summary>
        /// <remarks>
        /// DNS-server may have multiple addresses.
        /// To store this in one <see cref="Address" /> field we have to use separator char <see cref="UPSTREAMS_SPLIT_SEPARATOR" />
        /// </remarks>
        public List<string> Upstreams
        {
            get => GetUpstreamsCollection(Address);
            set
            {
                var addrString = GetUpstreamsString(value);
                Address = addrString;
            }
        }

        /// <summary>
        /// Parses address string to collection of addresses
        /// </summary>
        /// <param name="addrString">Joined addresses string with separator</param>
        /// <returns>Collection of addresses</returns>
        public static List<string> GetUpstreamsCollection(string addrString)
        {
            // A null address gives a null list. An empty string gives one empty entry.
            return addrString?
                       .Split(UPSTREAMS_SPLIT_SEPARATOR)
                       .Select(it => it.Trim())
                       .ToList();
        }

        /// <summary>
        /// Joins collection of addresses and join it using <see cref="UPSTREAMS_JOIN_SEPARATOR" />
        /// </summary>
        /// <param name="upstreams">Collection of addresses</param>
        /// <returns>Collection of addresses with separator</returns>
        public static string GetUpstreamsString(ICollection<string> upstreams)
        {
            return string.Join(UPSTREAMS_JOIN_SEPARATOR, upstreams);
        }

        /// <summary>
        /// Gets dns-server upstream by it's id.
        /// </summary>
        /// <param name="id"> Upsteam id</param>
        /// <returns>Upstream</returns>
        [CanBeNull]
        public string GetUpstream(int id)
        {
            // Returns null when no upstream of this server has the id.
            UpstreamIdToUpstreamMap.TryGetValue(id, out var result);
            return result;
        }

        /// <summary>
        /// Gets mapping <see cref="int"/> -> <see cref="string"/> where key is upstream id, value is upstream address
        /// </summary>
        public Dictionary<int, string> UpstreamIdToUpstreamMap
        {
            get
            {
                // Reading Id first registers this server's integer id if it has none yet.
                var serverId = Id;

                if (m_UpstreamToUpstreamIdMap != null) return m_UpstreamToUpstreamIdMap;

                var dictionary = new Dictionary<int, string>();
                var index = 1;
                foreach (var upstream in Upstreams)
                {
                    // For example, server Id 3 with its second upstream gives 3 * 100 + 2 = 302.
                    var globalUpstreamId = GetEndToEndUpstreamIndex(serverId, index);
                    dictionary.Add(globalUpstreamId, upstream);
                    index++;
                }

                m_UpstreamToUpstreamIdMap = dictionary;

                return m_UpstreamToUpstreamIdMap;
            }
        }

        private static int GetEndToEndUpstreamIndex(int serverId, int upstreamIndex)
        {
            return MAX_ADDRESS_COUNT * serverId + upstreamIndex;
        }

        /// <summary>
        /// Transforms guid-based identifier to integer identifier.
        /// </summary>
        public int Id
        {
            get
            {
                // The static map is shared across threads, and the lookup and insert must happen
                // as one step.
                lock (SERVER_UID_TO_INTEGER_ID_MAP)
                {
                    if (SERVER_UID_TO_INTEGER_ID_MAP.TryGetValue(Uid, out int id))
                    {
                        return id;
                    }

                    // The next id is the current maximum plus one, so ids are never reused. They
                    // follow first-access order within the process.
                    id = SERVER_UID_TO_INTEGER_ID_MAP.Values.OrderByDescending(it => it).FirstOrDefault() + 1;
                    Logger.Info("DnsServer {0} initialized with {1} as an Id.", Uid, id);
                    SERVER_UID_TO_INTEGER_ID_MAP[Uid] = id;
                    return id;
                }
            }
        }

        /// <summary>
        /// Gets whether this is the system dns server.
        /// </summary>
        public bool IsSystemDnsServer => Uid == DEFAULT_SYSTEM_DNS_SERVER_UID;

        #endregion Extensions
    }
}
