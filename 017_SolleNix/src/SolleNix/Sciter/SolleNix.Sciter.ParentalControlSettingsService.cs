/*
 * Declares parental-control settings plus two parallel domain lists, an allowlist and a blocklist.
 * Each list has add or edit by Domain, delete by StringValue, export given a StringValue, import
 * returning a DomainsListOperationResult, and clear. The two clear calls differ in argument:
 * ClearDomainsAllowlist takes a StringValue, while ClearDomainsBlocklist takes an EmptyValue.
 * ContinueWithAccessChecked passes a BoolValue and ContinueWithPasswordDialogClosed passes
 * nothing; both return EmptyValue.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IParentalControlSettingsService
	{
		ParentalControlSettings GetParentalControlSettings(EmptyValue obj);

		OperationResult SetParentalControlSettings(ParentalControlSettings obj);

		OperationResult AddOrEditDomainAllowlist(Domain obj);

		OperationResult DeleteDomainAllowlist(StringValue obj);

		OperationResult ExportDomainsAllowlist(StringValue obj);

		DomainsListOperationResult ImportDomainsAllowList(StringValue obj);

		OperationResult ClearDomainsAllowlist(StringValue obj);

		OperationResult AddOrEditDomainBlocklist(Domain obj);

		OperationResult DeleteDomainBlocklist(StringValue obj);

		OperationResult ExportDomainsBlocklist(StringValue obj);

		DomainsListOperationResult ImportDomainsBlocklist(StringValue obj);

		OperationResult ClearDomainsBlocklist(EmptyValue obj);

		EmptyValue ContinueWithAccessChecked(BoolValue obj);

		EmptyValue ContinueWithPasswordDialogClosed(EmptyValue obj);
	}
}
