/*
 * Holds one shared constant: a keep-alive timeout of 5000 milliseconds.
 */
namespace Sollenix.Proxy
{
	public class ServerConstants
	{
		public const int KEEP_ALIVE_TIMEOUT = 5*1000; // 5 seconds
	}
}
