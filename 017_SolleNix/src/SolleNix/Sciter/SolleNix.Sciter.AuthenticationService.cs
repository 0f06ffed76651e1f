/*
 * Declares a single query returning the user's authentication state wrapped in an operational
 * result.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAuthenticationService
	{
		UserAuthStateOperationalResult GetAuth(EmptyValue obj);
	}
}
