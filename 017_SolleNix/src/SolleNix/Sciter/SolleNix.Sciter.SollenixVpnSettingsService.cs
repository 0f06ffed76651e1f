/*
 * Declares getting and setting SollenixVpnSettings and launching the VPN app.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface ISollenixVpnSettingsService
	{
		SollenixVpnSettings GetSollenixVpnSettings(EmptyValue obj);

		OperationResult SetSollenixVpnSettings(SollenixVpnSettings obj);

		OperationResult RunVpnApp(EmptyValue obj);
	}
}
