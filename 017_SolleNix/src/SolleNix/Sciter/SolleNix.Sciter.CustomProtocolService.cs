/*
 * Declares hooks raised when an incoming item is recognised: a Filter subscription, extension
 * metadata, a DNS stamp string, a detected DNS server result, or a license string.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface ICustomProtocolCallbackService
	{
		EmptyValue OnFilterSubscriptionDetected(Filter obj);

		EmptyValue OnExtensionDetected(ExtensionMeta obj);

		EmptyValue OnDnsStampDetected(StringValue obj);

		EmptyValue OnDnsDetected(DnsServerDetectedResult obj);

		EmptyValue OnLicenseDetected(StringValue obj);
	}
}
