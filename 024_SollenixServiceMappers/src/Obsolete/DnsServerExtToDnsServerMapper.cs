/*
 * Copies the identifier, name and address of a DNS server between the extended model and the
 * service model, in both directions.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Service.Models;

namespace Sollenix.Service.Mappers.Obsolete
{
    /// <summary>
    /// DNS server extended model to DNS server model mapping.
    /// </summary>
    public class DnsServerExtToDnsServerMapper : MapperBase<DnsServerExt, DnsServer>
    {
        /// <summary>
        /// Null strings become empty in both directions, so the target never receives a null for
        /// these three fields.
        /// </summary>
        protected override void MapInternal(DnsServerExt source, DnsServer target)
        {
            target.Uid = source.Uid ?? string.Empty;
            target.Name = source.Name ?? string.Empty;
            target.Address = source.Address ?? string.Empty;
        }

        protected override void MapInternal(DnsServer source, DnsServerExt target)
        {
            target.Uid = source.Uid ?? string.Empty;
            target.Name = source.Name ?? string.Empty;
            target.Address = source.Address ?? string.Empty;
        }
    }
}
