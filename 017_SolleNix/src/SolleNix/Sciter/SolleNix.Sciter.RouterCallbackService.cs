/*
 * Declares one hook receiving the RouteItem of the newly selected tab.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IRouterCallbackService
	{
		EmptyValue OnTabChanged(RouteItem obj);
	}
}
