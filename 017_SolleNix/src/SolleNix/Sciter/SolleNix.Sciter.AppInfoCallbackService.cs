/*
 * Declares one payload-free hook signalling that application info has changed.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAppInfoCallbackService
	{
		EmptyValue OnAppInfoUpdated(EmptyValue obj);
	}
}
