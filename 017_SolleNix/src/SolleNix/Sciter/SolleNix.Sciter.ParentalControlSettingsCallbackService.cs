/*
 * Declares parental-control hooks: an access check with no payload, updated
 * ParentalControlSettings, and the new DomainsList whenever the allowlist or the blocklist
 * changes.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IParentalControlSettingsCallbackService
	{
		EmptyValue OnParentalControlAccessCheck(EmptyValue obj);

		EmptyValue OnParentalControlSettingsUpdated(ParentalControlSettings obj);

		EmptyValue OnDomainsAllowlistUpdated(DomainsList obj);

		EmptyValue OnDomainsBlocklistUpdated(DomainsList obj);
	}
}
