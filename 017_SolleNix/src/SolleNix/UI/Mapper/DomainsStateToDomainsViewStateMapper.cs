/*
 * Converts blocked-domain paging state between the core's DomainsState and the Sciter
 * DomainsViewState in both directions. Page counters are copied with uint/int casts, and the
 * domain entries are passed to an injected list mapper. Each direction returns early on a null
 * source and leaves the target untouched.
 */
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using DomainsViewState = SolleNix.Sciter.Types.DomainsViewState;
using DomainsList = Sollenix.Global.Model.Protobuf.DomainsList;
using DomainsListSc = SolleNix.Sciter.Types.DomainsList;

namespace Sollenix.UI.Mapper
{
    [CreatesMappingFor(new[] { typeof(DomainsViewState) })]
    [SupportedVersionHash(-46327251)]
    public class DomainsStateToDomainsViewStateMapper : AutoMapper<DomainsState, DomainsViewState>
    {
        // Used in both directions: forward it turns the core list into Sciter entries, and
        // backward it rebuilds a core list from them.
        private readonly IMapper<DomainsList, DomainsListSc> m_DomainsListMapper;

        public DomainsStateToDomainsViewStateMapper(IMapper<DomainsList, DomainsListSc> domainsListMapper)
        {
            m_DomainsListMapper = domainsListMapper;
        }

        /// <summary>
        /// Blocked domains feature
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        protected override void MapInternal(DomainsState source, DomainsViewState target)
        {
            if (source == null)
            {
                Logger.Info("DomainsState from core is null");
                return;
            }

            target.CurrentPage = (int)source.CurrentPage;
            target.TotalPageCount = (int)source.TotalPageCount;
            target.TotalEnabledDomainsCount = (int)source.TotalEnabledDomainsCount;

            // The counters are already written by this point, so a null list still gives a target
            // that has page data but no new domains.
            if (source.CurrentDomainsList == null)
            {
                Logger.Verbose("Skip mapping 'domain list' to sciter");
                return;
            }

            var convertDomainsList = m_DomainsListMapper.Map(source.CurrentDomainsList);
            // AddRange appends rather than replaces, so any entries already in target.Domains stay
            // ahead of the mapped ones.
            target.Domains.AddRange(convertDomainsList.Domains);
        }

        /// <summary>
        /// Blocked domains feature
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        protected override void MapInternal(DomainsViewState source, DomainsState target)
        {
            if (source == null)
            {
                Logger.Info("DomainsViewState from Sciter is null");
                return;
            }

            target.CurrentPage = (uint)source.CurrentPage;
            target.TotalPageCount = (uint)source.TotalPageCount;
            target.TotalEnabledDomainsCount = (uint)source.TotalEnabledDomainsCount;

            // Wraps the view's entries in a Sciter list marked enabled so the list mapper can
            // translate them; this direction hands the mapper an enabled list regardless of the
            // view's contents.
            var domainsListSc = new DomainsListSc
            {
                Domains = { source.Domains },
                Enabled = true
            };

            var domainsList = m_DomainsListMapper.Map(domainsListSc);

            // Replaces the whole core list instead of merging into it, unlike the forward
            // direction.
            target.CurrentDomainsList = domainsList;
        }
    }
}
