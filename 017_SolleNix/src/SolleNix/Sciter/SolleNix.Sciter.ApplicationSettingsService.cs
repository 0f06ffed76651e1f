/*
 * Declares a getter and an OperationResult-returning setter for ApplicationSettings.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IApplicationSettingsService
	{
		ApplicationSettings GetApplicationSettings(EmptyValue obj);

		OperationResult SetApplicationSettings(ApplicationSettings obj);
	}
}
