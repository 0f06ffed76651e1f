/*
 * Declares license operations: reading the license, entering a key string, resetting, and
 * refreshing from the backend. It also covers three session kinds: long trial activation, auth and
 * bind. Each session kind has a Start call returning an OperationResult and a Cancel call
 * returning EmptyValue. A failed auth session is reported through the separate OnAuthSessionFailed
 * hook, which carries an OperationResult.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface ILicenseService
	{
		LicenseOperationalResult GetLicense(EmptyValue obj);

		OperationResult EnterLicenseKey(StringValue obj);

		OperationResult ResetLicense(EmptyValue obj);

		OperationResult StartLongTrialActivationSession(EmptyValue obj);

		OperationResult StartAuthSession(EmptyValue obj);

		OperationResult StartBindSession(EmptyValue obj);

		EmptyValue CancelLongTrialActivationSession(EmptyValue obj);

		EmptyValue CancelAuthSession(EmptyValue obj);

		EmptyValue CancelBindSession(EmptyValue obj);

		OperationResult UpdateLicenseFromBackend(EmptyValue obj);
	}
}
