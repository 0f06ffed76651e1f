/*
 * Declares getting and setting NetworkSettings and reinstalling a certificate, with an
 * OperationResult for the two actions.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface INetworkSettingsService
	{
		NetworkSettings GetNetworkSettings(EmptyValue obj);

		OperationResult SetNetworkSettings(NetworkSettings obj);

		OperationResult ReinstallCertificate(EmptyValue obj);
	}
}
