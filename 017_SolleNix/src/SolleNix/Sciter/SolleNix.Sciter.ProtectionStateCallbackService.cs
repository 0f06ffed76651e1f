/*
 * Declares one hook receiving a ProtectionStateResult when the protection state changes.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IProtectionStateCallbackService
	{
		EmptyValue OnProtectionStateUpdated(ProtectionStateResult obj);
	}
}
