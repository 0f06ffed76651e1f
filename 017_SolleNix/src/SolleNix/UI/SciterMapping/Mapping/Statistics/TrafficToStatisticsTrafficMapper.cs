/*
 * Converts request, ad and tracker counters between the service's unsigned Traffic and the Sciter
 * StatisticsTraffic, whose fields are signed.
 */
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using Sollenix.Service.Models.Model.Statistics;

namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    [CreatesMappingFor(typeof(StatisticsTraffic))]
    [SupportedVersionHash(-1831503714)]
    public class TrafficToStatisticsTrafficMapper : AutoMapper<Traffic, StatisticsTraffic>
    {
        protected override void MapInternal(Traffic source, StatisticsTraffic target)
        {
            // In an unchecked context, a count above long.MaxValue wraps to a negative number. The
            // reverse casts turn a negative value into a large unsigned one.
            target.Requests = (long)source.TotalRequests;
            target.Ads = (long)source.AdsRequests;
            target.Trackers = (long)source.TrackersRequests;
        }

        protected override void MapInternal(StatisticsTraffic source, Traffic target)
        {
            target.TotalRequests = (ulong)source.Requests;
            target.AdsRequests = (ulong)source.Ads;
            target.TrackersRequests = (ulong)source.Trackers;
        }
    }
}
