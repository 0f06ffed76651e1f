/*
 * Defines three access action kinds: settings, close, and close without stop.
 */
namespace Sollenix
{
	public enum AccessActionType
	{
		Settings,
		Close,
		CloseWithoutStop,
	}
}
