/*
 * A ClientMessage subclass whose constructor takes a license account email, which is exposed
 * through a read-only property.
 */
namespace Sollenix.UI.Events
{
	public class ClientAuthorizeUserOauthTokenMessage : ClientMessage
	{
		private string licenseAccountEmail;

		public ClientAuthorizeUserOauthTokenMessage(string licenseAccountEmail)
		{
		}

		public string LicenseAccountEmail
		{
			get { return null; }
			private set { }
		}
	}
}
