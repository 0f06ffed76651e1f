/*
 * Declares one payload-free hook signalling that the shown-notification state changed.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface INotifyShownCallbackService
	{
		EmptyValue OnNotifyShownChanged(EmptyValue obj);
	}
}
