/*
 * Declares reading NotifyShown state and updating it through a SetNotifyShownRequest.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface INotifyShownService
	{
		NotifyShown GetNotifyShown(EmptyValue obj);

		OperationResult SetNotifyShown(SetNotifyShownRequest obj);
	}
}
