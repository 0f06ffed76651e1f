/*
 * A ClientMessage subclass whose constructor takes a license account email. It exposes a RegState
 * and the email, each through a property with a private setter.
 */
using Sollenix.Global.Model.Enums;

namespace Sollenix.UI.Events
{
	public class ClientRegisterUserOauthTokenMessage : ClientMessage
	{
		private RegState regState;
		private string licenseAccountEmail;

		public ClientRegisterUserOauthTokenMessage(string licenseAccountEmail)
		{
		}

		public RegState RegState
		{
			get { return default(RegState); }
			private set { }
		}

		public string LicenseAccountEmail
		{
			get { return null; }
			private set { }
		}
	}
}
