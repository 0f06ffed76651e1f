/*
 * Declares hooks for updated SollenixVpnSettings and for a required verbose-log-level confirmation
 * dialog.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface ISollenixVpnSettingsCallbackService
	{
		EmptyValue OnSollenixVpnSettingsUpdated(SollenixVpnSettings obj);

		EmptyValue OnVerboseLogLevelConfirmationDialogRequired(EmptyValue obj);
	}
}
