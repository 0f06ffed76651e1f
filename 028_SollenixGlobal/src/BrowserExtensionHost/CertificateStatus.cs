/*
 * Four certificate states with lowercase members and explicit values zero through three.
 */
namespace Sollenix.Global.BrowserExtensionHost
{
	public enum CertificateStatus
	{
		valid = 0,
		invalid = 1,
		bypassed = 2,
		notFound = 3
	}
}
