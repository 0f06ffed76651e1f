/*
 * Declares one hook receiving updated NetworkSettings.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface INetworkSettingsCallbackService
	{
		EmptyValue OnNetworkSettingsUpdated(NetworkSettings obj);
	}
}
