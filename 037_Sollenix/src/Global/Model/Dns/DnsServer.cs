/*
 * Describes one DNS server of a provider, with its addresses, type, features and parallel flag,
 * and maps each address to a numeric upstream id. UpdateUpstreamsMap builds the id-to-address
 * dictionary from Addresses, and UpstreamIdsMap builds it lazily on first read. GetUpstreamId
 * searches that dictionary in reverse. The map is cached, so after Addresses or Id change it has
 * to be rebuilt with UpdateUpstreamsMap. Equality uses Id and ProviderId, and Clone copies the
 * lists and the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using Sollenix.Global.Model.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sollenix.Global.Model.Dns
{
    [DataContract]
    [System.Obsolete("Use DnsServerExt")]
    public class DnsServer : ICloneable
    {
        /// <summary>
        /// Size of each server's id block: an upstream id is Id * 100 plus the address index.
        /// </summary>
        private const int MULTIPLE = 100;

        /// <summary>
        /// Returned by GetUpstreamId when the map is missing or holds no matching address.
        /// </summary>
        public const int ABSENT_UPSTREAM_ID = -1;

        private Dictionary<int, string> _upstreamsMap;

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int ProviderId { get; set; }

        [DataMember]
        public List<string> Addresses { get; set; }

        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public DnsServerType ServerType { get; set; }

        [DataMember]
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<DnsServerFeatureType> FeaturesTypes { get; set; }

        [DataMember]
        public bool UseParallel { get; set; }

        /// <summary>
        /// Converts upstream addres to unique integer id
        /// </summary>
        /// <param name="upstream">upstream address</param>
        /// <returns>unique integer id, -1 if upstreams map not contains upstream</returns>
        public int GetUpstreamId(string upstream)
        {
            // Unlike UpstreamIdsMap, this does not build the map, so a server whose map was never
            // built reports -1 for every address.
            if (_upstreamsMap == null)
            {
                Logger.Verbose($"Can't get upstream id for server '{this}'");
                return ABSENT_UPSTREAM_ID;
            }
            // Linear scan over the values. An address listed twice maps to two ids, and which of
            // them is returned depends on the dictionary's enumeration order.
            foreach (var pair in _upstreamsMap)
            {
                if (StringUtils.Equals(upstream, pair.Value))
                {
                    return pair.Key;
                }
            }

            Logger.Verbose($"Can't get upstream id '{upstream}' for dns server '{this}'");
            if (_upstreamsMap != null)
            {
                Logger.Verbose($"_upstreamsMap: '{Newtonsoft.Json.JsonConvert.SerializeObject(_upstreamsMap)}'' for server '{upstream}'");
            }
            return ABSENT_UPSTREAM_ID;
        }

        public void UpdateUpstreamsMap()
        {
            // A fresh dictionary is assigned before the null check, so with no addresses the map
            // is empty rather than null and the lazy getter does not rebuild it again.
            _upstreamsMap = new Dictionary<int, string>();
            if (Addresses == null)
            {
                Logger.Verbose("Can't update upstreams map, since Adresses is null");
                return;
            }
            for (var i = 0; i < Addresses.Count; i++)
            {
                var upstream = Addresses[i];
                // For example, Id 3 with two addresses gives ids 300 and 301; indexes 0 to 99 stay
                // inside the server's own block.
                var id = Id * MULTIPLE + i;
                _upstreamsMap.Add(id, upstream);
            }
        }

        public Dictionary<int, string> UpstreamIdsMap
        {
            get
            {
                if (_upstreamsMap == null)
                {
                    UpdateUpstreamsMap();
                }
                return _upstreamsMap;
            }
        }

        public override bool Equals(object obj)
        {
            // Uses "as", so an instance of a derived type can equal a base DnsServer that has the
            // same Id and ProviderId.
            var comparer = obj as DnsServer;
            return comparer != null && Equals(comparer);
        }

        private bool Equals(DnsServer other)
        {
            return Id == other.Id && ProviderId == other.ProviderId;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (Id * 397) ^ ProviderId;
            }
        }

        public override string ToString()
        {
            return string.Format("Name: '{0}', Addresses:'{1}, Id: {2}', serverType: {3}'",
                Name, CollectionUtils.Join(Addresses, ","), Id, ServerType
            );
        }

        public object Clone()
        {
            // MemberwiseClone shares reference fields, so the two lists and the map are copied
            // next to keep the clone independent of later edits to the original.
            var server = (DnsServer)MemberwiseClone();

            server.Addresses = Addresses == null ? null : new List<string>(Addresses);
            server.FeaturesTypes = FeaturesTypes == null ? null : new List<DnsServerFeatureType>(FeaturesTypes);
            server._upstreamsMap = _upstreamsMap == null ? null : new Dictionary<int, string>(_upstreamsMap);

            return server;
        }
    }
}
