/*
 * Sets the process-wide HTTP user agent through UserAgentUtils from the product version and the
 * core library version in LibrariesMetadata. When that version is null or empty, a warning is
 * logged and the value from hb.ie.GY() is used instead.
 */
namespace Sollenix.Commons.Application
{
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Http;

    public static class ApplicationUserAgent
    {
        public static void Init()
        {
            string engineVersion = LibrariesMetadata.Instance.CoreLibsVersion;

            if (string.IsNullOrEmpty(engineVersion))
            {
                Logger.Warn(hb.ie.Gx(), hb.ie.GY());
                engineVersion = hb.ie.GY();
            }

            UserAgentUtils.SetUserAgent(
                hb.ie.bp(),
                ApplicationUtils.ProductVersion,
                hb.ie.Gy(),
                engineVersion);
        }
    }
}
