/*
 * Declares hooks for updated DnsProtectionSettings and a newly selected DnsServer, plus a
 * payload-free signal that the provider list changed.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IDnsProtectionSettingsCallbackService
	{
		EmptyValue OnDnsProtectionSettingsUpdated(DnsProtectionSettings obj);

		EmptyValue OnSelectedDnsServerUpdated(DnsServer obj);

		EmptyValue OnDnsProvidersUpdated(EmptyValue obj);
	}
}
