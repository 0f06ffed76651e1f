/*
 * Declares access to DNS protection settings, a provider listing, and management of servers and
 * the filter editor. CanAddOrEditDnsServer shares the DnsServer parameter and OperationResult
 * return type of AddOrEditDnsServer. Deletion identifies a server by a StringValue instead of a
 * full DnsServer.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IDnsProtectionSettingsService
	{
		DnsProtectionSettings GetDnsProtectionSettings(EmptyValue obj);

		DnsProvidersList GetDnsProviders(EmptyValue obj);

		OperationResult SetDnsProtectionSettings(DnsProtectionSettings obj);

		OperationResult AddOrEditDnsServer(DnsServer obj);

		OperationResult DeleteDnsServer(StringValue obj);

		OperationResult CanAddOrEditDnsServer(DnsServer obj);

		OperationResult SelectDnsServer(DnsServer obj);

		OperationResult OpenFilterEditor(EmptyValue obj);
	}
}
