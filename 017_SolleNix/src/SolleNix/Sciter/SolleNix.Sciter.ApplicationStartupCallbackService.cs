/*
 * Declares startup hooks: one for an upgrade beginning and one carrying an ApplicationReadyResult.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IApplicationStartupCallbackService
	{
		EmptyValue OnApplicationUpgradeStarted(EmptyValue obj);

		EmptyValue OnApplicationReady(ApplicationReadyResult obj);
	}
}
