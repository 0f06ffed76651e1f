/*
 * Declares starting, stopping and repairing protection, each reporting an OperationResult.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IProtectionService
	{
		OperationResult StartProtection(EmptyValue obj);

		OperationResult StopProtection(EmptyValue obj);

		OperationResult RepairProtection(EmptyValue obj);
	}
}
