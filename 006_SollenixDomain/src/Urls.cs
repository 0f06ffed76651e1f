/*
 * Holds the product site links as constants. The two format strings each have one {0} placeholder,
 * so string.Format(RENEW_URL_FORMAT, key) puts key in as the licenseKey query value. The upgrade
 * form does the same and also adds upgrade=true.
 */
namespace Sollenix.Domain
{
	public static class Urls
	{
		public const string SITE_URL = "http://www.product.example";

		public const string BUY_URL = "http://www.product.example/license.html#new.html";

		public const string UPGRADE_URL_FORMAT = "http://www.product.example/license.html?licenseKey={0}&upgrade=true";

		public const string RENEW_URL_FORMAT = "http://www.product.example/license.html?licenseKey={0}";

		public const string CONFLICT_URL = "http://www.product.example/conflicts.html";

		public const string USERSCRIPTS_URL = "http://www.product.example/userscripts.html";
	}
}
