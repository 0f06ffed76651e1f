namespace Sollenix.Global.Model.Protobuf
{
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// The upstream members the service (031 Dns, configuration strategies, migrations) and the UI's
    /// DNS settings service read on the DNS server message: the same extensions as the Sciter
    /// DnsServer (034 Sciter/Types/DnsServer.cs) holds for its message. They are views of Address, so the
    /// settings JSON (DnsSettings) keeps only the message's own fields.
    /// </summary>
    public sealed partial class DnsServerExt
    {
        /// <summary>
        /// Stride between servers in the upstream id space.
        /// </summary>
        public const int MAX_ADDRESS_COUNT = 100;

        private const char UPSTREAMS_SPLIT_SEPARATOR = ',';
        private const string UPSTREAMS_JOIN_SEPARATOR = ", ";

        /// <summary>
        /// Shared by all instances; the system server is pinned to 0.
        /// </summary>
        private static readonly SortedList<string, int> SERVER_UID_TO_INTEGER_ID_MAP =
            new SortedList<string, int>
            {
                [Sollenix.Commons.Constants.SYSTEM_DNS_SERVER_UID] = 0
            };

        private Dictionary<int, string> m_UpstreamToUpstreamIdMap;

        /// <summary>
        /// The server's addresses, stored joined in <see cref="Address" />.
        /// </summary>
        [JsonIgnore]
        public List<string> Upstreams
        {
            get => GetUpstreamsCollection(Address);
            set => Address = GetUpstreamsString(value);
        }

        /// <summary>
        /// Parses the joined address string (null gives null).
        /// </summary>
        public static List<string> GetUpstreamsCollection(string addrString)
        {
            return addrString?
                       .Split(UPSTREAMS_SPLIT_SEPARATOR)
                       .Select(it => it.Trim())
                       .ToList();
        }

        /// <summary>
        /// Joins the addresses with <see cref="UPSTREAMS_JOIN_SEPARATOR" />.
        /// </summary>
        public static string GetUpstreamsString(ICollection<string> upstreams)
        {
            return string.Join(UPSTREAMS_JOIN_SEPARATOR, upstreams);
        }

        /// <summary>
        /// Upstream id (server id * <see cref="MAX_ADDRESS_COUNT" /> + 1-based index) to upstream address.
        /// </summary>
        [JsonIgnore]
        public Dictionary<int, string> UpstreamIdToUpstreamMap
        {
            get
            {
                var serverId = Id;
                if (m_UpstreamToUpstreamIdMap != null) return m_UpstreamToUpstreamIdMap;

                var dictionary = new Dictionary<int, string>();
                var index = 1;
                foreach (var upstream in Upstreams ?? new List<string>())
                {
                    dictionary.Add(MAX_ADDRESS_COUNT * serverId + index, upstream);
                    index++;
                }

                m_UpstreamToUpstreamIdMap = dictionary;
                return m_UpstreamToUpstreamIdMap;
            }
        }

        /// <summary>
        /// The integer id of the server's uid, given in first-access order.
        /// </summary>
        [JsonIgnore]
        public int Id
        {
            get
            {
                lock (SERVER_UID_TO_INTEGER_ID_MAP)
                {
                    if (SERVER_UID_TO_INTEGER_ID_MAP.TryGetValue(Uid, out int id))
                    {
                        return id;
                    }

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
        [JsonIgnore]
        public bool IsSystemDnsServer => Uid == Sollenix.Commons.Constants.SYSTEM_DNS_SERVER_UID;
    }
}
