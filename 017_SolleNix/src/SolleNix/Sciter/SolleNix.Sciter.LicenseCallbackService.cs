using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	/// <summary>
	/// Declares hooks for a changed License, a changed UserAuthState, a failed auth session
	/// reported as an OperationResult, and a request to show the sales screen.
	/// </summary>
	public interface ILicenseCallbackService
	{
		EmptyValue OnLicenseUpdated(License obj);

		EmptyValue OnAuthUpdated(UserAuthState obj);

		EmptyValue OnAuthSessionFailed(OperationResult obj);

		EmptyValue OnSalesScreenShowNeeded(EmptyValue obj);
	}
}
